// Stand-in for the FishNet networking library: only the members that src/ calls. One process is server
// and client at once, as a host is, so an Rpc call runs its body in place.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FishNet
{
    public static class InstanceFinder
    {
        public static Managing.ServerManager ServerManager = new Managing.ServerManager();
    }
}

namespace FishNet.Managing
{
    public class ServerManager
    {
        public List<GameObject> Spawned = new List<GameObject>();
        public bool Started = true;

        /// <summary>
        /// Spawn only records the object here; FishNet also spawns it over the network.
        /// </summary>
        public void Spawn(GameObject networkObject)
        {
            Spawned.Add(networkObject);
        }
    }
}

namespace FishNet.Connection
{
    public class NetworkConnection
    {
    }
}

namespace FishNet.Object
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public Connection.NetworkConnection LocalConnection = new Connection.NetworkConnection();

        public virtual void Awake()
        {
        }

        public virtual void OnStartClient()
        {
        }
    }

    public class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    public class TargetRpcAttribute : Attribute
    {
    }
}

namespace FishNet.Component.ColliderRollback
{
}

namespace FishNet.Object.Synchronizing
{
}

namespace FishNet.Transporting
{
}
