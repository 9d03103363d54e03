/*
 * Checks the high-score board by playing the game through the Playing harness. One test starts a
 * local leaderboard stub, routes HTTP through it, records two players' bests and checks the order
 * shown. The other runs with nothing listening and checks that every slot shows the error text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

public class LeaderboardTests : Playing
{
    /// <summary>
    /// Reads the texts of the five score slots, top slot first.
    /// </summary>
    static string[] Slots() => Enumerable.Range(0, 5).Select(i => Text("HScoreText" + i)).ToArray();

    [Fact]
    public void NewBestsAreUploadedAndTheBoardShowsThemBestFirst()
    {
        int port = FreePort();
        string build = AppContext.BaseDirectory;
        string server = Path.Combine(build, "../../../../stubs/Dreamlo/bin", new DirectoryInfo(build).Parent.Name, "net10.0/Dreamlo.dll");
        using var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --urls http://127.0.0.1:{port}") { RedirectStandardOutput = true });
        try
        {
            // Makes the stub the proxy, so leaderboard requests reach it.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            // Polls up to 100 times at 200 ms each (about 20 seconds) so the stub is listening
            // before play starts.
            for (int tries = 0; new WWW("http://dreamlo.com/lb/code/pipe/").error != null && tries < 100; tries++)
                Thread.Sleep(200);

            Prefs("username=ann");
            Program.Load();
            Play("hit Block", "step 120", "hit Crate");
            string ann = "ann: " + (int)PlayerAt.x;
            Prefs("username=bob");
            Play("key B", "step 240", "hit Crate", "click HScoreButton");
            string bob = "bob: " + (int)PlayerAt.x;
            const string none = "No data or Wi-Fi is off.";
            // Bob moved for 240 steps and Ann for 120, so Bob is listed first and the three
            // unfilled slots show the error text.
            Assert.Equal(new[] { bob, ann, none, none, none }, Slots());
            Assert.True(Shown("HScorePanel"));

            Play("click HScoreButtonBack");
            Assert.False(Shown("HScorePanel"));
            Assert.True(Shown("main"));
        }
        finally
        {
            // Runs in finally so the stub stops even when an assertion fails.
            process.Kill();
        }
    }

    [Fact]
    public void WithoutTheServiceEverySlotShowsTheErrorText()
    {
        Program.Load();
        Play("click HScoreButton");
        Assert.All(Slots(), slot => Assert.Equal("No data or Wi-Fi", slot));
    }
}
