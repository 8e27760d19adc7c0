namespace BlackHole.Battle
{
    //排行榜模式玩家数据
    public static class BattleRankData
    {
        public static int PlayerKillCount;

        public static string KillName;

        public static bool IsPlayerDead;

        public static void AddPlayerKill()
        {
            PlayerKillCount++;
        }

        public static void SetKillName(string killName)
        {
            KillName = killName;
        }
    }
}
