// Stand-in for the PathologicalGames pool manager: named SpawnPools that keep despawned instances for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    // The scene's pool object; it is registered under its GameObject's name.
    public class SpawnPool : MonoBehaviour
    {
        private readonly List<Transform> m_despawned = new List<Transform>();

        private void Awake()
        {
            PoolManager.Pools[name] = this;
        }

        // The prefabs' art is not here, so a new instance is a blank GameObject named after its prefab.
        public Transform Spawn(string prefabName, Transform parent)
        {
            Transform instance = m_despawned.Find(t => t.name == prefabName);
            if (instance == null)
                instance = new GameObject(prefabName).transform;
            m_despawned.Remove(instance);
            instance.SetParent(parent);
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned");
            return instance;
        }

        public void Despawn(Transform instance, Transform parent)
        {
            if (m_despawned.Contains(instance))
                return;
            m_despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent);
            instance.gameObject.BroadcastMessage("OnDespawned");
        }
    }
}
