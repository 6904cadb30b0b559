using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is one run of the game in a fresh save folder, with the example's project settings
/// and scenes; it fails if a script threw inside a message.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
        Host.persistentDataPath = folder;
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Scenes.ProjectSettings();
    }

    public void Dispose()
    {
        Exception[] thrown = Host.exceptions.ToArray();
        Host.Reset();
        Directory.Delete(folder, true);
        Assert.Empty(thrown);
    }

    /// <summary>Level 1 as the example builds it, plus the given objects built with the scene, as
    /// the editor holds them: GameLevelManager's Awake then hands each to its checkpoint.</summary>
    public static void Level1With(Action extra)
    {
        Host.RegisterScene("Level 1", 1, () => { Scenes.BuildLevel1(); extra(); });
    }

    /// <summary>Level 1 with the extra objects, played to its intro's end (status Playing).</summary>
    protected static void Play(Action extra)
    {
        Level1With(extra);
        Program.StartGame();
    }

    public static GameObject Find(string name)
        => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    protected static T Get<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    protected static string TextOf(string panel, string child)
        => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == child && t.transform.parent.name == panel).text;

    /// <summary>Dies, then Continue on the lost screen: the checkpoint resets its objects.</summary>
    protected static void Respawn()
    {
        Players.playerProperty.LossHp(1000);
        Find("GameLose").SendMessage("EventButtonPlay");
        Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.Playing, 100));
    }

    protected static PlayerManager Players => PlayerManager.instance;
    protected static Transform Hero => PlayerManager.instance.tfPlayer;
    protected static Rigidbody2D HeroBody => Hero.GetComponent<Rigidbody2D>();
    protected static float HeroHp => Players.playerProperty.Get<float>("hpCurrent");
    protected static GameManager.GameStatus Status => GameManager.gameStatus;
}
