// Stand-in for PoolManager (PathologicalGames): named spawn pools that hand out copies of the
// start program's prefabs, reuse despawned ones, and send OnSpawned / OnDespawned to the copy's
// components and its children's.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>A pool in the scene; its name is the key it registers under.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        readonly List<(string prefab, Transform item)> despawned = new List<(string, Transform)>();

        void Awake() { PoolManager.Pools[poolName.Length > 0 ? poolName : name] = this; }
        void OnDestroy()
        {
            foreach (var k in PoolManager.Pools.Where(p => p.Value == this).Select(p => p.Key).ToList()) PoolManager.Pools.Remove(k);
        }

        public Transform Spawn(string prefabName) => Spawn(prefabName, Vector3.zero, Quaternion.identity);
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform item;
            int i = despawned.FindIndex(d => d.prefab == prefabName && d.item);
            if (i >= 0)
            {
                item = despawned[i].item;
                despawned.RemoveAt(i);
                item.position = pos; item.rotation = rot;
                item.gameObject.SetActive(true);
            }
            else
            {
                var prefab = Resources.Load(prefabName) as GameObject;
                if (prefab == null) { Debug.LogError("SpawnPool: no prefab " + prefabName); return null; }
                item = ((GameObject)Instantiate(prefab, pos, rot)).transform;
                item.SetParent(transform);
                item.position = pos;
            }
            spawned[item] = prefabName;
            Broadcast(item, "OnSpawned");
            return item;
        }

        public bool IsSpawned(Transform item) => spawned.ContainsKey(item);

        public void Despawn(Transform item)
        {
            if (!spawned.TryGetValue(item, out var prefab)) { Debug.LogError("SpawnPool: " + item.name + " was not spawned by " + name); return; }
            spawned.Remove(item);
            Broadcast(item, "OnDespawned");
            item.gameObject.SetActive(false);
            // Reused only once despawned: what OnDespawned spawns (a token's bomb) is another copy.
            despawned.Add((prefab, item));
        }

        static void Broadcast(Transform t, string message)
        {
            t.gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
            foreach (Transform c in t) Broadcast(c, message);
        }
    }
}
