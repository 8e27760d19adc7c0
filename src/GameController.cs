using QFramework;

namespace BlackHole.Managers
{
    //游戏流程控制
    public class GameController : MonoSingleton<GameController>
    {
        public enum GameState
        {
            Ready,
            Playing,
        }

        public GameState CurGameState { get; set; }

        private void Start()
        {
            CurGameState = GameState.Playing;
        }
    }
}
