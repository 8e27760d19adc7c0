using UnityEngine;
using UnityEngine.UI;

namespace BlackHole.Player
{
    //黑洞名字显示
    public class PlayerUICtrl : MonoBehaviour, IComponent
    {
        private Text m_nameText;

        private void Awake()
        {
            m_nameText = GetComponent<Text>();
        }

        public void InitComponent(object obj)
        {
            m_nameText.text = ((BlackHoleCtrl)obj).HoleData.PlayerName;
        }
    }
}
