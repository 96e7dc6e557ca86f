/*
 * Exercises each drClient module, including users, achievements, data store, leaderboards,
 * wallets, store and locker, and utilities, with requests made through Run and results read back
 * from the module's cached objects. Unlike ScreenTests, the constructor does not call Ready(), so
 * a test can set start-up flags on client or static drClient settings first and then call Ready()
 * itself. Many checks rely on what Logged finds in the log output, because refused requests report
 * there instead of throwing. Cached objects such as a wallet or leaderboard are updated in place
 * by later fetches, so a reference taken earlier shows the new values.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The services client as drClient joins its modules, against the server stand-in.</summary>
public class ServiceTests : ClientHelper
{
    [Fact]
    public void StartUpFetchesSessionUserAchievementsAndWhatItIsAskedFor()
    {
        // These flags and id lists are set before Ready() so that start-up fetches each board,
        // locker, store and wallet along with the session, user and achievements.
        client.fetchLeaderboardsOnStart = true; client.leaderboardIdsToFetch.Add(1);
        client.fetchLockersOnStart = true; client.lockerIdsToFetch.Add(1);
        client.fetchStoresOnStart = true; client.storeIdsToFetch.Add(1);
        client.fetchWalletsOnStart = true; client.walletIdsToFetch.Add(1);
        // useDRMasterServer is set through the type, so it outlives this test; the last line of
        // the test sets it back to false.
        drClient.useDRMasterServer = true;
        Ready();
        Assert.Equal(drClient.Platform.Editor, drClient.platform);
        Assert.StartsWith("&_IDE_SESSION_ID=", drUtil.session);
        Assert.Equal("tester", drClient.User.localUser.username);
        Assert.True(drClient.User.localUser.platformImageLoaded);
        Assert.True(drClient.User.localUser.hasFetchedFriends);
        Assert.Equal(3, drClient.Achievement.gameAchievements.Length);
        Assert.True(drClient.Achievement.gameAchievements.All(a => a.iconLoaded));
        Assert.Equal(2, drClient.Leaderboard.GetLeaderboard(1).entries.Length);
        Assert.NotNull(drClient.Locker.GetLocker(1));
        Assert.Equal(2, drClient.Storefront.GetStore(1).items.Length);
        Assert.Equal(100, drClient.Wallet.GetWallet(1).balance);
        Assert.Equal("127.0.0.1", MasterServer.ipAddress);
        Assert.Equal(40, client.gameObject.name.Length);
        drClient.useDRMasterServer = false;
    }

    [Fact]
    public void StartWithoutSecretKeyReportsItAndIsReadyWhenRequestsFail()
    {
        // With an empty secret key, Ready() still completes; the key problem and the refused
        // requests appear in the log, and no local user is set.
        drClient.secretKey = "";
        Ready();
        Assert.True(Logged("Secret key has not been set."));
        Assert.True(Logged("Unknown versionId or secretKey"));
        Assert.Null(drClient.User.localUser);
    }

    [Fact]
    public void WebPlayerPlatformIsReadFromThePageAddress()
    {
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        // On the web player the platform comes from the page address, where the platform=facebook
        // query value becomes appPlatform.
        Application.srcValue = "http://games.example/cannon?platform=facebook&ref=menu";
        client.fetchLocalUserOnStart = false;
        Ready();
        Assert.Equal(drClient.Platform.WebSupported, drClient.platform);
        Assert.Equal("facebook", drClient.appPlatform);
    }

    [Fact]
    public void UsersFriendsAndImagesAreFetched()
    {
        client.fetchLocalUserOnStart = false;
        Ready();
        Run(drClient.User.FetchAllFriends());
        Run(drClient.User.FetchUser(2));
        Run(drClient.User.FetchAppFriends());
        Run(drClient.User.FetchImage(2));
        drUser me = drClient.User.localUser;
        Assert.Equal(new[] { 2 }, me.appFriends.Select(u => u.id));
        Assert.Equal(new[] { "Ada Ace", "Nora Nonplayer" }, me.socialNetworkFriends.Select(u => u.platformName));
        Assert.True(drClient.User.GetUser(2).platformImageLoaded);
        // GetUsers returns one slot for each id in order, with null for an id that has not been
        // fetched, here 99.
        drUser[] users = drClient.User.GetUsers(1, 2, 99);
        Assert.Equal("tester", users[0].username);
        Assert.Equal("ace", users[1].username);
        Assert.Null(users[2]);
    }

    [Fact]
    public void AchievementsAreAwardedFetchedAndUnawarded()
    {
        Ready();
        // Awarding sets latestAchievement straight away; the user's own lists change only after
        // FetchAchievements.
        Run(drClient.Achievement.Award(drClient.Achievement.GetAchievement(3)));
        Assert.Equal("Demolisher", drClient.Achievement.latestAchievement.name);
        Run(drClient.Achievement.FetchAchievements());
        drUser me = drClient.User.localUser;
        Assert.True(me.HasAchievement(3));
        Assert.True(me.achievements.First(a => a.id == 3).hasDate);
        Assert.Equal(new[] { 2 }, me.lockedAchievements.Select(a => a.id));
        // As with GetUsers, an unknown id gives a null slot at its position.
        Assert.Null(drClient.Achievement.GetAchievements(1, 9)[1]);
        Run(drClient.Achievement.Unaward(3));
        Run(drClient.Achievement.FetchAchievements());
        Assert.False(me.HasAchievement(3));
    }

    [Fact]
    public void DataIsSavedLoadedAndCleared()
    {
        Ready();
        Hashtable save = new Hashtable();
        save["level"] = 4;
        // The table is saved as JSON, and Load puts that JSON text into localUser.data; Clear sets
        // data to null, and a later Load logs that there is nothing to load.
        Run(drClient.DataStore.Save(save));
        Run(drClient.DataStore.Load());
        Assert.Equal("{\"level\":4}", drClient.User.localUser.data);
        Run(drClient.DataStore.Clear());
        Assert.Null(drClient.User.localUser.data);
        Run(drClient.DataStore.Load());
        Assert.True(Logged("You have no data to load"));
        Assert.Null(drClient.User.localUser.data);
    }

    [Fact]
    public void ScoresArePostedAndRankedByDirection()
    {
        Ready();
        // Board 1 ranks high scores first, so 420 lands between ace at 900 and rookie, at rank 2,
        // and the extra value 3 is returned as the string val1.
        Run(drClient.Leaderboard.PostScore(1, 420, 3));
        Run(drClient.Leaderboard.FetchEntries(1, 10));
        // The board object stays the same across fetches, so the later asserts on board see each
        // new set of entries.
        drLeaderboard board = drClient.Leaderboard.GetLeaderboard(1);
        Assert.Equal(new[] { "ace", "tester", "rookie" }, board.entries.Select(e => e.user.username));
        Assert.Equal(2, board.entries[1].rank);
        Assert.Equal("3", board.entries[1].val1);
        Run(drClient.Leaderboard.FetchEntries(1, 10, 1, true));
        Assert.Equal(new[] { "tester" }, board.entries.Select(e => e.user.username));
        Run(drClient.Leaderboard.FetchUserCentricLeaderboard(1, 1, 0, 1, false));
        Assert.Equal(new[] { "tester", "rookie" }, board.entries.Select(e => e.user.username));
        Run(drClient.Leaderboard.FetchEntry(1));
        Assert.Equal(420, drClient.Leaderboard.userEntry.score);

        // Board 2 ranks low first, so 15 does not beat 12 and is refused; 8 then beats the other
        // entry, 9, and leads.
        Run(drClient.Leaderboard.PostScore(2, 12));
        Run(drClient.Leaderboard.PostScore(2, 15));
        Assert.True(Logged("Did not beat user record"));
        Run(drClient.Leaderboard.PostScore(2, 8));
        Run(drClient.Leaderboard.FetchEntries(2, 10));
        drLeaderboard fastest = drClient.Leaderboard.GetLeaderboard(2);
        Assert.Equal(drLeaderboard.OrderDirection.Ascending, fastest.direction);
        Assert.Equal(new[] { 8, 9 }, fastest.entries.Select(e => e.score));
        Assert.Null(drClient.Leaderboard.GetLeaderboards(1, 2, 9)[2]);
    }

    [Fact]
    public void UnknownLeaderboardIsRefused()
    {
        Ready();
        // An unknown board is refused in both fetch and post; nothing is cached for it, and the
        // refusal is logged.
        Run(drClient.Leaderboard.FetchEntries(9, 10));
        Run(drClient.Leaderboard.PostScore(9, 10));
        Assert.Null(drClient.Leaderboard.GetLeaderboard(9));
        Assert.True(Logged("Unknown leaderboard 9"));

        API info = drAPI.Call["FetchLeaderboardInfo"];
        // The shared call table is changed so that the info request goes to another route; finally
        // puts the entry back, so other tests see the normal call even if the fetch throws.
        drAPI.Call["FetchLeaderboardInfo"] = new API("leaderboard/gone/", 1, info.controller, info.function, info.method, info.type);
        try { Run(drClient.Leaderboard.FetchEntries(1, 10)); }
        finally { drAPI.Call["FetchLeaderboardInfo"] = info; }
        Assert.Null(drClient.Leaderboard.GetLeaderboard(1));
    }

    [Fact]
    public void WalletsAreCreditedDebitedAndTransferredWithTokens()
    {
        Ready();
        // Starting from 100, +50 gives 150, -30 gives 120, and moving 20 to wallet 2 leaves 100.
        Run(drClient.Wallet.Credit(1, 50));
        drWallet wallet = drClient.Wallet.GetWallet(1);
        Assert.Equal(150, wallet.balance);
        Run(drClient.Wallet.Debit(1, 30));
        Run(drClient.Wallet.Transfer(1, 20, 2));
        Assert.Equal(100, wallet.balance);
        // Zeroing the local balance and fetching again shows that the balance is held by the
        // service: it returns 100.
        wallet.balance = 0;
        Run(drClient.Wallet.FetchWallet(1));
        Assert.Equal(100, drClient.Wallet.GetWallet(1).balance);
        // Each of the three money calls (credit, debit, transfer) logs one generated transaction
        // token.
        Assert.Equal(3, logs.Count(l => l.Contains("Generated a transaction token")));
    }

    [Fact]
    public void DebitPastTheBalanceIsRefused()
    {
        Ready();
        // Debiting 500 from 100 is refused and leaves the balance at 100.
        Run(drClient.Wallet.Debit(1, 500));
        Assert.Equal(100, drClient.Wallet.GetWallet(1).balance);
        Assert.True(Logged("Insufficient funds"));

        // For a wallet that cannot be fetched, credit and debit log the failure and do not throw.
        Run(drClient.Wallet.Credit(9, 5));
        Run(drClient.Wallet.Debit(9, 5));
        Assert.True(Logged("Wallet 9 could not be fetched"));
        Assert.False(Logged("NullReferenceException"));
    }

    [Fact]
    public void BoughtItemLandsInTheLockerAndIsPaidFor()
    {
        Ready();
        Run(drClient.Storefront.FetchStore(1));
        Assert.Equal("Iron Ball", drClient.Storefront.GetStore(1).items[0].name);
        // The purchase is sent through the listener object as a single space-separated string, and
        // time is advanced so it can finish before the locker is fetched.
        GameObject.Find("solvoBex Listener").GetComponent<drListener>().BuyItemFromStore("1 1 2 1 1");
        Host.Run(0.2f);
        Run(drClient.Locker.FetchLocker(1));
        drLockerItem held = drClient.Locker.GetLocker(1).items.Single();
        Assert.Equal(2, held.slotId);
        Assert.Equal("Iron Ball", held.item.name);
        Run(drClient.Wallet.FetchWallet(1));
        // The purchase put Iron Ball in slot 2 and cost 30, so 100 becomes 70.
        Assert.Equal(70, drClient.Wallet.GetWallet(1).balance);
    }

    [Fact]
    public void UtilFetchesTimeAndCallsLeftAndHashes()
    {
        Ready();
        Run(drClient.Util.FetchTime());
        // The fetched time must be within 60 seconds of the local clock.
        Assert.InRange(drClient.Util.lastTimeCheck, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
        Run(drClient.Util.FetchApiCallsLeft());
        Assert.InRange(drClient.Util.apiCallsLeft, 400, 499);
        Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", drUtil.drSha1.Sha1("abc"));
        Assert.True(drUtil.drSha1.IsNumeric("3.5"));
        Assert.False(drUtil.drSha1.IsNumeric("three"));
        Assert.Equal(12, drUtil.drSha1.GetRandomString(12).Length);
        // Normalize maps 5 in the range 0 to 20 to (5 - 0) / (20 - 0) = 0.25.
        Assert.Equal(0.25f, drUtil.Normalize(5f, 0f, 20f));
    }

    [Fact]
    public void WrongPasswordGetsNoSession()
    {
        Ready();
        string session = drUtil.session;
        // A failed login logs the reason and keeps the session from Ready().
        Run(drClient.Util.FetchSession("tester", "wrong"));
        Assert.Equal(session, drUtil.session);
        Assert.True(Logged("Wrong username or password"));
    }

    [Fact]
    public void UserNotYetFetchedGetsNoImageOrAchievements()
    {
        Ready();
        // User 3 has not been fetched, so both the image request and the achievement request are
        // refused and logged, and no user is cached.
        Run(drClient.User.FetchImage(3));
        Run(drClient.Achievement.FetchAchievements(3));
        Assert.True(Logged("this uuser has not been fetched yet"));
        Assert.True(Logged("User 3 hasn't been fetched from the server yet"));
        Assert.Null(drClient.User.GetUser(3));
    }

    [Fact]
    public void JsonRoundTripKeepsNestedTablesAndLists()
    {
        string json = "{\"a\":[1,\"two\",{\"b\":true,\"c\":null}],\"d\":{\"e\":[]}}";
        Hashtable decoded = (Hashtable)drJSON.JsonDecode(json);
        ArrayList list = (ArrayList)decoded["a"];
        // JSON numbers decode as double, so 1 comes back as 1.0.
        Assert.Equal(1.0, list[0]);
        Assert.Equal(true, ((Hashtable)list[2])["b"]);
        Assert.Empty((ArrayList)((Hashtable)decoded["d"])["e"]);
        // After encoding and decoding again, the key c is still present with a null value, and the
        // empty list stays empty.
        Hashtable again = (Hashtable)drJSON.JsonDecode(drJSON.JsonEncode(decoded));
        ArrayList listAgain = (ArrayList)again["a"];
        Assert.Equal(new object[] { 1.0, "two" }, listAgain.GetRange(0, 2).ToArray());
        Assert.True(((Hashtable)listAgain[2]).ContainsKey("c"));
        Assert.Null(((Hashtable)listAgain[2])["c"]);
        Assert.Empty((ArrayList)((Hashtable)again["d"])["e"]);
        // Input that is not valid JSON decodes to null instead of throwing.
        Assert.Null(drJSON.JsonDecode("not json"));
    }
}
