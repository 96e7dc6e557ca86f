/*
 * Drives the scene that Scene.Build makes through the stub host: it presses GUI buttons, sets
 * mouse and axis input, and advances time with Host.Frame for one frame or Host.Run for a span of
 * seconds. It then asserts on the game's static fields, on objects counted by tag or name, and on
 * the GUI text. xUnit builds a new instance for each test, so the constructor gives every test a
 * fresh scene after resetting the statics, which keep their values between tests. The assembly
 * attribute runs tests one at a time because they share this static state. Press, Shoot and
 * NewGame wrap the input sequences the tests repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The cannon game in the scene that the player builds, driven as the player drives it.</summary>
public class GameTests
{
    StartAll startAll;

    public GameTests()
    {
        // Static game state outlives a test, so level, clock, score, run flag and cannon power are
        // put back to a level-one start before the scene is built.
        StartAll.LevelNo = 1; StartAll.oldLevelNo = 1; StartAll.PELIAIKA = 30; StartAll.PISTEET = 0; StartAll.Running = 0;
        CannonControll.CannonPower = 0;
        startAll = Scene.Build(false);
        Host.Frame();
    }

    /// <summary>
    /// Two frames run after each press before the caller asserts on state or GUI.shown.
    /// </summary>
    static void Press(string text) { GUI.Press(text); Host.Frame(); Host.Frame(); }
    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
    static GameObject Target(string name) { return GameObject.Find(name); }

    /// <summary>
    /// NEW GAME leads to a screen whose GO button starts play, as the first test shows.
    /// </summary>
    void NewGame() { Press("NEW GAME"); Press("GO"); }

    /// <summary>Aims at the object's screen point, holds the mouse for the given time and lets go.</summary>
    static void Shoot(GameObject target, float hold)
    {
        // Aiming works by projecting the target's world position to screen pixels with the stub
        // camera, so the mouse sits right over it.
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Frame();
        Input.SetMouseButton(true);
        Host.Run(hold);
        Input.SetMouseButton(false);
        Host.Frame();
    }

    [Fact]
    public void MenuStartsLevelOneAndShowsHowToPlay()
    {
        Assert.Contains("[NEW GAME]", GUI.shown);
        Press("HOW TO PLAY");
        // Both how-to-play texts must be on screen together.
        Assert.Contains(StartAll.ohje44, GUI.shown);
        Assert.Contains(StartAll.ohje33, GUI.shown);
        Press("OK");
        // Judging by these asserts, PeliTila 0 is the menu, 1 is play and 6 is a finished level.
        Assert.Equal(0, StartAll.PeliTila);
        NewGame();
        Assert.Equal(1, StartAll.PeliTila);
        Assert.Equal(1, StartAll.LevelNo);
        Assert.Contains("LEVEL 1 KEY:  kettu", GUI.shown);
    }

    [Fact]
    public void LevelSpawnsOnceAndClockCountsDown()
    {
        NewGame();
        Host.Run(3f);
        Assert.Equal(1, Count("Leveli"));
        Assert.Equal(1, Count("CannonTag"));
        Assert.Equal(3, Count("Kohde"));
        Assert.Equal(GameObject.Find("CannonSpawn").transform.position, GameObject.FindWithTag("CannonTag").transform.position);
        Assert.Single(Host.Scene(), o => o.name == "Ghost(Clone)");
        // 3 seconds of play take the 30-second clock to 27, which the GUI shows as well.
        Assert.Equal(27, StartAll.PELIAIKA);
        Assert.Contains("TIME       27", GUI.shown);
    }

    [Fact]
    public void LevelKeyOpensItsLevelAndUnknownKeyOpensOne()
    {
        Press("INPUT LEVEL KEY");
        GUI.Type("lintu"); Host.Frame();
        // Typing a key shows which level it opens, and an unknown word falls back to level 1;
        // "talo" then plays level 3.
        Assert.Contains("OPENS LEVEL  2", GUI.shown);
        GUI.Type("nothing"); Host.Frame();
        Assert.Contains("OPENS LEVEL  1", GUI.shown);
        GUI.Type("talo"); Host.Frame();
        Press("PLAY LEVEL");
        Press("GO");
        Assert.Equal(3, StartAll.LevelNo);
        Assert.Equal(1, Count("Leveli"));
    }

    [Fact]
    public void MenuStopsTheClockAndBackResumesIt()
    {
        NewGame();
        Host.Run(2f);
        Press("MENU");
        // The menu sets timeScale to 0, so 3 seconds of Host.Run leave the clock where it was, and
        // BACK lets it run again: 2 more seconds take it to left - 2.
        Assert.Equal(0f, Time.timeScale);
        int left = StartAll.PELIAIKA;
        Host.Run(3f);
        Assert.Equal(left, StartAll.PELIAIKA);
        Press("BACK");
        Assert.Equal(1, StartAll.PeliTila);
        Host.Run(2f);
        Assert.Equal(left - 2, StartAll.PELIAIKA);
    }

    [Fact]
    public void NextLevelBanksSecondsLeftAndLastLevelRestartsAtOne()
    {
        NewGame();
        StartAll.PISTEET = 40; StartAll.PELIAIKA = 12; StartAll.PeliTila = 6;
        Press("NEXT LEVEL");
        // Seconds left are added to the score: 40 + 12 = 52. The next level then starts with the
        // clock back at 30.
        Assert.Equal(52, StartAll.PISTEET);
        Assert.Equal(2, StartAll.LevelNo);
        Assert.Equal(30, StartAll.PELIAIKA);
        // On the last level the finished screen has no NEXT LEVEL button, and its thank-you button
        // starts over at level 1 with a score of 0.
        StartAll.LevelNo = StartAll.LevelCount; StartAll.PeliTila = 6;
        Host.Frame();
        Assert.DoesNotContain("[NEXT LEVEL ]", GUI.shown);
        Press("Thank you for playing!");
        Assert.Equal(1, StartAll.LevelNo);
        Assert.Equal(0, StartAll.PISTEET);
        Assert.Equal(1, StartAll.PeliTila);
    }

    [Fact]
    public void ChargedShotDestroysTheTargetAimedAt()
    {
        NewGame();
        GameObject target = Target("Kohde3");
        Transform spring = GameObject.Find("Spring").transform;
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Frame();
        Input.SetMouseButton(true);
        Host.Run(0.5f);
        // Half a second of holding gives 60 to 80 power, and the spring is pulled back by power /
        // 200 from 1.65; for example, power 70 puts it at 1.3.
        Assert.InRange(CannonControll.CannonPower, 60, 80);
        Assert.Equal(1.65f - CannonControll.CannonPower / 200f, spring.localPosition.z, 3);
        Host.Run(0.5f);
        Input.SetMouseButton(false);
        Host.Run(1f);
        Assert.False(target);
        Assert.Equal(2, Count("Kohde"));
        // Each shot costs 10 and each hit gains 80, so this shot leaves -10 + 80 = 70.
        Assert.Equal(-10 + 80, StartAll.PISTEET);
        Assert.Equal(0, CannonControll.CannonPower);
    }

    [Fact]
    public void PowerTopsOutAt201AndAMissCostsTen()
    {
        NewGame();
        // The asserts below expect a shot at this screen point to hit no target.
        Input.mousePosition = new Vector3(700f, 550f, 0f);
        Host.Frame();
        Input.SetMouseButton(true);
        Host.Run(3f);
        // Three seconds of holding reach the top value of 201.
        Assert.Equal(201, CannonControll.CannonPower);
        Input.SetMouseButton(false);
        Host.Run(0.1f);
        // 0.1 seconds after release, the ball is still in flight and only the 10-point cost has
        // been taken.
        Assert.Equal(1, Count("CannonBall"));
        Assert.Equal(3, Count("Kohde"));
        Assert.Equal(-10, StartAll.PISTEET);
    }

    [Fact]
    public void LastTargetHitEndsTheLevel()
    {
        NewGame();
        foreach (string name in new[] { "Kohde1", "Kohde2", "Kohde3" })
        {
            Shoot(Target(name), 1f);
            Host.Run(1.5f);
        }
        Assert.Equal(0, Count("Kohde"));
        Assert.Equal(6, StartAll.PeliTila);
        // Three shots that each hit give 3 * 80 - 3 * 10 = 210.
        Assert.Equal(3 * 80 - 3 * 10, StartAll.PISTEET);
        Assert.Contains("[NEXT LEVEL ]", GUI.shown);
        Assert.Equal(0, Count("CannonBall"));
        Press("NEXT LEVEL");
        Assert.Equal(2, StartAll.LevelNo);
        Assert.Equal(3, Count("Kohde"));

        // Two targets are removed by hand, and a ball is placed on the last one with gravity off
        // so that it stays there for the next frame's trigger check.
        Object.Destroy(Target("Kohde1")); Object.Destroy(Target("Kohde2"));
        Host.Frame();
        Transform ball = (Transform)Object.Instantiate(GameObject.FindWithTag("CannonTag").GetComponent<CannonControll>().pfCannonBall,
            Target("Kohde3").transform.position, Quaternion.identity);
        ball.rigidbody.useGravity = false;
        Host.Frame();
        Assert.Equal(6, StartAll.PeliTila);
    }

    [Fact]
    public void BallTouchingWallIsDestroyed()
    {
        NewGame();
        GameObject floor = GameObject.Find("Floor");
        Transform ball = (Transform)Object.Instantiate(GameObject.FindWithTag("CannonTag").GetComponent<CannonControll>().pfCannonBall,
            floor.transform.position + new Vector3(0f, 0.5f, 3f), Quaternion.identity);
        Host.Run(0.3f);
        Assert.False(ball);
        Assert.Equal(1, StartAll.PeliTila);
    }

    [Fact]
    public void BallBreaksIntoFragmentsThatPushOnlyBodies()
    {
        // No NEW GAME here, so only this ball and the two test boxes take part.
        Transform prefab = startAll.pfCannon.GetComponent<CannonControll>().pfCannonBall;
        Vector3 at = new Vector3(0f, 50f, 0f);
        Transform ball = (Transform)Object.Instantiate(prefab, at, Quaternion.identity);
        ball.rigidbody.useGravity = false;
        GameObject body = new GameObject("Body");
        // The box 1 below and 0.5 forward has a Rigidbody, and the one 0.5 back has none; only the
        // first should be pushed.
        body.transform.position = at + new Vector3(0f, -1f, 0.5f);
        body.AddComponent<BoxCollider>();
        body.AddComponent<Rigidbody>().useGravity = false;
        GameObject still = new GameObject("Still");
        still.transform.position = at + new Vector3(0f, -1f, -0.5f);
        still.AddComponent<BoxCollider>();
        // The ball must break between 5.4 and 5.6 seconds after it appears, leaving 49 Frag
        // objects and a Poks clone.
        Host.Run(5.4f);
        Assert.Equal(0, Count("Frag"));
        Host.Run(0.2f);
        Assert.False(ball);
        Assert.Equal(49, Count("Frag"));
        Assert.NotNull(GameObject.Find("Poks(Clone)"));
        Assert.True(body.rigidbody.velocity.magnitude > 0.5f);
        Assert.Equal(at + new Vector3(0f, -1f, -0.5f), still.transform.position);
        // Exactly two fragments move along -x faster than 3 units per second.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Frag").Count(f => f.rigidbody.velocity.x < -3f));
        Host.Run(3f);
        // Three seconds after the break, the fragments and the Poks clone are all gone.
        Assert.Equal(0, Count("Frag"));
        Assert.Null(GameObject.Find("Poks(Clone)"));
    }

    [Fact]
    public void TimedDestroyDetachesChildrenWhenAsked()
    {
        GameObject parent = new GameObject("Parent");
        GameObject child = new GameObject("Child");
        child.transform.parent = parent.transform;
        AjastettuDestroy timer = parent.AddComponent<AjastettuDestroy>();
        timer.detachChildren = true;
        // The timer removes the parent between 0.9 and 1.1 seconds, while the detached child
        // survives with no parent.
        Host.Run(0.9f);
        Assert.True(parent);
        Host.Run(0.2f);
        Assert.False(parent);
        Assert.True(child);
        Assert.Null(child.transform.parent);
    }

    [Fact]
    public void CannonAimsAtMousePointAndTargetsSpin()
    {
        NewGame();
        GameObject target = Target("Kohde3");
        Transform cannon = GameObject.FindWithTag("CannonTag").transform;
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Frame();
        Vector3 aim = target.transform.position + new Vector3(0.6f, 0f, 0f);
        // The expected aim keeps only the target's height and depth, with x forced to 0, so the
        // 0.6 x offset added above has no effect.
        aim.x = 0;
        Vector3 expected = (aim - cannon.position).normalized;
        Assert.True(Vector3.Distance(expected, cannon.forward) < 0.01f);
        float before = target.transform.eulerAngles.y;
        Host.Run(1f);
        // Targets turn 60 degrees about y per second, checked to whole degrees.
        Assert.Equal((before + 60f) % 360f, target.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void CamerasFollowAndLookAndWalkerJumpsAndLands()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(0f, 0f, 0f);
        GameObject follower = new GameObject("Follower");
        follower.AddComponent<SmoothFollow>().target = target.transform;
        Host.Run(3f);
        // After 3 seconds, the follower sits within 0.5 of the offset (0, 5, -10) from its target.
        Assert.True(Vector3.Distance(new Vector3(0f, 5f, -10f), follower.transform.position) < 0.5f);

        GameObject looker = new GameObject("Looker");
        looker.transform.position = new Vector3(10f, 0f, 0f);
        SmoothLookAt2 look = looker.AddComponent<SmoothLookAt2>();
        look.target = target.transform;
        look.smooth = false;
        Host.Frame();
        // The looker stands at x = 10 with the target at the origin, so with smoothing off it must
        // face -x.
        Assert.True(Vector3.Distance(-Vector3.right, looker.transform.forward) < 0.01f);

        GameObject mover = new GameObject("Mover");
        mover.AddComponent<LiikutaKameraa>();
        Input.SetAxis("Vertical", 1f);
        Host.Run(1f);
        // A full Vertical axis for 1 second moves the camera mover about 5 units along z.
        Assert.Equal(5f, mover.transform.position.z, 1);
        Input.SetAxis("Vertical", 0f);

        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        ground.transform.position = new Vector3(0f, -10.5f, 0f);
        GameObject walker = new GameObject("Walker");
        walker.transform.position = new Vector3(0f, -8f, 0f);
        walker.AddComponent<FPSWalker>();
        Host.Run(1f);
        // The ground's top is at -10.5 + 0.5 = -10, and the walker comes to rest 1 above it, at
        // -9.
        Assert.Equal(-9f, walker.transform.position.y, 2);
        Input.SetButton("Jump", true);
        Host.Run(0.1f);
        Input.SetButton("Jump", false);
        // A 0.1-second jump must lift the walker more than 0.1 above its rest height; 2 seconds
        // later it has landed on -9 again.
        Assert.True(walker.transform.position.y > -8.9f);
        Host.Run(2f);
        Assert.Equal(-9f, walker.transform.position.y, 2);
        Input.SetAxis("Horizontal", 1f);
        Host.Run(1f);
        // A full Horizontal axis for 1 second moves the walker between 5 and 6.5 units along x.
        Assert.InRange(walker.transform.position.x, 5f, 6.5f);
    }
}
