// Stands in for the scene's hole and prop prefabs: builds their objects as the prefabs lay them out.
using BlackHole.SceneObject;
using UnityEngine;
using UnityEngine.UI;

namespace BlackHole
{
    public static class Prefabs
    {
        // root / SizeScaler (SphereCollider) / SpinHolder, ColliderScaleSyncHolder / Crown, HoleUI (Text)
        public static GameObject Hole(string name, Vector3 position)
        {
            GameObject root = new GameObject(name);
            root.transform.position = position;
            Transform sizeScaler = Child("SizeScaler", root.transform);
            sizeScaler.gameObject.AddComponent<SphereCollider>();
            Child("SpinHolder", sizeScaler);
            Transform syncHolder = Child("ColliderScaleSyncHolder", sizeScaler);
            Child("Crown", syncHolder);
            Child("HoleUI", syncHolder).gameObject.AddComponent<Text>();
            return root;
        }

        public static ObjBase Prop(Vector3 position, int consumeLevel, int score)
        {
            GameObject prop = new GameObject("Prop" + consumeLevel);
            prop.tag = "Consumable";
            prop.transform.position = position;
            prop.AddComponent<SphereCollider>().radius = 0.3f + 0.2f * consumeLevel;
            ObjBase obj = prop.AddComponent<ObjBase>();
            obj.m_objectData = new Props { ConsumeLevel = consumeLevel, Score = score };
            return obj;
        }

        private static Transform Child(string name, Transform parent)
        {
            Transform child = new GameObject(name).transform;
            child.SetParent(parent);
            return child;
        }
    }
}
