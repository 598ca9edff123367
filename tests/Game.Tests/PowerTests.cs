/*
 * Tests of the four powers on the puzzle board. Each one builds a save with GameRun, reaches a
 * board through BoardTests.OnBoard and reads each power's remaining token count from the last show
 * in the output. WithPowers edits the save so that the chosen powers are unlocked and a set number
 * of tokens short of their ToUnlock value. Passing 0 makes a power ready at once, while a small
 * number leaves it nearly full.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PowerTests
{
    /// <summary>
    /// Kept in the toolbar's order, so a power's index here also picks its count from ToFill.
    /// </summary>
    static readonly string[] Powers = { "Katana", "Dragon", "Kunai", "Shuriken" };

    /// <summary>Level 1 with the given powers unlocked, each this many tokens short of ready.</summary>
    static GameRun WithPowers(int tokensShort, params string[] unlocked)
    {
        var run = GameRun.WithPlayer();
        run.Edit(save =>
        {
            var powers = save["playerList"][0]["Powers"];
            foreach (var power in unlocked)
            {
                powers[power + "Unlocked"] = true;
                // Example: with a ToUnlock of 40 and tokensShort 3, Power is set to 37, and three
                // more tokens make it ready.
                powers[power + "Power"] = (int)powers[power + "ToUnlock"] - tokensShort;
            }
        });
        return run;
    }

    /// <summary>The tokens each power still needs, in the toolbar's order: katana, dragon, kunai, shuriken.</summary>
    static string[] ToFill(string output) =>
        Regex.Matches(output.Substring(output.LastIndexOf("> show")), @"ToFill: (-?\d+)").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void MatchedTokensFillAnUnlockedPowerUntilItIsReady()
    {
        // Katana takes red tokens; pop the three reds at the top left.
        var output = BoardTests.OnBoard(WithPowers(3, "Katana"), "Pop", "tap 1 1", "wait 4", "show");
        // The three popped reds take Katana from 3 short to 0.
        Assert.Equal("0", ToFill(output)[0]);
        Assert.Contains("UseKatana", output.Substring(output.LastIndexOf("buttons:")));
    }

    [Fact]
    public void LockedPowerNeitherFillsNorCanBeUsed()
    {
        var output = BoardTests.OnBoard(GameRun.WithPlayer(), "Pop", "tap 1 1", "wait 4", "click UseKatana", "show");
        // The same pop leaves a locked Katana at 40, and the click finds no UseKatana button to
        // press.
        Assert.Equal("40", ToFill(output)[0]);
        Assert.Contains("nothing to press named UseKatana", output);
    }

    [Theory]
    [InlineData("Katana", "37", "labelProgress: 3/9")]
    [InlineData("Dragon", "107", "labelProgress: 5/9")]
    [InlineData("Kunai", "89", "labelProgress: 5/9")]
    [InlineData("Shuriken", "59", "labelProgress: 5/9")]
    public void UsingAReadyPowerClearsTokensTowardTheTaskAndEmptiesItsBar(string power, string toFill, string progress)
    {
        // All four powers start ready. Each case uses one of them on cell 4 4 and waits for the
        // board to settle.
        var output = BoardTests.OnBoard(WithPowers(0, Powers), "Swap", "click Use" + power, "tap 4 4", "wait 6", "show");
        Assert.Contains(progress, output);
        var index = System.Array.IndexOf(Powers, power);
        var fills = ToFill(output);
        // Using the power empties its bar, so it again needs its full count.
        Assert.Equal(toFill, fills[index]);
        // Every other power keeps its charge.
        Assert.All(fills.Where((_, i) => i != index), fill => Assert.True(int.Parse(fill) <= 0));
        // Once the bar is empty, the last buttons line no longer offers that power.
        Assert.DoesNotContain("Use" + power, output.Substring(output.LastIndexOf("buttons:")));
    }
}
