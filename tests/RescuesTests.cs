/*
 * Takes each rescue kind that RescuesScene builds through a loaded Level 1. The hero walks into
 * the zone, the start story pauses play, silk shots break the target, and the success story pays
 * the reward. Begin and AssertRescued are the shared opening and closing checks, and each test
 * calls Load before anything else. Other tests cover the countdown bar running out, the level end
 * counting as a finish only after the rescue, silk fired before the zone, and Continue after a
 * time-out or a death, which must set the rescue up again.
 */
using UnityEngine;
using Xunit;
using static RescuesScene;

public class RescuesTests : GameTest
{

    /// <summary>Into the zone: the start story shows and pauses; its click starts the play again.</summary>
    static void Begin(Rescue rescue)
    {
        WalkIntoZone();
        Assert.Equal(GameManager.GameStatus.Storyline, Status);
        Assert.True(Shown(rescue.start));
        // The zone is disabled once the start story has run;
        // SilkBeforeTheZoneNeitherStartsNorCounts checks that it is still enabled before the hero
        // reaches it.
        Assert.False(rescue.zone.enabled);
        Close(rescue.start);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
    }

    /// <summary>Success: the story popup, the reward in gold and points.</summary>
    static void AssertRescued(Rescue rescue, int gold)
    {
        Assert.Equal(GameManager.GameStatus.Storyline, Status);
        Assert.True(Shown(rescue.success));
        // Gold must rise by exactly the 15 that Wire sets as cointSucceed, both in GameManager and
        // on the player panel. The "40" comes from pointSucceed, so it holds only if the level
        // starts at zero points.
        Assert.Equal(gold + 15, GameManager.instance.GetGold());
        Assert.Equal((gold + 15).ToString(), TextOf("DisplayPropertyPlayer", "Gold"));
        Assert.Equal("40", TextOf("DisplayPropertyPlayer", "Point"));
        Close(rescue.success);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        // A rescue costs no life. CountdownBar shows that a timed-out rescue leaves 2.
        Assert.Equal(3, GameLevelManager.instance.lifePlayerCurrent);
    }

