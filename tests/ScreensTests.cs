/*
 * Each test starts the game with Program.StartGame and checks one screen feature through the
 * display manager. The features are the shop and rewarded videos, banner and interstitial ads,
 * story and tutorial popups, the camera, the parallax background and the sound toggles. Results
 * are read from the GameManager status, CanvasGroup alphas, texts found by TextOf and the ad
 * fakes' counters. TutorialPopups quits and starts again within one test, to check that a seen
 * tutorial stays seen and an unseen one does not.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static ScreensScene;

public class ScreensTests : GameTest
{
    static int Gold => GameManager.instance.GetGold();

    [Fact]
    public void Shop()
    {
        Program.StartGame();
        DisplayShop shop = Display.displayShop;
        Display.displayPropertyPlayer.gameObject.SendMessage("ShopGame");
        Host.Frames(1);
        Assert.Equal((GameManager.GameStatus.Pause, 1f), (Status, Alpha(shop)));
        // Starting gold is 10 and a heal costs 5. Two buys spend it all, and a third only shows
        // the not-enough panel.
        Assert.Equal("10", TextOf("DisplayShop", "Coin"));
        Assert.Equal("5 Gold", TextOf("BuyHeal", "Price"));

        GameObject buy = Find("BuyHeal"), notEnough = shop.Get<GameObject>("displayNotEnoughMoney");
        buy.SendMessage("EventButtonBuyItems");
        buy.SendMessage("EventButtonBuyItems");
        Host.Frames(1);
        Assert.Equal(0, Gold);
        Assert.Equal("0", TextOf("DisplayShop", "Coin"));
        Assert.Equal("0", TextOf("DisplayPropertyPlayer", "Gold"));
        ItemsRecoverHp[] bought = Object.FindObjectsOfType<ItemsRecoverHp>().Where(i => i.gameObject.activeInHierarchy).ToArray();
        Assert.Equal(2, bought.Length);
        // Each bought heal appears at the hero's position, within 0.1.
        Assert.All(bought, i => Assert.True(Vector2.Distance(i.transform.position, Hero.position) < 0.1f));
        Assert.False(notEnough.activeSelf);

        buy.SendMessage("EventButtonBuyItems");
        Assert.True(notEnough.activeSelf);
        Assert.Equal(0, Gold);
        Assert.Equal(2, Object.FindObjectsOfType<ItemsRecoverHp>().Count(i => i.gameObject.activeInHierarchy));

        shop.gameObject.SendMessage("OffDisplayShopGame");
        Assert.Equal((GameManager.GameStatus.Playing, 0f), (Status, Alpha(shop)));
        Host.Frames(2);
        // Two frames after the shop closes and play resumes, no active heal item is left.
        Assert.Equal(0, Object.FindObjectsOfType<ItemsRecoverHp>().Count(i => i.gameObject.activeInHierarchy));
    }

    [Fact]
    public void RewardedVideoForGold()
    {
        Program.StartGame();
        DisplayShop shop = Display.displayShop;
        shop.OnDisplayShopGame();
        shop.Xemvideo(20);
        Host.Frames(1);
        // Showing the video alone pays nothing; gold stays 10 until the reward callback.
        Assert.Equal(1, RewardBasedVideoAd.Instance.ShownCount);
        Assert.Equal(10, Gold);

        shop.Xemvideo(20);
        RewardBasedVideoAd.Instance.RewardForTest();
        Host.Frames(1);
        Assert.Equal(2, RewardBasedVideoAd.Instance.ShownCount);
        // RewardForTest pays the 20 passed to Xemvideo once: 10 + 20 = 30, shown in both texts.
        Assert.Equal(30, Gold);
        Assert.Equal("30", TextOf("DisplayShop", "Coin"));
        Assert.Equal("30", TextOf("DisplayPropertyPlayer", "Gold"));
    }

    /// <summary>A video closed early, then Restart: the next reward is paid once, by the new level's ad hub.</summary>
    [Fact]
    public void RewardedVideoAfterRestartPaysOnce()
    {
        Program.StartGame();
        Display.displayShop.Xemvideo(20);
        Display.displayGamePause.EventButtonResetLevel();
        Host.RunUntil(() => Status == GameManager.GameStatus.MenuLevel);
        Host.Frames(20);
        Display.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Assert.Equal(GameManager.GameStatus.Playing, Status);

        Display.displayShop.Xemvideo(20);
        RewardBasedVideoAd.Instance.RewardForTest();
        // The video opened before the restart was never rewarded. One reward after the restart
        // must give 10 + 20 = 30, not 50.
        Assert.Equal(30, Gold);
    }

    [Fact]
    public void Ads()
    {
        Program.StartGame();
        // The banner stays hidden during play and shows while the pause, shop, lose or result
        // screens are up.
        Assert.False(Banner.IsShown);
        Display.displayGamePause.GamePause();
        Assert.True(Banner.IsShown);
        Display.displayGamePause.gameObject.SendMessage("EventButtonPlay");
        Assert.False(Banner.IsShown);
        Display.displayShop.OnDisplayShopGame();
        Assert.True(Banner.IsShown);
        Display.displayShop.OffDisplayShopGame();
        Assert.False(Banner.IsShown);

        Players.playerProperty.LossHp(1000);
        // Death counts one interstitial. Reaching the level end counts the second.
        Assert.Equal(1, InterstitialAd.ShownCount);
        Assert.True(Banner.IsShown);
        Find("GameLose").SendMessage("EventButtonPlay");
        Assert.False(Banner.IsShown);
        Host.RunUntil(() => Status == GameManager.GameStatus.Playing, 100);

        Touch.Hold(500, 360);
        Assert.Equal(GameManager.GameStatus.Result, Status);
        Assert.Equal(2, InterstitialAd.ShownCount);
        Assert.True(Banner.IsShown);
    }

    [Fact]
    public void StoryPopups()
    {
        Program.StartGame();
        DisplayStorylineHelpHuman story = Display.displayStorylineManager.GetComponentInChildren<DisplayStorylineHelpHuman>();
        Display.displayStorylineManager.ShowDisplayStoryline(story);
        Host.Frames(5);
        // Comparing tuples checks the status and both alphas in one assertion.
        Assert.Equal((GameManager.GameStatus.Storyline, 1f, 1f), (Status, Alpha(story), Alpha(Display.displayStorylineManager)));
        Assert.True(Banner.IsShown);

        story.OnPointerClick(new PointerEventData());
        Assert.Equal((GameManager.GameStatus.Playing, 0f, 0f), (Status, Alpha(story), Alpha(Display.displayStorylineManager)));
        Assert.False(Banner.IsShown);
    }

    [Fact]
    public void TutorialPopups()
    {
        Program.StartGame();
        TutorialZone(3, "boss");
        TutorialZone(20, "far");
        DisplayTutorialMapBoss panel = Display.displayTutorialManager.GetComponentInChildren<DisplayTutorialMapBoss>();
        // RunUntil repeats short holds until the zone at x 3 opens the tutorial. Its result is
        // true only if that happens within the limit.
        Assert.True(Host.RunUntil(() => { Touch.Hold(500, 1); return Status == GameManager.GameStatus.Tutorial; }, 100));
        Assert.Equal((1f, 1f), (Alpha(panel), Alpha(Display.displayTutorialManager)));
        Assert.True(Banner.IsShown);

        panel.OnPointerClick(new PointerEventData());
        Assert.Equal((GameManager.GameStatus.Playing, 0f), (Status, Alpha(panel)));
        Assert.False(Banner.IsShown);
        // The hidden tutorial layer lets clicks through to the screens under it.
        Assert.False(Display.displayTutorialManager.GetComponent<CanvasGroup>().blocksRaycasts);
        Hero.position = new Vector2(0, 0.8f);
        Touch.Hold(500, 60);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        Host.Quit();

        // After the quit, a fresh start with the same zones must still skip the "boss" tutorial,
        // so seen tutorials are kept across runs.
        Program.StartGame();
        TutorialZone(3, "boss");
        TutorialZone(20, "far");
        Touch.Hold(500, 60);
        Assert.True(Hero.position.x > 4);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        // The zone at x 20, never reached before the quit, still shows.
        Touch.Hold(500, 200);
        Assert.Equal(GameManager.GameStatus.Tutorial, Status);
        Assert.True(Hero.position.x > 19);
    }

    [Fact]
    public void CameraFollowsHero()
    {
        Program.StartGame();
        Transform camera = Camera.main.transform;
        Touch.Hold(500, 60);
        Assert.True(Hero.position.x > 3);
        // The camera sits 2.5 ahead of the hero, at height 3 and depth -10.
        Assert.Equal(new Vector3(Hero.position.x + 2.5f, 3, -10), camera.position);

        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        Vector3 paused = camera.position;
        Hero.position = new Vector2(20, 0.8f);
        Host.Frames(2);
        // While the game is paused, the camera ignores the hero's moves.
        Assert.Equal(paused, camera.position);

        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
        Hero.position = new Vector2(-10, 0.8f);
        Host.Frames(1);
        // The hero at x -10 would put the camera at -7.5. It is held at -2, the left limit, with y
        // kept at 3.
        Assert.Equal(new Vector3(-2, 3, -10), camera.position);
        Hero.position = new Vector2(62, 30);
        Host.Frames(1);
        // The hero at (62, 30) would put the camera at (64.5, 30). It is held at (57, 7), the
        // right and top limits.
        Assert.Equal(new Vector3(57, 7, -10), camera.position);
    }

    [Fact]
    public void ParallaxBackgroundAndClouds()
    {
        Program.StartGame();
        var (mountain, tree, cloud) = Backgrounds();
        float start = Camera.main.transform.position.x;
        Host.Frames(25);
        Assert.Equal(-0.25f, cloud.material.mainTextureOffset.x, 3);
        Touch.Hold(500, 100);
        float travel = Camera.main.transform.position.x - start;
        Assert.True(travel > 5);
        // Each layer's texture offset is the travel times its speed, wrapped to below 1. For
        // example, a travel of 12 gives 1.2 % 1 = 0.2 for the mountain and 3.6 % 1 = 0.6 for the
        // tree.
        Assert.Equal(travel * 0.1f % 1, mountain.material.mainTextureOffset.x, 3);
        Assert.Equal(travel * 0.3f % 1, tree.material.mainTextureOffset.x, 3);
        // After a second the cloud turns and drifts back.
        Assert.True(cloud.material.mainTextureOffset.x > -0.5f + 0.2f);
        // A new speed at each turn changes how fast it drifts (at most 1.5 a second), not where it is.
        cloud.GetComponent<CloudEffect>().Set("speedMove", new Vector2(0.5f, 1.5f));
        for (int i = 0; i < 150; i++)
        {
            float before = cloud.material.mainTextureOffset.x;
            Host.Frames(1);
            Assert.InRange(cloud.material.mainTextureOffset.x - before, -0.031f, 0.031f);
        }
    }

    [Fact]
    public void Sound()
    {
        Program.StartGame();
        AudioSource music = Music, effects = Effects;
        // Music starts as the looping "music level" clip, playing and not muted.
        Assert.Equal(("music level", true, true, false), (music.clip.name, music.isPlaying, music.loop, music.mute));
        Touch.Hold(500, 60);
        // The walk picks up the road's coin, so the last effect heard is "coin".
        Assert.Equal("coin", effects.played.Last().name);

        DisplayGamePause pause = Display.displayGamePause;
        pause.GamePause();
        pause.gameObject.SendMessage("EventButtonSoundBG");
        pause.gameObject.SendMessage("EventButtonSoundFX");
        Assert.Equal(("music off", "sound off"), (SpriteName("SoundBG"), SpriteName("SoundFX")));
        pause.gameObject.SendMessage("EventButtonPlay");
        int heard = effects.played.Count;
        Players.playerProperty.LossHp(10);
        Assert.Equal(heard, effects.played.Count);
        // With both toggles off, getting hurt plays no effect and the music is muted.
        Assert.True(music.mute);

        pause.GamePause();
        pause.gameObject.SendMessage("EventButtonSoundBG");
        pause.gameObject.SendMessage("EventButtonSoundFX");
        Assert.Equal(("music on", "sound on"), (SpriteName("SoundBG"), SpriteName("SoundFX")));
        pause.gameObject.SendMessage("EventButtonPlay");
        Players.playerProperty.LossHp(10);
        // Turning the toggles back on makes the same hurt play "hurt" and unmutes the music.
        Assert.Equal("hurt", effects.played.Last().name);
        Assert.False(music.mute);
    }

    /// <summary>
    /// The toggle buttons show their state only through their sprite's name, which is what the test
    /// compares.
    /// </summary>
    static string SpriteName(string button) => Find(button).GetComponent<UnityEngine.UI.Image>().sprite.name;
}
