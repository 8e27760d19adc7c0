using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework.Base;

namespace BlackHole.Managers
{
    //复活界面
    public class ResumeView : MonoBehaviour
    {
        private Text m_text;

        private string m_attackerName;

        private void Awake()
        {
            m_text = gameObject.AddComponent<Text>();
            GarvedexGameKernel.Get<AppFacade>().NotificationEvent += OnNotification;
        }

        private void OnDestroy()
        {
            GarvedexGameKernel.Get<AppFacade>().NotificationEvent -= OnNotification;
        }

        private void OnNotification(string name, object body)
        {
            if (!gameObject.activeSelf)
                return;
            if (name == "CHANGENAME")
            {
                m_attackerName = (string)body;
                m_text.text = "Eaten by " + m_attackerName;
            }
            else if (name == "CHANGETIME")
            {
                m_text.text = "Eaten by " + m_attackerName + ", revive in " + body;
            }
        }
    }
}
