/*
 * Checks the game end to end through the console host. xUnit builds a fresh GameTests instance for
 * each test, and its constructor points PlayerPrefs at a new temp file, captures console output
 * and opens the main menu. Tests then drive the game with commands through Do, which returns only
 * what those commands printed, or with Game.Run and direct calls. They assert on printed lines,
 * Look output, saved prefs and engine objects found by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    readonly StringWriter output = new StringWriter();

    // A clean engine, its own PlayerPrefs file, and the main menu open.
    public GameTests() {
        // GetTempFileName creates an empty file, so the prefs start with no keys and the best
        // reads "0".
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        // Console.Out is process-wide, which is a second reason the tests must run one at a time.
        Console.SetOut(output);
        Game.Start();
    }

    string Do(params string[] commands) {
        output.GetStringBuilder().Clear();
        foreach (var c in commands) Game.Do(c);
        return output.ToString();
    }

    static int Count(string text, string line) {
        // TrimEnd drops the \r of Windows line ends, so a line counts only if the whole line
        // equals the text.
        return text.Split('\n').Count(l => l.TrimEnd() == line);
    }

    static GameObject Find(string name) {
        return Engine.objects.Find(o => o.name == name);
    }

    [Fact]
    public void MainMenuOpensWithTheSavedBest() {
        Assert.Contains("Panel: Menu  Highscore : 0", Do("look"));
        PlayerPrefs.SetString("Highscore", "42");
        Game.Start();
        var look = Do("look");
        Assert.Contains("Panel: Menu  Highscore : 42", look);
        Assert.DoesNotContain("Panel: Loading", look);
        Assert.DoesNotContain("Panel: Fade", look);
        Assert.NotNull(Find("Promotion").GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void MenuSceneryMovesUntilPlay() {
        var background = Find("Background").GetComponent<Renderer>().material;
        var wheel = Find("Wheel").transform;
        var offset = background.mainTextureOffset.x;
        var angle = wheel.eulerAngles.z;
        Game.Run(0.5f);
        // Half a second is 25 frames; with the speed of 0.01 set in Common, the test expects 0.25
        // more, wrapped below 1.
        Assert.Equal((offset + 0.25f) % 1, background.mainTextureOffset.x, 3);
        Assert.NotEqual(angle, wheel.eulerAngles.z);

        var cloud = Engine.objects.First(o => o.GetComponent<Clouds>());
        Assert.NotNull(cloud.GetComponent<SpriteRenderer>().sprite);
        var x = cloud.transform.position.x;
        Game.Run(1);
        Assert.Equal(x - 4, cloud.transform.position.x, 3);
        Game.Run(6);
        // Six more seconds carry the cloud past CloudEnd; the test expects it to be destroyed,
        // which makes it convert to false.
        Assert.False(cloud);

        Find("MainMenu").GetComponent<MainMenu>().Play();
        Game.Run(1.5f);
        offset = background.mainTextureOffset.x;
        angle = wheel.eulerAngles.z;
        Game.Run(0.4f);
        Assert.Equal(offset, background.mainTextureOffset.x);
        Assert.Equal(angle, wheel.eulerAngles.z);
        Assert.All(Engine.objects.Where(o => o.GetComponent<Clouds>()), c => Assert.Equal(0, c.GetComponent<Rigidbody2D>().velocity.x));
    }

    [Fact]
    public void PlayLoadsAStage() {
        Find("MainMenu").GetComponent<MainMenu>().Play();
        Game.Run(1.5f);
        Assert.True(Find("Loading").activeSelf);
        Game.Run(1);
        var text = output.ToString();
        // The click, the two stopped sounds and the new scene's heading must come in this order.
        Assert.Contains("Play: KlikSounds\nStop: Music\nStop: BikeSound\n== Stage", text.Replace("\r", ""));
        // Play may open either stage, build index 2 or 3.
        Assert.Contains(SceneManager.GetActiveScene().buildIndex, new[] { 2, 3 });
    }

    [Fact]
    public void EscapeOpensTheExitPanelOnceUntilCancelled() {
        // The second escape, with the exit panel already open, must not show the ad again.
        Assert.Equal(1, Count(Do("escape", "escape"), "Ad shown: rewardedVideo"));
        Assert.True(Find("Exit").activeSelf);
        Do("no");
        Assert.False(Find("Exit").activeSelf);
        Assert.Equal(1, Count(Do("escape"), "Ad shown: rewardedVideo"));
        Assert.Contains("Quit", Do("yes"));
    }

    [Fact]
    public void PromotedGameLinksOpen() {
        var promotion = Promotion.inc;
        Assert.Contains("OpenURL: " + promotion.url[Array.IndexOf(promotion.sprite, promotion.img.sprite)], Do("promo"));
        Assert.Contains("OpenURL: https://example.com/more", Do("more"));
        // The more button must also work from the GameOver panel after a crash.
        Assert.Contains("OpenURL: https://example.com/more", Do("play", "crash", "more"));
    }

    [Fact]
    public void StageStartsWithOneObstacleSet() {
        var text = Do("play");
        Assert.Contains("Banner shown: banner", text);
        var look = Do("look");
        Assert.Contains("Panel: InGame Score : 0", look);
        Assert.Single(look.Split('\n'), l => l.StartsWith("Panel:"));
        Assert.Single(Engine.objects, o => o.name.StartsWith("Obstacles") && o.activeSelf);
    }

    [Fact]
    public void GasBrakeAndReleaseDriveTheWheel() {
        Do("play", "gas down");
        var bike = Find("Bike");
        var joint = bike.GetComponent<WheelJoint2D>();
        var engine = bike.GetComponents<AudioSource>()[1];
        Assert.Equal(bike.GetComponent<Mesin>().maxSpeed, joint.motor.motorSpeed);
        Assert.Equal(3, engine.pitch, 2);
        Assert.False(engine.mute);
        Assert.True(bike.transform.position.x > 0);
        Assert.Equal(bike.transform.position.x, Find("Camera").transform.position.x);
        Assert.Equal(bike.transform.position.x, Find("Shadow").transform.position.x);
        // The offset must equal Hills' speed of 0.002: the single gas press called Go once, and
        // the layer must not have moved on every frame.
        Assert.Equal(0.002f, Find("Hills").GetComponent<Renderer>().material.mainTextureOffset.x);

        Do("gas up");
        Assert.False(joint.useMotor);
        Do("brake down");
        var x = bike.transform.position.x;
        Do("wait 1");
        Assert.Equal(0, joint.jointSpeed);
        // With the brake on, the joint speed is 0, so Physics leaves x where it was.
        Assert.Equal(x, bike.transform.position.x);
        Assert.True(engine.mute);
        Do("brake up");
        Assert.False(joint.useMotor);
    }

    [Fact]
    public void EachCoinCountsOnce() {
        Do("play");
        // Repeating coin 1 plays its sound only once, so the three commands give two sounds; at 5
        // points a coin, the score is 10.
        Assert.Equal(2, Count(Do("coin 1", "coin 1", "coin 2"), "Play: BikeCollider"));
        Assert.False(Find("Coin 1").activeSelf);
        Assert.Contains("Panel: InGame Score : 10", Do("look"));
    }

    [Fact]
    public void CrashEndsTheRound() {
        Do("play", "coin", "gas down");
        var text = Do("crash", "crash");
        Assert.Contains("Panel: GameOver", Do("look"));
        Assert.False(Find("InGame").activeSelf);
        Assert.Equal(1, Count(text, "Play: GameManager"));
        Assert.Equal(1, Count(text, "Banner hidden"));
        Assert.Equal(1, Count(text, "Ad shown: video"));
        // One coin was taken before the crash, so 5 is saved both as the best and as the round's
        // score.
        Assert.Equal("5", PlayerPrefs.GetString("Highscore"));
        Assert.Equal("5", PlayerPrefs.GetString("TempScore"));
        Assert.True(Find("Bike").GetComponent<WheelJoint2D>().useMotor);
        Do("coin");
        Assert.Equal(5, GlobalValues.inc.getScore());
    }

    [Fact]
    public void FinishEndsTheRoundOnce() {
        Do("play", "coin", "gas down");
        var text = Do("finish", "finish");
        Assert.Equal(1, Count(text, "Play: FinishLine"));
        Assert.Equal(1, Count(text, "Ad shown: video"));
        Assert.Contains("Panel: Finish Score : 5", Do("look"));
        Assert.False(GameManager.inc.gas);
        Assert.Equal("5", PlayerPrefs.GetString("Highscore"));
    }

    [Fact]
    public void AfterTheRoundReloadRestartOrMenu() {
        Do("play", "coin", "crash");
        var stage = SceneManager.GetActiveScene().buildIndex;
        var text = Do("reload");
        Assert.Contains("Banner hidden\nPlay: KlikSounds", text.Replace("\r", ""));
        Assert.Equal(stage, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Panel: InGame Score : 0", Do("look"));
        Do("crash");
        Assert.Contains("== Stage", Do("restart"));
        Do("coin", "coin", "crash");
        // Two coins make 10, which the menu shows as the best, while the running score is back to
        // 0.
        var look = Do("menu", "look");
        Assert.Contains("Panel: Menu  Highscore : 10", look);
        Assert.Contains("Score: 0", look);
    }

    [Fact]
    public void ClickSoundFollowsTheSoundSetting() {
        PlayerPrefs.SetString("Sound", "1");
        Game.Start();
        Assert.Contains("Play: KlikSounds (muted)", Do("escape"));
        PlayerPrefs.SetString("Sound", "0");
        Assert.Contains("Play: KlikSounds\n", Do("wait 0.1", "no").Replace("\r", ""));
        PlayerPrefs.SetString("Sound", "1");
        Assert.Contains("Play: KlikSounds (muted)", Do("wait 0.1", "escape"));
    }

    [Fact]
    public void HarmlessMistakesChangeNothing() {
        // The command "crash Coin 3" hits a coin, not the ground, and must not end the round.
        Do("play", "coin", "coin", "crash Coin 3");
        Assert.False(GlobalValues.inc.IsGameover());
        Do("crash", "reload", "coin", "crash");
        // The first round's two coins saved 10; the second round, reloaded and scoring one coin,
        // makes 5 and leaves the best at 10.
        Assert.Equal("10", PlayerPrefs.GetString("Highscore"));
    }
}
