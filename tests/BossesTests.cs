using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static BossesScene;
using State = BossManager.BossState;

public class BossesTests : GameTest
{
    static readonly Clip Appear = new Clip(State.Appear, "isAppear", 1, "EventAniamtionEndAppear");
    static float HeroHp => Hero.GetComponent<PlayerProperty>().Get<float>("hpCurrent");
    static int Points => GameLevelManager.instance.Get<int>("pointGame");
    static Off At(float x, float y) => new Off(x, y);

    /// <summary>What the level's Finish would decide now (its listeners' answer; none is a win).</summary>
    static bool FinishCounts() => ((CheckPointSaveLoadData.ConditionsFinishGame)typeof(CheckPointSaveLoadData)
        .GetField("eventConditionsFinishGame", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke() ?? true;

    /// <summary>The hero walks right into the boss's checkpoint at x 2, which summons it.</summary>
    static void Summon(BossManager boss)
    {
        Touch.Hold(500, 50);
        Assert.True(boss.gameObject.activeSelf);
        Assert.NotEqual(State.Hide, boss.bossState);
    }

    /// <summary>Runs the fight until the condition holds.</summary>
    static void Fight(Func<bool> until, int frames = 3000) => Assert.True(Host.RunUntil(until, frames));

    /// <summary>Silk shot at the boss kills it for its points; the Finish is a win only then.</summary>
    static void KillWithSilk(BossManager boss)
    {
        Assert.False(FinishCounts());
        int points = Points;
        for (int i = 0; i < 20 && boss.bossState != State.Die; i++)
        {
            Vector2 aim = boss.transform.position - Find("PointAttackUp").transform.position;
            Touch.Swipe(aim.x * 20, aim.y * 20);
            Host.Frames(20);
        }
        Assert.Equal(State.Die, boss.bossState);
        Assert.Equal(points + 100, Points);
        boss.ObjectDamage(Players.spiderSilk.gameObject, 100, Vector2.right, 0);
        Assert.Equal(points + 100, Points);
        Assert.True(FinishCounts());
        Host.Frames(260);
        Assert.False(boss.gameObject.activeSelf);
        Hero.position = Find("Finish").transform.position;
        Host.Frames(2);
        Assert.True(GameManager.instance.GetStarLevelProperty(1) > 0);
    }

    static BossLizardman PlaceLizardman(float timeBossAppear = 60) => Place<BossLizardman, CheckPointMapBoss>(8, 1, new object[] {
        "hP", 20f, "damageCollision", 10f, "damageAttackHand", 10f, "damageBullet", 10f, "speedBullet", 8f,
        "objBulletBossLizardman", Prefab<BullletBossLizardman>(Scenes.Enemy, true, RigidbodyType2D.Kinematic, "lengthMax", 30f),
        "tfPointAttackBullet", At(-0.9f, 0.3f), "timeBossAppear", timeBossAppear, "tfPointCheckForward", At(-0.75f, 0),
        "tfPointCheckHead", At(0, 1.05f), "tfPointCheckLeg", At(0, -1.05f) }, 2, "bossManager", "tfPointAppear", new Vector3(8, 1));

    [Fact]
    public void Lizardman()
    {
        Program.StartGame();
        BossLizardman boss = PlaceLizardman();
        Clips(boss.gameObject, Appear,
            new Clip(State.Attack, "Attack", 1, "EventAnimationAttackNearDamage", "EventAnimationEndAttackNear"),
            new Clip(State.Attack, "Attack", 2, "EventAnimationAttackRange", "EventAnimationEndAttackRange"),
            new Clip(State.Attack, "isHide", 1, "EventAnimationEndBossHide", "EventAnimationEndBossShow"));
        Summon(boss);
        Fight(() => HeroHp < 100);
        KillWithSilk(boss);
    }
}
