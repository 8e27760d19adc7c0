using UnityEngine;

namespace BlackHole.Player
{
    //AI黑洞控制脚本
    public class EnemyHoleCtrl : BlackHoleCtrl
    {
        private EnemyAIMoveCtrl m_enemyAIMoveCtrl;

        private Transform m_SizeScaler;

        void Awake()
        {
            m_SizeScaler = transform.Find("SizeScaler");
            RegisterHoleData(new EnemyHoleData());
            RegisterHoleMoveCtrl(gameObject.AddComponent<HoleMoveCtrl>());
            RegisterHoleDeathCtrl(m_SizeScaler.gameObject.AddComponent<HoleDeathCtrl>());
            RegisterHoleReviveCtrl(m_SizeScaler.gameObject.AddComponent<HoleReviveCtrl>());
            RegisterHoleConsumeCtrl(m_SizeScaler.gameObject.AddComponent<HoleConsumeCtrl>());
            RegisterHoleLevelUpCtrl(m_SizeScaler.gameObject.AddComponent<HoleLevelUpCtrl>());
            RegisterPlayerUICtrl(transform.Find("SizeScaler/ColliderScaleSyncHolder/HoleUI").gameObject.AddComponent<PlayerUICtrl>());
            m_enemyAIMoveCtrl = gameObject.AddComponent<EnemyAIMoveCtrl>();
            BlackHoleType = BlackHoleType.Enemy_AI;
            gameObject.tag = "Enemy_AI";
            m_SizeScaler.gameObject.tag = "Enemy_AI";
        }

        void Start()
        {
            HoleData.InitializeData();
            m_holeMoveCtrl.InitComponent(this);
            m_holeDeathCtrl.InitComponent(this);
            m_holeReviveCtrl.InitComponent(this);
            m_holeConsumeCtrl.InitComponent(this);
            m_holeLevelUpCtrl.InitComponent(this);
            m_playerUICtrl.InitComponent(this);
            m_enemyAIMoveCtrl.InitComponent(this);
            BlackHoleState = BlackHoleState.Alive;
        }
    }
}
