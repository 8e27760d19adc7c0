/*
 * Drives an AI hole toward things it can eat. After a start delay it searches outward in a growing
 * sphere for an active object whose consume level is below its own hole level. It records a flat
 * XZ target point and direction, then feeds that direction to the hole's move controller each
 * frame until it arrives or starts moving away, and then searches again. Update, the search
 * coroutine and NeedToFind share m_CurState, m_TargetPos, m_ToDir and m_ToTargetDis. Update does
 * nothing until InitComponent has supplied the BlackHoleCtrl.
 */
using BlackHole.SceneObject;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Player
{
    public class EnemyAIMoveCtrl : MonoBehaviour, IComponent
    {
        private BlackHoleCtrl m_BlackHoleCtrl;
        /// <summary>
        /// Scratch list, refilled from the overlap results and cleared on every search frame.
        /// </summary>
        private List<ObjBase> m_ObjBaseList = new List<ObjBase>();
        /// <summary>
        /// Distance to the target at the moment it was chosen; NeedToFind treats any larger
        /// distance as having passed or lost the target.
        /// </summary>
        private float m_ToTargetDis;
        private float m_StartFindRange = 10f;
        private float m_AddExtend = 1f;
        private Vector2 m_ToDir = Vector2.zero;
        private State m_CurState;
        private Vector3 m_TargetPos = Vector3.zero;
        private float m_waitTime = 3f;

        /// <summary>
        /// Position flattened to y = 0, so every distance and direction here is measured in the XZ
        /// plane.
        /// </summary>
        private Vector3 LocalPos
        {
            get { return new Vector3(transform.position.x, 0, transform.position.z); }
        }

        public enum State
        {
            None,
            Free,
            FindEat,
            MoveToEat,
        }

        void Start()
        {
            // The state stays None during the wait, so Update neither moves nor searches until the
            // first search begins.
            StartCoroutine(WaitForStart(m_waitTime));
        }

        private void Update()
        {
            if (m_BlackHoleCtrl == null)
            {
                return;
            }
            if (m_BlackHoleCtrl.BlackHoleState != BlackHoleState.Dead)
            {
                if (m_CurState == State.MoveToEat)
                {
                    m_BlackHoleCtrl.HoleMoveCtrl.OnHoleMove(m_ToDir);
                    NeedToFind();
                }
                // FindEatThings sets FindEat before its first yield, so this starts one search per
                // Free period rather than one per frame.
                if (m_CurState == State.Free)
                {
                    StartCoroutine(FindEatThings(m_StartFindRange));
                }
            }
        }

        private IEnumerator WaitForStart(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            StartCoroutine(FindEatThings(m_StartFindRange));
        }

        //搜寻可食用物体
        private IEnumerator FindEatThings(float radius)
        {
            m_CurState = State.FindEat;
            // Example: starting at radius 10 with no match, the next frames test 11, 12 and so on;
            // the loop only ends once a target is selected.
            while (m_CurState != State.MoveToEat)
            {
                Collider[] hitColliders = Physics.OverlapSphere(LocalPos, radius);
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    if (hitColliders[i].GetComponent<ObjBase>())
                    {
                        m_ObjBaseList.Add(hitColliders[i].GetComponent<ObjBase>());
                    }
                }
                if (m_ObjBaseList.Count > 0)
                {
                    for (int j = 0; j < m_ObjBaseList.Count; j++)
                    {
                        // The first qualifying entry in overlap order wins, not the nearest one.
                        if (m_ObjBaseList[j].GetObjectData().ConsumeLevel < m_BlackHoleCtrl.HoleData.CurrentHoleLevel && m_ObjBaseList[j].gameObject.activeSelf)
                        {
                            m_TargetPos = new Vector3(m_ObjBaseList[j].transform.position.x, 0, m_ObjBaseList[j].transform.position.z);
                            m_ToTargetDis = Vector3.Distance(m_TargetPos, LocalPos);              
                            // Objects closer than 0.2 are skipped, since a near-zero offset gives
                            // no usable direction.
                            if (m_ToTargetDis < 0.2)
                            {
                                continue;
                            }

                            // The direction is fixed at selection time; if the object moves, the
                            // hole keeps heading for the old point.
                            m_ToDir = new Vector2((m_TargetPos - LocalPos).normalized.x, (m_TargetPos - LocalPos).normalized.z);
                            m_CurState = State.MoveToEat;
                            break;
                        }
                    }
                }
                // Each new search call starts again from m_StartFindRange, because the widened
                // radius lives only in this coroutine.
                radius = radius + m_AddExtend;
                m_ObjBaseList.Clear();
                yield return new WaitForEndOfFrame();
            }

        }

        private void NeedToFind()
        {
            // Example: for a target picked at 4 units, the move ends at 0.4 units, or at 4.1 units
            // once the hole has overshot.
            if (Vector3.Distance(LocalPos, m_TargetPos) < 0.5 || Vector3.Distance(LocalPos, m_TargetPos) > m_ToTargetDis)
            {
                m_ToDir = Vector2.zero;
                m_TargetPos = Vector3.zero;
                m_ToTargetDis = 0;
                m_CurState = State.Free;

            }

        }


        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
    }
}
