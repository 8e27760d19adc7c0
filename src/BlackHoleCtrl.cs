using UnityEngine;

namespace BlackHole.Player
{
    public enum BlackHoleState
    {
        None,
        Alive,
        Invincible,
        Dead,
    }

    public enum BlackHoleType
    {
        Player_Local,
        Enemy_AI,
    }

    //黑洞控制基类
    public class BlackHoleCtrl : MonoBehaviour
    {
        protected HoleData m_holeData;
        protected HoleMoveCtrl m_holeMoveCtrl;
        protected HoleDeathCtrl m_holeDeathCtrl;
        protected HoleReviveCtrl m_holeReviveCtrl;
        protected HoleConsumeCtrl m_holeConsumeCtrl;
        protected HoleLevelUpCtrl m_holeLevelUpCtrl;
        protected PlayerUICtrl m_playerUICtrl;

        public BlackHoleState BlackHoleState { get; set; }

        public BlackHoleType BlackHoleType { get; set; }

        public HoleData HoleData { get { return m_holeData; } }

        public HoleMoveCtrl HoleMoveCtrl { get { return m_holeMoveCtrl; } }

        protected void RegisterHoleData(HoleData holeData)
        {
            m_holeData = holeData;
            m_holeData.PlayerName = gameObject.name;
        }

        protected void RegisterHoleMoveCtrl(HoleMoveCtrl ctrl) { m_holeMoveCtrl = ctrl; }
        protected void UnRegisterHoleMoveCtrl() { Destroy(m_holeMoveCtrl); }

        protected void RegisterHoleDeathCtrl(HoleDeathCtrl ctrl) { m_holeDeathCtrl = ctrl; }
        protected void UnRegisterHoleDeathCtrl() { Destroy(m_holeDeathCtrl); }

        protected void RegisterHoleReviveCtrl(HoleReviveCtrl ctrl) { m_holeReviveCtrl = ctrl; }
        protected void UnRegisterHoleReviveCtrl() { Destroy(m_holeReviveCtrl); }

        protected void RegisterHoleConsumeCtrl(HoleConsumeCtrl ctrl) { m_holeConsumeCtrl = ctrl; }
        protected void UnRegisterHoleConsumeCtrl() { Destroy(m_holeConsumeCtrl); }

        protected void RegisterHoleLevelUpCtrl(HoleLevelUpCtrl ctrl) { m_holeLevelUpCtrl = ctrl; }
        protected void UnRegisterHoleLevelUpCtrl() { Destroy(m_holeLevelUpCtrl); }

        protected void RegisterPlayerUICtrl(PlayerUICtrl ctrl) { m_playerUICtrl = ctrl; }
        protected void UnRegisterPlayerUICtrl() { Destroy(m_playerUICtrl); }

        public virtual void AddKillCount(int killCount)
        {
            m_holeData.CurrentKillCount_ThisLife += killCount;
            m_holeData.CurrentKillCount_Total += killCount;
        }

        public virtual void SetAttackerName(string attackerName)
        {
            m_holeData.AttackerName = attackerName;
        }

        public virtual void Death()
        {
            BlackHoleState = BlackHoleState.Dead;
            m_holeDeathCtrl.HoleDeath();
        }

        public void Revive()
        {
            m_holeReviveCtrl.Revive();
        }

        public PlayerHole GetHoleLevelData()
        {
            return m_holeData.CurrentHoleData;
        }
    }
}
