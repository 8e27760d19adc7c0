/*
 * Decides from trigger contact when a hole swallows an object or another hole. While the game is
 * playing and the hole is not dead, OnTriggerStay sorts contacts by tag. CheckConsumable compares
 * levels and caches the target's controller and data, and CheckContainTarget requires the target's
 * footprint to lie inside the hole's bounds. Swallowed objects are pulled in and scored, while
 * swallowed holes are killed, counted as a kill and scored. A level-up check runs after every
 * gain.
 */
using BlackHole.Managers;
using BlackHole.SceneObject;
using QFramework;
using UnityEngine;

namespace BlackHole.Player
{
    //黑洞吞噬控制器
    public class HoleConsumeCtrl : MonoBehaviour, IComponent
    {
        /// <summary>
        /// Set by CheckConsumable and read by OnTriggerStay right after it, so the added score
        /// belongs to the object that was just checked.
        /// </summary>
        protected Props currentSceneObjData;
        //当前吞噬玩家数据
        protected PlayerHole currentSceneEnemyData;

        protected Collider holeCollider;

        /// <summary>
        /// Cached across stay events and fetched again only when the collider belongs to a
        /// different object.
        /// </summary>
        protected ObjBase currentSceneObjCtrl;

        protected BlackHoleCtrl currentSceneEnemyCtrl;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        private void Awake()
        {
            holeCollider = GetComponent<Collider>();
        }

        protected virtual void OnTriggerStay(Collider other)
        {
            if (m_BlackHoleCtrl == null)
            {
                // The first contact only looks up the controller in a parent and is otherwise
                // ignored.
                m_BlackHoleCtrl = GetComponentInParent<BlackHoleCtrl>();
                return;
            }
            if (GameController.Instance.CurGameState == GameController.GameState.Playing && m_BlackHoleCtrl.BlackHoleState != BlackHoleState.Dead)
            {
                if (other.tag == "Consumable")
                {
                    if (CheckConsumable(other))
                    {
                        // SuckObject retags the target, so later stay events no longer match the
                        // Consumable branch and the score is added once.
                        SuckObject(other.gameObject);
                        m_BlackHoleCtrl.HoleData.AddScore(currentSceneObjData.Score);
                        m_BlackHoleCtrl.HoleData.CheckLevelUp();
                    }
                }
                else if (other.tag == "Enemy_AI" || other.tag == "Player")
                {
                    if (CheckConsumable(other))
                    {
                        currentSceneEnemyCtrl.SetAttackerName(m_BlackHoleCtrl.HoleData.PlayerName);

                        currentSceneEnemyCtrl.Death();
                        
                        m_BlackHoleCtrl.AddKillCount(1);
                        m_BlackHoleCtrl.HoleData.AddScore(currentSceneEnemyData.Score);
                        m_BlackHoleCtrl.HoleData.CheckLevelUp();
                    }
                }
            }
        }

        protected virtual bool CheckConsumable(Collider targetCollider)
        {
            if (targetCollider.tag == "Player" || targetCollider.tag == "Enemy_AI")
            {
                // A hole's collider sits on a child, so its BlackHoleCtrl is read from the
                // collider's parent.
                if (currentSceneEnemyCtrl == null || currentSceneEnemyCtrl.gameObject != targetCollider.transform.parent.gameObject)
                    currentSceneEnemyCtrl = targetCollider.transform.parent.GetComponent<BlackHoleCtrl>();

                currentSceneEnemyData = currentSceneEnemyCtrl.GetHoleLevelData();

                // The eater must be strictly higher in level and the target must not be
                // invincible, so holes of equal level never eat each other; the target's level is
                // parsed from a string.
                if (currentSceneEnemyCtrl.BlackHoleState != BlackHoleState.Invincible && m_BlackHoleCtrl.HoleData.CurrentHoleLevel > int.Parse(currentSceneEnemyData.Level))
                {
                    return CheckContainTarget(targetCollider);
                }
                else
                {
                    return false;
                }
            }

            if (currentSceneObjCtrl == null || currentSceneObjCtrl.gameObject != targetCollider.gameObject)
                currentSceneObjCtrl = targetCollider.GetComponent<ObjBase>();

            currentSceneObjData = currentSceneObjCtrl.GetObjectData();

            // Strictly greater: an object with consume level 3 needs hole level 4 or above.
            if (m_BlackHoleCtrl.HoleData.CurrentHoleLevel > currentSceneObjData.ConsumeLevel)
            {
                return CheckContainTarget(targetCollider);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Flattens the target's bounds corners to y = 0 and tests both against the hole's
        /// axis-aligned bounds; because those bounds are a box, both corners inside means the whole
        /// XZ footprint is inside. The hole's bounds must span y = 0 for either test to pass.
        /// </summary>
        protected bool CheckContainTarget(Collider targetCollider)
        {
            Vector3 minPoint = new Vector3(targetCollider.bounds.min.x, 0, targetCollider.bounds.min.z);
            Vector3 maxPoint = new Vector3(targetCollider.bounds.max.x, 0, targetCollider.bounds.max.z);
            if (holeCollider.bounds.Contains(minPoint))
            {
                if (holeCollider.bounds.Contains(maxPoint))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        protected virtual void SuckObject(GameObject target)
        {
            // Uses the controller cached by CheckConsumable, so this call must follow that check
            // for the same target.
            currentSceneObjCtrl.AttractByHole(transform);
            target.tag = "Unconsumable";
            if (m_BlackHoleCtrl.BlackHoleType == BlackHoleType.Player_Local)
            {
                // Only the local player's swallows play a sound, with a random value between 0.5
                // and 1.5 as the last argument.
                MonoSingleton<SoundManager>.Instance.PlaySfx(SoundManager.AudioSourceType.SFX_Player, SoundManager.Clips.SfxConsume.ToString(), 0, Random.Range(0.5f, 1.5f));
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
    }
}
