using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The host's part: project settings, the first scene, the level list, then the frame loop with
/// the command-line words turned into the player's touches. Words: right N, left N, tap,
/// swipe DX DY, wait N, click OBJECT METHOD [ARG].
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.ProjectSettings();
        StartGame();
        Print("start");

        string[] words = args.Length > 0 ? args : new[] { "right", "360", "wait", "100" };
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i];
            switch (word)
            {
                case "right":
                case "left":
                    Touch.Hold(word == "right" ? 500 : -500, int.Parse(words[++i]));
                    break;
                case "tap":
                    Touch.Tap();
                    break;
                case "swipe":
                    Touch.Swipe(float.Parse(words[++i]), float.Parse(words[++i]));
                    break;
                case "wait":
                    Host.Frames(int.Parse(words[++i]));
                    break;
                case "click":
                    string target = words[++i], method = words[++i];
                    object arg = i + 1 < words.Length && int.TryParse(words[i + 1], out int n) ? n : null;
                    if (arg != null) i++;
                    Click(target, method, arg);
                    Host.Frames(1);
                    break;
                default:
                    Console.Error.WriteLine("unknown word: " + word);
                    return;
            }
            Print(word);
        }
        Host.Quit();
    }

    /// <summary>Main Menu, the level list, Level 1 loaded, and the intro played to its end.</summary>
    public static void StartGame()
    {
        Host.LoadScene("Main Menu");
        Scenes.RegisterLevels();
        GameManager.instance.LoadingNewLevel(1);
        Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.MenuLevel && GameLevelManager.instance != null);
        Host.Frames(20);
        // The intro clip's last frame calls this animation event.
        DisplayGameLevelManager.instance.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Host.Frames(30);
    }

    static void Click(string target, string method, object arg)
    {
        MonoBehaviour found = GameObject.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.name == target);
        if (found == null)
        {
            Console.Error.WriteLine("no object named " + target);
            return;
        }
        found.gameObject.SendMessage(method, arg);
    }

    static void Print(string word)
    {
        PlayerManager player = PlayerManager.instance;
        GameLevelManager level = GameLevelManager.instance;
        string position = player == null ? "-" : player.tfPlayer.position.ToString();
        string hp = player == null ? "-" : HudValue("DisplayPropertyPlayer", "HP");
        Console.WriteLine($"{word,-6} status={GameManager.gameStatus} hero={position} hp={hp} gold={GameManager.instance.GetGold()} " +
            $"points={HudValue("DisplayPropertyPlayer", "Point")} lives={(level == null ? 0 : level.lifePlayerCurrent)}");
    }

    /// <summary>What a HUD element shows: a Text's text or an Image's fill.</summary>
    static string HudValue(string panel, string child)
    {
        var element = GameObject.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == child && t.parent != null && t.parent.name == panel);
        if (element == null) return "-";
        var text = element.GetComponent<UnityEngine.UI.Text>();
        if (text != null) return text.text;
        return element.GetComponent<UnityEngine.UI.Image>().fillAmount.ToString("0.00");
    }
}

/// <summary>The player's finger on the touch area (ControlPlayer's pointer handlers).</summary>
public static class Touch
{
    static ControlPlayer Control => DisplayGameLevelManager.instance.controlPlayer;

    static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y), pointerId = 0 };

    /// <summary>Holds and drags dx for the given frames.</summary>
    public static void Hold(float dx, int frames)
    {
        Control.OnPointerDown(At(0, 0));
        Control.OnDrag(At(dx, 0));
        Host.Frames(frames);
        Control.OnPointerUp(At(dx, 0));
        Host.Frames(1);
    }

    public static void Tap()
    {
        Control.OnPointerDown(At(0, 0));
        Control.OnPointerUp(At(0, 0));
        Host.Frames(1);
    }

    public static void Swipe(float dx, float dy)
    {
        Control.OnPointerDown(At(0, 0));
        Host.Frames(2);
        Control.OnPointerUp(At(dx, dy));
        Host.Frames(1);
    }
}
