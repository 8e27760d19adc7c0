using System;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine;

namespace BlackHole.Player
{
    //黑洞等级表的一行
    public class PlayerHole
    {
        public string Level;
        public float Radius;
        public float CamDistanceScale;
        public int Score;
        public int RequiredScore;
    }

    //黑洞数据
    public class HoleData
    {
        public event Action<int, int, int> AddScoreEvent;
        public event Action<PlayerHole, PlayerHole> LevelUpEvent;

        public string PlayerName;
        public string AttackerName;
        public int CurrentHoleLevel;
        public PlayerHole CurrentHoleData;
        public PlayerHole NextHoleLevelData;
        public int CurrentScore_ThisLife;
        public int CurrentScore_Total;
        public int CurrentKillCount_ThisLife;
        public int CurrentKillCount_Total;

        public virtual void InitializeData()
        {
            ResetLevelData();
            CurrentScore_Total = 0;
            CurrentKillCount_Total = 0;
        }

        public void ResetLevelData()
        {
            CurrentHoleLevel = 1;
            SetLevelRows();
            CurrentScore_ThisLife = 0;
            CurrentKillCount_ThisLife = 0;
        }

        public void AddScore(int score)
        {
            CurrentScore_ThisLife += score;
            CurrentScore_Total += score;
            AddScoreEvent?.Invoke(score, CurrentScore_ThisLife, CurrentScore_Total);
        }

        public virtual void CheckLevelUp()
        {
            if (CurrentHoleLevel >= GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel)
            {
                Debug.Log("Max Level achieved! Level: " + CurrentHoleLevel);
            }
            else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore)
            {
                LevelUp();
            }
        }

        protected void LevelUp()
        {
            CurrentHoleLevel++;
            SetLevelRows();
            LevelUpEvent?.Invoke(CurrentHoleData, NextHoleLevelData);
        }

        private void SetLevelRows()
        {
            LocalDataMgr dataMgr = GarvedexGameKernel.Get<LocalDataMgr>();
            CurrentHoleData = dataMgr.PlayerHoles[CurrentHoleLevel - 1];
            NextHoleLevelData = dataMgr.PlayerHoles[Math.Min(CurrentHoleLevel, dataMgr.MaxHoleLevel - 1)];
        }
    }
}
