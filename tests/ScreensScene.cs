/*
 * Gives ScreensTests short paths to the level display manager and to private fields of the ad and
 * sound singletons. It also adds scene objects through Host.Build: tutorial zones and a parallax
 * background with clouds. Alpha reads a panel's CanvasGroup alpha, which the tests compare with 1
 * for shown and 0 for hidden.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>Objects the screen tests add to a loaded Level 1, wired as the editor would.</summary>
public static class ScreensScene
{
    public static DisplayGameLevelManager Display => DisplayGameLevelManager.instance;

    /// <summary>AdmobManager's own banner.</summary>
    public static BannerView Banner => AdmobManager.instance.Get<BannerView>("bannerView");

    /// <summary>
    /// Both sources are read by private field name, so renaming audioSourceBG or audioSourceFX in
    /// SoundManager breaks these tests.
    /// </summary>
    public static AudioSource Music => SoundManager.instance.Get<AudioSource>("audioSourceBG");
    public static AudioSource Effects => SoundManager.instance.Get<AudioSource>("audioSourceFX");

    public static float Alpha(Component panel) => panel.GetComponent<CanvasGroup>().alpha;

    /// <summary>A tutorial zone at x that shows the level's boss-map tutorial panel.</summary>
    public static void TutorialZone(float x, string id)
    {
        Host.Build(() =>
        {
            GameObject zone = Scenes.Make("TutorialZone", null, x, 1);
            Scenes.Box(zone, 1, 4, true);
            // Every zone made here shares the single tutorial panel under the level's tutorial
            // manager. Zones differ only by x and by nameIDTutorial, the id under which a seen
            // tutorial is told apart.
            Scenes.Add<CheckPointShowTutorial>(zone)
                .Set("tutorialShow", Display.displayTutorialManager.GetComponentInChildren<DisplayTutorialMapBoss>())
                .Set("nameIDTutorial", id);
        });
    }

    /// <summary>A mountain and tree parallax background and a cloud layer.</summary>
    public static (MeshRenderer mountain, MeshRenderer tree, MeshRenderer cloud) Backgrounds()
    {
        // The renderers are assigned inside the Build lambda and returned after it, so the tuple
        // holds whatever the lambda set.
        MeshRenderer mountain = null, tree = null, cloud = null;
        Host.Build(() =>
        {
            GameObject back = Scenes.Make("BackGround");
            mountain = Scenes.Add<MeshRenderer>(Scenes.Make("Mountain", back.transform));
            tree = Scenes.Add<MeshRenderer>(Scenes.Make("Tree", back.transform));
            // The speeds 0.1 and 0.3 are the factors ParallaxBackgroundAndClouds multiplies the
            // camera's travel by.
            Scenes.Add<BackGroundEffect>(back)
                .Set("backGroundMountain", mountain).Set("speedMountain", 0.1f)
                .Set("backGroundTree", tree).Set("speedTree", 0.3f);
            GameObject clouds = Scenes.Make("Cloud");
            cloud = Scenes.Add<MeshRenderer>(clouds);
            // ParallaxBackgroundAndClouds checks these values: an offset of -0.25 after 25 frames,
            // and a turn back after about a second.
            Scenes.Add<CloudEffect>(clouds).Set("speedMove", new Vector2(0.5f, 0.5f)).Set("timeRandomDirection", new Vector2(1, 1));
        });
        return (mountain, tree, cloud);
    }
}
