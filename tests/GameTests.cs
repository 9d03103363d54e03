using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays MainScene as the example does: the stand-in engine's state is static, so one test at a time.
/// </summary>
public class GameTests
{
    protected readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(output);
    }

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    protected static string Text(string name) => Engine.objects.First(o => o.name == name).GetComponent<Text>().text;

    [Fact]
    public void RunMovesForwardAndCountsTheScore()
    {
        Program.Load();
        float start = MainScene.player.transform.position.x;
        Play("hit Block", "step 120");
        Assert.InRange(MainScene.player.transform.position.x - start, 9.9f, 10.4f);
        Assert.Equal("Score: 10", Text("timeT"));
    }
}
