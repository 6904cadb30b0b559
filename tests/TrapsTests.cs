/*
 * Tests each trap type by building it inside Play with the TrapsScene helpers and setting its
 * private fields by name. Each test then moves the hero with Touch input and steps frames through
 * Host until a condition holds or a frame budget runs out. Assertions read positions, animator
 * flags, collider and active state, the hero's hp and the clips recorded by the sound manager.
 * Several tests finish with Respawn to check that each trap returns to its starting state. Trap
 * references are locals assigned inside the Play lambda, so they stay null until that lambda has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TrapsScene;

public class TrapsTests : GameTest
{
    /// <summary>
    /// Drops z so a trap's position can be compared directly with the Vector2 limits it was given.
    /// </summary>
    static Vector2 At(Component c) => c.transform.position;
    /// <summary>
    /// Clips recorded on the sound manager's second AudioSource; tests match them by the names
    /// given to Scenes.Clip.
    /// </summary>
    static List<AudioClip> Sounds => SoundManager.instance.GetComponents<AudioSource>()[1].played;

    /// <summary>
    /// Movers between two limit points: a looping slider, a one-way lift, a shark that turns at
    /// each end, and a fish and a baby that stay in place.
    /// </summary>
    [Fact]
    public void SlidingHazards()
    {
        TrapMoveHorizontal slider = null;
        TrapMoveVertical lift = null;
        TrapMoveVerticalDirection shark = null;
        TrapFish fish = null;
        BabyMoveVertical baby = null;
        Play(() =>
        {
            // Starts on its right limit at x 4 and loops to 0.5, so the first sweep left is the
            // one expected to hurt the hero.
            slider = Trap<TrapMoveHorizontal>(4, 0.5f).Set("speedMove", 5f).Set("isLoop", true).Set("damage", 10f)
                .Limits("tfLimitLeft", new Vector2(0.5f, 0.5f), "tfLimitRight", new Vector2(4, 0.5f));
            // Placed at y 2.5, between its limits at 2 and 6, with isLoop left unset; the test
            // expects it to reach 6 and stay there.
            lift = Trap<TrapMoveVertical>(8, 2.5f).Set("speedMove", 5f)
                .Limits("tfLimitUp", new Vector2(8, 6), "tfLimitDown", new Vector2(8, 2));
            // Starts on its upper limit; the test reads transform.up to see which way it faces.
            shark = Trap<TrapMoveVerticalDirection>(-6, 6).Set("speedMove", 5f).Set("isLoop", true)
                .Limits("tfLimitUp", new Vector2(-6, 6), "tfLimitDown", new Vector2(-6, 2));
            // Both limits sit at the trap's own spot, so neither moves; a swipe toward each, right
            // and then left, is expected to deactivate both.
            fish = Trap<TrapFish>(3, 1.4f).Limits("tfLimitUp", new Vector2(3, 1.4f), "tfLimitDown", new Vector2(3, 1.4f));
            baby = Trap<BabyMoveVertical>(-3, 1.4f).Limits("tfLimitUp", new Vector2(-3, 1.4f), "tfLimitDown", new Vector2(-3, 1.4f));
        });
        float hp = HeroHp;
        Assert.True(Host.RunUntil(() => HeroHp < hp, 100));
        Assert.True(Host.RunUntil(() => At(slider) == new Vector2(4, 0.5f), 100));
        Assert.True(Host.RunUntil(() => At(slider) == new Vector2(0.5f, 0.5f), 100));

        // Without looping, the lift is expected to stop at the upper limit and still be there 20
        // frames later.
        Assert.True(Host.RunUntil(() => At(lift) == new Vector2(8, 6), 100));
        Host.Frames(20);
        Assert.True(At(lift) == new Vector2(8, 6));

        // Reaching the top turns the shark to face down within 5 frames, and reaching the bottom
        // turns it back up after one frame.
        Assert.True(Host.RunUntil(() => At(shark) == new Vector2(-6, 6), 100));
        Host.Frames(5);
        Assert.True(shark.transform.up.y < -0.99f);
        Assert.True(Host.RunUntil(() => At(shark) == new Vector2(-6, 2), 100));
        Host.Frames(1);
        Assert.True(shark.transform.up.y > 0.99f);

        Touch.Swipe(100, 0);
        Host.Frames(10);
        Touch.Swipe(-100, 0);
        Host.Frames(10);
        Assert.False(fish.gameObject.activeSelf);
        Assert.False(baby.gameObject.activeSelf);
        // Respawn brings back the fish and the baby. It also puts the lift on its lower limit (8,
        // 2), not its placed y of 2.5, and the shark on its top, facing down.
        Respawn();
        Assert.True(fish.gameObject.activeSelf && baby.gameObject.activeSelf);
        Assert.Equal((new Vector2(8, 2), new Vector2(-6, 6)), (At(lift), At(shark)));
        Assert.True(shark.transform.up.y < -0.99f);
        Assert.True(Host.RunUntil(() => At(lift) == new Vector2(8, 6) && At(shark) == new Vector2(-6, 2), 100), "one more trip up, the shark down");
    }

    /// <summary>
    /// Jet rising from y -2 to 3 at speed 10. It is shown for one pass, dealing 10 damage, and is
    /// then hidden with its collider off for more than 45 frames before the next pass.
    /// </summary>
    [Fact]
    public void FireJet()
    {
        TrapFireMoveVertical fire = null;
        Play(() => fire = Trap<TrapFireMoveVertical>(0.5f, -2, 0.6f).Set("speedMove", 10f).Set("damage", 10f)
            .Limits("tfLimitUp", new Vector2(0.5f, 3), "tfLimitDown", new Vector2(0.5f, -2)));
        var sprite = fire.GetComponent<SpriteRenderer>();
        Assert.True(Host.RunUntil(() => sprite.enabled, 100));
        float hp = HeroHp;
        // The budget of 40 frames covers one full visible pass. The hp check after it requires
        // exactly one hit per pass.
        Assert.True(Host.RunUntil(() => !sprite.enabled, 40));
        Assert.Equal(hp - 10, HeroHp);
        Assert.Equal(-2, At(fire).y);
        Assert.False(fire.GetComponent<Collider2D>().enabled);
        Host.Frames(45);
        Assert.False(sprite.enabled);
        // The second pass brings the total to 20, two hits of 10.
        Assert.True(Host.RunUntil(() => sprite.enabled, 10));
        Assert.True(Host.RunUntil(() => HeroHp == hp - 20, 40));
    }

    /// <summary>
    /// A blade that turns and a pendulum that swings 45 degrees each way. The pendulum's hit box is
    /// moved down 3 units, to about y 1.5, so it can reach the hero.
    /// </summary>
    [Fact]
    public void SpinningBladeAndPendulum()
    {
        TrapRotationCenterPoint blade = null;
        TrapPendulumClock pendulum = null;
        Play(() =>
        {
            blade = Trap<TrapRotationCenterPoint>(-3, 0.8f, 0.6f, 0.6f).Set("damageColision", 0.5f).Set("forcePushOut", 100f);
            pendulum = Trap<TrapPendulumClock>(3, 4.5f, 0.6f).Set("damage", 10f).Set("speedRotation", 90f).Set("angleRotation", 45f);
            pendulum.GetComponent<BoxCollider2D>().offset = new Vector2(0, -3);
        });
        float z = blade.transform.eulerAngles.z;
        Host.Frames(10);
        // Ten frames add 10 degrees, so the blade turns one degree per frame.
        Assert.Equal(z + 10, blade.transform.eulerAngles.z, 2);
        Func<float> swing = () => pendulum.transform.localEulerAngles.z;
        // localEulerAngles reports angles from 0 to 360, so a swing to -45 reads as 315. That is
        // why the window is 300 to 320 and not a negative range.
        Assert.True(Host.RunUntil(() => swing() > 300 && swing() < 320, 150));
        Assert.True(Host.RunUntil(() => swing() > 40 && swing() < 60, 150));

        float hp = HeroHp;
        // Walking right through the pendulum's path is expected to take two separate hits of 10.
        Touch.Hold(500, 40);
        Assert.True(Host.RunUntil(() => HeroHp == hp - 10, 100));
        Assert.True(Host.RunUntil(() => HeroHp == hp - 20, 100));

        // Hit on each of four steps of overlap, then pushed out, away from the centre.
        Touch.Hold(-500, 75);
        // Four hits of 0.5 from the blade add 2 to the earlier 20.
        Assert.Equal(hp - 22, HeroHp, 3);
        Assert.True(Hero.position.x > -2.3f);
        // Ten more frames add no damage, which shows the push-out left the hero clear of the
        // blade.
        Host.Frames(10);
        Assert.Equal(hp - 22, HeroHp, 3);
    }

    /// <summary>
    /// A solid fist placed at y -2.5 with height 3, so the top of its stroke is y 0.5. The flat
    /// curve keeps the animation value at 1 through the stroke.
    /// </summary>
    [Fact]
    public void FistPiston()
    {
        TrapFist fist = null;
        Play(() => fist = Trap<TrapFist>(0.5f, -2.5f, 0.6f, 1, false).Set("damage", 10f).Set("speedCombo", 2f)
            .Set("height", 3f).Set("animation", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)))
            .Set("hitSound", Scenes.Clip("punch")));
        float hp = HeroHp;
        // One full rise and fall each fit within 20 frames. The hero is hurt by the time the fist
        // is back down, and the hit sound has played by the next rise.
        Assert.True(Host.RunUntil(() => At(fist).y == 0.5f, 20));
        Assert.True(Host.RunUntil(() => At(fist).y == -2.5f, 20));
        Assert.True(HeroHp < hp);
        Assert.True(Host.RunUntil(() => At(fist).y == 0.5f, 20));
        Assert.Contains(Sounds, c => c.name == "punch");
    }

    /// <summary>
    /// Three solid traps: a wall to the right, and a bomb and a clown box to the left. The hp
    /// checks assume the hero starts at 100.
    /// </summary>
    [Fact]
    public void DamagingWallBombAndClownBox()
    {
        TrapWall wall = null;
        TrapBomb bomb = null;
        TrapBoxClown clown = null;
        Play(() =>
        {
            wall = Trap<TrapWall>(2, 1, 0.5f, 2, false).Set("damage", 10f);
            bomb = Trap<TrapBomb>(-2, 0.5f, 1, 1, false).Set("damage", 20f);
            clown = Trap<TrapBoxClown>(-4, 1, 1, 2, false);
        });
        // Walking right into the wall costs 10 (100 to 90). Walking left sets off the bomb for 20
        // more (90 to 70).
        Touch.Hold(500, 30);
        Assert.Equal(90, HeroHp);
        Touch.Hold(-500, 65);
        Assert.Equal(70, HeroHp);
        Assert.True(bomb.GetComponent<Animator>().GetBool("isExplossion"));
        Assert.False(bomb.GetComponent<Collider2D>().enabled);
        // HideGameobj is sent by hand, since no animation runs here to call it.
        bomb.SendMessage("HideGameobj");
        Assert.False(bomb.gameObject.activeSelf);
        Assert.True(clown.GetComponent<Animator>().GetBool("isAttack"));

        // A swipe left removes the clown box without any damage.
        Touch.Swipe(-100, 0);
        Host.Frames(5);
        Assert.False(clown.gameObject.activeSelf);
        Assert.Equal(70, HeroHp);
    }

    /// <summary>
    /// One touch ends the run: the game shows its result, the hero is dead, and lifePlayerCurrent
    /// reads 2 after that death.
    /// </summary>
    [Fact]
    public void KillZone()
    {
        Play(() => Trap<TrapDie>(2, 0.5f));
        Touch.Hold(500, 30);
        Assert.Equal(GameManager.GameStatus.Result, GameManager.gameStatus);
        Assert.Equal(PlayerManager.PlayerState.Died, Players.playerState);
        Assert.Equal(2, GameLevelManager.instance.lifePlayerCurrent);
    }

    /// <summary>
    /// Two rocks hang at y 8 under a shared parent, with their colliders off, until an activator at
    /// x 2 wakes the trap. The rock at x 1.5 is the one placed to hit the hero.
    /// </summary>
    [Fact]
    public void Rockfall()
    {
        ElementRockFall hitter = null, faller = null;
        Play(() =>
        {
            TrapRockFall trap = Scenes.Make("TrapRockFall", null, 4, 8).AddComponent<TrapRockFall>();
            Transform rocks = Scenes.Make("Rocks", trap.transform, 4, 8).transform;
            trap.Set("tfElementRock", rocks).Set("aCTrapRockFall", Scenes.Clip("rocks"));
            ElementRockFall Rock(float x)
            {
                var rock = Trap<ElementRockFall>(x, 8, 0.8f, 0.8f, false, Scenes.Trap, rocks)
                    .Set("damageTrap", 15f).Set("directionDrop", Vector2.down).Set("speedMove", 10f);
                rock.GetComponent<Collider2D>().enabled = false;
                Scenes.Body(rock.gameObject, RigidbodyType2D.Dynamic, 0);
                return rock;
            }
            hitter = Rock(1.5f);
            faller = Rock(6);
            Activator(2, trap);
        });
        // After 20 frames with no trigger the hitter is still at y 8.
        Host.Frames(20);
        Assert.Equal(8, At(hitter).y);
        // Crossing the activator plays the rock sound and makes both rocks fall. Only the hitter
        // does damage: 15 taken from 100 leaves 85.
        Touch.Hold(500, 25);
        Assert.Contains(Sounds, c => c.name == "rocks");
        Assert.True(Host.RunUntil(() => faller.GetComponent<Animator>().GetBool("isFall"), 100));
        Assert.True(hitter.GetComponent<Animator>().GetBool("isFall"));
        Assert.Equal(85, HeroHp);
        hitter.SendMessage("HideObject");
        faller.SendMessage("HideObject");
        Assert.False(hitter.gameObject.activeSelf || faller.gameObject.activeSelf);

        // Respawn restores both rocks, active again at their placed spots.
        Respawn();
        Assert.True(hitter.gameObject.activeSelf && faller.gameObject.activeSelf);
        Assert.Equal(new Vector2(1.5f, 8), At(hitter));
        Assert.Equal(new Vector2(6, 8), At(faller));
    }

    /// <summary>
    /// Three blocks broken three ways: by the silk swipe to the left, by the activator at x 2, and
    /// by the hero walking into the block at x 4.
    /// </summary>
    [Fact]
    public void BreakableBlock()
    {
        TrapBrocken bySilk = null, byActivator = null, byTouch = null;
        Play(() =>
        {
            bySilk = Trap<TrapBrocken>(-3, 1.4f, 1, 1, false);
            byActivator = Trap<TrapBrocken>(-6, 0.5f, 1, 1, false);
            byTouch = Trap<TrapBrocken>(4, 0.5f, 1, 1, false);
            Activator(2, byActivator);
        });
        var blocks = new[] { bySilk, byActivator, byTouch };
        // The swipe breaks only the silk block. The block at x -6, which needs the activator,
        // stays whole.
        Touch.Swipe(-100, 0);
        Host.Frames(10);
        Assert.True(bySilk.GetComponent<Animator>().GetBool("isBrocken"));
        Assert.False(byActivator.GetComponent<Animator>().GetBool("isBrocken"));
        // One walk right crosses the activator and then reaches the touch block, so all three end
        // up broken with their colliders off.
        Touch.Hold(500, 50);
        foreach (TrapBrocken block in blocks)
        {
            Assert.True(block.GetComponent<Animator>().GetBool("isBrocken"));
            Assert.False(block.GetComponent<Collider2D>().enabled);
            block.SendMessage("HideTrap");
            Assert.False(block.gameObject.activeSelf);
        }
        Respawn();
        foreach (TrapBrocken block in blocks)
        {
            Assert.True(block.gameObject.activeSelf && block.GetComponent<Collider2D>().enabled);
        }
    }

    /// <summary>
    /// Steps at x 4, 5 and 6 fall one by one after the hero crosses the trigger at x 2.
    /// </summary>
    [Fact]
    public void CrumblingStairs()
    {
        (Rigidbody2D[] steps, BoxCollider2D trigger) = (null, null);
        Play(() => (steps, trigger) = Stairs());
        Func<int, bool> falling = i => steps[i].bodyType == RigidbodyType2D.Dynamic;
        // Nothing falls until the hero crosses, and crossing disables the trigger.
        Host.Frames(30);
        Assert.False(falling(0));
        Touch.Hold(500, 25);
        Assert.False(trigger.enabled);
        // Steps switch to Dynamic in order 0, 1, 2, each within 30 frames of the one before.
        Assert.True(Host.RunUntil(() => falling(0), 30));
        Assert.False(falling(1));
        Assert.True(Host.RunUntil(() => falling(1), 30));
        Assert.False(falling(2));
        Assert.True(Host.RunUntil(() => falling(2), 30));
        Assert.True(At(steps[0]).y < 1);
        // Step 0 is still active 150 frames after falling, and step 2 is hidden within 30 more
        // frames; by then every step is hidden.
        Host.Frames(150);
        Assert.True(steps[0].gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => !steps[2].gameObject.activeSelf, 30));
        Assert.DoesNotContain(steps, s => s.gameObject.activeSelf);

        // Respawn enables the trigger again and puts each step back, Kinematic, at (4 + i, 3).
        Respawn();
        Assert.True(trigger.enabled);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(steps[i].gameObject.activeSelf && !falling(i));
            Assert.Equal(new Vector2(4 + i, 3), At(steps[i]));
        }
    }

    /// <summary>Drops the hero at x, just above the floor's level.</summary>
    static void Put(float x)
    {
        // Clearing the velocity stops any motion the hero had before the move, and 30 frames give
        // the hero time to land.
        Hero.position = new Vector2(x, 1.2f);
        HeroBody.velocity = Vector2.zero;
        Host.Frames(30);
    }

    /// <summary>A respawn in the middle of a fall puts the stairs back to wait for the trigger.</summary>
    [Fact]
    public void CrumblingStairsWaitForTheTriggerAfterARespawn()
    {
        Rigidbody2D[] steps = null;
        Play(() => steps = Stairs().steps);
        Func<bool> anyFalling = () => steps.Any(s => s.bodyType == RigidbodyType2D.Dynamic);
        Touch.Hold(500, 25);
        Assert.True(Host.RunUntil(anyFalling, 30));
        // A respawn while the steps are falling must leave them still for 100 frames, because the
        // trigger has not been crossed again.
        Respawn();
        Host.Frames(100);
        Assert.False(anyFalling());

        Touch.Hold(500, 25);
        Assert.True(Host.RunUntil(() => steps.All(s => s.bodyType == RigidbodyType2D.Dynamic), 100));
        Host.Frames(30);
        // This respawn comes after all steps fell. Two hundred frames later every step is still
        // active, so no hide left over from the earlier fall may apply.
        Respawn();
        Host.Frames(200);
        Assert.All(steps, s => Assert.True(s.gameObject.activeSelf));
    }

    /// <summary>
    /// Platforms that carry the hero: a sliding floor, an island that moves along a path, a flying
    /// mover, a gate that rises under the hero, and a gate raised by an activator at x 27.
    /// </summary>
    [Fact]
    public void CarryingPlatforms()
    {
        TrapFloorMove floor = null;
        TrapIsland island = null;
        TrapFlyMove fly = null;
        TrapGate gate = null, activated = null;
        Play(() =>
        {
            floor = Trap<TrapFloorMove>(0, 0.1f, 2, 0.2f, false, Scenes.Floor).Set("speedMove", 1f)
                .Limits("tfLimitLeft", new Vector2(-2, 0.1f), "tfLimitRight", new Vector2(2, 0.1f));
            Transform path = Point(8, 0.1f);
            Scenes.Make("Top", path, 8, 3);
            island = Trap<TrapIsland>(8, 0.1f, 2, 0.2f, false, Scenes.Floor).Set("speedMove", 2f).Set("tfPathMove", path);
            fly = Scenes.Make("TrapFlyMove", null, 4, 6).AddComponent<TrapFlyMove>().Set("speedMove", 2f)
                .Limits("tfLimitLeft", new Vector2(2, 6), "tfLimitRight", new Vector2(6, 6));
            gate = Trap<TrapGate>(20, 0.1f, 2, 0.2f, false, Scenes.Floor).Set("speedMove", 2f)
                .Limits("tfLimitUp", new Vector2(20, 3), "tfLimitDown", new Vector2(20, 0.1f));
            activated = Trap<TrapGate>(24, 0.1f, 2, 0.2f, false, Scenes.Floor).Set("speedMove", 2f)
                .Limits("tfLimitUp", new Vector2(24, 3), "tfLimitDown", new Vector2(24, 0.1f));
            Activator(27, activated);
        });
        // The hero starts on the floor and is its child, so the hero's offset from the floor stays
        // the same while the floor moves.
        Assert.Same(floor.transform, Hero.parent);
        float offset = Hero.position.x - At(floor).x, flyX = At(fly).x;
        Host.Frames(20);
        Assert.NotEqual(0, At(floor).x);
        Assert.Equal(offset, Hero.position.x - At(floor).x, 3);
        Assert.NotEqual(flyX, At(fly).x);
        // A tap takes the hero off the floor, and the hero becomes a child of the player object
        // again.
        Touch.Tap();
        Host.Frames(3);
        Assert.Same(Players.transform, Hero.parent);

        Assert.Equal(0.1f, At(island).y);
        // Standing on the island makes the hero its child and starts it along the path toward the
        // Top point at y 3.
        Put(8);
        Assert.Same(island.transform, Hero.parent);
        Assert.True(At(island).y > 0.5f);

        // Standing on the activated gate does not move it. The plain gate at x 20 rises with the
        // hero on top, and the activator at x 27 raises the other one.
        Put(24);
        Assert.Equal(0.1f, At(activated).y);
        Put(20);
        Assert.True(At(gate).y > 0.5f);
        Assert.Equal(At(gate).y + 0.9f, Hero.position.y, 2); // rides up on its top
        Put(27);
        Assert.True(At(activated).y > 0.5f);
    }

    [Fact]
    public void SpringPad()
    {
        TrapSpring spring = null;
        // Walking onto the spring sets isSpring and plays its clip, and the upward force of 1000
        // lifts the hero above y 5.
        Play(() => spring = Trap<TrapSpring>(2, 0.1f, 1, 0.2f, false)
            .Set("forceSpring", new Vector2(0, 1000)).Set("aCSpring", Scenes.Clip("spring")));
        Touch.Hold(500, 25);
        Assert.True(spring.GetComponent<Animator>().GetBool("isSpring"));
        Assert.Contains(Sounds, c => c.name == "spring");
        Assert.True(Host.RunUntil(() => Hero.position.y > 5, 50));
        // EventAnimationEndSpring is sent by hand here; it clears isSpring.
        spring.SendMessage("EventAnimationEndSpring");
        Assert.False(spring.GetComponent<Animator>().GetBool("isSpring"));
    }

    [Fact]
    public void BalanceStep()
    {
        TrapStairsBalance step = null;
        Play(() =>
        {
            // Tilted to 20 degrees, the step keeps that angle while nobody stands on it, then
            // levels to 0 once the hero walks onto it.
            step = Trap<TrapStairsBalance>(2.5f, -0.3f, 2, 0.2f, false).Set("speedRotation", 20f);
            step.transform.localEulerAngles = new Vector3(0, 0, 20);
        });
        Host.Frames(20);
        Assert.Equal(20, step.transform.localEulerAngles.z, 2);
        Touch.Hold(500, 60);
        Assert.True(Host.RunUntil(() => step.transform.localEulerAngles.z == 0, 60));
    }

    [Fact]
    public void TrafficLightAndSmoothWall()
    {
        Play(() =>
        {
            Trap<TrapTrafficLight>(2, 1, 0.5f, 2, false).Set("acCollision", Scenes.Clip("beep"));
            Trap<TrapWallcanNotCling>(-3, 2, 1, 4, false, Scenes.Floor);
        });
        // The silk swipe at the smooth wall must leave the silk inactive and the hero still at x
        // 0.
        Touch.Swipe(-100, 0);
        Host.Frames(30);
        Assert.False(Players.spiderSilk.gameObject.activeSelf);
        Assert.Equal(0, Hero.position.x, 2);

        // Walking into the traffic light plays its beep.
        Touch.Hold(500, 30);
        Assert.Contains(Sounds, c => c.name == "beep");
    }
}
