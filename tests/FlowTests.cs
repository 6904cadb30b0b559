/*
 * Drives whole-game flows through the host: the loading overlay, the level intro, HUD counters,
 * deaths and lives, checkpoint respawn, level finish with stars and unlocks, result-screen buttons
 * and the pause menu. Each test starts in the base class's fresh save folder. It either loads Main
 * Menu and registers the levels itself, or calls Program.StartGame to reach a playing Level 1.
 * Buttons are pressed with SendMessage and the handler's name on the panel's object. Progress is
 * awaited with Host.RunUntil frame budgets, and only then are CanvasGroup alphas and Text contents
 * asserted.
 */
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FlowScene;

public class FlowTests : GameTest
{
    /// <summary>
    /// These properties read the static instance on each access, so after a scene load they return
    /// the new scene's managers rather than ones captured before.
    /// </summary>
    static GameManager Game => GameManager.instance;
    static GameLevelManager Level => GameLevelManager.instance;
    static DisplayGameLevelManager Screens => DisplayGameLevelManager.instance;

    /// <summary>
    /// 1000 damage ends a life in one call. In Death, a second call on the already dead hero leaves
    /// lives at 2 instead of 1.
    /// </summary>
    static void Die() => Players.playerProperty.LossHp(1000);

    /// <summary>
    /// All three must hold in the same frame within 300 frames: status MenuLevel, the named scene
    /// active, and the loading overlay faded to alpha 0. Otherwise the assert fails the test.
    /// </summary>
    static void WaitLevelLoaded(string scene)
        => Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.MenuLevel
            && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene && Alpha("LoadingScenesLevel") == 0, 300));

    [Fact]
    public void LoadingScreen()
    {
        Host.LoadScene("Main Menu");
        Scenes.RegisterLevels();
        Game.LoadingNewLevel(1);
        // This is requested while the Level 1 load is still running. The asserts below expect
        // Level 1's notification, build index 1 and Level 1 active, so this second request does
        // not replace the load under way.
        Game.LoadingMainMenu();
        Assert.Equal(GameManager.GameStatus.Loading, GameManager.gameStatus);
        Assert.Equal("Follow the road to the flag", TextOf("LoadingScenesLevel", "Notification"));
        Assert.Equal("0%", TextOf("LoadingScenesLevel", "Rate"));
        var rates = new List<string>();
        float alphaMax = 0;
        // Each frame until MenuLevel, at most 100 frames, this records the overlay's peak alpha
        // and every Rate text, so passing values such as 60% can be checked afterwards.
        Host.RunUntil(() =>
        {
            alphaMax = Mathf.Max(alphaMax, Alpha("LoadingScenesLevel"));
            rates.Add(TextOf("LoadingScenesLevel", "Rate"));
            return GameManager.gameStatus == GameManager.GameStatus.MenuLevel;
        }, 100);
        Assert.Equal(1, alphaMax);
        Assert.Contains("60%", rates);
        Assert.Equal("100%", TextOf("LoadingScenesLevel", "Rate"));
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameLevelManager.instance);
        WaitLevelLoaded("Level 1");
        // A faded overlay that still blocked raycasts would take touches meant for the level's own
        // UI, so the fade must also turn blocking off.
        Assert.False(Find("LoadingScenesLevel").GetComponent<CanvasGroup>().blocksRaycasts);

        Game.LoadingNewLevel(new LevelProperty("Level 1", "", null));
        // Loading by LevelProperty instead of by index shows the row of dots, not Level 1's own
        // notification text.
        Assert.Equal("............", TextOf("LoadingScenesLevel", "Notification"));
        WaitLevelLoaded("Level 1");
        Game.LoadingMainMenu();
        Assert.Equal("Menu", TextOf("LoadingScenesLevel", "Notification"));
        WaitLevelLoaded("Main Menu");
        // After going back to Main Menu there is exactly one GameManager, so reloading the menu
        // scene does not add a second manager.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }

    [Fact]
    public void LevelStart()
    {
        Host.LoadScene("Main Menu");
        Scenes.RegisterLevels();
        Game.LoadingNewLevel(1);
        WaitLevelLoaded("Level 1");
        // Right after the load the hero stands at the spawn and the intro banner is animating. The
        // HUD and touch control stay at alpha 0 behind DisplayLoadGame.
        Assert.Equal(new Vector3(0, 1, 0), Hero.position);
        Assert.Equal("LEVEL 1", TextOf("DisplayPlayLevelGame", "Level"));
        Assert.True(Find("DisplayPlayLevelGame").GetComponent<Animator>().GetBool("isEffect"));
        Assert.Equal(1, Alpha("DisplayLoadGame"));
        Assert.Equal(0, Alpha("DisplayPropertyPlayer"));
        Assert.Equal(0, Alpha("ControlPlayer"));

        // This calls the intro's end handler directly instead of waiting out its animation. That
        // call alone switches status to Playing and swaps which panels are visible.
        Screens.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Assert.Equal(GameManager.GameStatus.Playing, GameManager.gameStatus);
        Assert.Equal((0f, 1f, 1f), (Alpha("DisplayLoadGame"), Alpha("DisplayPropertyPlayer"), Alpha("ControlPlayer")));
        // A fresh profile starts with 10 gold, 3 lives and 0 points.
        Assert.Equal(("10", "3", "0"), (TextOf("DisplayPropertyPlayer", "Gold"), TextOf("DisplayPropertyPlayer", "Life"), TextOf("DisplayPropertyPlayer", "Point")));
    }

    [Fact]
    public void HudCounters()
    {
        Program.StartGame();
        Image hp = Find("HP").GetComponent<Image>();
        // At start the HP bar is only partly filled, so the bar reaches its value over frames
        // rather than at once.
        Assert.InRange(hp.fillAmount, 0.2f, 0.9f);
        Assert.True(WalkTo(6));
        Host.Frames(100);
        Assert.Equal(1, hp.fillAmount, 3);
        // Walking to x = 6 raises gold from the starting 10 to 11.
        Assert.Equal("11", TextOf("DisplayPropertyPlayer", "Gold"));
        Level.AddPoint(40);
        Level.AddPoint(25);
        Level.PlussLife(1);
        // Points add up, 40 + 25 = 65, and lives go from 3 to 4. The HUD texts show both without a
        // frame passing.
        Assert.Equal(("65", "4"), (TextOf("DisplayPropertyPlayer", "Point"), TextOf("DisplayPropertyPlayer", "Life")));

        Players.playerProperty.LossHp(40);
        Host.Frame();
        // One frame after losing 40 of 100 HP, the bar lies between the old and new values. After
        // 60 more frames it settles at 60 / 100 = 0.6.
        Assert.InRange(hp.fillAmount, 0.6f, 0.999f);
        Host.Frames(60);
        Assert.Equal(0.6f, hp.fillAmount, 3);
    }

    [Fact]
    public void Death()
    {
        Program.StartGame();
        Die();
        Die();
        // Lives drop only once, from 3 to 2. The result screen opens on the lose panel, hides the
        // HUD and control, and one interstitial has been shown.
        Assert.Equal(2, Level.lifePlayerCurrent);
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        Assert.Equal(1, InterstitialAd.ShownCount);
        Assert.Equal((1f, 1f, 0f), (Alpha("DisplayGameResult"), Alpha("GameLose"), Alpha("GameOver")));
        Assert.Equal((0f, 0f), (Alpha("DisplayPropertyPlayer"), Alpha("ControlPlayer")));
        Assert.Equal("X 3", TextOf("GameLose", "Life"));
        Host.Frames(30);
        // The lose panel first shows the old count "X 3" and only after 30 frames the new " X 2",
        // with its leading space. The asserts depend on both exact strings.
        Assert.Equal(" X 2", TextOf("GameLose", "Life"));
        Assert.Equal("2", TextOf("DisplayPropertyPlayer", "Life"));

        // Continue twice more. Each continue returns to Playing, and each following death costs
        // one life, down to 0. At 0 the Game Over panel replaces the lose panel, and three
        // interstitials have been shown, one per death.
        for (int life = 1; life >= 0; life--)
        {
            Find("GameLose").SendMessage("EventButtonPlay");
            Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.Playing, 100));
            Die();
            Assert.Equal(life, Level.lifePlayerCurrent);
        }
        Assert.Equal((1f, 1f), (Alpha("DisplayGameResult"), Alpha("GameOver")));
        Assert.Equal(0, Alpha("GameLose"));
        Assert.Equal(3, InterstitialAd.ShownCount);
    }

    [Fact]
    public void CheckpointsAndRespawn()
    {
        Level1WithCheckPoints();
        Program.StartGame();
        FlowResetProbe[] probes = Object.FindObjectsOfType<FlowResetProbe>();
        // The hero is placed at x = 13 and walks left to x = 7, crossing the Save point added at x
        // = 8. It then loses 30 HP before dying.
        Hero.position = new Vector2(13, 0.8f);
        Host.Frames(5);
        Assert.True(WalkTo(7));
        Players.playerProperty.LossHp(30);
        Die();

        Find("GameLose").SendMessage("EventButtonPlay");
        // Continue moves the hero at once to (12, 1, 0). The result screen is hidden, and the load
        // overlay shows the checkpoint panel with the remaining lives.
        Assert.Equal(new Vector3(12, 1, 0), Hero.position);
        Assert.Equal(0, Alpha("DisplayGameResult"));
        Assert.Equal((1f, "X 2"), (Alpha("DisplayLoadGame"), TextOf("DisplayLoadCheckPoint", "Life")));
        Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.Playing, 100));
        Assert.Equal((0f, 0f), (Alpha("DisplayLoadGame"), Alpha("DisplayLoadCheckPoint")));
        // The 30 HP lost before the death is not carried over: play resumes at full HP.
        Assert.Equal(100f, HeroHp);
        // Exactly one of the three probes has been reset, once. The counts are listed in the order
        // FindObjectsOfType returned the probes.
        Assert.Equal(new[] { 0, 0, 1 }, System.Array.ConvertAll(probes, p => p.resets));
    }

    [Fact]
    public void LevelFinish()
    {
        Program.StartGame();
        Level.AddPoint(250);
        Assert.True(WalkTo(31));
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        // Gold is expected to be 10 at start, plus 1 from the walk, plus 20 from finishing, giving
        // 31. The finish panel's Coin text shows the same 31.
        Assert.Equal(10 + 1 + 20, Game.GetGold());
        Assert.Equal((3, 250), (Game.GetStarLevelProperty(1), Game.GetLevelProperty(1).GetPoint()));
        Assert.True(File.Exists(Path.Combine(folder, "DataGame.txt")));
        Assert.Equal((1f, 1f), (Alpha("GameFinish"), Alpha("DisplayGameResult")));
        Assert.Equal("31", TextOf("GameFinish", "Coin"));
        // The Point text counts up over frames. Just after the finish it lies strictly between 0
        // and 250, and after 30 frames it reads 250.
        Assert.InRange(int.Parse(TextOf("GameFinish", "Point")), 1, 249);
        Host.Frames(30);
        Assert.Equal("250", TextOf("GameFinish", "Point"));
        Assert.Equal(new[] { "star light", "star light", "star light" }, Stars());
        // Next stays hidden because there is no second level in the list yet.
        Assert.False(NextShown("GameFinish"));
        Assert.Equal(1, InterstitialAd.ShownCount);

        AddLevel2();
        Assert.True(Game.CheckLockLevelProperty(2));
        Find("GameFinish").SendMessage("EventButtonResetLevel");
        WaitLevelLoaded("Level 1");
        Screens.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Level.AddPoint(150);
        Assert.True(WalkTo(31));
        // On the replay with 150 points, gold is 31 + 1 + 10 = 42. The stored best stays 3 stars
        // and 250 points, though this run shows two stars. Finishing now unlocks the registered
        // Level 2 and shows Next.
        Assert.Equal(31 + 1 + 10, Game.GetGold());
        Assert.Equal((3, 250), (Game.GetStarLevelProperty(1), Game.GetLevelProperty(1).GetPoint()));
        Assert.Equal(new[] { "star light", "star light", "star dark" }, Stars());
        Assert.False(Game.CheckLockLevelProperty(2));
        Assert.True(NextShown("GameFinish"));
    }

    static string[] Stars() => System.Array.ConvertAll(new[] { "Star1", "Star2", "Star3" }, s => Find(s).GetComponent<Image>().sprite.name);

    [Fact]
    public void LevelFinishWithUnmetConditionIsGameOver()
    {
        Program.StartGame();
        // A plain multicast call returns only the last handler's result, true here. The asserts
        // expect Game Over, so a single handler returning false blocks the finish.
        CheckPointSaveLoadData.eventConditionsFinishGame += () => false;
        CheckPointSaveLoadData.eventConditionsFinishGame += () => true;
        Assert.True(WalkTo(31));
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        Assert.Equal((1f, 0f), (Alpha("GameOver"), Alpha("GameFinish")));
        Assert.Equal((0f, 0f), (Alpha("DisplayPropertyPlayer"), Alpha("ControlPlayer")));
        // Only the walk's coin is added, 10 + 1 = 11. There is no finish reward, and the level
        // records no stars.
        Assert.Equal(11, Game.GetGold());
        Assert.Equal(0, Game.GetStarLevelProperty(1));
        Assert.False(NextShown("GameOver"));
    }

    [Fact]
    public void ResultScreens()
    {
        Program.StartGame();
        AddLevel2();
        Assert.True(WalkTo(31));
        Assert.Equal(1, Game.GetStarLevelProperty(1)); // a first clear with 0 points
        Find("GameFinish").SendMessage("EventButtonNextLevel");
        // Next loads the following entry in the level list, here Level 2 at build index 2.
        WaitLevelLoaded("Level 2");
        Assert.Equal("LEVEL 2", TextOf("DisplayPlayLevelGame", "Level"));
        Screens.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Die();
        Find("GameLose").SendMessage("EventButtonResetLevel");
        WaitLevelLoaded("Level 2");
        Assert.Equal(0, Alpha("DisplayGameResult"));
        Screens.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        // Resetting the level from the lose panel brings lives back from 2 to 3.
        Assert.Equal("3", TextOf("DisplayPropertyPlayer", "Life"));
        Find("GameLose").SendMessage("EventButtonHome");
        WaitLevelLoaded("Main Menu");
        // Assert.True with == is used instead of Assert.Null because Unity overloads == so that a
        // destroyed object compares equal to null while the C# reference may still be set.
        Assert.True(GameLevelManager.instance == null);
    }

    [Fact]
    public void PauseMenu()
    {
        Program.StartGame();
        BannerView banner = Get<AdmobManager>().Get<BannerView>("bannerView");
        Find("DisplayPropertyPlayer").SendMessage("GamePause");
        Assert.Equal(GameManager.GameStatus.Pause, GameManager.gameStatus);
        Assert.Equal(1, Alpha("DisplayGamePause"));
        // The banner ad is shown only while paused; resuming hides it again.
        Assert.True(banner.IsShown);
        Image music = Find("SoundBG").GetComponent<Image>(), sound = Find("SoundFX").GetComponent<Image>();
        Assert.Equal(("music on", "sound on"), (music.sprite.name, sound.sprite.name));
        Find("DisplayGamePause").SendMessage("EventButtonSoundBG");
        Find("DisplayGamePause").SendMessage("EventButtonSoundFX");
        Assert.Equal(("music off", "sound off"), (music.sprite.name, sound.sprite.name));
        // Both toggles switch the sprite and the SoundManager setting together.
        Assert.False(SoundManager.instance.GetSoundBG() || SoundManager.instance.GetSoundFX());

        Find("DisplayGamePause").SendMessage("EventButtonPlay");
        Assert.Equal(GameManager.GameStatus.Playing, GameManager.gameStatus);
        Assert.False(banner.IsShown);
        Assert.Equal(0, Alpha("DisplayGamePause"));

        Assert.True(WalkTo(6));
        Find("DisplayPropertyPlayer").SendMessage("GamePause");
        // The music setting turned off earlier is still off when pausing again later in the same
        // level.
        Assert.Equal("music off", music.sprite.name);
        Find("DisplayGamePause").SendMessage("EventButtonResetLevel");
        WaitLevelLoaded("Level 1");
        // Reset from the pause menu puts the hero back at the spawn.
        Assert.Equal(new Vector3(0, 1, 0), Hero.position);
        Screens.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Find("DisplayPropertyPlayer").SendMessage("GamePause");
        Find("DisplayGamePause").SendMessage("EventButtonHome");
        WaitLevelLoaded("Main Menu");
    }
}
