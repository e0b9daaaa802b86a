using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the Startup scene, runs the player loop, turns each command into input
/// or a button press and prints the screen.
/// </summary>
public static class Host
{
    private const float SettleSeconds = 0.1f;

    /// <summary>Starts the game as a launch of the app does: the Startup scene, then its first frame.</summary>
    public static void Boot()
    {
        PlayerLoop.Reset();
        Scenes.Register();
        PlayerLoop.LoadNow("Startup");
        PlayerLoop.Frame();
    }

    public static T Find<T>(string name = null) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
    }

    /// <summary>Runs one input line; false when it ends the run.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0], argument = words.Length > 1 ? words[1].Trim() : null;
        switch (command)
        {
            case "quit":
                return false;
            case "up":
                Swipe(0, 200);
                break;
            case "left":
                Swipe(-200, 0);
                break;
            case "right":
                Swipe(200, 0);
                break;
            case "wait":
                PlayerLoop.Seconds(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "escape":
                Input.Press(KeyCode.Escape);
                PlayerLoop.Seconds(SettleSeconds);
                break;
            case "send":
                string[] parts = argument.Split(' ');
                GameObject target = GameObject.Find(parts[0]);
                if (target == null) PlayerLoop.Say("host: no active object " + parts[0]);
                else target.SendMessage(parts[1]);
                PlayerLoop.Seconds(SettleSeconds);
                break;
            default:
                Press(command, argument);
                PlayerLoop.Seconds(SettleSeconds);
                break;
        }
        return !PlayerLoop.quit;
    }

    /// <summary>A finger down, then up 200 px away; then frames until the player stands still.</summary>
    private static void Swipe(float dx, float dy)
    {
        Input.Feed(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
        PlayerLoop.Frame();
        Input.Feed(new Touch { position = new Vector2(500 + dx, 500 + dy), phase = TouchPhase.Ended });
        PlayerLoop.Frame();
        PlayerController player = Find<PlayerController>();
        Vector2 last = player == null ? Vector2.zero : (Vector2)player.transform.position;
        for (int still = 0, i = 0; still < 3 && i < 150 && !PlayerLoop.quit; i++)
        {
            PlayerLoop.Frame();
            Vector2 now = player == null ? Vector2.zero : (Vector2)player.transform.position;
            still = now == last ? still + 1 : 0;
            last = now;
        }
    }

    /// <summary>A button or slider of the scene: the GameController method or property of that name,
    /// else the MissionManager's.</summary>
    private static void Press(string name, string argument)
    {
        object target = GameController.Instance;
        MethodInfo method = typeof(GameController).GetMethod(name, BindingFlags.Instance | BindingFlags.Public);
        PropertyInfo property = typeof(GameController).GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
        if (method == null && property == null)
        {
            target = Managers.Mission;
            method = typeof(MissionManager).GetMethod(name, BindingFlags.Instance | BindingFlags.Public);
        }
        if (target == null || (method == null && property == null))
        {
            PlayerLoop.Say("host: no button " + name);
            return;
        }
        if (property != null)
        {
            float value = float.Parse(argument, CultureInfo.InvariantCulture);
            (name == "SoundVolume" ? GameController.Instance.soundSlider : GameController.Instance.musicSlider).value = value;
            property.SetValue(target, value);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = parameters.Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>What a player would see: the texts of active objects, score, coins, the player, the
    /// track playing; and what the stand-ins were asked since the last screen.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendFormat(CultureInfo.InvariantCulture, "== {0} at {1:0.00} s\n", PlayerLoop.sceneName, PlayerLoop.time);
        foreach (string line in PlayerLoop.log) screen.Append("  > ").Append(line).Append('\n');
        PlayerLoop.log.Clear();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            screen.Append("  [").Append(text.name).Append("] ").Append(text.text.Replace("\n", " / ")).Append('\n');
        if (PlayerLoop.sceneName == "SandBox" && GameController.Instance != null)
        {
            PlayerController player = Find<PlayerController>();
            screen.AppendFormat(CultureInfo.InvariantCulture, "  score {0}, coins {1}, jumps {2}, player {3}{4}\n", GameController.playerScore,
                PlayerPrefs.GetInt("Coins"), GameController.Instance.jumpCount,
                player != null && player.gameObject.activeInHierarchy ? player.transform.position.ToString() : "hidden",
                GameController.gameOver ? ", game over" : "");
        }
        AudioSource music = Managers.Audio == null ? null : Managers.Audio.GetComponents<AudioSource>().Skip(1).FirstOrDefault(s => s.isPlaying);
        if (music != null)
            screen.AppendFormat(CultureInfo.InvariantCulture, "  music {0} at {1:0.0} s, volume {2:0.##}\n", music.clip == null ? "(none)" : music.clip.name, music.time, music.heardVolume);
        return screen.ToString();
    }
}
