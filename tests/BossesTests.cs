/*
 * Runs each boss through a fight in Level 1 built by BossesScene. Every test starts the game and
 * places a boss, its checkpoint and its projectile templates with Place and Prefab. Clips makes
 * the boss's animation events fire, and Summon walks the hero into the checkpoint. Fight then
 * steps frames until a condition holds. Most tests end in KillWithSilk, which checks the score
 * once, checks that later hits on the dead boss add nothing, and checks that the Finish counts as
 * a win. Fields are addressed by name strings in Place, Wire, Get and Set, so each string has to
 * match the boss scripts' field names exactly.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static BossesScene;
using State = BossManager.BossState;

public class BossesTests : GameTest
{
    /// <summary>
    /// ClipPlayer sends this clip's one event while the boss is in State.Appear and its isAppear
    /// bool reads 1. A param whose name starts with "is" is read as a bool, with true read as 1 and
    /// false as 0.
    /// </summary>
    static readonly Clip Appear = new Clip(State.Appear, "isAppear", 1, "EventAniamtionEndAppear");
    /// <summary>
    /// This is the level manager's score, read by field name; KillWithSilk compares it before and
    /// after the kill.
    /// </summary>
    static int Points => GameLevelManager.instance.Get<int>("pointGame");
    /// <summary>
    /// Wire turns an Offset into a child point placed relative to the object being wired. For
    /// example, At(-0.9f, 0.3f) on a boss at (8, 1) becomes a point at (7.1, 1.3).
    /// </summary>
    static Offset At(float x, float y) => new Offset(x, y);

    /// <summary>What the level's Finish would decide now (its listeners' answer; none is a win).</summary>
    static bool FinishCounts() => ((CheckPointSaveLoadData.ConditionsFinishGame)typeof(CheckPointSaveLoadData)
        .GetField("eventConditionsFinishGame", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke() ?? true;

    /// <summary>The hero walks right into the boss's checkpoint at x 2, which summons it.</summary>
    static void Summon(BossManager boss)
    {
        // The checkpoint was given this boss in Place through its boss field. Touching it must
        // therefore have activated the boss and moved it out of State.Hide.
        Touch.Hold(500, 50);
        Assert.True(boss.gameObject.activeSelf);
        Assert.NotEqual(State.Hide, boss.bossState);
    }

    /// <summary>Runs the fight until the condition holds.</summary>
    static void Fight(Func<bool> until, int frames = 3000) => Assert.True(Host.RunUntil(until, frames));

    static void Shoot(Transform target)
    {
        // Subtracting the two Vector3 positions and storing the result in a Vector2 drops z, so
        // the aim is a flat direction from the hero's upward attack point.
        Vector2 aim = target.position - Find("PointAttackUp").transform.position;
        // The swipe is 20 times the aim vector: a target 3 units right and 1 up gives a swipe of
        // (60, 20). The 20 frames let the shot reach the target before anything is checked.
        Touch.Swipe(aim.x * 20, aim.y * 20);
        Host.Frames(20);
    }

    /// <summary>Silk shot at the boss kills it for its points; the Finish is a win only then.
    /// `afterDeath` plays what may still reach the dead boss, such as an attack's end event.</summary>
    static void KillWithSilk(BossManager boss, Action afterDeath = null)
    {
        // With the boss still alive, the Finish listeners must answer false.
        Assert.False(FinishCounts());
        int points = Points;
        // The loop stops as soon as the boss dies, so no shot in it lands on a dead boss. If 20
        // shots do not kill it, the assert that follows fails.
        for (int i = 0; i < 20 && boss.bossState != State.Die; i++)
        {
            Shoot(boss.transform);
        }
        Assert.Equal(State.Die, boss.bossState);
        // The kill is worth exactly 100 points.
        Assert.Equal(points + 100, Points);
        afterDeath?.Invoke();
        // A second 100-damage silk hit after death must leave the score unchanged, so the points
        // are counted only once.
        boss.ObjectDamage(Players.spiderSilk.gameObject, 100, Vector2.right, 0);
        Assert.Equal(points + 100, Points);
        Assert.True(FinishCounts());
        // 260 frames let the death play out, after which the boss object must be inactive.
        Host.Frames(260);
        Assert.False(boss.gameObject.activeSelf);
        // With the hero moved onto the Finish trigger, two frames are enough for it to fire. A
        // star count above 0 for level 1 shows the win was recorded.
        Hero.position = Find("Finish").transform.position;
        Host.Frames(2);
        Assert.True(GameManager.instance.GetStarLevelProperty(1) > 0);
    }

    /// <summary>
    /// The boss is placed at (8, 1), and its checkpoint at x 2 is wired through the bossManager
    /// field. The boss's appear point is a world point at its own position. The bullet template is
    /// a trigger on the Enemy layer, and its firing point At(-0.9f, 0.3f) lands at (7.1, 1.3).
    /// </summary>
    static BossLizardman PlaceLizardman(float timeBossAppear = 60) => Place<BossLizardman, CheckPointMapBoss>(8, 1, new object[] {
        "hP", 20f, "damageCollision", 10f, "damageAttackHand", 10f, "damageBullet", 10f, "speedBullet", 8f,
        "objBulletBossLizardman", Prefab<BullletBossLizardman>(Scenes.Enemy, true),
        "tfPointAttackBullet", At(-0.9f, 0.3f), "timeBossAppear", timeBossAppear, "tfPointCheckForward", At(-0.75f, 0),
        "tfPointCheckHead", At(0, 1.05f), "tfPointCheckLeg", At(0, -1.05f) }, 2, "bossManager", "tfPointAppear", new Vector3(8, 1));

    [Fact]
    public void Lizardman()
    {
        Program.StartGame();
        BossLizardman boss = PlaceLizardman();
        // The Attack float selects the clip: 1 plays the near hit and 2 plays the range shot.
        // ClipPlayer sends one event a frame, so each damage event and its end event arrive on
        // consecutive frames.
        Clips(boss.gameObject, Appear,
            new Clip(State.Attack, "Attack", 1, "EventAnimationAttackNearDamage", "EventAnimationEndAttackNear"),
            new Clip(State.Attack, "Attack", 2, "EventAnimationAttackRange", "EventAnimationEndAttackRange"),
            new Clip(State.Attack, "isHide", 1, "EventAnimationEndBossHide", "EventAnimationEndBossShow"));
        Summon(boss);
        // A hero 4.9 units off, inside its 5-unit range, is hit by its shot before it walks up.
        Hero.position = new Vector2(boss.transform.position.x - 4.9f, 0.8f);
        Fight(() => HeroHp < 100);
        // The boss's x is still exactly 8 at the first hit, so it had not moved yet.
        Assert.Equal(8, boss.transform.position.x);
        KillWithSilk(boss);
    }

    [Fact]
    public void Joker()
    {
        Program.StartGame();
        BossJoker boss = PlaceJoker();
        Summon(boss);
        // The fight runs until the hero has been hurt and at least one dropped box exists. The
        // test then shoots the first box up to five times until it is deactivated.
        Fight(() => HeroHp < 100 && UnityEngine.Object.FindObjectsOfType<BoxBossJoker>().Length > 0);
        BoxBossJoker dropped = UnityEngine.Object.FindObjectsOfType<BoxBossJoker>()[0];
        for (int i = 0; i < 5 && dropped.gameObject.activeSelf; i++) Shoot(dropped.transform);
        Assert.False(dropped.gameObject.activeSelf);
        KillWithSilk(boss);
    }

    /// <summary>Arriving from a move, the Joker takes the attack queued after it before any new
    /// action; a box given its properties again starts closed; the Joker leaves the hero out of
    /// its sight.</summary>
    [Fact]
    public void JokerTakesQueuedAction()
    {
        Program.StartGame();
        BossJoker boss = PlaceJoker();
        Summon(boss);
        // The queue's type is used only through the methods looked up by name on its runtime type:
        // Count and SetAction.
        object queue = boss.Get<object>("queueAction");
        Func<int> queued = () => (int)queue.GetType().GetMethod("Count").Invoke(queue, null);
        // The test waits for an idle boss with an empty queue, so the two actions queued below are
        // the only ones pending.
        Fight(() => boss.bossState == State.Idle && queued() == 0);
        // The order matters: BossMove is queued first and BossAttackBox second, each with a target
        // one unit left of the boss.
        foreach (string action in new[] { "BossMove", "BossAttackBox" })
        {
            // The parameter-type array picks the non-public instance overload that takes a
            // Vector2. CreateDelegate then binds that method to this boss.
            MethodInfo method = typeof(BossJoker).GetMethod(action, BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(Vector2) });
            queue.GetType().GetMethod("SetAction").Invoke(queue, new object[] { method.CreateDelegate(typeof(Action<Vector2>), boss), (Vector2)boss.transform.position + Vector2.left });
        }
        Fight(() => boss.bossState == State.Attack);
        // An Attack value of 3 is the box clip in PlaceJoker. Together with an empty queue, this
        // shows the box attack ran straight after the move.
        Assert.Equal((3f, 0), (boss.GetComponent<Animator>().GetFloat("Attack"), queued()));
        Fight(() => UnityEngine.Object.FindObjectsOfType<BoxBossJoker>().Any(b => b.GetComponent<Animator>().GetBool("isAttack")));
        BoxBossJoker box = UnityEngine.Object.FindObjectsOfType<BoxBossJoker>().First(b => b.GetComponent<Animator>().GetBool("isAttack"));
        // Giving the box its properties again while its isAttack is on must turn isAttack off
        // within two frames.
        box.AddPropertyBox(10, 0, 0);
        Host.Frames(2);
        Assert.False(box.GetComponent<Animator>().GetBool("isAttack"));
        // With the hero out of its sight it goes home, and leaves when its time is up.
        boss.Set("timeBossAppear", boss.Get<float>("timeBossAppearCurrent") + 8);
        Hero.position = new Vector2(25, 0.8f);
        Fight(() => boss.bossState == State.Disappear, 1000);
    }

    static BossJoker PlaceJoker()
    {
        // The clip is attached to the boom template, so copies made from it also play their
        // explosion-end event in any state.
        GameObject boom = Clips(Prefab<BoomBossJoker>(Scenes.Enemy, true, RigidbodyType2D.Dynamic),
            new Clip(null, "isExplossion", 1, "EventAnimationEndExplossion"));
        // The box is a dynamic, non-trigger body on the Trap layer. Its attack point sits 0.2
        // below it, and its attack length is 2.
        GameObject box = Prefab<BoxBossJoker>(Scenes.Trap, false, RigidbodyType2D.Dynamic, "tfPointAttack", At(0, -0.2f), "lengthAttack", 2f);
        // The Joker is placed at (14, 3.5) and enters at (9, 3.5). Its checkpoint at x 2 refers to
        // it through the bossJoker field, not bossManager.
        BossJoker boss = Place<BossJoker, CheckPointMapBossJoker>(14, 3.5f, new object[] {
            "hP", 20f, "speedMove", 3f, "damageBullet", 10f, "speedBullet", 8f, "timeBossAppear", 60f,
            "objBullet", Prefab<BulletBossJoker>(Scenes.Enemy, true), "pointAttackBullet", At(0, -1.1f),
            "objBoom", boom, "damageBoom", 10f, "rangeDamageBoom", 2f, "pointAttackBoom", At(0, -1.1f),
            "objBox", box, "damageBox", 10f, "rangeAttackBox", 1f, "pointAttackBox", At(0, -1.1f) },
            2, "bossJoker", "tfPointAppear", new Vector3(14, 3.5f), "tfPointEntry", new Vector3(9, 3.5f));
        // The Attack float picks one of three clips: 1 for bullet, 2 for boom and 3 for box. Each
        // clip sends its attack event, then its end event on the next frame.
        Clips(boss.gameObject,
            new Clip(State.Attack, "Attack", 1, "EventAnimationAttackBullet", "EventAnimationEndAttackBullet"),
            new Clip(State.Attack, "Attack", 2, "EventAnimationAttackBoom", "EventAnimationEndAttackBoom"),
            new Clip(State.Attack, "Attack", 3, "EventAnimationAttackBox", "EventAnimationEndAttackBox"));
        return boss;
    }

    [Fact]
    public void Venom()
    {
        Program.StartGame();
        BossVenom boss = PlaceVenom(5);
        Summon(boss);
        // The hero steps up to its face (within the 1 unit where it bites) and is bitten: 7 HP.
        Hero.position = new Vector2(7.2f, 0.8f);
        Fight(() => HeroHp < 100);
        // 93 is 100 minus damageAttackNear, which is 7.
        Assert.Equal(93, HeroHp);
        // Its web catches the hero, drags it in to the hand in front of the boss and bites: 12 HP.
        Fight(() => Players.playerState == PlayerManager.PlayerState.LoseControl);
        float caught = Hero.position.x, hp = HeroHp;
        Fight(() => Players.playerState != PlayerManager.PlayerState.LoseControl);
        // The drag ends in a bite worth damageAttackNearSilkDrop, which is 12.
        Assert.Equal(hp - 12, HeroHp);
        // The hand point At(-0.9f, 0.3f) sits at x 7.1 for a boss at 8. The hero must have been
        // pulled at least one unit right, and must not pass 7.3.
        Assert.InRange(Hero.position.x, caught + 1, boss.transform.position.x - 0.7f);
        KillWithSilk(boss);
    }

    /// <summary>A web whose time runs out before the bite lets the hero go: no bite, and control is back.</summary>
    [Fact]
    public void VenomWebTimesOut()
    {
        Program.StartGame();
        // The web lasts only 0.3 s, so it runs out before the bite can land.
        BossVenom boss = PlaceVenom(0.3f);
        Summon(boss);
        Fight(() => Players.playerState == PlayerManager.PlayerState.LoseControl);
        float hp = HeroHp;
        // The hero keeps the same HP once the boss has left State.Attack, which shows no bite
        // landed.
        Fight(() => boss.bossState != State.Attack);
        Assert.Equal(hp, HeroHp);
        Assert.NotEqual(PlayerManager.PlayerState.LoseControl, Players.playerState);
    }

    /// <summary>With the hero out of its sight Venom stays home and leaves when its time is up.</summary>
    [Fact]
    public void VenomLeavesWithHeroAway()
    {
        Program.StartGame();
        // Set returns the boss, so its 60-second stay can be cut to 5 in the same expression. The
        // hero at x 19 is far to the right of the boss.
        BossVenom boss = PlaceVenom(5).Set("timeBossAppear", 5f);
        Summon(boss);
        Hero.position = new Vector2(19, 0.8f);
        Fight(() => boss.bossState == State.Disappear, 600);
    }

    static BossVenom PlaceVenom(float timeExisSilk)
    {
        BossVenom boss = Place<BossVenom, CheckPointMapBoss>(8, 1, new object[] {
            "hP", 20f, "timeBossAppear", 60f, "speedMove", 2f, "tfPointCheckForward", At(-0.75f, 0),
            "objBullet", Prefab<BulletBossVenom>(Scenes.Enemy, true), "tfPointAttackBullet", At(-0.9f, 0.3f),
            "speedMoveBullet", 8f, "damageBullet", 10f, "speedMoveSilkDragDrop", 6f, "tfPointHandSilkDragDrop", At(-0.9f, 0.3f),
            "damageAttackNear", 7f, "damageAttackNearSilkDrop", 12f,
            "tfPointCheckHead", At(0, 1.05f), "tfPointCheckLeg", At(0, -1.05f) }, 2, "bossManager", "tfPointAppear", new Vector3(8, 1));
        // The web is a separate object with a LineRenderer, linked both ways. The boss holds the
        // web, and the web holds the boss and its own lifetime timeExisSilk.
        Host.Build(() =>
        {
            GameObject web = Scenes.Make("SilkVenom");
            Scenes.Add<LineRenderer>(web);
            boss.Set("silkSpriderBossVenom", Scenes.Add<SilkSpriderBossVenom>(web).Set("bossVenom", boss).Set("timeExisSilk", timeExisSilk));
        });
        // The Attack float picks the clip: 1 plays the near bite and 2 plays the bullet shot.
        Clips(boss.gameObject, Appear,
            new Clip(State.Attack, "Attack", 1, "EventAnimationAttackNearDamage", "EventAnimationEndAttackNear"),
            new Clip(State.Attack, "Attack", 2, "EventAnimationAttackBullet", "EventAnimationEndAttackBullet"));
        return boss;
    }

    [Fact]
    public void DrOctopus()
    {
        Program.StartGame();
        // The two children, at (3, 6) and (6, 6), are the arm targets. They reach the boss through
        // the checkpoint's tfListTFAttackHandRobot field.
        Transform points = Scenes.Make("ArmPoints").transform;
        Scenes.Make("Arm1", points, 3, 6);
        Scenes.Make("Arm2", points, 6, 6);
        BossDr_OctopusHandRobotManager arms = null;
        Host.Build(() =>
        {
            arms = Scenes.Add<BossDr_OctopusHandRobotManager>(Scenes.Make("HandRobots"));
            for (int i = 0; i < 2; i++)
            {
                GameObject arm = Scenes.Make("HandRobot", arms.transform);
                Scenes.Add<SpriteRenderer>(arm).size = new Vector2(0.3f, 0);
                Wire(Scenes.Add<BossDr_OctopusHandRobot>(arm), new object[] { "tfPointAttack", At(0, 0) });
            }
        });
        // The time between attacks has limits of 1 and 2, and numberAttackHandRobot is 1. Both
        // bullet templates play their hide-end event whenever isDestroy is on.
        BossDr_Octopus boss = Place<BossDr_Octopus, CheckPointMapBossDr_Octorpus>(8, 3, new object[] {
            "hP", 20f, "damageCollision", 10f, "timeAppear", 60f, "limitTimeAttack", new Vector2(1, 2),
            "objBulletDr_Octopus", Clips(Prefab<BulletBossDr_Octopus>(Scenes.Enemy, true), new Clip(null, "isDestroy", 1, "EventAnimatorEndHide")),
            "speedMovebulletDr_Octopus", 8f, "tfPointHandRight", At(1.2f, 0), "tfPointHandLeft", At(-1.2f, 0),
            "numberAttackHandRobot", 1, "speedMoveHandRobot", 10f, "handRobotManager", arms },
            2, "bossManager", "pointLocalAppear", new Vector3(8, 3), "tfListTFAttackHandRobot", points);
        foreach (var arm in arms.GetComponentsInChildren<BossDr_OctopusHandRobot>()) arm.Set("bossDr_Octopus", boss);
        // The single attack clip sends the right-hand event, the left-hand event and then the end
        // event, on three successive frames.
        Clips(boss.gameObject, Appear, new Clip(State.Attack, "Attack", 1,
            "EventAniamtionAttackHandRightBoss", "EventAniamtionAttackHandLefttBoss", "EventAnimationEndAttackHandDr_Octopus"));
        Summon(boss);
        Fight(() => HeroHp < 100);
        // The robot arms' attack may end after the boss died: it stays dead.
        KillWithSilk(boss, () => boss.SendMessage("EventAnimationEndAttackHandRobot"));
    }

    [Fact]
    public void GreenGoblin()
    {
        Program.StartGame();
        BossGreenGoblin boss = PlaceGoblin(60);
        Summon(boss);
        Fight(() => HeroHp < 100);
        KillWithSilk(boss);
    }

    static BossGreenGoblin PlaceGoblin(float timeAppear)
    {
        // This boss's fields are named "Hp" and "tfPointAtack", so the strings must keep that
        // spelling. Place gives the Goblin a 0.8-radius circle collider instead of a capsule.
        BossGreenGoblin boss = Place<BossGreenGoblin, CheckPointMapBoss>(8, 3.5f, new object[] {
            "Hp", 20f, "timeAttack", 0.5f, "timeAppear", timeAppear, "speedBullet", 8f, "damageBullet", 10f,
            "objBullet", Prefab<BulletBossGreenGoblin>(Scenes.Enemy, true), "tfPointAtack", At(-0.9f, 0) },
            2, "bossManager", "tfPointAppear", new Vector3(8, 3.5f));
        // When an event name is followed by a value that is neither a string nor a delegate, Send
        // passes that value as the argument. Here the state change receives State.Idle.
        // "BossAttack" is sent alone because the next element is a string, and the state change
        // follows on the next frame.
        Clips(boss.gameObject,
            new Clip(State.Appear, "isAppear", 1, "EventAniamtionChangBossState", State.Idle),
            new Clip(State.Attack, "isAttack", 1, "BossAttack", "EventAniamtionChangBossState", State.Idle),
            new Clip(State.Disappear, "isAppear", 0, "BossHide"));
        return boss;
    }

    [Fact]
    public void SandMan()
    {
        Program.StartGame();
        BossSandMan boss = PlaceSandMan(60);
        Summon(boss);
        // Its sand ball pushes the hero with the force the boss gives it: 300 over one 0.02 s
        // step is 6 units/s.
        boss.ChangeBossState(State.Attack);
        // The test forces State.Attack and sends the end of the second attack directly, rather
        // than waiting for the boss to choose that attack.
        boss.SendMessage("EventAnimationEndAttackII");
        Fight(() => HeroBody.velocity.x < 0);
        // The velocity is compared to two decimal places.
        Assert.Equal(-6, HeroBody.velocity.x, 2);
        Assert.True(HeroHp < 100);
        KillWithSilk(boss);
    }

    /// <summary>The Sand Man leaves when its time is up; its clock stands still while it disappears.</summary>
    [Fact]
    public void SandManLeaves()
    {
        Program.StartGame();
        // The boss stays only 2 seconds, so it disappears well within 200 frames.
        BossSandMan boss = PlaceSandMan(2);
        Summon(boss);
        Fight(() => boss.bossState == State.Disappear, 200);
        Host.Frames(10);
        // Ten frames after disappearing, the appear clock reads 0.
        Assert.Equal(0, boss.Get<float>("timeAppearCurrent"));
    }

    static BossSandMan PlaceSandMan(float timeAppear)
    {
        // The clip's first element is an Action, so Send calls it and enables the saw's collider.
        // DestroyGameObj follows on the next frame.
        GameObject saw = Clips(Prefab<TrapSandSaw>(Scenes.Trap, true),
            new Clip(null, "isAppear", 1, (Action<GameObject>)(g => g.GetComponent<BoxCollider2D>().enabled = true), "DestroyGameObj"));
        GameObject ball = Clips(Prefab<TrapCircleSand>(Scenes.Trap, false), new Clip(null, "isAppear", 1, "DestroyObj"));
        // The Sand Man is placed at (9, 1). Its sand ball is set to travel 8 units at speed 4.
        BossSandMan boss = Place<BossSandMan, CheckPointMapBoss>(9, 1, new object[] {
            "Hp", 20f, "damageCollision", 10f, "damageTrapSandman", 10f, "speedMoveTrapSandman", 4f, "timeAppear", timeAppear,
            "objTrapSandSaw", saw, "tfpointAttackStomping", At(-1, -0.7f), "limitTimeAttack", new Vector2(1, 2),
            "objTrapCircleSand", ball, "tfpointAttackCircleSand", At(-1.2f, -0.5f), "damageCircleSand", 10f,
            "speedMovecircleSand", 4f, "distanceTrapCircleMove", 8f }, 2, "bossManager", "tfPointAppear", new Vector3(9, 1));
        Clips(boss.gameObject, Appear,
            new Clip(State.Attack, "isAttackI", 1, "EventAnimationEndAttackI"),
            new Clip(State.Attack, "isAttackII", 1, "EventAnimationEndAttackII"));
        return boss;
    }

    /// <summary>Rules every boss shares: only silk hurts it, it leaves when its time is up, and
    /// the Finish reached with the boss alive is a game over.</summary>
    [Fact]
    public void BossRules()
    {
        Program.StartGame();
        BossGreenGoblin boss = PlaceGoblin(2);
        Summon(boss);
        // Hits from the hero and from the EnemyLand object, each 100 damage, must not kill the
        // boss.
        boss.ObjectDamage(Hero.gameObject, 100, Vector2.right, 0);
        boss.ObjectDamage(Find("EnemyLand"), 100, Vector2.right, 0);
        Assert.NotEqual(State.Die, boss.bossState);
        // The 2-second Goblin must leave and deactivate within 200 frames, and it ends in
        // State.Hide rather than State.Die.
        Fight(() => !boss.gameObject.activeSelf, 200);
        Assert.Equal(State.Hide, boss.bossState);
        Hero.position = Find("Finish").transform.position;
        Host.Frames(2);
        // Reaching the Finish while the boss was never killed ends the game in Result with 0 stars
        // for level 1.
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        Assert.Equal(0, GameManager.instance.GetStarLevelProperty(1));
    }
}
