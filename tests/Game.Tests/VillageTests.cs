/*
 * Tests of the village screen: buying items with gold, buildings and powers they unlock, goal and
 * group messages, level select past level 100, and the ending. Each test builds a save with
 * GameRun.WithPlayer or PastLevel100, sometimes writing VillageSaveList or Messages straight into
 * it. It then drives the program with commands and checks both the printed screen and the save.
 * ToVillage is the shared opening: play, wait, then six Close clicks with waits to dismiss the
 * village's first dialogs.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class VillageTests
{
    /// <summary>From the main menu into the village, its opening dialogs closed.</summary>
    public static readonly string[] ToVillage = new[] { "click btPlay", "wait 2" }
        .Concat(Enumerable.Repeat(new[] { "click btClose", "wait 1" }, 6).SelectMany(c => c)).ToArray();

    [Fact]
    public void BuyingSpendsGoldAddsMovesShowsBuildingAndSaves()
    {
        // 350 gold covers the 100-gold item, leaving 250 to check.
        var run = GameRun.WithPlayer(gold: 350);
        // While it goes up, the interface takes no second Buy.
        run.Play(ToVillage.Concat(new[] { "click buy1", "wait 1", "click BuyButton", "click buy2", "click BuyButton", "click btClose",
            "wait 5", "show", "wait 3", "show", "click btClose", "wait 2" }).ToArray());
        Assert.DoesNotContain("Exception", run.Output);
        // buy1 has turned into building1 while buy2 is still offered, so the second Buy was not
        // taken.
        Assert.Contains("buttons: building1, buy2", run.Output);
        // 350 less the price of 100 gives 250, printed zero-padded to eight digits as 00000250.
        // The item also adds one extra move.
        Assert.Contains("labelExtraMoves: 1\n  labelScore: 0\n  labelGold: 00000250", run.Output);
        // Its goal is met; once that hint is closed, the power the item names unlocks.
        Assert.Contains("hintTitle: Goal completed!", run.Output);
        var player = run.Save["playerList"][0];
        Assert.Equal(250, (int)player["Gold"]);
        Assert.Equal(1, (int)player["ExtraMoves"]);
        // The unlocked power outlasts the process, since it is read back from the save.
        Assert.True((bool)player["Powers"]["KatanaUnlocked"]);
    }

    [Fact]
    public void ItemThePlayerCannotAffordIsNotBought()
    {
        // 50 gold is short of the item's price of 100.
        var run = GameRun.WithPlayer(gold: 50);
        run.Play(ToVillage.Concat(new[] { "click buy1", "wait 1", "click BuyButton", "wait 8", "show" }).ToArray());
        // The item dialog stays open with its price and power, offering only btClose.
        Assert.Contains("PriceLabel: 100\n  UnlockPowerLabel: Katana\n  buttons: btClose\n", run.Output);
        Assert.DoesNotContain("building1", run.Output);
        // The failed buy leaves the gold unchanged.
        Assert.Equal(50, (int)run.Save["playerList"][0]["Gold"]);
    }

    [Fact]
    public void PastLevel100PlayOpensLevelSelectWhoseButtonLoadsTheBoard()
    {
        var run = GameRun.WithPlayer(level: 101);
        // Thirty Close-and-wait pairs dismiss the dialogs that open before the second btPlay.
        var close = Enumerable.Repeat(new[] { "click btClose", "wait 1" }, 30).SelectMany(c => c);
        // Two Next clicks and one Prior move the level list, so show prints the art of the page
        // reached. Level 11 is then chosen.
        var output = run.Play(new[] { "click btPlay", "wait 1" }.Concat(close).Concat(new[] { "click btPlay", "wait 2", "click btNext", "click btNext",
            "click btPrior", "show", "click Level 11", "wait 2", "show" }).ToArray());
        Assert.Contains("LevelArt(Clone): Level 20", output);
        Assert.Contains("scene: scene1", output);
        Assert.DoesNotContain("Exception", output);
        // Choosing Level 11 stores 11 as the player's level, replacing 101.
        Assert.Equal(11, (int)run.Save["playerList"][0]["Level"]);
    }

    [Fact]
    public void GoalsListShowsTheActiveGoal()
    {
        // Past level 2, after a restart, goal 2's message opens in the dialog that goal names.
        var output = GameRun.WithPlayer(level: 3).Play(new[] { "click btPlay", "wait 2", "show" }.Concat(ToVillage.Skip(2))
            .Concat(new[] { "click btClose", "wait 1", "click btGoals", "wait 1", "show" }).ToArray());
        // The goal message opens in formSamurai, and the goals dialog then names building 1 as the
        // goal.
        Assert.Contains("dialog: formSamurai\n  TextLabel: You passed level 2", output);
        Assert.Contains("dialog: formGoals", output);
        Assert.Contains("labelObjective: Build building 1", output);
    }

    [Fact]
    public void BuyingTheLastItemOfAGroupShowsItsMessageAndTheNextGroup()
    {
        var run = GameRun.WithPlayer(gold: 400);
        // Buildings 1 to 3 are already built, so buy4 is the last item of group 1.
        run.Edit(save => save["playerList"][0]["VillageSaveList"] = JArray.FromObject(new[] { 1, 2, 3 }.Select(n => new { Objeto = "building" + n, Visible = true })));
        // Six rounds of wait, show and Close step through the messages that follow the purchase.
        var close = Enumerable.Repeat(new[] { "wait 3", "show", "click btClose" }, 6).SelectMany(c => c);
        var output = run.Play(ToVillage.Concat(new[] { "click buy4", "wait 1", "click BuyButton" }).Concat(close).Append("show").ToArray());
        Assert.Contains("TextLabel: Group 1 is complete: new buildings can be bought.", output);
        // Completing group 1 adds building4 and offers buy5 to buy8.
        Assert.Contains("building4, buy5, buy6, buy7, buy8,", output.Substring(output.LastIndexOf("buttons:")));
        Assert.True((bool)run.Save["playerList"][0]["Messages"]["Group1Completed"]);
    }

    /// <summary>A player past level 100 with every goal met, the first buildings built and the first groups completed.</summary>
    static GameRun PastLevel100(int built, int groupsCompleted, int gold = 0)
    {
        // The level-101 player gets a village of the first "built" buildings and the first groups
        // marked completed.
        var run = GameRun.WithPlayer(gold, level: 101);
        run.Edit(save =>
        {
            var player = save["playerList"][0];
            player["VillageSaveList"] = JArray.FromObject(Enumerable.Range(1, built).Select(n => new { Objeto = "building" + n, Visible = true }));
            var messages = player["Messages"];
            messages["Welcome"] = 4;
            messages["FirstBuilding"] = true;
            foreach (var group in Enumerable.Range(1, groupsCompleted)) messages["Group" + group + "Completed"] = true;
            // Every goal is marked as both shown and met, so no goal dialog opens on entering the
            // village.
            foreach (var goal in messages["Goals"]) goal["DialogDisplayed"] = goal["ObjectiveCompleted"] = true;
        });
        return run;
    }

    [Fact]
    public void CompletingTheLastGroupPastLevel100BringsThePlayPanelBack()
    {
        // Group 5 is ready once its last item is affordable, which hides the play panel until the group is completed.
        var run = PastLevel100(built: 19, groupsCompleted: 4, gold: 10000);
        // With 19 built, buy20 is the last item and completes group 5.
        var output = run.Play("click btPlay", "wait 4", "click btClose", "wait 2", "click buy20", "wait 1", "click BuyButton", "wait 12", "click btClose", "wait 3", "show");
        Assert.True((bool)run.Save["playerList"][0]["Messages"]["Group5Completed"]);
        // The last buttons line lists btPlay again.
        Assert.Contains("btPlay, btGoals", output.Substring(output.LastIndexOf("buttons:")));
    }

    [Fact]
    public void EndingPlaysOnceWhenPastLevel100WithEveryGroupBuilt()
    {
        // All 20 buildings and all five groups are done, so play at level 101 opens the ending.
        var run = PastLevel100(built: 20, groupsCompleted: 5);
        // Five Next clicks step through the ending pages before the main-menu button is clicked.
        var output = run.Play(new[] { "click btPlay", "wait 4", "show" }.Concat(Enumerable.Repeat(new[] { "click btNext", "wait 1" }, 5).SelectMany(c => c))
            .Concat(new[] { "show", "click Ending/btMainMenu", "wait 2", "show" }).ToArray());
        Assert.Contains("labelEnding1: The village is complete.", output);
        Assert.Contains("labelEnding6: Thank you for playing!", output);
        Assert.Contains("scene: mainmenu", output);
        Assert.True((bool)run.Save["playerList"][0]["Messages"]["Ending"]);
        // A second process on the same save shows no ending text, because the Ending flag was
        // saved.
        Assert.DoesNotContain("labelEnding", run.Play("click btPlay", "wait 4", "show"));
    }

    [Fact]
    public void ClickingABuildingShowsItsHintHAndSSlideThePlayBarAndEscapeGoesToTheMainMenu()
    {
        var run = GameRun.WithPlayer();
        // Only building1 is built, so it is the one whose hint is clicked.
        run.Edit(save => save["playerList"][0]["VillageSaveList"] = JArray.FromObject(new[] { new { Objeto = "building1", Visible = true } }));
        var output = run.Play(ToVillage.Concat(new[] { "wait 3", "click btClose", "click building1", "wait 1", "show", "click btClose",
            "key H", "wait 1", "show", "key S", "wait 1", "show", "key Escape", "wait 2", "show" }).ToArray());
        Assert.Contains("dialog: formHint\n  hintDescription: Building 1 of the village.\n  hintTitle: Building 1", output);
        // The text between key H and key S must not list btPlay, which shows H hid the play bar.
        var hidden = output.Substring(output.IndexOf("> key H"), output.IndexOf("> key S") - output.IndexOf("> key H"));
        Assert.DoesNotContain("btPlay", hidden);
        // After key S, btPlay is listed again together with btMainMenu and btGoals.
        Assert.Contains("btPlay, btMainMenu, btGoals", output.Substring(output.IndexOf("> key S")));
        Assert.Contains("scene: mainmenu", output);
    }
}
