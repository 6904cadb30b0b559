/*
 * Exercises the hero in a playing Level 1: touch movement, jumps and silk swings, sensing of
 * floor, wall and ceiling, silk attacks on boxes and enemies, damage, pickups and timed power-ups,
 * contact with enemies and slowing traps, and what a level reset or a death cuts off. HeroScene's
 * builders add objects while the level runs. Private fields are read and written by name with Get
 * and Set. Frames are advanced explicitly or awaited with Host.RunUntil, so asserted positions and
 * values depend on the frame counts given.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroScene;

public class HeroTests : GameTest
{
    [Fact]
    public void TouchControl()
    {
        Program.StartGame();
        Touch.Hold(250, 30);
        float slow = Hero.position.x;
        Assert.True(slow > 0.5f);
        Assert.Equal(0f, Hero.eulerAngles.y);

        Touch.Hold(-500, 30);
        Assert.Equal(180f, Hero.eulerAngles.y);
        // A 500-unit drag moves the hero twice as far as a 250-unit drag held for the same 30
        // frames. For example, if the first hold reaches x = 1.2, the second ends at x = −1.2, and
        // the hero faces left (180°).
        Assert.Equal(2 * slow, slow - Hero.position.x, 1);

        Touch.Tap();
        Assert.Equal(PlayerManager.PlayerState.Jump, State);
        Assert.True(HeroBody.velocity.y > 0);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle, 200));

        Touch.Swipe(100, 100);
        Assert.Equal(PlayerManager.PlayerState.HangSilk, State);
        Assert.True(Silk.gameObject.activeSelf);
        Assert.Equal(0f, Hero.eulerAngles.y);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle, 300));

        // While paused, holds, taps and swipes are ignored. After resuming and 20 frames, the hero
        // has not moved and no silk is out.
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        Vector3 before = Hero.position;
        Touch.Hold(500, 30);
        Touch.Tap();
        Touch.Swipe(100, 100);
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
        Host.Frames(20);
        Assert.Equal(before, Hero.position);
        Assert.Equal(PlayerManager.PlayerState.Idle, State);
        Assert.False(Silk.gameObject.activeSelf);
    }

    [Fact]
    public void GroundWallAndCeilingSensing()
    {
        Program.StartGame();
        PlayerCheckPointManager sensing = Hero.GetComponent<PlayerCheckPointManager>();
        Block(0, 2.5f, 2, 0.5f);
        Touch.Tap();
        Assert.True(Host.RunUntil(() => sensing.isCheckDirectionUpper, 30));
        // The block's underside is at 2.5 − 0.5 / 2 = 2.25. The ceiling is sensed while the hero
        // is still between y 1.3 and 1.45.
        Assert.InRange(Hero.position.y, 1.3f, 1.45f);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 200));

        Block(4, 1.5f, 1, 3);
        ControlPlayer control = DisplayGameLevelManager.instance.controlPlayer;
        var finger = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(500, 0) };
        control.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
        control.OnDrag(finger);
        Host.Frames(100);
        Assert.True(sensing.isCheckDirectionForward);
        // The wall's left face is at 4 − 1 / 2 = 3.5. The held drag stops the hero at x 3.1 with
        // the forward check set.
        Assert.Equal(3.1f, Hero.position.x, 2);
        control.OnPointerUp(finger);
        Host.Frames(5);

        Touch.Tap();
        Host.Frames(5);
        float rising = HeroBody.velocity.y;
        Touch.Tap();
        // A second tap in the air does not push the hero up again: vertical speed is lower after
        // it than before.
        Assert.True(HeroBody.velocity.y < rising);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 200));
        Assert.Equal(0.8f, Hero.position.y, 2);
    }

    [Fact]
    public void WebZip()
    {
        Program.StartGame();
        Block(6, 3, 1, 6);
        Touch.Swipe(-100, 100);
        Assert.Equal(PlayerManager.PlayerState.HangSilk, State);
        Assert.True(Host.RunUntil(() => !Silk.gameObject.activeSelf, 200));
        // Swiping up and left finds nothing to hold, so the silk retracts and the hero stays at x
        // 0.
        Assert.Equal(0f, Hero.position.x, 3);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 300));

        Touch.Swipe(100, 30);
        Host.Frames(15);
        Assert.Equal(PlayerManager.PlayerState.HangSilk, State);
        Touch.Tap();
        // Tapping while hanging drops the silk and turns the hang into a jump.
        Assert.False(Silk.gameObject.activeSelf);
        Assert.Equal(PlayerManager.PlayerState.Jump, State);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 300));
        Assert.InRange(Hero.position.x, 0.5f, 4f);

        Vector2 start = Hero.position;
        Touch.Swipe(100, 30);
        Assert.True(Host.RunUntil(() => !Silk.gameObject.activeSelf, 200));
        // The anchor lies on the wall's left face at x 5.5. Its y rises 0.3 for each unit between
        // the start and 5.2. For example, a start at (2, 0.8) gives y = 0.8 + 0.6 + 3.2 × 0.3 =
        // 2.36.
        Vector2 anchor = new Vector2(5.5f, start.y + 0.6f + (5.2f - start.x) * 0.3f);
        Assert.True(Vector2.Distance(Hero.position, anchor) < 0.5f);
        Assert.Equal(PlayerManager.PlayerState.Jump, State);

        // Pulled down to the floor, the hero ends standing on it.
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle, 300));
        Touch.Swipe(-100, -30);
        Assert.True(Host.RunUntil(() => State == PlayerManager.PlayerState.Idle, 300));
        Assert.Equal(0.8f, Hero.position.y, 2);
    }

    [Fact]
    public void SilkAttack()
    {
        Program.StartGame();
        GameObject coin = Get<ItemsCoin>().gameObject;
        ItemsBoxContainItem box = Build(() =>
        {
            GameObject go = Scenes.Make("Box", null, 3, 4, Scenes.Trap);
            Scenes.Box(go, 1, 1);
            Scenes.Add<Animator>(go);
            return Scenes.Add<ItemsBoxContainItem>(go).Set("objItems", coin);
        });
        Touch.Swipe(100, 100);
        Assert.True(Host.RunUntil(() => !Silk.gameObject.activeSelf, 100));
        // The silk breaks the box and drops a copy of the coin at the box's position. The hero
        // stays near where it stood.
        Assert.True(box.GetComponent<Animator>().GetBool("isBroken"));
        GameObject dropped = Object.FindObjectsOfType<ItemsCoin>().Select(c => c.gameObject).Single(g => g != coin);
        Assert.Equal(box.transform.position, dropped.transform.position);
        Assert.True(Vector2.Distance(Hero.position, new Vector2(0, 0.8f)) < 0.1f);
        Touch.Swipe(100, 100);
        Assert.True(Host.RunUntil(() => !Silk.gameObject.activeSelf, 100));
        // The second swipe hits nothing breakable, so no further coin appears.
        Assert.Equal(2, Object.FindObjectsOfType<ItemsCoin>().Length);

        EnemyMoveLandNoAttack enemy = Enemy(3, 3, 3).Set("Hp", 30f);
        Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 300);
        Touch.Swipe(100, -20);
        Assert.True(Host.RunUntil(() => !Silk.gameObject.activeSelf, 100));
        // One silk hit takes 10 from the enemy's 30 HP and plays "enemy hurt".
        Assert.Equal(20f, enemy.Get<float>("Hp"));
        Assert.Equal("enemy hurt", Sounds.Last());
    }

    [Fact]
    public void TakingDamage()
    {
        Program.StartGame();
        Enemy(2.5f, 0, 2.5f);
        Assert.True(Host.RunUntil(() => HeroHp < 100, 100));
        // The patrolling enemy's touch costs 20 of 100 HP, pushes the hero left and plays "hurt".
        Assert.Equal(80f, HeroHp);
        Assert.True(HeroBody.velocity.x < 0);
        Assert.Equal("hurt", Sounds.Last());

        Host.Frames(100);
        Block(4, 5, 2, 1);
        Touch.Swipe(100, 100);
        Host.Frames(5);
        Assert.Equal(PlayerManager.PlayerState.HangSilk, State);
        PlayerAction action = Hero.GetComponent<PlayerAction>();
        // Damage taken while hanging removes the silk at once.
        action.ObjectDamage(Hero.gameObject, 10, Vector2.left, 100);
        Assert.False(Silk.gameObject.activeSelf);
        Assert.Equal(70f, HeroHp);

        action.ObjectDamage(Hero.gameObject, 70, Vector2.left, 100);
        // 70 damage on 70 HP reaches 0 and puts the hero in Died.
        Assert.Equal(PlayerManager.PlayerState.Died, State);
        Assert.True(Hero.GetComponent<Animator>().GetBool("isDied"));
        Assert.Equal("die", Sounds.Last());
    }

    static void Hit(float damage) => Hero.GetComponent<PlayerAction>().ObjectDamage(Hero.gameObject, damage, Vector2.left, 0);

    [Fact]
    public void Pickups()
    {
        Program.StartGame();
        int gold = GameManager.instance.GetGold();
        Hit(50);
        Component[] items =
        {
            Item<ItemsLife>(2, 0.8f), Item<ItemsRecoverHp>(3, 0.8f, ("hpRecover", 30f)),
            Item<ItemsRecoverHp>(4, 0.8f, ("hpRecover", 30f)), Get<ItemsCoin>(),
        };
        Touch.Hold(500, 80);
        Assert.All(items, item => Assert.False(item.gameObject.activeSelf));
        Assert.Equal(gold + 1, GameManager.instance.GetGold());
        Assert.Equal(4, GameLevelManager.instance.lifePlayerCurrent);
        // HP goes 100 − 50 = 50, then + 30 + 30 would be 110, capped at 100. The life pickup
        // raises lives from 3 to 4, and the scene's coin adds one gold.
        Assert.Equal(100f, HeroHp);
    }

    [Fact]
    public void Shield()
    {
        Program.StartGame();
        GameObject shield = Property.Get<GameObject>("objItemsShield");
        Item<ItemsShield>(1.5f, 0.8f, ("timeEffect", 5f));
        Item<ItemsShield>(2.5f, 0.8f, ("timeEffect", 5f));
        Touch.Hold(500, 40);
        Assert.True(shield.activeSelf);
        Hit(20);
        Assert.Equal(100f, HeroHp);
        // The shield absorbs one hit and then turns off. Picking up the second shield did not add
        // another charge.
        Assert.False(shield.activeSelf);
        Hit(20);
        Assert.Equal(80f, HeroHp);

        Item<ItemsShield>(Hero.position.x, 0.8f, ("timeEffect", 0.5f));
        Host.Frames(2);
        Assert.True(shield.activeSelf);
        Host.Frames(30);
        // With a timeEffect of 0.5, the shield is gone within 30 frames and hits hurt again.
        Assert.False(shield.activeSelf);
        Hit(20);
        Assert.Equal(60f, HeroHp);
    }

    [Fact]
    public void EnergyAura()
    {
        Program.StartGame();
        EnemyMoveLandNoAttack walker = Enemy(1.5f, 1.5f, 1.5f).Set("Hp", 1000f);
        EnemyMoveLandNoAttack boss = Enemy(-1.5f, -1.5f, -1.5f).Set("Hp", 1000f);
        boss.tag = "Boss";
        Item<ItemsEnergy>(0, 0.8f, ("timeEffect", 0.5f));
        Host.Frames(10);
        float hp = walker.Get<float>("Hp");
        Assert.InRange(hp, 980f, 995f);
        // Within 10 frames the aura takes 5 to 20 HP from the nearby enemy. The one tagged Boss is
        // not harmed.
        Assert.Equal(1000f, boss.Get<float>("Hp"));
        Host.Frames(20);
        Assert.False(Property.Get<GameObject>("objItemsEnergy").activeSelf);
        hp = walker.Get<float>("Hp");
        Host.Frames(10);
        // After the aura turns off, the enemy's HP stops changing.
        Assert.Equal(hp, walker.Get<float>("Hp"));
    }

    [Fact]
    public void Magnet()
    {
        Program.StartGame();
        int gold = GameManager.instance.GetGold();
        Item<ItemsMagnet>(0, 0.8f, ("time", 1f), ("radiusEffect", 4f));
        ItemsCoin near = Item<ItemsCoin>(-2, 3, ("coin", 1)), far = Item<ItemsCoin>(-6, 3, ("coin", 1));
        Host.Frames(60);
        // Distances from the magnet at (0, 0.8): the near coin is √(4 + 4.84) ≈ 2.97, inside
        // radius 4, and is collected. The far coin is √(36 + 4.84) ≈ 6.39 and is left where it
        // was.
        Assert.False(near.gameObject.activeSelf);
        Assert.True(far.gameObject.activeSelf);
        Assert.Equal(new Vector3(-6, 3), far.transform.position);
        Assert.Equal(gold + 1, GameManager.instance.GetGold());
        Assert.False(Property.Get<GameObject>("objItemsMagnet").activeSelf);
    }

    [Fact]
    public void RotatingRingOfPickups()
    {
        Program.StartGame();
        GameObject coin = Get<ItemsCoin>().gameObject;
        ItemsRotation ring = Build(() => Scenes.Add<ItemsRotation>(Scenes.Make("Ring", null, 10, 4))
            .Set("numberItems", 4).Set("radius", 2f).Set("speedRotate", 90f).Set("objItems", coin));
        Assert.Equal(4, ring.transform.childCount);
        Host.Frames(50);
        Assert.Equal(90f, ring.transform.eulerAngles.z, 1);
        // After 50 frames the ring has turned 90°. Child 0, at radius 2, is then directly above
        // the centre (10, 4), at (10, 6).
        Assert.Equal(new Vector2(10, 6), (Vector2)ring.transform.GetChild(0).position);

        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        Host.Frames(20);
        // While paused the ring does not turn.
        Assert.Equal(90f, ring.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void ContactReactions()
    {
        Program.StartGame();
        EnemyMoveLandNoAttack enemy = Enemy(3, 3, 3).Set("Hp", 30f);
        Hero.position = new Vector2(3, 3);
        Assert.True(Host.RunUntil(() => enemy.Get<float>("Hp") < 30, 100));
        Assert.Equal(20f, enemy.Get<float>("Hp"));
        // Landing on the enemy takes 10 of its 30 HP and bounces the hero upward.
        Assert.True(HeroBody.velocity.y > 0);

        Hero.position = new Vector2(0, 0.8f);
        Host.RunUntil(() => State == PlayerManager.PlayerState.Idle && HeroBody.velocity.y == 0, 300);
        Block(-3, 1, 2, 2, Scenes.Trap, true).AddComponent<TrapSlowBossVenom>();
        Block(-5, 1, 4, 2, Scenes.Trap, true).AddComponent<TrapSlowBossVenom>();
        Touch.Hold(-500, 30);
        Assert.Equal((0.8f, 0.8f), (Property.rateSpeedCurrent, Property.rateJumpCurrent));
        Assert.Equal(400f, Property.ForceJumpCurrent().y, 1);
        Touch.Hold(-500, 60);
        // The two venom areas span x −4..−2 and −7..−3. The hero ends inside only the second, yet
        // stays slowed to 0.8. The slow lasts while any venom area is touched and ends, back to 1,
        // once none is.
        Assert.InRange(Hero.position.x, -6.6f, -4.4f);
        Assert.Equal((0.8f, 0.8f), (Property.rateSpeedCurrent, Property.rateJumpCurrent));
        Touch.Hold(-500, 60);
        Assert.Equal((1f, 1f), (Property.rateSpeedCurrent, Property.rateJumpCurrent));
    }

    [Fact]
    public void ShieldEndsWithItsLevel()
    {
        Program.StartGame();
        Item<ItemsShield>(0, 0.8f, ("timeEffect", 5f));
        Host.Frames(2);
        Get<DisplayGamePause>().SendMessage("EventButtonResetLevel");
        Host.RunUntil(() => GameManager.gameStatus == GameManager.GameStatus.MenuLevel && GameLevelManager.instance != null);
        Host.Frames(20);
        DisplayGameLevelManager.instance.displayLoadGame.displayPlayLevelGame.SendMessage("HideDisplayLevelGame");
        Host.Frames(30);
        Hit(20);
        // After resetting the level, a 20 hit costs the full 20. The shield picked up before the
        // reset does not carry into the new load.
        Assert.Equal(80f, HeroHp);
    }

    [Fact]
    public void NothingReachesADeadHero()
    {
        Program.StartGame();
        Hit(100);
        Assert.Equal(PlayerManager.PlayerState.Died, State);
        int lives = GameLevelManager.instance.lifePlayerCurrent;
        Hit(10);
        Property.PlussHp(50);
        Assert.Equal(0f, HeroHp);
        // After death, a further hit and a heal both leave HP at 0, and lives do not change.
        Assert.Equal(lives, GameLevelManager.instance.lifePlayerCurrent);
    }
}