    [Fact]
    public void ChildrenLockedUp()
    {
        Rescue rescue = Load(() => Children(hits: 2));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        Shoot();
        // With hits 2, one shot is not enough: the cage stays and play goes on without a success
        // story.
        Assert.True(rescue.target.activeSelf);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        Shoot();
        Assert.False(rescue.target.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void HumanTiedUp()
    {
        Rescue rescue = Load(() => Human(hits: 2));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        Shoot();
        Shoot();
        Assert.False(rescue.target.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void OldManUnderStones()
    {
        Rescue rescue = Load(() => Oldman(stones: 2));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        Shoot();
        // The first shot takes out the first stone at x 7. The old man stays while the stone at x
        // 8 remains, and the second shot removes him along with it.
        Host.Frames(100);
        Assert.False(rescue.target.activeSelf);
        Assert.True(rescue.script.gameObject.activeSelf);
        Shoot();
        Assert.False(rescue.script.gameObject.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void OldManCarriedOff()
    {
        Rescue rescue = Load(() => Arrested(hits: 1));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        Host.Frames(50);
        Transform oldman = rescue.script.Get<Transform>("objOldman");
        // The captor moves at speedMove 1. After Begin and 50 frames, the captor is expected at
        // 9.1 (built at 8) and the old man at 10.1 (built at 9). Both are checked to two decimals,
        // so he is carried off, not left behind.
        Assert.Equal(TargetX + 1.1f, rescue.target.transform.position.x, 2);
        Assert.Equal(TargetX + 2.1f, oldman.position.x, 2);
        Shoot();
        // With hits 1, a single shot frees him: the captor and the old man are both switched off.
        Assert.False(rescue.target.activeSelf);
        Assert.False(oldman.gameObject.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void WoundedGirl()
    {
        Rescue rescue = Load(() => Girl());
        int gold = GameManager.instance.GetGold();
        // The health item is fetched before Begin because it stays inactive until the box breaks.
        GameObject item = rescue.script.Get<GameObject>("objHealth");
        Begin(rescue);
        Assert.False(item.activeSelf);
        Touch.Swipe(100, 0);
        Host.RunUntil(() => item.activeSelf, 100);
        // Breaking the box shows the item at the box's x 8 while the status is already Storyline,
        // yet the success story waits. It opens only after the item is gone again and the girl has
        // left.
        Assert.Equal(GameManager.GameStatus.Storyline, Status);
        Assert.Equal(TargetX, item.transform.position.x, 3);
        Assert.False(Shown(rescue.success));
        Host.RunUntil(() => !item.activeSelf, 200);
        Assert.False(rescue.script.gameObject.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void CountdownBar()
    {
        Rescue rescue = Load(() => Human(time: 2));
        Begin(rescue);
        Host.Frames(20);
        // With time 2, the bar that Wire sized to width 1 is 0.75 wide and green after 20 frames.
        // After 50 frames it is 0.45 wide and red.
        Assert.Equal(0.75f, rescue.bar.size.x, 2);
        Assert.Equal(Color.green, rescue.bar.color);
        Host.Frames(30);
        Assert.Equal(0.45f, rescue.bar.size.x, 2);
        Assert.Equal(Color.red, rescue.bar.color);
        Assert.True(rescue.countdown.gameObject.activeSelf);
        // When the time runs out, the bar hides, the game goes to Result, one life is lost (3 to
        // 2) and the rescue's Animator gets isDie.
        Host.RunUntil(() => Status != GameManager.GameStatus.Playing, 100);
        Assert.False(rescue.countdown.gameObject.activeSelf);
        Assert.Equal(GameManager.GameStatus.Result, Status);
        Assert.Equal(2, GameLevelManager.instance.lifePlayerCurrent);
        Assert.True(rescue.script.GetComponent<Animator>().GetBool("isDie"));
    }

    /// <summary>
    /// A panel counts as open only at alpha exactly 1.
    /// </summary>
    static bool Open(string panel) => Find(panel).GetComponent<CanvasGroup>().alpha == 1;

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FinishCountsOnlyAfterTheRescue(bool rescued)
    {
        Rescue rescue = Load(() => Human(hits: 1));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        if (rescued)
        {
            Shoot();
            Close(rescue.success);
        }
        // The same hold carries the hero to the level end in both cases, so only the earlier
        // rescue differs between the two runs.
        Touch.Hold(500, 320);
        Assert.Equal(GameManager.GameStatus.Result, Status);
        Assert.Equal(rescued, Open("GameFinish"));
        Assert.Equal(!rescued, Open("GameOver"));
        Assert.Equal(gold + 1 + (rescued ? 15 + 5 : 0), GameManager.instance.GetGold()); // the coin on the road, the rescue, one star
        // The level 1 star is earned only when the rescue was done.
        Assert.Equal(rescued ? 1 : 0, GameManager.instance.GetStarLevelProperty(1));
    }

    [Fact]
    public void SilkBeforeTheZoneNeitherStartsNorCounts()
    {
        Rescue rescue = Load(() => Human(hits: 1));
        // Silk fired before the zone is reached changes nothing: the zone stays enabled, the
        // target stays, and play goes on. The normal path must still work afterwards.
        Shoot();
        Assert.True(rescue.zone.enabled);
        Assert.True(rescue.target.activeSelf);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        Begin(rescue);
        Shoot();
        Assert.False(rescue.target.activeSelf);
        Assert.True(Shown(rescue.success));
    }

    [Fact]
    public void ContinueAfterTheTimeOutRestartsTheRescue()
    {
        Rescue rescue = Load(() => Oldman(stones: 2, time: 2));
        GameObject stone = rescue.target;
        Begin(rescue);
        // With time 2, one shot removes the first stone, and then the countdown runs out before
        // the second.
        Shoot();
        Host.RunUntil(() => Status != GameManager.GameStatus.Playing, 200);
        Assert.True(Open("GameLose"));
        Assert.False(stone.activeSelf);

        // Continue from the lose panel must put everything back: the stone at its built place (7,
        // 1.5), the zone enabled, the hero at x 0 and isDie cleared.
        Find("GameLose").SendMessage("EventButtonPlay");
        Host.RunUntil(() => Status == GameManager.GameStatus.Playing, 200);
        Host.Frames(5);
        Assert.True(stone.activeSelf);
        Assert.Equal(TargetX - 1, stone.transform.position.x, 3);
        Assert.Equal(1.5f, stone.transform.position.y, 3);
        Assert.True(rescue.zone.enabled);
        Assert.Equal(0f, Hero.position.x, 1);
        Assert.False(rescue.script.GetComponent<Animator>().GetBool("isDie"));

        Begin(rescue);
        Assert.True(rescue.countdown.gameObject.activeSelf);
        Shoot();
        Assert.True(rescue.script.gameObject.activeSelf);
        Shoot();
        Assert.False(rescue.script.gameObject.activeSelf);
        Assert.True(Shown(rescue.success));
        // The life lost to the time-out stays lost after Continue.
        Assert.Equal(2, GameLevelManager.instance.lifePlayerCurrent);
    }

    /// <summary>A death after the rescue, then Continue at the same checkpoint: the rescue is to be done again.</summary>
    [Theory]
    [InlineData("Oldman")]
    [InlineData("Girl")]
    public void ContinueAfterAFreedRescueSetsItUpAgain(string kind)
    {
        Rescue rescue = Load(() => kind == "Girl" ? Girl() : Oldman(stones: 1));
        Begin(rescue);
        Shoot();
        Host.RunUntil(() => Shown(rescue.success), 200);
        Close(rescue.success);
        // Killing the hero after a completed rescue, then choosing Continue, must bring back both
        // the rescue's script object and its target.
        Players.playerProperty.LossHp(1000);
        Find("GameLose").SendMessage("EventButtonPlay");
        Host.RunUntil(() => Status == GameManager.GameStatus.Playing, 200);
        Host.Frames(60);
        Assert.True(rescue.script.gameObject.activeSelf);
        Assert.True(rescue.target.activeSelf);

        Begin(rescue);
        Shoot();
        Host.RunUntil(() => Shown(rescue.success), 200);
        Assert.False(rescue.script.gameObject.activeSelf);
        // Only the death costs a life; the repeated rescue costs none.
        Assert.Equal(2, GameLevelManager.instance.lifePlayerCurrent);
    }
}
