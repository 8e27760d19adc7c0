/*
 * Extends hole growth for the player by also scaling the camera holder toward the new level's
 * camera distance scale, using the same lerp and timing as the hole itself.
 */
using System.Collections;
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerLevelUpCtrl : HoleLevelUpCtrl
    {
        private Transform scaleSyncHolder_Cam;

        protected override void Awake()
        {
            base.Awake();
            // The camera holder is a sibling under the hole root, which PlayerHoleCtrl spawns
            // before adding this component.
            scaleSyncHolder_Cam = transform.parent.Find("ScaleSyncHolder_PlayerCamera");

        }

        protected override void SizeGrow(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            StartCoroutine(ChildrenSizeGrowLerp(currentLevelData.Radius, currentLevelData.CamDistanceScale));
        }

        private IEnumerator ChildrenSizeGrowLerp(float targetRadius, float targetCamScale)
        {
            float elapsedTime = 0f;
            Vector3 endScale = baseScale * (targetRadius * scaleRadiusRatio);
            // Example: a CamDistanceScale of 1.4 targets a uniform scale of (1.4, 1.4, 1.4).
            Vector3 endCamScale = new Vector3(targetCamScale, targetCamScale, targetCamScale);

            while (elapsedTime < growTime)
            {
                elapsedTime += Time.deltaTime;
                transform.localScale = Vector3.Lerp(transform.localScale, endScale, elapsedTime / growTime);
                scaleSyncHolder_Cam.localScale = Vector3.Lerp(scaleSyncHolder_Cam.localScale, endCamScale, elapsedTime / growTime);
                yield return null;
            }

            transform.localScale = endScale;
            scaleSyncHolder_Cam.localScale = endCamScale;
        }

    }
}
