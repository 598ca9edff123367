/*
 * Drives the game from the main menu onto a level's board, then through the in-level menu's help
 * pages and back to the village, and asserts on the text the run prints. ToBoard is the shared
 * command list that the board tests also use to reach a level.
 */
using System.Linq;
using Xunit;

public class BoardMenuTests
{
    /// <summary>From the main menu into the level in swap mode, the village's goal dialogs and the help video closed.</summary>
    public static readonly string[] ToBoard = new[] { "click btPlay", "wait 1" }
        .Concat(Enumerable.Repeat(new[] { "click btClose", "wait 1" }, 12).SelectMany(c => c))
        .Concat(new[] { "click btPlay", "wait 2", "click Swap", "click btStartLevel", "wait 2", "click formHelpMatchMode", "wait 1" }).ToArray();

    [Fact]
    public void MenuHelpPagesAndBackToVillage()
    {
        var output = GameRun.WithPlayer().Play(ToBoard.Concat(new[] { "click btMenu", "wait 1", "click btHelp", "wait 1", "click btNext", "click btNext", "click btNext", "show",
            "click btPrior", "show", "click btClose", "wait 1", "click btVillage", "wait 2", "show" }).ToArray());
        Assert.Contains("Page3: ", output);
        // The search starts at the btPrior command, so it sees only the second show, after
        // stepping back a page, and not the first.
        Assert.Contains("Page2: ", output.Substring(output.IndexOf("click btPrior")));
        Assert.Contains("scene: Village\n", output);
        Assert.DoesNotContain("Exception", output);
    }
}
