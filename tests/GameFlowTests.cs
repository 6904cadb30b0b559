/*
 * Checks that progress survives ending one run and starting another, how the level list locks
 * levels and keeps rewards, and which game-state events fire on status changes. Host.Quit ends a
 * run and a later Host.LoadScene starts a new one in the same save folder, so each test's second
 * half reads what its first half saved. GameStatus counts, by reflection, the handlers left on a
 * private static event after a reload.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void SaveAndReloadProgress()
    {
        Program.StartGame();
        GameLevelManager.instance.AddPoint(150);
        Touch.Hold(500, 360);
        // Holding a 500-unit drag for 360 frames carries the hero to the finish.
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        int gold = GameManager.instance.GetGold();
        Assert.Equal(10 + 1 + 10, gold);
        Host.Quit();

        Host.LoadScene("Main Menu");
        Scenes.RegisterLevels();
        // The new run reads back the gold, the unlock, and the record for 150 points, which is 2
        // stars.
        Assert.Equal(gold, GameManager.instance.GetGold());
        Assert.False(GameManager.instance.CheckLockLevelProperty(1));
        Assert.Equal(2, GameManager.instance.GetStarLevelProperty(1));
        Assert.Equal(150, GameManager.instance.GetLevelProperty(1).GetPoint());
        Host.Quit();

        // Appending one space to the save file makes the next run start with the initial 10 gold.
        // Any change to the file's text, even whitespace, causes the saved data to be discarded.
        File.AppendAllText(Path.Combine(folder, "DataGame.txt"), " ");
        Host.LoadScene("Main Menu");
        Assert.Equal(10, GameManager.instance.GetGold());
    }

    [Fact]
    public void LevelCatalogue()
    {
        Host.LoadScene("Main Menu");
        GameManager game = GameManager.instance;
        for (int level = 1; level <= 3; level++)
        {
            game.AddLevelPropertyAtStartGame(level, new LevelProperty("Level " + level, "", null));
        }
        Assert.False(game.CheckLockLevelProperty(1));
        Assert.True(game.CheckLockLevelProperty(2));
        // A level that was never registered, such as 4, also reports locked.
        Assert.True(game.CheckLockLevelProperty(4));

        game.UnlockNewLevelProperty(2);
        game.UnlockNewLevelProperty(3);
        game.UpdateRewardLevelProperty(3, 150, 2);
        // A second, lower score changes neither field, even with more stars: points stay 150 and
        // stars stay 2.
        game.UpdateRewardLevelProperty(3, 120, 3);
        Assert.False(game.CheckLockLevelProperty(3));
        Assert.Equal(150, game.GetLevelProperty(3).GetPoint());
        Assert.Equal(2, game.GetStarLevelProperty(3));
        Assert.Equal(0, game.GetStarLevelProperty(9));
        game.SaveData();
        Host.Quit();

        Host.LoadScene("Main Menu");
        for (int level = 1; level <= 3; level++)
        {
            GameManager.instance.AddLevelPropertyAtStartGame(level, new LevelProperty("Level " + level, "", null));
        }
        Assert.False(GameManager.instance.CheckLockLevelProperty(3));
        Assert.Equal(2, GameManager.instance.GetStarLevelProperty(3));
        Assert.Equal(150, GameManager.instance.GetLevelProperty(3).GetPoint());
    }

    [Fact]
    public void GameStatus()
    {
        int pauses = 0, playingExits = 0, loadings = 0, menuLevels = 0;
        GameStateLoading.enterState += () => loadings++;
        GameStateMenuLevel.enterState += () => menuLevels++;
        Program.StartGame();
        // Handlers added before StartGame see exactly one Loading entry and one MenuLevel entry on
        // the way into the level.
        Assert.Equal((1, 1), (loadings, menuLevels));
        GameStatePause.enterState += () => pauses++;
        GameStatePlaying.exitState += () => playingExits++;
        Rigidbody2D body = HeroBody;
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);

        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        Assert.Equal((1, 1), (pauses, playingExits));
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);

        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
        Assert.Equal(GameManager.GameStatus.Playing, GameManager.gameStatus);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);

        // A new load of the level leaves the Playing events with the new hero's handlers only.
        GameManager.instance.LoadingNewLevel(1);
        Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.MenuLevel, 500));
        Host.Frames(2);
        Delegate enter = (Delegate)typeof(GameStatePlaying).GetField("enterState", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // GetInvocationList needs a non-null delegate, so at least one handler must be attached.
        // The predicate counts only handlers whose Target is a PlayerAction, and exactly one must
        // remain.
        Assert.Single(enter.GetInvocationList(), handler => handler.Target is PlayerAction);
    }
}
