using BlackHole.Managers;
using ZallaVexFramework.Base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lygame;

namespace BlackHole.Player
{
    public class PlayerReviveCtrl : HoleReviveCtrl
    {

        /// <summary>
        /// Static, so one delegate is shared by every instance; it logs an analytics event only
        /// when the ad reports success.
        /// </summary>
        private static OpenAdResultCallback adResultCallback = delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                LyAnalytics.eventNum("ad_classic_death");
            }
        };

        /// <summary>
        /// Not an iterator itself, so this body runs once when Revive calls it, and the returned
        /// base iterator is what the coroutine actually runs.
        /// </summary>
        protected override IEnumerator ReviveCoroutine()
        {
            LyAds.openAd("hd_death", adResultCallback);
            StartCoroutine(ReviveCountDown());
            return base.ReviveCoroutine();
        }

        /// <summary>
        /// 复活倒计时
        /// </summary>
        /// <returns></returns>
        private IEnumerator ReviveCountDown()
        {
            UIManager.Instance.OpenUIWindow<ResumeView>();
            GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGENAME", m_BlackHoleCtrl.HoleData.AttackerName);
            // With reviveTime 3 this sends 3, 2 and 1 a second apart, then closes the window as
            // the base wait ends.
            for (int i = 0; i < (int)reviveTime; i++)
            {
                GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGETIME", (int)(reviveTime - i));
                yield return new WaitForSeconds(1f);
            }
            UIManager.Instance.CloseUIWindow<ResumeView>();

        }
    }
}
