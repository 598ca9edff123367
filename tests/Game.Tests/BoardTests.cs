using System.Linq;
using Xunit;

public class BoardTests
{
    [Fact]
    public void SwapWithoutMatchGoesBackAndMatchCountsTowardTask()
    {
        var run = GameRun.WithPlayer();
        run.Edit(save => save["ShowHelp"] = false);
        var output = run.Play(BoardMenuTests.ToBoard.Concat(new[] { "drag 1 1 2 1", "wait 2", "show", "drag 3 2 4 2", "wait 3", "show" }).ToArray()).Replace("\r", "");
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
        var run = GameRun.WithPlayer();
        run.Edit(save => save["ShowHelp"] = false);
        var output = run.Play(BoardMenuTests.ToBoard.Select(c => c == "click Swap" ? "click " + mode : c).Concat(new[] { gesture, "wait 3", "show" }).ToArray());
        Assert.Contains("labelProgress: 3/9", output);
        Assert.Contains("labelMoviments: 24", output);
    }

    [Fact]
    public void RotateLeftTurnsTheBoard()
    {
        var run = GameRun.WithPlayer();
        run.Edit(save => save["ShowHelp"] = false);
        var output = run.Play(BoardMenuTests.ToBoard.Concat(new[] { "click btRotateLeft", "wait 3", "show" }).ToArray());
        // The top row r y b r y y b becomes the left column, read from the bottom.
        Assert.Contains("   2  # b g g b b g r # #", output);
        Assert.Contains("   8  # r r g y b g g # #", output);
    }
}
