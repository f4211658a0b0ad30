/*
 * Tests of the skin, coin and win calls on the manager that Host.Setup spawns. The constructor
 * runs before each test, so each one starts from a fresh temp data folder, picks skin 0 and
 * records the starting coins, 500. Results are then checked both in the saved JSON and in the user
 * held in memory.
 */
using System.Collections.Generic;
using System.IO;
using FishNet;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class JobTests
{
    DataManager data;
    int coins;

    public JobTests()
    {
        // A new temp folder per test keeps each test's save file apart.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        DataManager.instance = null;
        Host.Setup();
        data = DataManager.instance;
        data.SetUserSkinLocal(0);
        coins = data.myUser.coins;
    }

    void AssertSavedAndHeld(int coins, int wins, params int[] unlocked)
    {
        // Checking both copies catches a change that is made in memory but not saved, or the
        // reverse.
        foreach (BallUser user in new[] { JsonConvert.DeserializeObject<BallUser>(Host.SavedJson()), data.myUser })
        {
            Assert.Equal(coins, user.coins);
            Assert.Equal(wins, user.wins);
            Assert.Equal(unlocked, user.UnlockedSkins);
        }
    }

    [Fact]
    public void StartMakesTheFirstDataManagerTheInstanceAndDestroysTheCopy()
    {
        List<GameObject> spawned = InstanceFinder.ServerManager.Spawned;
        // The spawned list is static and grows across tests, so it is read from its end: ^2 is
        // this Setup's first spawn and ^1 its second.
        Assert.Same(spawned[^2], data.gameObject);
        Assert.False(spawned[^2].destroyed);
        Assert.True(spawned[^1].destroyed);
    }

    [Fact]
    public void PickASkin()
    {
        Skin picked = null;
        data.OnUserSkinUpdate.AddListener(skin => picked = skin);
        data.SetUserSkinLocal(1);
        Assert.Equal(1, data.myUser.SkinIndex);
        Assert.Same(data.AllSkins[1], picked);
        Assert.Equal(1, JsonConvert.DeserializeObject<BallUser>(Host.SavedJson()).SkinIndex);
    }

    [Fact]
    public void BuyASkin()
    {
        BallUser updated = null;
        BallUser bought = null;
        data.OnUserDataUpdate.AddListener(user => updated = user);
        data.OnUserBuySkinUpdate.AddListener(user => bought = user);
        data.UpdateSkinCoinData(1, 300);
        // 500 - 300 leaves 200 coins, and skin 1 joins skin 0 as unlocked.
        AssertSavedAndHeld(coins - 300, 0, 0, 1);
        Assert.Same(data.myUser, updated);
        Assert.Same(data.myUser, bought);
    }

    [Fact]
    public void CountAWin()
    {
        data.UpdateUserWinsData();
        AssertSavedAndHeld(coins, 1, 0);
    }

    [Fact]
    public void RewardAWonMatch()
    {
        data.UpdateUserMatchWin();
        // A won match gives 500 + 200 = 700 coins and one win.
        AssertSavedAndHeld(coins + 200, 1, 0);
    }

    [Fact]
    public void ClearThePlayerPrefs()
    {
        PlayerPrefs.store["level"] = "3";
        data.ClearPlayerPref();
        Assert.Empty(PlayerPrefs.store);
    }
}
