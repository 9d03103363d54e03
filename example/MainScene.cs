// Builds what MainScene holds in the editor: the player, with each public field of PlayerScript set
// as the scene's inspector sets it, and the course. Skins and blocks are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>The player of the scene built last.</summary>
    public static GameObject player;

    /// <summary>
    /// Register must run before SceneManager.LoadScene("MainScene"), since ApplyPendingLoad builds
    /// nothing for a name with no builder; calling it again only replaces the entry.
    /// </summary>
    public static void Register() => SceneManager.builders["MainScene"] = Build;

    /// <summary>
    /// Every object made here joins Engine.objects in the GameObject constructor, which is how
    /// Program.State and the tests find it by name.
    /// </summary>
    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    static GameObject NewObject(string name, bool active)
    {
        var gameObject = new GameObject(name);
        // Engine.RunFrame skips inactive objects, so Shield, the bullet and the blocks run
        // nothing, while Instantiate's clones of them come out active.
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Four textures per part, named "bodySkin0" to "bodySkin3" for "body"; a stored color of 2 is
    /// expected to pick "bodySkin2".
    /// </summary>
    static Texture[] Skins(string part) => Enumerable.Range(0, 4).Select(i => new Texture { name = part + "Skin" + i }).ToArray();

    static void Build()
    {
        // A rebuild replaces this field, so Program.Run and State always work on the newest
        // player.
        player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        var script = player.AddComponent<PlayerScript>();
        script.timeT = NewText("timeT");
        script.Batt = NewText("Batt");
        script.finalScore = NewText("finalScore");
        script.Spower = NewText("Spower");
        script.goldT = NewText("goldT");
        script.firstText = NewText("firstText");
        script.HScoreText = Enumerable.Range(0, 5).Select(i => NewText("HScoreText" + i)).ToArray();
        script.Score = NewObject("Score", true);
        script.FirstV = NewObject("FirstV", true);
        script.HScorePanel = NewObject("HScorePanel", true);
        script.main = NewObject("main", true);
        script.Shield = NewObject("Shield", false);
        script.body = new Material { name = "body" };
        script.head = new Material { name = "head" };
        script.bodyS = Skins("body");
        script.headS = Skins("head");
        // The bullet is given as its Rigidbody, so Instantiate clones the whole object and returns
        // the clone's Rigidbody.
        script.bullet = NewObject("bullet", false).AddComponent<Rigidbody>();
        script.clipShoot = new AudioClip { name = "shoot" };
        script.clipGameOver = new AudioClip { name = "gameOver" };
        script.clipJump = new AudioClip { name = "jump" };

        var course = new GameObject("Course").AddComponent<PortalCourseSpawner>();
        course.block = Enumerable.Range(0, 13).Select(i => NewObject("block" + i, false)).ToArray();
    }
}
