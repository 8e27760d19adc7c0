/*
 * Hole data for AI holes that overrides only the level-up check, so that growth is capped below
 * the maximum in the Battle scene.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine;
namespace BlackHole.Player
{
    public class EnemyHoleData : HoleData
    {
        public EnemyHoleData() : base() { }

        public override void InitializeData()
        {
            base.InitializeData();
        }

        /// <summary>
        /// Levels up at most once per call, when this life's score reaches the next level's
        /// required score; at the global maximum level it only logs.
        /// </summary>
        public override void CheckLevelUp()
        {
            if (CurrentHoleLevel >= GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel)
            {
                Debug.Log("Max Level achieved! Level: " + CurrentHoleLevel);
            }
            else
            {
                //排行榜两级以上不会升级
                if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
                {
                    // Example: with a maximum of 10, a Battle hole stops at level 8; the test is
                    // an equality, so only that exact level blocks.
                    if (CurrentHoleLevel == GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 2)
                    {
                        return;
                    }
                    else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore)
                    {
                         LevelUp();
                    }
                    
                }
                else
                {
                    if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore)
                        LevelUp();
                }
            }
        }
    }
}
