// Stand-in for the ZallaVexFramework.Base game kernel: one instance of each module, made at its first request.
namespace ZallaVexFramework.Base
{
    public static class GarvedexGameKernel
    {
        private static class Module<T> where T : new()
        {
            public static readonly T Instance = new T();
        }

        public static T Get<T>() where T : new()
        {
            return Module<T>.Instance;
        }
    }
}
