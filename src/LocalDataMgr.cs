using System.Collections.Generic;
using System.Globalization;
using BlackHole.Player;
using UnityEngine;

namespace BlackHole.Managers
{
    public enum SceneType
    {
        Classic,
        Battle,
    }

    //本地数据管理
    public class LocalDataMgr
    {
        public List<PlayerHole> PlayerHoles = new List<PlayerHole>();

        public SceneType CurLoadSceneType = SceneType.Classic;

        public int MaxHoleLevel { get { return PlayerHoles.Count; } }

        public LocalDataMgr()
        {
            // One row a level, in level order, after the header.
            string[] lines = Resources.Load<TextAsset>("PlayerHole").text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Trim().Split(',');
                if (cells.Length < 5)
                    continue;
                PlayerHoles.Add(new PlayerHole
                {
                    Level = cells[0],
                    Radius = float.Parse(cells[1], CultureInfo.InvariantCulture),
                    CamDistanceScale = float.Parse(cells[2], CultureInfo.InvariantCulture),
                    Score = int.Parse(cells[3]),
                    RequiredScore = int.Parse(cells[4]),
                });
            }
        }
    }
}
