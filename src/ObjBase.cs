using System.Collections;
using UnityEngine;

namespace BlackHole.SceneObject
{
    //场景物体数据
    public class Props
    {
        public int ConsumeLevel;
        public int Score;
    }

    //场景物体
    public class ObjBase : MonoBehaviour
    {
        public Props m_objectData;

        protected float attractTime = 0.5f;

        public Props GetObjectData()
        {
            return m_objectData;
        }

        public void AttractByHole(Transform hole)
        {
            StartCoroutine(AttractLerp(hole));
        }

        private IEnumerator AttractLerp(Transform hole)
        {
            float elapsedTime = 0f;
            Vector3 startPos = transform.position;
            while (elapsedTime < attractTime)
            {
                elapsedTime += Time.deltaTime;
                transform.position = Vector3.Lerp(startPos, hole.position, elapsedTime / attractTime);
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }
}
