/*
 * Drives the game with Program.Load and the console host's command strings, then checks the
 * player's PlayerScript fields, texts, shown panels, stored PlayerPrefs and the engine's objects.
 * Stored values are given to Prefs in the key=value line form that PlayerPrefs reads, before the
 * scene loads. Every frame is 1/60 s, so frame counts translate to seconds, for example "step 600"
 * is 10 s. The two course tests replace UnityEngine.Random.source with Draws so the spawner's
 * choices are fixed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : Playing
{
    /// <summary>
    /// Looked up each time, so after a restart it follows the player of the new build.
    /// </summary>
    static PlayerScript Script => MainScene.player.GetComponent<PlayerScript>();

    static float Turn => MainScene.player.transform.eulerAngles.x;

    /// <summary>
    /// The inactive prefab is named "bullet", so only fired clones count.
    /// </summary>
    static int Bullets => Engine.objects.Count(o => o.name == "bullet(Clone)");

    [Fact]
    public void RunStartsWithWhatTheMenuStored()
    {
        Prefs("color=2\nTrackNum=3\nbestScoreT3=50\nfirstVisit=1\nshield=2");
        Program.Load();
        Assert.Equal("bodySkin2", Script.body.mainTexture.name);
        Assert.Equal("headSkin2", Script.head.mainTexture.name);
        Assert.Equal("5", Text("Batt"));
        Assert.False(Shown("Score") || Shown("HScorePanel"));
        Assert.True(Shown("main"));
        // Vector3.ToString keeps two decimals, so the engine's -9.81 would show as "-9.81". This
        // expects the game to set gravity to exactly 10 down.
        Assert.Equal("(0, -10, 0)", Physics.gravity.ToString());
        Play("click shield");
        Assert.True(Shown("Shield"));
        Assert.Equal(1, PlayerPrefs.GetInt("shield"));

        // A run that scores less keeps the track's best.
        Play("step 60", "hit Crate");
        // The run's 5 is below the 50 stored under bestScoreT3 for TrackNum 3, so the best is kept
        // and nothing is uploaded.
        Assert.Equal("Score: 5\nBest score: 50", Text("finalScore"));
        Assert.Equal(50, PlayerPrefs.GetFloat("bestScoreT3"));
        Assert.Equal(0, Lines("uploading"));
    }

    [Fact]
    public void RunMovesForwardCountsTheScoreAndPaysGold()
    {
        Program.Load();
        float start = PlayerAt.x;
        Play("hit Block", "step 120");
        // 120 frames are 2 s, so a gain of 9.9 to 10.4 means about 5 units a second.
        Assert.InRange(PlayerAt.x - start, 9.9f, 10.4f);
        Assert.Equal("Score: 10", Text("timeT"));
        Assert.True(PlayerScript.speed > 5);
        Play("step 440");
        // After 560 frames (about 9.3 s) no gold has been paid, and by 600 frames (10 s) it has,
        // so the payment falls between the two.
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Play("step 40");
        Assert.Equal(25, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("25 Gold blocks recieved", Text("goldT"));
        Play("step 60");
        Assert.Equal("", Text("goldT"));
        // Within 60 more frames the message clears, and the gold is not paid a second time.
        Assert.Equal(25, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void SwipesTurnGravityJumpAndFlip()
    {
        Prefs("Sound=1");
        Program.Load();
        Play("hit Block", "swipe right");
        Assert.Equal("(0, -10, -10)", Physics.gravity.ToString());
        Assert.Equal(45, Turn);
        Play("swipe left", "swipe left");
        Assert.Equal("(0, -10, 10)", Physics.gravity.ToString());
        // A right swipe turns to 45 and each left swipe turns back 45. Transform.Rotate wraps 45 −
        // 45 − 45 = −45 as ((−45 % 360) + 360) % 360 = 315, and gravity moves to the other side.
        Assert.Equal(315, Turn);
        Play("swipe up");
        Assert.Equal(1, Lines("Sound: jump"));
        Assert.NotEqual(0, MainScene.player.GetComponent<Rigidbody>().velocity.y);
        Play("swipe down");
        Assert.Equal("(0, 10, -10)", Physics.gravity.ToString());
        // A down swipe is a half turn: (315 + 180) % 360 = 135, with gravity now pulling up.
        Assert.Equal(135, Turn);
        Play("key A");
        Assert.Equal(1, Lines("Animation: HeadJump"));
    }

    [Fact]
    public void GravityWrapsAroundBothWaysAndFlipsToTheOppositeSide()
    {
        Program.Load();
        Play("key RightArrow");
        Assert.Equal("(0, -10, -10)", Physics.gravity.ToString());
        Play("key LeftArrow");
        Assert.Equal("(0, -10, 0)", Physics.gravity.ToString());
        Play("key RightArrow", "click SwitchGravity");
        Assert.Equal("(0, 10, 10)", Physics.gravity.ToString());
        // The half turn from SwitchGravity gives 45 + 180 = 225 and gravity (0, 10, 10).
        Assert.Equal(225, Turn);
        Play("key UpArrow");
        Assert.Equal("(0, 10, 10)", Physics.gravity.ToString());
        Play("hit Block", "key UpArrow");
        // UpArrow changes nothing while airborne. Once standing, it turns 225 to 45 and sends
        // gravity back down.
        Assert.Equal("(0, -10, -10)", Physics.gravity.ToString());
        Assert.Equal(45, Turn);
    }

    [Fact]
    public void SwipeUpJumpsOnlyWhileStandingAndAtMostFifteenTimesInARow()
    {
        Program.Load();
        Play("swipe up");
        // Before any hit the player is not standing, so nothing is printed.
        Assert.Equal(0, Lines("Up Swipe"));
        Play("hit Block");
        for (int i = 0; i < 16; i++)
            Play("swipe up");
        Assert.Equal(15, Lines("Up Swipe"));
        Play("swipe right", "swipe up", "leave", "swipe up");
        // After fifteen jumps, a sideways swipe is expected to allow one more, and none comes once
        // the player has left the block, which gives 16.
        Assert.Equal(16, Lines("Up Swipe"));
    }

    [Fact]
    public void TapAndSpaceFireBullets()
    {
        Prefs("Sound=1");
        Program.Load();
        Play("hit Block", "tap");
        var bullet = Find("bullet(Clone)");
        Assert.Equal(40, bullet.GetComponent<Rigidbody>().velocity.x);
        Assert.Equal(1, Lines("Sound: shoot"));
        Play("key Space");
        Assert.Equal(2, Bullets);
        // Space fires a second bullet and also gives the player vertical speed.
        Assert.NotEqual(0, MainScene.player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void LaserFiresEveryFrameWithTheSoundAtMostEveryFifteenHundredths()
    {
        Prefs("Sound=1\nlaser=1");
        Program.Load();
        Play("click laserGun", "step 60");
        Assert.Equal(60, Bullets);
        // 60 frames are 1 s and give one bullet a frame. With the sound at most every 0.15 s, 1 /
        // 0.15 ≈ 6.7 allows 6 or 7 sounds.
        Assert.InRange(Lines("Sound: shoot"), 6, 7);
        Assert.Equal(0, PlayerPrefs.GetInt("laser"));
    }

    [Fact]
    public void BatteriesDrainArePickedUpAndEndTheRun()
    {
        Prefs("batt=1");
        Program.Load();
        Assert.Equal("4", Text("Batt"));
        Play("step 300");
        Assert.Equal("3", Text("Batt"));
        // The blank command runs one more frame after the hit.
        Play("hit Battery", "");
        Assert.Equal("4", Text("Batt"));
        Assert.DoesNotContain(Engine.objects, o => o.name == "Battery");
        Play("click doubleBatt", "hit Battery", "");
        // doubleBatt makes the next pickup worth 2, so 4 becomes 6 where a plain pickup added 1.
        Assert.Equal("6", Text("Batt"));
        Play("step 1800");
        // One battery went in the first 300 frames (5 s), and 6 are gone within the next 1800 (30
        // s), which ends the run.
        Assert.Equal("0", Text("Batt"));
        Assert.True(Shown("Score"));
    }

    [Theory]
    [InlineData("move 0 3")]
    [InlineData("move -3 0")]
    [InlineData("hit PA_Drone")]
    [InlineData("hit bulletE(Clone)")]
    public void DeathShowsTheScoreAndCountsOnce(string cause)
    {
        // The username lets the death try an upload, and the test expects that attempt to report
        // one "Error uploading" line.
        Prefs("Sound=1\nusername=ann");
        Program.Load();
        // "move 0 3" shifts z by 3 and "move -3 0" drops y by 3, because Run reads the two numbers
        // as y and z.
        Play("step 120", cause, "step 60");
        float score = PlayerAt.x;
        // The shown score is the player's x cut to an int, while the stored best keeps the whole
        // float.
        Assert.Equal($"Score: {(int)score}\nBest score: {(int)score}", Text("finalScore"));
        Assert.True(Shown("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("numOfDeaths"));
        Assert.Equal(score, PlayerPrefs.GetFloat("bestScoreT0"));
        Assert.Equal(1, Lines("Error uploading"));
        Assert.Equal(1, Lines("Sound: gameOver"));
        Play("step 60");
        // Another 60 frames leave x unchanged, so the dead player no longer moves.
        Assert.Equal(score, PlayerAt.x);
    }

    [Fact]
    public void PowerUpsTakeStockOnceAndLastTenSeconds()
    {
        Prefs("shield=2\ninvisible=1");
        Program.Load();
        // Two clicks take the shield from stock only once. The blank command runs a frame so the
        // text can appear.
        Play("click shield", "click shield", "");
        Assert.Equal(1, PlayerPrefs.GetInt("shield"));
        Assert.Equal("Upgrade activated for 10 seconds!", Text("Spower"));
        Play("hit bulletE(Clone)");
        Assert.DoesNotContain(Engine.objects, o => o.name == "bulletE(Clone)");
        Assert.False(Shown("Score"));
        Play("step 590");
        Assert.True(Shown("Shield"));
        Play("step 20");
        // 590 frames are about 9.8 s and the shield is still up; 610 frames are about 10.2 s and
        // it is gone.
        Assert.False(Shown("Shield"));

        Play("click laserGun", "");
        // There is no laser in stock, so the click fires nothing.
        Assert.Equal(0, Bullets);
        Play("click zeroMass", "hit Crate");
        // With invisible in stock, zeroMass turns off the Crate's collider instead of ending the
        // run.
        Assert.False(Find("Crate").GetComponent<Collider>().enabled);
        Assert.False(Shown("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("invisible"));
    }

    [Fact]
    public void NoPowerUpWhileDead()
    {
        Prefs("shield=1\nlaser=1");
        Program.Load();
        // After the crash, the power-up clicks and 10 frames change no stock and fire nothing.
        Play("hit Crate", "click shield", "click laserGun", "step 10");
        Assert.False(Shown("Shield"));
        Assert.Equal(0, Bullets);
        Assert.Equal(1, PlayerPrefs.GetInt("shield"));
        Assert.Equal(1, PlayerPrefs.GetInt("laser"));
    }

    [Fact]
    public void PauseMuteHomeAndRestart()
    {
        Prefs("Sound=1");
        Program.Load();
        Play("click PauseBtn", "step 30");
        float x = PlayerAt.x;
        Play("step 30");
        // While paused, 30 more frames leave x where it was; the second click resumes.
        Assert.Equal(x, PlayerAt.x);
        Play("click PauseBtn", "step 30");
        Assert.True(PlayerAt.x > x);
        Play("click muteBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        var player = MainScene.player;
        // key B's frame loads the scene again at its end, and the blank frame runs Start of the
        // new build.
        Play("key B", "");
        Assert.NotSame(player, MainScene.player);
        Assert.False(Shown("Score"));
        Play("click homeBtn", "");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // No builder is registered for MenuScene, so ApplyPendingLoad only clears Engine.objects.
        Assert.Empty(Engine.objects);
    }

    [Fact]
    public void NoPauseOrResumeOnceDead()
    {
        Program.Load();
        var player = MainScene.player;
        Play("hit Crate", "click PauseBtn", "step 30");
        float x = PlayerAt.x;
        Play("click PauseBtn", "step 30");
        // Once dead, PauseBtn neither pauses nor resumes: x stays put and a tap still restarts.
        Assert.Equal(x, PlayerAt.x);
        Play("tap");
        Assert.NotSame(player, MainScene.player);
    }

    [Fact]
    public void TapFiresWhileRunningAndRestartsOnceDeadButNotWhileTheBoardIsOpen()
    {
        Program.Load();
        var player = MainScene.player;
        Play("tap");
        Assert.Equal(1, Bullets);
        // While the board is open after death, a tap neither restarts nor fires.
        Play("hit Crate", "click HScoreButton", "tap");
        Assert.Same(player, MainScene.player);
        Assert.Equal(1, Bullets);
        Play("click HScoreButtonBack", "tap");
        Assert.NotSame(player, MainScene.player);
    }

    [Fact]
    public void EveryFifteenthDeathShowsAnAdThatPaysGold()
    {
        Prefs("numOfDeaths=14\nGold=5");
        Program.Load();
        Play("hit Crate", "");
        Assert.Equal(1, Lines("Ad: video"));
        // The fifteenth death, 14 + 1, shows one ad that pays 100 (5 becomes 105) and resets the
        // count.
        Assert.Equal(105, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("numOfDeaths"));
        Play("step 10");
        // Further frames show no second ad for the same death.
        Assert.Equal(1, Lines("Ad: video"));
    }

    [Fact]
    public void FirstVisitShowsFourHintsOverEightSeconds()
    {
        Prefs("firstVisit=1");
        Program.Load();
        Assert.True(Shown("FirstV"));
        Assert.Equal("Swipe horizontally to move horizontally", Text("firstText"));
        // The hints change at 2.5 s, 4.5 s and 6.5 s, and the panel is gone by 8.2 s, 490 frames
        // in all.
        Play("step 150");
        Assert.Equal("Swipe up to jump", Text("firstText"));
        Play("step 120");
        Assert.Equal("Swipe down to switch gravity     ", Text("firstText"));
        Play("step 120");
        Assert.Equal("Tap buttons for upgrades", Text("firstText"));
        Play("step 100");
        Assert.False(Shown("FirstV"));
        // The default of 1 would show through if firstVisit were missing, so the 0 proves it was
        // stored.
        Assert.Equal(0, PlayerPrefs.GetFloat("firstVisit", 1));
    }

    /// <summary>Hands out the given draws, then the lowest number of each range.</summary>
    class Draws : System.Random
    {
        /// <summary>
        /// Draws are handed out first in, first out.
        /// </summary>
        readonly Queue<int> draws;

        public Draws(params int[] draws) => this.draws = new Queue<int>(draws);

        public override int Next(int minValue, int maxValue)
        {
            int draw = draws.Count > 0 ? draws.Dequeue() : minValue;
            // Each draw must fit the range with its max left out, as in UnityEngine.Random.Range,
            // and an empty queue gives minValue.
            Assert.InRange(draw, minValue, maxValue - 1);
            return draw;
        }
    }

    /// <summary>
    /// Each block clone sorted by x, as "name position turn".
    /// </summary>
    static string[] Course() => Engine.objects.Where(o => o.name.StartsWith("block") && o.name.EndsWith("(Clone)"))
        .OrderBy(o => o.transform.position.x)
        .Select(o => $"{o.name.Replace("(Clone)", "")} {o.transform.position} {o.transform.eulerAngles.x}").ToArray();

    [Fact]
    public void CourseLaysGapsBuildingsAndLoopsTurnedByTheRunningRotation()
    {
        // A gap with a level roll, the last building (block12) rolled down, then a plain block with a loop.
        Program.Load();
        // Set after Program.Load, so only draws made in the following frames come from this list.
        UnityEngine.Random.source = new Draws(15, 0, 0, 0, 10, 12, 0, -1, 0, 0, 6);
        Play("step 60");
        // Only the six leftmost blocks are compared.
        Assert.Equal(new[]
        {
            "block0 (2.8, 1.3, 0) 0",
            "block1 (9.8, 1.3, 0) 180",
            "block1 (12.2, 1.3, 0) 0",
            "block12 (12.4, 1.3, 0) 135",
            "block0 (17.2, 1.3, 0) 315",
            "block0 (19.6, 1.3, 0) 315",
        }, Course().Take(6));
    }

    [Fact]
    public void CourseSpawnsFasterAsTheRunGoesOn()
    {
        Program.Load();
        // With no draws given, every Range returns its minimum, so the layout is fixed.
        UnityEngine.Random.source = new Draws();
        Play("step 300");
        int early = Course().Length;
        // Each Battery pickup adds charge, so the run lasts through the 1500 frames.
        Play("hit Battery", "hit Battery", "hit Battery", "hit Battery", "step 1500");
        int before = Course().Length;
        Play("step 300");
        Assert.True(Course().Length - before > early + 4, $"{early} then {Course().Length - before}");
        // Past 6000 frames the interval stays at 0.1 s: a plain block every 6 frames, not every frame.
        for (int i = 0; i < 25; i++)
            Play("hit Battery", "step 200");
        before = Course().Length;
        Play("step 300");
        // 300 frames at one block every 6 frames make 300 / 6 = 50.
        Assert.Equal(50, Course().Length - before);
    }
}
