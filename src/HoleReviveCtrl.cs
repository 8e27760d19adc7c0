/*
 * Brings a dead hole back. After reviveTime seconds it resets the level data, shows the visuals
 * and turns the collider back on. The hole stays Invincible for invincibleTime seconds and is then
 * marked Alive.
 */
using BlackHole.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Player
{
    //黑洞复活控制器
    public class HoleReviveCtrl : MonoBehaviour, IHoleReviveCtrl, IComponent
    {
        protected GameObject spinHolder;

        protected GameObject colliderScaleSyncHolder;

        protected Collider holeCollider;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        protected float reviveTime = 3f;

        protected float invincibleTime = 3f;

        private void Awake()
        {
            spinHolder = transform.Find("SpinHolder").gameObject;
            colliderScaleSyncHolder = transform.Find("ColliderScaleSyncHolder").gameObject;
            holeCollider = GetComponent<SphereCollider>();
        }

        protected virtual void SetDisplayActive(bool isActive)
        {
            spinHolder.SetActive(isActive);
            colliderScaleSyncHolder.SetActive(isActive);
            holeCollider.enabled = isActive;
        }

        public virtual void Revive()
        {
            StartCoroutine(ReviveCoroutine());
        }

        protected virtual IEnumerator ReviveCoroutine()
        {
            yield return new WaitForSeconds(reviveTime);

            m_BlackHoleCtrl.HoleData.ResetLevelData();

            SetDisplayActive(true);

            // While the hole is Invincible, other holes' consume checks refuse to eat it.
            m_BlackHoleCtrl.BlackHoleState = BlackHoleState.Invincible;

            yield return new WaitForSeconds(invincibleTime);

            m_BlackHoleCtrl.BlackHoleState = BlackHoleState.Alive;
        }

        public virtual void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;

            // Stops any pending revive, so reinitializing cancels a revive that is still waiting.
            StopAllCoroutines();
        }
    }
}
