/*
 * Keeps each user's profile (skin, unlocked skins, coins, wins) on the client and stores it on the
 * server as one JSON file per UUID in a PlayersData folder under the application data path.
 * Client-facing methods forward to server RPCs. Most of these read the stored file, apply a
 * change, write it back and send the result to the caller through target RPCs, which replace
 * myUser and raise UnityEvents. The skin RPC instead writes the sent profile as is and sends
 * nothing back. A static field holds the first instance.
 */
using FishNet.Component.ColliderRollback;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet.Transporting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class BallUser
{
    public string username;
    public string email;
    public string password;
    public int SkinIndex;
    public List<int> UnlockedSkins;
    public int coins;
    public int wins;
}

[Serializable]
public class Skin
{
    public int ID;
    public string Name;
    public Sprite Sprite;
    public int Cost;
    public GameObject ThreeDPrefab;
}

public class DataManager : NetworkBehaviour
{

    public static DataManager instance;

    public BallUser myUser;
    public UnityEvent<Skin> OnUserSkinUpdate;
    public UnityEvent<BallUser> OnUserBuySkinUpdate;
    public UnityEvent<BallUser> OnUserDataUpdate;

    public string UserUUID;
    public Skin[] AllSkins;
    /// <summary>
    /// The first instance claims the static field; any later one destroys its whole GameObject.
    /// </summary>
    public override void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        Destroy(this.gameObject);
        
    }


    /// <summary>
    /// Index must lie within AllSkins. The skin event fires before the server save, so listeners
    /// react without waiting on the network.
    /// </summary>
    public void SetUserSkinLocal(int Index)
    {
        myUser.SkinIndex = Index;
        OnUserSkinUpdate.Invoke(AllSkins[Index]);
        SetUserSkinToServer(UserUUID, myUser);
    }

    public void UpdateSkinCoinData(int skinID, int skinCost)
    {
        SetUserToServerWithPurchase(UserUUID, myUser, skinCost, skinID);
    }

    public void UpdateUserWinsData()
    {
        SetUserWinsToServer(UserUUID,myUser);
    }
    
    public void UpdateUserMatchWin()
    {
        SetUserToServerMatchWon(UserUUID, myUser, 200,1);
    }
    [ServerRpc(RequireOwnership = false)]
    public void SetUserWinsToServer(string saveDataUUID, BallUser newData, NetworkConnection conn = null)
    {
        // Path.GetFileName drops any directory part of the UUID, so "abc" maps to
        // PlayersData/abc.json.
        string DataUUIDJsonName = Path.Combine(Application.dataPath, "PlayersData", Path.GetFileName(saveDataUUID) + ".json");
        // The stored copy, not newData, is the base for the change, and the file must already
        // exist or the read throws.
        BallUser oldData = JsonConvert.DeserializeObject<BallUser>(File.ReadAllText(DataUUIDJsonName));
        oldData.wins++;
        // FishNet fills conn with the calling client's connection, so the updated profile goes
        // back only to that client.
        ChangeLocalUserData(conn, oldData);
        string jsonString = JsonConvert.SerializeObject(oldData);
        File.WriteAllText(DataUUIDJsonName, jsonString);
    }

    [ServerRpc(RequireOwnership = false)]
    public void SetUserSkinToServer(string saveDataUUID, BallUser newData, NetworkConnection conn = null)
    {
        string DataUUIDJsonName = Path.Combine(Application.dataPath, "PlayersData", Path.GetFileName(saveDataUUID) + ".json");
        string jsonString = JsonConvert.SerializeObject(newData);
        File.WriteAllText(DataUUIDJsonName, jsonString);
    }

    [ServerRpc(RequireOwnership = false)]
    public void SetUserToServerWithPurchase(string saveDataUUID, BallUser newData, int cost, int NewSkinID, NetworkConnection conn = null)
    {
        string DataUUIDJsonName = Path.Combine(Application.dataPath, "PlayersData", Path.GetFileName(saveDataUUID) + ".json");
        BallUser oldData = JsonConvert.DeserializeObject<BallUser>(File.ReadAllText(DataUUIDJsonName));
        // With 500 stored coins and a cost of 200, the saved profile holds 300 coins and gains the
        // skin ID.
        oldData.coins -= cost;
        oldData.UnlockedSkins.Add(NewSkinID);
        ChangeLocalUserData(conn, oldData);
        string jsonString = JsonConvert.SerializeObject(oldData);
        File.WriteAllText(DataUUIDJsonName, jsonString);


        // With no caller connection, the host's own local connection receives the purchase update.
        if(conn == null)
        {
            conn = base.LocalConnection;
        }
        UpdateUserBoughtSkins(conn, oldData);
    }

    [ServerRpc(RequireOwnership = false)]
    public void SetUserToServerMatchWon(string saveDataUUID, BallUser newData, int WonCoins, int WonCrowns, NetworkConnection conn = null)
    {
        string DataUUIDJsonName = Path.Combine(Application.dataPath, "PlayersData", Path.GetFileName(saveDataUUID) + ".json");
        BallUser oldData = JsonConvert.DeserializeObject<BallUser>(File.ReadAllText(DataUUIDJsonName));
        // UpdateUserMatchWin passes 200 and 1, so 100 coins and 3 wins become 300 and 4.
        oldData.coins += WonCoins;
        oldData.wins += WonCrowns;
        ChangeLocalUserData(conn, oldData);
        string jsonString = JsonConvert.SerializeObject(oldData);
        File.WriteAllText(DataUUIDJsonName, jsonString);

        if (conn == null)
        {
            conn = base.LocalConnection;
        }
        ChangeLocalUserData(conn, oldData);
             
    }

    /// <summary>
    /// Runs on the client that owns conn and replaces the whole cached profile before notifying
    /// listeners.
    /// </summary>
    [TargetRpc]
    void ChangeLocalUserData(NetworkConnection conn, BallUser userData)
    {
        myUser = userData;
        OnUserDataUpdate.Invoke(userData);
    }
    [TargetRpc]
    void UpdateUserBoughtSkins(NetworkConnection conn, BallUser newUserData)
    {
        myUser = newUserData;
        OnUserBuySkinUpdate.Invoke(newUserData);
    }


    /// <summary>
    /// Available from the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("Clear PlayerPref")]
    public void ClearPlayerPref()
    {
        PlayerPrefs.DeleteAll();
    }
}
