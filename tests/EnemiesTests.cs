/*
 * Plays Level 1 with enemies from EnemiesScene and checks land patrols, contact damage and
 * knockback, silk kills, flying paths, swinging monkeys, a stationary shooter, and enemies held
 * until an activator is crossed. Play builds the extra objects with the level. Press and Release
 * drive the on-screen control directly, and Range samples an x position frame by frame. Damage is
 * checked against the hero's starting HP of 100: for example, a 15-damage header hit takes 80 to
 * 65.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static EnemiesScene;

public class EnemiesTests : GameTest
{

    /// <summary>Puts a finger down and drags it dx, held until Release.</summary>
    static void Press(float dx)
    {
        // The pointer stays down after the drag, so the hero keeps moving until Release. A
        // positive dx moves the hero right, toward the activators at x 3.
        ControlPlayer control = DisplayGameLevelManager.instance.controlPlayer;
        control.OnPointerDown(new PointerEventData());
        control.OnDrag(new PointerEventData { position = new Vector2(dx, 0) });
    }

    static void Release() => DisplayGameLevelManager.instance.controlPlayer.OnPointerUp(new PointerEventData());

    static (float min, float max) Range(Transform t, int frames)
    {
        // Sampling starts from the current x, so an object that never moves gives (x, x).
        float min = t.position.x, max = min;
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            min = Math.Min(min, t.position.x);
            max = Math.Max(max, t.position.x);
        }
        return (min, max);
    }

    [Fact]
    public void LandPatrol()
    {
        EnemyMoveLandNoAttack stopper = null;
        // The second walker is one the level already holds; Single finds it as the only walker
        // that is not this one.
        Play(() => stopper = Walker(50, 47, 60, loop: false));
        Transform looper = UnityEngine.Object.FindObjectsOfType<EnemyMoveLandNoAttack>().Single(e => e != stopper).transform;

        // The level's walker must cover exactly x 33 to 39 over 400 frames.
        Assert.Equal((33f, 39f), Range(looper, 400));
        // Without looping, the stopper walks left to its left limit of 47 and stays there, idle.
        Assert.Equal(47f, stopper.transform.position.x);
        Assert.Equal(EnemyManager.EnemyState.Idle, stopper.enemyState);
        Host.RunUntil(() => looper.position.x == 39f, 400);
        Host.Frame();
        Assert.True(looper.position.x < 39f && looper.localScale.x > 0, "turned at its right limit and faces left");
    }

    [Fact]
    public void LandPatrolTurnsAtWallsAndLedges()
    {
        // The higher speed makes the walker reach both turning points within 300 frames.
        EnemyMoveLandNoAttack walker = null;
        // Limits beyond the Floor wall (right side 40.5) and the floor's right end (x 65).
        Play(() => { walker = Walker(50, 30, 70); walker.GetComponent<AIEnemyMoveLand>().Set("speedMove", 6f); });
        var (min, max) = Range(walker.transform, 300);
        // The walker turns just right of the wall's side at 40.5, and just short of the floor's
        // end at 65.
        Assert.InRange(min, 40.8f, 41.1f);
        Assert.InRange(max, 64.4f, 64.6f);
        Assert.True(walker.transform.position.x < 64f);
    }

    [Fact]
    public void ContactDamage()
    {
        EnemyMoveLandNoAttack walker = null;
        EnemyMoveLandNoDamageHeader header = null;
        Play(() =>
        {
            walker = Walker(6, 3, 10);
            header = Header(-3);
            // This flip is the facing that pushes the hero right, as the last assert checks.
            header.transform.localScale = new Vector2(-1, 1);
        });

        Press(500);
        Assert.True(Host.RunUntil(() => HeroHp < 100, 100));
        // The walker's hit takes 20 HP.
        Assert.Equal(80, HeroHp);
        Assert.True(HeroBody.velocity.x < 0, "pushed back");
        Assert.True(walker.transform.localScale.x < 0, "the walker turned round");
        float x = walker.transform.position.x;
        Host.Frames(10);
        Assert.True(walker.transform.position.x > x);
        // The test waits until the knockback has stopped the hero before releasing. The HP stays
        // at 80, so no second hit landed in the meantime.
        Assert.True(Host.RunUntil(() => HeroBody.velocity.x == 0, 100));
        Release();
        Assert.Equal(80, HeroHp);

        Press(-500);
        Assert.True(Host.RunUntil(() => HeroHp < 80, 100));
        Release();
        // 65 is 80 minus the header's damageCollision of 15.
        Assert.Equal(65, HeroHp);
        Assert.True(HeroBody.velocity.x > 0, "pushed the way the header faces");
    }

    [Fact]
    public void SilkKillsEnemiesForPoints()
    {
        EnemyMoveLandNoAttack walker = null;
        Play(() => walker = Walker(8, 5, 11));
        // A swipe right and slightly down sends silk toward the walker at x 8.
        Touch.Swipe(100, -10);
        Assert.True(Host.RunUntil(() => walker.enemyState == EnemyManager.EnemyState.Died, 60));
        Assert.Equal("100", TextOf("DisplayPropertyPlayer", "Point"));
        // A dead enemy becomes a dynamic body on the NoCollisionPlayer layer, with isDie set.
        Assert.Equal(RigidbodyType2D.Dynamic, walker.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(Scenes.NoCollisionPlayer, walker.gameObject.layer);
        Assert.True(walker.GetComponent<Animator>().GetBool("isDie"));

        // A further hit on the dead walker must add no points.
        walker.ObjectDamage(Hero.gameObject, 10, Vector2.zero, 0);
        Assert.Equal("100", TextOf("DisplayPropertyPlayer", "Point"));
        // The body stays for at least 190 frames and is gone by 205.
        Host.Frames(190);
        Assert.True(walker.gameObject.activeSelf);
        Host.Frames(15);
        Assert.False(walker.gameObject.activeSelf);
    }

    [Fact]
    public void Flyer()
    {
        EnemyFly flyer = null;
        // The path starts at the flyer's own position, so it flies left into the hero first and
        // then up.
        Play(() => flyer = EnemiesScene.Flyer(4, 0.8f, new Vector2(4, 0.8f), new Vector2(-1, 0.8f), new Vector2(-1, 3)));
        Assert.True(Host.RunUntil(() => HeroHp < 100, 100));
        // 75 is 100 minus damageCollision, which is 25.
        Assert.Equal(75, HeroHp);
        Assert.True(HeroBody.velocity.x < 0);

        // At the end of its path the flyer deactivates, exactly at the last point (-1, 3).
        Assert.True(Host.RunUntil(() => !flyer.gameObject.activeSelf, 200));
        Assert.Equal(new Vector3(-1, 3), flyer.transform.position);

        // Losing all HP and pressing play again must put the flyer back, active, at its start. It
        // then moves again once the game is playing.
        Players.playerProperty.LossHp(100);
        Find("GameLose").SendMessage("EventButtonPlay");
        Assert.True(flyer.gameObject.activeSelf);
        Assert.Equal(new Vector3(4, 0.8f), flyer.transform.position);
        Assert.True(Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.Playing, 100));
        Host.Frames(10);
        Assert.True(flyer.transform.position.x < 4);
    }

    [Fact]
    public void DeadFlyerFallsAndStaysDownAfterRespawn()
    {
        EnemyFly flyer = null;
        Play(() => flyer = EnemiesScene.Flyer(8, 3, new Vector2(8, 3), new Vector2(12, 3)));
        // The hit is for 10, equal to the flyer's Hp.
        flyer.ObjectDamage(Hero.gameObject, 10, Vector2.zero, 0);
        Host.Frames(20);
        Assert.True(flyer.transform.position.y < 2.5f, "falls");
        Host.Frames(200);
        Assert.False(flyer.gameObject.activeSelf);

        // After the respawn, the dead flyer stays inactive.
        Players.playerProperty.LossHp(100);
        Find("GameLose").SendMessage("EventButtonPlay");
        Assert.False(flyer.gameObject.activeSelf);
    }

    [Fact]
    public void Monkey()
    {
        EnemyMonkey monkey = null, left = null;
        Play(() => { monkey = EnemiesScene.Monkey(17, 6, 20, 24, 28); left = EnemiesScene.Monkey(-13, 6, -10, -6, -2); });
        DistanceJoint2D rope = monkey.GetComponent<DistanceJoint2D>();
        // The anchors are read back as the children of tfSetPoint, in build order.
        Transform[] anchors = monkey.Get<Transform>("tfSetPoint").Cast<Transform>().ToArray();

        Assert.True(Host.RunUntil(() => rope.connectedBody.transform == anchors[1], 200));
        Assert.True(Host.RunUntil(() => rope.connectedBody.transform == anchors[2], 200));
        Assert.True(Host.RunUntil(() => monkey.transform.localScale.x > 0, 300), "turns back left past the last anchor");
        Assert.True(monkey.transform.position.x > 28);
        Assert.True(Vector2.Distance(monkey.transform.position, left.transform.position + new Vector3(30, 0)) < 0.01f, "swings at x < 0 as at x > 0");
        Assert.Equal(rope.distance, left.GetComponent<DistanceJoint2D>().distance, 3);

        // Killing the monkey disables the joint and hides the rope, so gravity alone brings it
        // down.
        monkey.ObjectDamage(Hero.gameObject, 10, Vector2.zero, 0);
        Assert.False(rope.enabled);
        Assert.False(monkey.Get<Transform>("tfRope").gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => monkey.transform.position.y < 1, 100), "falls to the floor");
        Assert.True(Host.RunUntil(() => !monkey.gameObject.activeSelf, 200));
    }

    [Fact]
    public void StationaryShooter()
    {
        EnemyNoMoveAndAttackBullet shooter = null;
        Play(() => shooter = Shooter(-6));
        Animator animator = shooter.GetComponent<Animator>();
        Func<bool> attacking = () => animator.GetBool("isAttack");
        Func<BulletEnemyDirection[]> bullets = UnityEngine.Object.FindObjectsOfType<BulletEnemyDirection>;

        // Attack events are sent by hand because there are no clips; each step waits for isAttack.
        Assert.True(Host.RunUntil(attacking, 10));
        shooter.SendMessage("EventAnimationAttackBullet");
        BulletEnemyDirection away = bullets().Single();
        float fired = Time.time;
        shooter.SendMessage("EventAnimationEndAttackBullet");
        // Unity's == treats a destroyed object as null. The first bullet flies away from the hero
        // and dies at its 2-second lifetime without touching the hero.
        Assert.True(Host.RunUntil(() => away == null, 200));
        Assert.InRange(Time.time - fired, 1.99f, 2.1f);
        Assert.Equal(100, HeroHp);

        // Attacks are ended until the shooter's scale turns non-positive, so that it faces the
        // hero. The next bullet then hits.
        while (shooter.transform.localScale.x > 0)
        {
            shooter.SendMessage("EventAnimationEndAttackBullet");
            Assert.True(Host.RunUntil(attacking, 200));
        }
        shooter.SendMessage("EventAnimationAttackBullet");
        BulletEnemyDirection toward = bullets().Single();
        Assert.True(Host.RunUntil(() => HeroHp < 100, 100));
        // 85 is 100 minus damageBullet, which is 15. The bullet is destroyed on impact.
        Assert.Equal(85, HeroHp);
        Assert.True(HeroBody.velocity.x > 0);
        Assert.True(toward == null);

        // A solid block between the shooter at -6 and the hero must stop the next bullet within 10
        // frames.
        HeroScene.Block(-4, 1, 0.5f, 2);
        shooter.SendMessage("EventAnimationEndAttackBullet");
        Assert.True(Host.RunUntil(attacking, 200));
        shooter.SendMessage("EventAnimationAttackBullet");
        BulletEnemyDirection walled = bullets().Single();
        Assert.True(Host.RunUntil(() => walled == null, 10), "stopped by the solid wall");
        Assert.Equal(85, HeroHp);
    }

    [Fact]
    public void Activators()
    {
        CheckPointObjectActivitedEnemy activator = null;
        EnemyMoveLandNoAttack walker = null;
        EnemyNoMoveAndAttackBullet shooter = null;
        EnemyFly flyer = null;
        TrapMoveHorizontal slider = null;
        Play(() =>
        {
            walker = Walker(8, 5, 11);
            shooter = Shooter(9);
            flyer = EnemiesScene.Flyer(6, 3, new Vector2(6, 3), new Vector2(10, 3));
            slider = TrapsScene.Trap<TrapMoveHorizontal>(6, 4).Set("speedMove", 5f)
                .Limits("tfLimitLeft", new Vector2(6, 4), "tfLimitRight", new Vector2(10, 4));
            // The activators are built after what they hold; their notice still comes before any Start.
            activator = Activator(3);
            activator.Get<System.Collections.Generic.List<GameObject>>("listObjectActivited").AddRange(new[] { walker.gameObject, shooter.gameObject, flyer.gameObject });
            TrapsScene.Activator(3, slider);
        });
        Animator shooting = shooter.GetComponent<Animator>();
        // For 30 frames everything held by the activators stays where it started.
        Host.Frames(30);
        Assert.Equal(8, walker.transform.position.x);
        Assert.Equal(EnemyManager.EnemyState.Idle, walker.enemyState);
        Assert.False(shooting.GetBool("isAttack"));
        Assert.Equal(new Vector3(6, 3), flyer.transform.position);
        Assert.Equal(new Vector3(6, 4), slider.transform.position);

        Press(500);
        // Crossing the activator deactivates it and frees all it holds. The walker moves, the
        // shooter attacks, the slider reaches its right limit and the flyer finishes its path.
        Assert.True(Host.RunUntil(() => !activator.gameObject.activeSelf, 100));
        Release();
        Assert.Equal(EnemyManager.EnemyState.Move, walker.enemyState);
        Host.Frames(10);
        Assert.True(walker.transform.position.x < 8);
        Assert.True(shooting.GetBool("isAttack"));
        Assert.True(Host.RunUntil(() => slider.transform.position.x == 10 && !flyer.gameObject.activeSelf, 100));

        // After a respawn both wait at their start until the hero crosses again.
        Respawn();
        Host.Frames(30);
        Assert.Equal(new Vector3(6, 3), flyer.transform.position);
        Assert.Equal(new Vector3(6, 4), slider.transform.position);
        Press(500);
        Assert.True(Host.RunUntil(() => !activator.gameObject.activeSelf, 100));
        Release();
        Host.Frames(10);
        Assert.True(flyer.transform.position.x > 6 && slider.transform.position.x > 6);
    }

    [Fact]
    public void ShooterHoldsFireWhileTheHeroIsFar()
    {
        EnemyNoMoveAndAttackBullet shooter = null;
        Play(() => shooter = Shooter(10.5f));
        Animator animator = shooter.GetComponent<Animator>();
        // With the hero far off, the shooter at 10.5 must not attack for 100 frames. It does
        // attack once the hero has walked right for 20 frames.
        Assert.False(Host.RunUntil(() => animator.GetBool("isAttack"), 100));
        Press(500);
        Host.Frames(20);
        Release();
        Assert.True(Host.RunUntil(() => animator.GetBool("isAttack"), 100));
    }
}
