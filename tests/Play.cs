using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Runs the game through the example host, as a player starts it.</summary>
static class Play
{
    /// <summary>A first launch: no saved prefs, the system language of the culture.</summary>
    public static void Fresh(string culture = "en-US")
    {
        PlayerPrefs.DeleteAll();
        Launch(culture);
    }

    /// <summary>A new start of the program that keeps the saved prefs.</summary>
    public static void Launch(string culture = "en-US")
    {
        foreach (string field in new[] { "isRestart", "startGameLoginCheck" })
            typeof(GameController).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Random.InitState(1);
        Host.Boot();
    }

    /// <summary>A first launch that goes past the manual straight into play.</summary>
    public static void InPlay()
    {
        Fresh();
        PlayerPrefs.SetInt("Manual", 1);
        Do("wait 0.1", "NewGame");
    }

    /// <summary>Puts the thing where the player stands and runs a few frames, so they touch.</summary>
    public static string Touch(GameObject thing)
    {
        thing.transform.position = Game.player.transform.position;
        return Do("wait 0.1");
    }

    /// <summary>Runs the input lines and gives the screens they printed.</summary>
    public static string Do(params string[] lines)
    {
        var screens = new StringBuilder(Host.Screen());
        foreach (string line in lines)
        {
            Host.Run(line);
            screens.Append(Host.Screen());
        }
        return screens.ToString();
    }

    /// <summary>Switches off the colliders of the level's platforms and balls, so a climb can't end.</summary>
    public static void Harmless()
    {
        LevelGenerator level = LevelGenerator.Instance;
        foreach (GameObject go in level.platforms.Concat(level.greenballs).Concat(level.verticalGreenballs).Concat(Game.LevelBGB))
            Off(go.transform);
    }

    private static void Off(Transform t)
    {
        CircleCollider2D collider = t.GetComponent<CircleCollider2D>();
        if (collider != null) collider.enabled = false;
        for (int i = 0; i < t.childCount; i++) Off(t.GetChild(i));
    }

    public static Text Text(string name) { return Host.Find<Text>(name); }

    public static GameController Game { get { return GameController.Instance; } }
}
