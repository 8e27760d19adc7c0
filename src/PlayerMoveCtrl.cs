using UnityEngine;

namespace BlackHole.Player
{
    //玩家输入控制
    public class PlayerMoveCtrl : MonoBehaviour, IComponent
    {
        private BlackHoleCtrl m_BlackHoleCtrl;

        private void Update()
        {
            if (m_BlackHoleCtrl != null && m_BlackHoleCtrl.BlackHoleState != BlackHoleState.Dead)
            {
                m_BlackHoleCtrl.HoleMoveCtrl.OnHoleMove(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")));
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
    }
}
