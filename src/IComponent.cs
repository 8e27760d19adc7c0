namespace BlackHole.Player
{
    public interface IComponent
    {
        void InitComponent(object obj);
    }

    public interface IHoleDeathCtrl
    {
        void HoleDeath();
    }

    public interface IHoleReviveCtrl
    {
        void Revive();
    }
}
