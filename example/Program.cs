// The services client's example: the player's drClient (with the settings that the server stand-in's
// seed expects) and a game script that, once the client is ready, uses each module and prints what
// the call left behind, then shows two windows.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Main sends the engine's log to the console, creates only the services client and one ExampleGame
/// object, then drives frames until ExampleGame.done is set or Time.time reaches 60 seconds.
/// ExampleGame.Start runs as a coroutine that waits for drClient.isReady. It then yields on each
/// module call in turn, so each request ends before the next begins and before the object it fills
/// is read. The static done flag is the only state the two classes share.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The indent keeps the client's log lines apart from the script's own output.
        Debug.output = line => Console.WriteLine("  log: " + line);
        // Only the client is built here, not the cannon scene that Scene.Build makes.
        Scene.Client();
        new GameObject("Example").AddComponent<ExampleGame>();
        while (!ExampleGame.done && Time.time < 60f) Host.Frame();
    }
}

public class ExampleGame : MonoBehaviour
{
    public static bool done;

    IEnumerator Start()
    {
        while (!drClient.isReady) yield return null;
        drUser me = drClient.User.localUser;
        // Start ends early here but still sets done, so Main's loop stops at once instead of
        // running to 60 seconds.
        if (me == null) { Console.WriteLine("No local user: is the server stand-in running, and https_proxy and SSL_CERT_FILE set?"); done = true; yield break; }
        Console.WriteLine("Local user: " + me.name + " (" + me.id + ")");

        yield return StartCoroutine(drClient.Leaderboard.PostScore(1, 420, 3));
        yield return StartCoroutine(drClient.Leaderboard.FetchEntries(1, 10));
        drLeaderboard board = drClient.Leaderboard.GetLeaderboard(1);
        Console.WriteLine("Leaderboard " + board.name + ":");
        foreach (drLeaderboardEntry entry in board.entries)
            Console.WriteLine("  " + entry.rank + ". " + entry.user.username + " " + entry.score + " (" + board.val1Name + " " + entry.val1 + ")");

        yield return drClient.Achievement.Award(drClient.Achievement.GetAchievement(2));
        yield return StartCoroutine(drClient.Achievement.FetchAchievements());
        Console.WriteLine("Achievements of " + me.name + ":");
        foreach (drAchievement achievement in me.achievements) Console.WriteLine("  " + achievement.name + ", awarded " + achievement.dateAwarded.ToString("yyyy-MM-dd"));

        Hashtable save = new Hashtable();
        save["level"] = 3;
        save["keys"] = new ArrayList { "kettu", "lintu", "talo" };
        yield return drClient.DataStore.Save(save);
        yield return StartCoroutine(drClient.DataStore.Load());
        Console.WriteLine("Data loaded back: " + me.data);

        yield return StartCoroutine(drClient.Wallet.FetchWallet(1));
        drWallet wallet = drClient.Wallet.GetWallet(1);
        Console.WriteLine("Wallet 1: " + wallet.balance);
        yield return StartCoroutine(drClient.Wallet.Credit(1, 50));
        Console.WriteLine("After a credit of 50: " + wallet.balance);
        yield return StartCoroutine(drClient.Wallet.Debit(1, 20));
        Console.WriteLine("After a debit of 20: " + wallet.balance);

        yield return StartCoroutine(drClient.Storefront.FetchStore(1));
        drStore store = drClient.Storefront.GetStore(1);
        Console.WriteLine("Store 1:");
        foreach (drItem item in store.items) Console.WriteLine("  " + item.name + " for " + item.price + ": " + item.description);
        // An empty store would make this index throw and end the coroutine before done is set,
        // leaving Main to stop at 60 seconds.
        drItem bought = store.items[0];
        // By drStorefront.Buy's arguments, locker 1 slot 1 takes the item and wallet 1 pays for
        // it.
        yield return StartCoroutine(drClient.Storefront.Buy(bought.id, 1, 1, 1, 1));
        // Buy only logs the balance its answer gives, so the wallet is fetched again before it is
        // printed.
        yield return StartCoroutine(drClient.Wallet.FetchWallet(1));
        Console.WriteLine("After buying " + bought.name + ": " + wallet.balance);
        yield return StartCoroutine(drClient.Locker.FetchLocker(1));
        Console.WriteLine("Locker 1:");
        foreach (drLockerItem held in drClient.Locker.GetLocker(1).items) Console.WriteLine("  slot " + held.slotId + ": " + held.quantity + " x " + held.item.name);

        drClient.Gui.DisplayLeaderboards(board);
        // The waits let frames pass, so the window is drawn before PrintScreen reads GUI.shown.
        yield return new WaitForSeconds(0.5f);
        PrintScreen();
        drClient.Gui.DisplayStores(wallet, store);
        yield return new WaitForSeconds(0.5f);
        PrintScreen();
        // Presses the store window's button by its label.
        GUI.Press("Buy");
        yield return new WaitForSeconds(0.1f);
        Console.WriteLine("After Buy in the store window: " + wallet.balance);
        done = true;
    }

    static void PrintScreen()
    {
        Console.WriteLine("Screen:");
        foreach (string line in GUI.shown) Console.WriteLine("  " + line);
    }
}
