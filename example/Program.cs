// Does the host's part, as Unity would: loads MainScene, then plays typed commands, one a line, and
// prints the state after each. README.md lists the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The last object made by "hit", so that "leave" sends OnCollisionExit with the same object
    /// the collision began with.
    /// </summary>
    static GameObject touched;

    public static void Main()
    {
        Load();
        Console.WriteLine(State());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
            Console.WriteLine(State());
        }
    }

    /// <summary>Loads MainScene and runs its first frame.</summary>
    public static void Load()
    {
        MainScene.Register();
        // LoadScene only marks the scene as pending. The first frame runs over whatever was there
        // and builds MainScene at its end, and the second runs Start and the first Update of the
        // new objects.
        SceneManager.LoadScene("MainScene");
        Engine.RunFrame();
        Engine.RunFrame();
    }

    public static void Run(string command)
    {
        // Empty words are dropped, so a blank line has no first word: FirstOrDefault gives null
        // and one frame runs.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var player = MainScene.player;
        switch (words.FirstOrDefault())
        {
            case null:
                Engine.RunFrame();
                break;
            case "step":
                // A missing or non-numeric count throws, and "step 0" runs no frame.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Engine.RunFrame();
                break;
            case "key":
                // The key is down for this one frame only, since RunFrame clears keysDown at its
                // end.
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.RunFrame();
                break;
            case "swipe":
                // Any other word gives 0, 0, the same as a tap. "swipe up" ends the touch at (540,
                // 1260), 300 px above where it began.
                int dx = words[1] == "right" ? 300 : words[1] == "left" ? -300 : 0;
                int dy = words[1] == "up" ? 300 : words[1] == "down" ? -300 : 0;
                Touch(dx, dy);
                break;
            case "tap":
                Touch(0, 0);
                break;
            case "hit":
                // Each hit makes a new object with a Collider that stays in the scene. Enter and
                // Stay are sent back to back, with no frame between them.
                touched = new GameObject(words[1]);
                touched.AddComponent<Collider>();
                var collision = new Collision { gameObject = touched };
                player.SendMessage("OnCollisionEnter", collision);
                player.SendMessage("OnCollisionStay", collision);
                break;
            case "leave":
                // With no earlier "hit", touched is null and the Collision carries no object.
                player.SendMessage("OnCollisionExit", new Collision { gameObject = touched });
                break;
            case "move":
                player.transform.position += new Vector3(0, float.Parse(words[1], CultureInfo.InvariantCulture),
                    float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                // Engine.Call finds the method by name on each MonoBehaviour of the player,
                // private ones included, and does nothing when the name is unknown.
                player.SendMessage(words[1]);
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    /// <summary>One finger: a touch that begins, and in the next frame ends that far away.</summary>
    static void Touch(int dx, int dy)
    {
        // Began and Ended are given in separate frames because RunFrame clears touches. The point
        // 540, 960 is the middle of the 1080 × 1920 screen.
        Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(540, 960) });
        Engine.RunFrame();
        Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = new Vector2(540 + dx, 960 + dy) });
        Engine.RunFrame();
    }

    public static string State()
    {
        var state = "scene: " + SceneManager.GetActiveScene().name;
        // In any other scene, such as the menu after homeBtn, only the name is reported.
        if (SceneManager.GetActiveScene().name != "MainScene")
            return state;
        var player = MainScene.player.transform;
        state += "\nplayer: " + player.position + " turn " + player.eulerAngles.x + "\ngravity: " + Physics.gravity;
        // Only texts that hold something are listed, in the order of Engine.objects.
        foreach (var text in Engine.objects.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != ""))
            state += "\n" + text.name + ": " + text.text;
        var panels = new[] { "Score", "FirstV", "HScorePanel", "main", "Shield" };
        // Of the five panels, only the active ones are named.
        state += "\nshown: " + string.Join(" ", Engine.objects.Where(o => o.activeSelf && panels.Contains(o.name)).Select(o => o.name));
        state += "\nGold: " + PlayerPrefs.GetInt("Gold");
        // Only clones count: the prefabs block0 to block12 and bullet carry no "(Clone)".
        state += "\nblocks: " + Engine.objects.Count(o => o.name.StartsWith("block") && o.name.EndsWith("(Clone)"));
        return state + ", bullets: " + Engine.objects.Count(o => o.name == "bullet(Clone)");
    }
}
