/*
 * Assembles the local player's hole. Awake spawns a pooled camera holder and attaches the data,
 * movement, death, revive, consume, level-up and UI controllers, and Start initializes the data
 * before handing this controller to each component. Score and level-up events drive UI
 * notifications, and in the Battle scene the kill, attacker and death overrides also update
 * ranking data. Pool spawn and despawn callbacks bring the camera and events back or return them,
 * and destruction removes the added components.
 */
using BlackHole.Battle;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using PathologicalGames;
using QFramework;
using UnityEngine;

namespace BlackHole.Player
{
    //玩家黑洞控制脚本
    public class PlayerHoleCtrl : BlackHoleCtrl
    {
        private PlayerMoveCtrl m_playerMoveCtrl;

        private Transform m_SizeScaler;

        private Transform m_PlayerCamera;

        void Awake()
        {
            // The death, revive, consume and level-up controllers all live on this child.
            m_SizeScaler = transform.Find("SizeScaler");
            // Must run before PlayerLevelUpCtrl is added, because AddComponent runs that
            // component's Awake at once and it looks up the camera holder by name as a sibling.
            SpawnCamera();
            RegisterHoleData(new HoleData());
            RegisterHoleMoveCtrl(gameObject.AddComponent<HoleMoveCtrl>());
            RegisterHoleDeathCtrl(m_SizeScaler.gameObject.AddComponent<HoleDeathCtrl>());
            RegisterHoleReviveCtrl(m_SizeScaler.gameObject.AddComponent<PlayerReviveCtrl>());
            RegisterHoleConsumeCtrl(m_SizeScaler.gameObject.AddComponent<HoleConsumeCtrl>());
            RegisterHoleLevelUpCtrl(m_SizeScaler.gameObject.AddComponent<PlayerLevelUpCtrl>());
            RegisterPlayerUICtrl(transform.Find("SizeScaler/ColliderScaleSyncHolder/HoleUI").gameObject.AddComponent<PlayerUICtrl>());
            m_playerMoveCtrl = gameObject.AddComponent<PlayerMoveCtrl>();
            BlackHoleType = BlackHoleType.Player_Local;

            gameObject.tag = "Player";
            m_SizeScaler.gameObject.tag = "Player";
        }

        // Use this for initialization
        void Start()
        {
            // The data comes first because the level-up controller reads the current level's
            // radius inside InitComponent.
            HoleData.InitializeData();
            m_holeMoveCtrl.InitComponent(this);
            m_holeDeathCtrl.InitComponent(this);
            m_holeReviveCtrl.InitComponent(this);
            m_holeConsumeCtrl.InitComponent(this);
            m_holeLevelUpCtrl.InitComponent(this);
            m_playerUICtrl.InitComponent(this);
            m_playerMoveCtrl.InitComponent(this);
            RegisterEvents();
            // Set last, so the hole counts as Alive only after every component is wired.
            BlackHoleState = BlackHoleState.Alive;
        }

        private void SpawnCamera()
        {
            // Parented to this hole, with its local transform copied from SizeScaler so the two
            // stay aligned.
            m_PlayerCamera = PoolManager.Pools["BlackHoles"].Spawn("ScaleSyncHolder_PlayerCamera", transform);
            m_PlayerCamera.localPosition = m_SizeScaler.localPosition;
            m_PlayerCamera.localRotation = m_SizeScaler.localRotation;
            m_PlayerCamera.localScale = m_SizeScaler.localScale;
            // Named explicitly because PlayerLevelUpCtrl finds the holder by this exact name.
            m_PlayerCamera.name = "ScaleSyncHolder_PlayerCamera";
        }

        private void RegisterEvents()
        {
            //分数改变
            m_holeData.AddScoreEvent += UpdateUIScore;
            //升级事件
            m_holeData.LevelUpEvent += OnLevelUp;
        }

        private void UnregisterEvents()
        {
            m_holeData.AddScoreEvent -= UpdateUIScore;
            m_holeData.LevelUpEvent -= OnLevelUp;
        }

        private void OnLevelUp(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            DisplayUITitle();
        }

        private void UpdateUIScore(int targetScore, int currentScore_ThisLevel, int currentScore_Total)
        {
            //消耗物体增加分数
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWADDSCORE", targetScore);

        }

        private void UpdateUIKillCount()
        {
            //若在经典模式杀人  更新排行榜 排行榜更改标题
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Classic)
                GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEATOTHER", HoleData.CurrentKillCount_Total);
            //显示即将升级UI提示
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWKILLSTREAKTITLE", HoleData.CurrentKillCount_ThisLife);
        }

        private void DisplayUITitle()
        {

            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWHOLELEVELTITLE", HoleData.CurrentHoleLevel);

        }

        private void ResumeHoleState()
        {
            // On destroy the hole removes its player-only components and returns the pooled
            // camera unless a despawn already returned it.
            gameObject.tag = "Untagged";
            Destroy(m_playerMoveCtrl);
            UnRegisterPlayerUICtrl();
            UnRegisterHoleLevelUpCtrl();
            UnRegisterHoleConsumeCtrl();
            UnRegisterHoleReviveCtrl();
            UnRegisterHoleDeathCtrl();
            UnRegisterHoleMoveCtrl();
            // Null after OnDespawned, which has already returned the camera to the pool.
            if (m_PlayerCamera != null)
                PoolManager.Pools["BlackHoles"].Despawn(m_PlayerCamera, PoolManager.Pools["BlackHoles"].transform);
        }

        public override void AddKillCount(int killCount)
        {
            // After the base count, refreshes the kill UI and, in Battle, records the kill for
            // ranking.
            base.AddKillCount(killCount);
            UpdateUIKillCount();
            //经典模式杀人数记录  
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                //本次生命 杀人数  排行榜数据
                BattleRankData.AddPlayerKill();
            }

        }

        public override void SetAttackerName(string attackerName)
        {
            base.SetAttackerName(attackerName);

            // In Battle, the ranking stores who killed the player.
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                //生命被杀击杀人名称   排行榜数据
                BattleRankData.SetKillName(attackerName);
            }
        }

        public override void Death()
        {
            base.Death();
            // In Battle, the ranking is told the player is dead.
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                BattleRankData.IsPlayerDead = true;
            }
        }

        // Awake and Start do not rerun on a respawn, so the camera and events come back here.
        private void OnSpawned()
        {
            // The camera is only still set when no despawn came before, as on the first spawn;
            // returning avoids a second camera and doubled event handlers.
            if (m_PlayerCamera != null)
                return;
            SpawnCamera();
            RegisterEvents();
        }

        private void OnDespawned()
        {
            UnregisterEvents();
            // Returns the camera to the pool root; clearing the field lets the next OnSpawned
            // spawn a fresh one and keeps OnDestroy from despawning it again.
            PoolManager.Pools["BlackHoles"].Despawn(m_PlayerCamera, PoolManager.Pools["BlackHoles"].transform);
            m_PlayerCamera = null;
        }

        void OnDestroy()
        {
            ResumeHoleState();
        } 
    }
}
