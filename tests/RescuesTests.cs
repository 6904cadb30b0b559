using UnityEngine;
using Xunit;
using static RescuesScene;

public class RescuesTests : GameTest
{
    static GameManager.GameStatus Status => GameManager.gameStatus;

    /// <summary>Into the zone: the start story shows and pauses; its click starts the play again.</summary>
    static void Begin(Rescue rescue)
    {
        WalkIntoZone();
        Assert.Equal(GameManager.GameStatus.Storyline, Status);
        Assert.True(Shown(rescue.start));
        Assert.False(rescue.zone.enabled);
        Close(rescue.start);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
    }

    /// <summary>Success: the story popup, the reward in gold and points.</summary>
    static void AssertRescued(Rescue rescue, int gold)
    {
        Assert.Equal(GameManager.GameStatus.Storyline, Status);
        Assert.True(Shown(rescue.success));
        Assert.Equal(gold + 15, GameManager.instance.GetGold());
        Assert.Equal((gold + 15).ToString(), TextOf("DisplayPropertyPlayer", "Gold"));
        Assert.Equal("40", TextOf("DisplayPropertyPlayer", "Point"));
        Close(rescue.success);
        Assert.Equal(GameManager.GameStatus.Playing, Status);
        Assert.Equal(3, GameLevelManager.instance.lifePlayerCurrent);
    }

    [Fact]
    public void ChildrenLockedUp()
    {
        Rescue rescue = Load(() => Children(hits: 2));
        int gold = GameManager.instance.GetGold();
        Begin(rescue);
        Shoot();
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
        Assert.Equal(TargetX + 1.1f, rescue.target.transform.position.x, 2);
        Assert.Equal(TargetX + 2.1f, oldman.position.x, 2);
        Shoot();
        Assert.False(rescue.target.activeSelf);
        Assert.False(oldman.gameObject.activeSelf);
        AssertRescued(rescue, gold);
    }

    [Fact]
    public void WoundedGirl()
    {
        Rescue rescue = Load(() => Girl());
        int gold = GameManager.instance.GetGold();
        GameObject item = rescue.script.Get<GameObject>("objHealth");
        Begin(rescue);
        Assert.False(item.activeSelf);
        Touch.Swipe(100, 0);
        Host.RunUntil(() => item.activeSelf, 100);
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
        Assert.Equal(0.75f, rescue.bar.size.x, 2);
        Assert.Equal(Color.green, rescue.bar.color);
        Host.Frames(30);
        Assert.Equal(0.45f, rescue.bar.size.x, 2);
        Assert.Equal(Color.red, rescue.bar.color);
        Assert.True(rescue.countdown.gameObject.activeSelf);
        Host.RunUntil(() => Status != GameManager.GameStatus.Playing, 100);
        Assert.False(rescue.countdown.gameObject.activeSelf);
        Assert.Equal(GameManager.GameStatus.Result, Status);
        Assert.Equal(2, GameLevelManager.instance.lifePlayerCurrent);
        Assert.True(rescue.script.GetComponent<Animator>().GetBool("isDie"));
    }
}
