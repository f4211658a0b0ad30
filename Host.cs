// The start: does the part of Unity, which holds the DataManager prefab in its scene, and of FishNet,
// which calls OnStartClient when the client starts; then makes the game's calls in turn.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Setup has to run before DataManager.instance is read, since it builds and spawns the manager
/// that Main then drives.
/// </summary>
public class Host
{
    public static void Main()
    {
        Setup();
        DataManager data = DataManager.instance;
        // The listeners are added before any call so that each update the calls raise is printed.
        data.OnUserSkinUpdate.AddListener(skin => Console.WriteLine("OnUserSkinUpdate: " + skin.Name));
        data.OnUserDataUpdate.AddListener(user => Console.WriteLine("OnUserDataUpdate: " + JsonConvert.SerializeObject(user)));
        data.OnUserBuySkinUpdate.AddListener(user => Console.WriteLine("OnUserBuySkinUpdate: " + JsonConvert.SerializeObject(user)));
        data.SetUserSkinLocal(0);
        data.UpdateUserMatchWin();
        // This buys skin 1 at its listed cost, 300 here, against the 500 coins given in Setup.
        data.UpdateSkinCoinData(1, data.AllSkins[1].Cost);
        data.SetUserSkinLocal(1);
        data.UpdateUserWinsData();
        data.ClearPlayerPref();
        // This prints the file written under PlayersData for the UUID set in Setup, after every
        // call above has run.
        Console.WriteLine("Saved: " + SavedJson());
    }

    public static void Setup()
    {
        GameObject prefab = new GameObject();
        DataManager data = prefab.AddComponent<DataManager>();
        // Fields are set on the prefab before it is spawned; the stub Instantiate copies
        // components memberwise, so every spawned copy shares these same arrays, lists and events.
        data.AllSkins = new Skin[]
        {
            new Skin { ID = 0, Name = "White", Cost = 0 },
            new Skin { ID = 1, Name = "Fire", Cost = 300 }
        };
        data.UserUUID = "local-player";
        data.myUser = new BallUser { username = "player", coins = 500, UnlockedSkins = new List<int> { 0 } };
        data.OnUserSkinUpdate = new UnityEvent<Skin>();
        data.OnUserBuySkinUpdate = new UnityEvent<BallUser>();
        data.OnUserDataUpdate = new UnityEvent<BallUser>();
        // The PlayersData folder is made here so that saves under it have a folder to go into.
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "PlayersData"));
        ManagerSpawner spawner = new GameObject().AddComponent<ManagerSpawner>();
        spawner.Datamanager = prefab;
        // OnStartClient runs twice, like two clients starting; the tests expect the first spawned
        // manager to stay and the second to be destroyed.
        spawner.OnStartClient();
        spawner.OnStartClient();
    }

    public static string SavedJson()
    {
        return File.ReadAllText(Path.Combine(Application.dataPath, "PlayersData", DataManager.instance.UserUUID + ".json"));
    }
}
