using System.Linq;
using Xunit;

public class VillageTests
{
    /// <summary>From the main menu into the village, its opening dialogs closed.</summary>
    public static readonly string[] ToVillage = new[] { "click btPlay", "wait 2" }
        .Concat(Enumerable.Repeat(new[] { "click btClose", "wait 1" }, 6).SelectMany(c => c)).ToArray();

    [Fact]
    public void BuyingSpendsGoldAddsMovesShowsBuildingAndSaves()
    {
        var run = GameRun.WithPlayer(gold: 150);
        run.Play(ToVillage.Concat(new[] { "click buy1", "wait 1", "click BuyButton", "wait 8", "show", "wait 3", "show", "click btClose", "wait 2" }).ToArray());
        Assert.Contains("buttons: building1, buy2", run.Output);
        // Its goal is met; once that hint is closed, the power the item names unlocks.
        Assert.Contains("hintTitle: Goal completed!", run.Output);
        var player = run.Save["playerList"][0];
        Assert.Equal(50, (int)player["Gold"]);
        Assert.Equal(1, (int)player["ExtraMoves"]);
        Assert.True((bool)player["Powers"]["KatanaUnlocked"]);
    }

    [Fact]
    public void ItemThePlayerCannotAffordIsNotBought()
    {
        var run = GameRun.WithPlayer(gold: 50);
        run.Play(ToVillage.Concat(new[] { "click buy1", "wait 1", "click BuyButton", "wait 8", "show" }).ToArray());
        Assert.Contains("PriceLabel: 100\n  UnlockPowerLabel: Katana\n  buttons: btClose\n", run.Output.Replace("\r", ""));
        Assert.DoesNotContain("building1", run.Output);
        Assert.Equal(50, (int)run.Save["playerList"][0]["Gold"]);
    }

    [Fact]
    public void PastLevel100PlayOpensLevelSelectWhoseButtonLoadsTheBoard()
    {
        var run = GameRun.WithPlayer(level: 101);
        var close = Enumerable.Repeat(new[] { "click btClose", "wait 1" }, 30).SelectMany(c => c);
        var output = run.Play(new[] { "click btPlay", "wait 1" }.Concat(close).Concat(new[] { "click btPlay", "wait 2", "click btNext", "show",
            "click btPrior", "click LevelArt(Clone)", "wait 2", "show" }).ToArray());
        Assert.Contains("LevelArt(Clone): Level 20", output);
        Assert.Contains("scene: scene1", output);
        Assert.Equal(1, (int)run.Save["playerList"][0]["Level"]);
    }

    [Fact]
    public void GoalsListShowsTheActiveGoal()
    {
        var output = GameRun.WithPlayer().Play(ToVillage.Concat(new[] { "click btGoals", "wait 1", "show" }).ToArray());
        Assert.Contains("dialog: formGoals", output);
        Assert.Contains("labelObjective: Build building 1", output);
    }
}
