using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays MainScene as the example does. The stand-in engine's state is static, so one test runs at a
/// time. Uploads go to a loopback port where nothing listens, unless a test starts the leaderboard.
/// </summary>
public abstract class Playing
{
    protected readonly StringWriter output = new StringWriter();

    protected Playing()
    {
        File.Delete("PlayerPrefs.txt");
        Console.SetOut(output);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
        UnityEngine.Random.source = new System.Random();
    }

    protected static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected static void Prefs(string lines) => File.AppendAllText("PlayerPrefs.txt", lines + "\n");

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    /// <summary>How many lines of the output hold this text.</summary>
    protected int Lines(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

    protected static Vector3 PlayerAt => MainScene.player.transform.position;

    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static bool Shown(string name) => Find(name).activeSelf;
}
