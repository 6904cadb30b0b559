using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using static Scenes;

/// <summary>What a built rescue exposes to the tests.</summary>
public class Rescue
{
    public MonoBehaviour script;
    public GameObject target;
    public BoxCollider2D zone;
    public HealthManager countdown;
    public SpriteRenderer bar;
    public DisplayStoryline start, success;
}

/// <summary>
/// Rescues placed in Level 1 while the scene is built, as the editor holds them: the zone
/// (CheckPointHelp*) at x 4, the rescue at x 8, a countdown bar above it, the level's
/// StorylineHelpHuman panel as the start story and a second panel for the success story.
/// </summary>
public static class RescuesScene
{
    public const float ZoneX = 4, TargetX = 8;

    /// <summary>Level 1 with the rescue that build adds, loaded and started as the game does.</summary>
    public static Rescue Load(Func<Rescue> build)
    {
        Rescue made = null;
        GameTest.Level1With(() => made = build());
        Program.StartGame();
        return made;
    }

    static T Stand<T>(string name, float x, float y = 1.5f, Transform parent = null) where T : Component
    {
        GameObject go = Make(name, parent, x, y);
        Box(go, 1, 3);
        Add<Animator>(go);
        return Add<T>(go);
    }

    /// <summary>Zone, countdown bar, stories, reward and sounds, wired to the rescue's fields.</summary>
    static Rescue Wire<TZone>(MonoBehaviour script, GameObject target, string who, string zoneField, float time) where TZone : Component
    {
        GameObject zone = Make("CheckPointHelp" + who, null, ZoneX, 1);
        var rescue = new Rescue { script = script, target = target, zone = Box(zone, 1, 4, true) };
        Add<TZone>(zone).Set(zoneField, script);
        GameObject countdown = Make("Countdown", script.transform, TargetX, 3.5f);
        rescue.bar = Add<SpriteRenderer>(Make("Bar", countdown.transform, TargetX, 3.5f));
        rescue.bar.size = new Vector2(1, 0.2f);
        rescue.countdown = Add<HealthManager>(countdown).Set("spriteHp", rescue.bar);
        Transform stories = UnityEngine.Object.FindObjectsOfType<DisplayStorylineManager>().Single().transform;
        rescue.start = stories.GetComponentsInChildren<DisplayStorylineHelpHuman>().First(s => s.name == "StorylineHelpHuman");
        rescue.success = Panel<DisplayStorylineHelpHuman>(stories, "StorylineRescued");
        script.Set("storylineStartHelp" + who, rescue.start).Set("storylineHelp" + who + "Success", rescue.success)
            .Set("timeExits", time).Set("showHealth", rescue.countdown).Set("cointSucceed", 15).Set("pointSucceed", 40)
            .Set("aCHelp", Clip("help")).Set("aCFunny", Clip("funny")).Set("aCDie", Clip("rescue lost"));
        return rescue;
    }

    public static Rescue Children(float hits = 2, float time = 10)
    {
        var cage = Make("Cage", null, TargetX, 1.5f);
        Box(cage, 1, 3);
        var children = Make("Children", cage.transform, TargetX, 1);
        Add<Animator>(children);
        var script = Add<ChildrenLockedUp>(cage).Set("hP", hits).Set("objCharacter", children).Set("aCLossDamage", Clip("cage hit"));
        return Wire<CheckPointHelpChildren>(script, cage, "Children", "childrenLockedUp", time);
    }

    public static Rescue Human(float hits = 2, float time = 10)
    {
        var human = Stand<HumanAreTiedUp>("Human", TargetX).Set("hP", hits).Set("aCLossDamage", Clip("rope hit"));
        return Wire<CheckPointHelpHuman>(human, human.gameObject, "Human", "humanAreTiedUp", time);
    }

    /// <summary>The old man with his stones side by side in front of him (x 7 and 8); the target is the first stone.</summary>
    public static Rescue Oldman(int stones = 2, float time = 10)
    {
        var oldman = Stand<OldmanPressedStone>("Oldman", TargetX + 1, 0.5f);
        oldman.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
        Transform list = Make("Stones", oldman.transform, TargetX, 1.5f).transform;
        StonePressedOldman first = null;
        for (int i = 0; i < stones; i++)
        {
            GameObject stone = Make("Stone" + i, list, TargetX - 1 + i, 1.5f);
            Box(stone, 0.8f, 3, true);
            var piece = Add<StonePressedOldman>(stone).Set("oldmanPressedStone", oldman);
            first = first ?? piece;
        }
        oldman.Set("listStone", list).Set("aCTileBroken", Clip("stone broken"));
        return Wire<CheckPointHelpOldman>(oldman, first.gameObject, "Oldman", "oldmanPressedStone", time);
    }

    public static Rescue Arrested(float hits = 1, float time = 10)
    {
        var oldman = Make("Oldman", null, TargetX + 1, 0.5f);
        Add<Animator>(oldman);
        var captor = Stand<OldmanArrestedByEnemy>("Captor", TargetX);
        captor.Set("hP", hits).Set("speedMove", 1f).Set("aCLossDamage", Clip("captor hit"))
            .Set("pointOldman", Make("PointOldman", captor.transform, TargetX + 1, 0.5f).transform).Set("objOldman", oldman.transform);
        return Wire<CheckPointHelpOldmanArrested>(captor, captor.gameObject, "Oldman", "oldmanArrestedByEnemy", time);
    }

    /// <summary>The girl at x 10, her box at x 8, the health item kept aside until the box breaks.</summary>
    public static Rescue Girl(float time = 10)
    {
        var girl = Stand<GirlWoundedHelpMe>("Girl", TargetX + 2);
        GameObject item = Make("HealthItem", null, 0, 0);
        Add<SpriteRenderer>(item);
        girl.Set("objHealth", item).Set("pointMouthGirl", Make("Mouth", girl.transform, TargetX + 2, 2.5f).transform);
        GameObject box = Make("GirlBox", null, TargetX, 1.5f);
        Box(box, 1, 3, true);
        Add<BoxHelpGirlWounded>(box).Set("girlWoundedHelpMe", girl);
        return Wire<CheckPointHelpGirlWounded>(girl, box, "Girl", "girlWoundedHelpMe", time);
    }

    static ControlPlayer Control => DisplayGameLevelManager.instance.controlPlayer;

    /// <summary>Walks right (finger held and dragged) until the zone's story stops the play.</summary>
    public static void WalkIntoZone()
    {
        Control.OnPointerDown(new PointerEventData { position = Vector2.zero });
        Control.OnDrag(new PointerEventData { position = new Vector2(500, 0) });
        Host.RunUntil(() => GameManager.gameStatus != GameManager.GameStatus.Playing, 300);
        Control.OnPointerUp(new PointerEventData { position = new Vector2(500, 0) });
        Host.Frames(2);
    }

    /// <summary>A click on a story panel, as the player closes it.</summary>
    public static void Close(DisplayStoryline story)
    {
        story.gameObject.SendMessage("OnPointerClick", new PointerEventData());
        Host.Frames(5);
    }

    /// <summary>A quick swipe to the right; the silk flies until it hits or retracts.</summary>
    public static void Shoot()
    {
        Touch.Swipe(100, 0);
        Host.RunUntil(() => !PlayerManager.instance.spiderSilk.gameObject.activeSelf, 200);
        Host.Frames(5);
    }

    public static bool Shown(DisplayStoryline story) => story.GetComponent<CanvasGroup>().alpha == 1;
}
