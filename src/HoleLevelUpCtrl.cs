/*
 * Grows a hole when its data raises a level-up event and shows or hides a crown marker.
 * InitComponent sets the collider radius from the current level, records the base scale and a
 * radius-to-scale ratio, and subscribes SizeGrow. SizeGrow then animates the whole transform
 * toward the scale for the new radius over growTime seconds.
 */
using BlackHole.Managers;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Player
{
    //黑洞升级
    public class HoleLevelUpCtrl : MonoBehaviour, IComponent
    {
        /// <summary>
        /// Reciprocal of the starting radius, so any radius maps to a multiple of baseScale.
        /// </summary>
        protected float scaleRadiusRatio;
        protected Vector3 baseScale;
        protected Transform scaleSyncHolder;
        protected Transform spinHolder;
        protected GameObject crownHolder;
        protected SphereCollider holeCollider;
        protected BlackHoleCtrl m_BlackHoleCtrl;


        protected float growTime = 0.5f;

        protected virtual void Awake()
        {
            spinHolder = transform.Find("SpinHolder");
            holeCollider = GetComponent<SphereCollider>();
            scaleSyncHolder = transform.Find("ColliderScaleSyncHolder");
            crownHolder = transform.Find("ColliderScaleSyncHolder/Crown").gameObject;
        }

        protected virtual void InitializeScale()
        {
            // Example: with radius 1.5 the spin holder scale is 1. scaleRadiusRatio maps radius to
            // a factor of the base scale, so the first assignment leaves the scale unchanged.
            holeCollider.radius = m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius;
            spinHolder.LocalScale(holeCollider.radius / 1.5f);
            scaleSyncHolder.LocalScale(spinHolder.transform.localScale);
            baseScale = transform.localScale;
            // Example: a starting radius of 2 gives a spin holder scale of about 1.33 and a ratio
            // of 0.5, so a later radius of 3 targets 1.5 times baseScale.
            scaleRadiusRatio = 1f / m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius;
            transform.localScale = baseScale * (m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius * scaleRadiusRatio);
        }

        protected virtual void SizeGrow(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            // The collider radius is not changed here; the hole grows only through the transform
            // scale, which scales the collider with it.
            StartCoroutine(SizeGrowLerp(currentLevelData.Radius));
        }

        private IEnumerator SizeGrowLerp(float targetRadius)
        {
            float elapsedTime = 0f;
            Vector3 endScale = baseScale * (targetRadius * scaleRadiusRatio);

            while (elapsedTime < growTime)
            {
                elapsedTime += Time.deltaTime;
                // Each step lerps from the current scale rather than the start scale, so the
                // growth eases in; the final assignment snaps to the exact end scale.
                transform.localScale = Vector3.Lerp(transform.localScale, endScale, elapsedTime / growTime);
                yield return null;
            }

            transform.localScale = endScale;
        }

        public void SetFirstPlaceIndicatorActive(bool isActive)
        {
            if (isActive)
            {
                // Changes the active state only when it differs from the requested one.
                if (!crownHolder.activeInHierarchy)
                {
                    crownHolder.SetActive(true);
                }
            }
            else
            {
                if (crownHolder.activeInHierarchy)
                {
                    crownHolder.SetActive(false);
                }
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            // Needs the hole data to be initialized first, since it reads the current level's
            // radius.
            InitializeScale();
            crownHolder.SetActive(false);
            m_BlackHoleCtrl.HoleData.LevelUpEvent += SizeGrow;
        }
    }
}
