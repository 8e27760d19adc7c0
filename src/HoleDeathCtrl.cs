/*
 * Handles a hole's death by hiding its visuals and switching off its collider, then asks the hole
 * controller to revive it unless the Battle scene is loaded. In Battle the hole stays hidden.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine;

namespace BlackHole.Player
{
    //黑洞死亡控制器
    public class HoleDeathCtrl : MonoBehaviour, IHoleDeathCtrl, IComponent
    {
        protected GameObject spinHolder;

        protected GameObject colliderScaleSyncHolder;

        protected Collider holeCollider;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        private void Awake()
        {
            // Expects children named SpinHolder and ColliderScaleSyncHolder and a SphereCollider
            // on this object.
            spinHolder = transform.Find("SpinHolder").gameObject;
            colliderScaleSyncHolder = transform.Find("ColliderScaleSyncHolder").gameObject;
            holeCollider = GetComponent<SphereCollider>();
        }

        protected virtual void SetDisplayActive(bool isActive)
        {
            spinHolder.SetActive(isActive);
            colliderScaleSyncHolder.SetActive(isActive);
            // With the collider off, no trigger contacts reach a consume controller on this object
            // while the hole is dead.
            holeCollider.enabled = isActive;
        }

        public virtual void HoleDeath()
        {
            SetDisplayActive(false);
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType != SceneType.Battle)
            {
                
                m_BlackHoleCtrl.Revive();
            }
                
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }

    }
}
