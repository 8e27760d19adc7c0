using UnityEngine;

namespace BlackHole.Player
{
    //黑洞移动控制器
    public class HoleMoveCtrl : MonoBehaviour, IComponent
    {
        protected BlackHoleCtrl m_BlackHoleCtrl;

        protected float moveSpeed = 5f;

        public void OnHoleMove(Vector2 dir)
        {
            transform.position = transform.position + new Vector3(dir.x, 0, dir.y) * (moveSpeed * Time.deltaTime);
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
    }
}
