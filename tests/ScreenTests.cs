/*
 * Drives the client's on-screen windows through drGUIs as drClient exposes it, then reads back the
 * lines drawn into GUI.shown. Each test fetches the data a window needs, opens the window,
 * advances time with Host.Run or Host.Frame, and asserts on exact drawn text or on flags such as
 * screenDimmed and notificationVisible. Because the constructor calls Ready(), every test here
 * starts from a readied client. Presses go through GUI.Press and Input.PressKey, so the windows
 * react on the frames that follow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The client's screens through drGUIs as drClient joins it: windows, notifications, console.</summary>
public class ScreenTests : ClientHelper
{
    public ScreenTests() { Ready(); }

    /// <summary>
    /// Returns the first drawn line containing part, or null, so Assert.Null(Line(...)) checks that
    /// nothing with that text is on screen.
    /// </summary>
    static string Line(string part) { return GUI.shown.FirstOrDefault(l => l.Contains(part)); }

    [Fact]
    public void AchievementsWindowGreysWhatIsNotAwarded()
    {
        Run(drClient.Achievement.FetchAchievements());
        // With false, every achievement appears on one row, and the unawarded ones are marked
        // "(off)"; only the cannon one is awarded at this point.
        drClient.Gui.DisplayAchievements(false);
        Host.Run(0.5f);
        Assert.Contains("== Achievements ==", GUI.shown);
        string row = Line("Fire the cannon once.");
        Assert.DoesNotContain("Fire the cannon once. (off)", row);
        Assert.Contains("Hit three targets without a miss. (off)", row);
        Assert.Contains("Finish level 10. (off)", row);
        // With true, the row is expected to hold only awarded achievements, so the cannon line
        // matches exactly and level 10 disappears.
        drClient.Gui.DisplayAchievements(true);
        Host.Frame();
        Assert.Equal("Fire the cannon once.", Line("Fire the cannon once."));
        Assert.Null(Line("Finish level 10."));
    }

    [Fact]
    public void LeaderboardsWindowHasATabEachAndClosesWithX()
    {
        // Both boards must be fetched first; GetLeaderboards returns what is already held, and the
        // window gets one tab per board.
        Run(drClient.Leaderboard.FetchEntries(1, 10));
        Run(drClient.Leaderboard.FetchEntries(2, 10));
        drClient.Gui.DisplayLeaderboards(drClient.Leaderboard.GetLeaderboards(1, 2));
        Host.Run(0.5f);
        Assert.True(drClient.Gui.screenDimmed);
        Assert.Contains("[High Scores] | [Fastest Level]", GUI.shown);
        Assert.Contains("Name | Score | Level", GUI.shown);
        Assert.Contains("Ada Ace | 900 | 12", GUI.shown);
        // Switching to the second tab redraws the rows from that board, where Ada Ace's value is
        // 9.
        GUI.Press("Fastest Level");
        Host.Run(0.1f);
        Assert.Contains("Ada Ace | 9", GUI.shown);
        // The "x" button closes the window and lifts the dimming, so no Ada Ace row remains.
        GUI.Press("x");
        Host.Run(0.5f);
        Assert.False(drClient.Gui.screenDimmed);
        Assert.DoesNotContain("(screen dimmed)", GUI.shown);
        Assert.Null(Line("Ada Ace"));
    }

    [Fact]
    public void WindowWithNoLeaderboardsSaysSo()
    {
        drClient.Gui.DisplayLeaderboards();
        Host.Run(0.5f);
        Assert.Contains("There are no leaderboards to display.", GUI.shown);
    }

    [Fact]
    public void StoreBuyDebitsTheWalletAndIsOffWhenItCannotPay()
    {
        Run(drClient.Storefront.FetchStore(1));
        Run(drClient.Wallet.FetchWallet(1));
        drWallet wallet = drClient.Wallet.GetWallet(1);
        drClient.Gui.DisplayStores(wallet, drClient.Storefront.GetStore(1));
        Host.Run(0.5f);
        Assert.Contains("Iron Ball | 30 | A heavier cannon ball. | [Buy]", GUI.shown);
        // The wallet holds 100 after fetching, so the 500 item cannot be paid for and its Buy
        // button is drawn off.
        Assert.Contains("Golden Cannon | 500 | Shines, shoots the same. | [Buy] (off)", GUI.shown);
        // Only the enabled button takes the press, so 100 - 30 leaves 70; fetching again still
        // gives 70, which shows that the debit was kept by the service and not only locally.
        GUI.Press("Buy");
        Host.Run(0.1f);
        Assert.Equal(70, wallet.balance);
        Run(drClient.Wallet.FetchWallet(1));
        Assert.Equal(70, wallet.balance);
    }

    [Fact]
    public void NotificationGoesAfterItsPauseAndRemoveTakesAll()
    {
        drClient.Gui.ShowNotification("Level up", "You reached level 2");
        Host.Run(0.5f);
        Assert.Contains("<Level up>", GUI.shown);
        Assert.Contains("You reached level 2", GUI.shown);
        // After 0.5 + 2.5 = 3 seconds the notification has passed its pause and is gone.
        Host.Run(2.5f);
        Assert.False(drClient.Gui.notificationVisible);
        Assert.DoesNotContain("<Level up>", GUI.shown);

        drClient.Gui.ShowNotification("One", "first");
        drClient.Gui.ShowNotification("Two", "second");
        Host.Run(0.5f);
        // Two notifications are queued; one RemoveNotification call clears both, and two frames
        // let the change reach the screen.
        drClient.Gui.RemoveNotification();
        Host.Frame();
        Host.Frame();
        Assert.False(drClient.Gui.notificationVisible);
        Assert.Null(Line("second"));
    }

    [Fact]
    public void ConsoleShowsAndHidesWithItsKey()
    {
        Input.PressKey(drClient.consoleToggleKey);
        Host.Frame();
        Assert.Contains("<Console>", GUI.shown);
        // The console lists log lines from start-up, such as the achievement fetch done by
        // Ready().
        Assert.Contains("Fetched Game Achievements", GUI.shown);
        // Closing with KeyCode.BackQuote only works if that key is the toggle key.
        Input.PressKey(KeyCode.BackQuote);
        Host.Frame();
        Assert.DoesNotContain("<Console>", GUI.shown);
    }

    class EmbedBoard : MonoBehaviour
    {
        /// <summary>
        /// Embed is called on every OnGUI pass, so the table appears as soon as board 1 has
        /// entries.
        /// </summary>
        void OnGUI() { drClient.Leaderboard.Embed(1); }
    }

    [Fact]
    public void EmbedDrawsTheTableFromOnGUI()
    {
        new GameObject("Board").AddComponent<EmbedBoard>();
        Host.Frame();
        // Before the fetch, Embed draws no table header.
        Assert.Null(Line("Rank"));
        Run(drClient.Leaderboard.FetchEntries(1, 10));
        Host.Frame();
        Assert.Contains("Rank | Name | Score | Level", GUI.shown);
        // The embedded table adds a Rank column and shows usernames, not the platform names the
        // window uses.
        Assert.Contains("1 | ace | 900 | 12", GUI.shown);
    }
}
