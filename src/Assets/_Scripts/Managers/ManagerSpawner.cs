/*
 * When a client starts in a process that is also running the server, instantiates the DataManager
 * prefab and spawns it on the network.
 */
using FishNet;
using FishNet.Managing;
using FishNet.Object;
using UnityEngine;

public class ManagerSpawner : NetworkBehaviour
{

    public GameObject Datamanager;
    public override void OnStartClient()
    {
        if (!InstanceFinder.ServerManager.Started)
        {
            return;
        }
        GameObject NewDataManager = Instantiate(Datamanager);
        InstanceFinder.ServerManager.Spawn(NewDataManager);

    }
}
