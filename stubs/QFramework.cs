// Stand-in for QFramework: MonoSingleton and the Transform scale extensions.
using UnityEngine;

namespace QFramework
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return s_instance;
            }
        }
    }

    public static class TransformExtension
    {
        public static Transform LocalScale(this Transform self, float scale)
        {
            return self.LocalScale(new Vector3(scale, scale, scale));
        }

        public static Transform LocalScale(this Transform self, Vector3 scale)
        {
            self.localScale = scale;
            return self;
        }
    }
}
