using System.Linq;
using Xunit;

public class BoardTests
{
    /// <summary>Level 1 in the given match mode, with help off so no help dialog covers the board, then the commands.</summary>
    static string OnBoard(string mode, params string[] commands)
    {
        var run = GameRun.WithPlayer();
        run.Edit(save => save["ShowHelp"] = false);
        return run.Play(BoardMenuTests.ToBoard.Select(c => c == "click Swap" ? "click " + mode : c).Concat(commands).ToArray());
    }

    [Fact]
    public void SwapWithoutMatchGoesBackAndMatchCountsTowardTask()
    {
        var output = OnBoard("Swap", "drag 1 1 2 1", "wait 2", "show", "drag 3 2 4 2", "wait 3", "show").Replace("\r", "");
        var wrong = output.Substring(output.IndexOf("> drag 1 1"), output.IndexOf("> drag 3 2") - output.IndexOf("> drag 1 1"));
        Assert.Contains("labelMoviments: 25\n", wrong);
        Assert.Contains("   1  # r y b r y y b # #", wrong);
        var right = output.Substring(output.IndexOf("> drag 3 2"));
        Assert.Contains("labelMoviments: 24\n", right);
        Assert.Contains("labelProgress: 3/9", right);
    }

    [Theory]
    [InlineData("Chain", "drag 1 1 1 2 2 2")]
    [InlineData("Pop", "tap 1 2")]
    public void ChainAndPopClearReds(string mode, string gesture)
    {
        var output = OnBoard(mode, gesture, "wait 3", "show");
        Assert.Contains("labelProgress: 3/9", output);
        Assert.Contains("labelMoviments: 24", output);
    }

    [Fact]
    public void RotateLeftTurnsTheBoard()
    {
        var output = OnBoard("Swap", "click btRotateLeft", "wait 3", "show");
        // The top row r y b r y y b becomes the left column, read from the bottom.
        Assert.Contains("   2  # b g g b b g r # #", output);
        Assert.Contains("   8  # r r g y b g g # #", output);
    }
}
