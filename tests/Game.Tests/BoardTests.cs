/*
 * Plays level scripts through a GameRun that has a player save and asserts on the printed text:
 * labels, dialog contents, board rows, hints and the camera, plus values written back to the save.
 * OnBoard is the shared entry: it turns off help in the save, then replays the menu path with the
 * chosen match mode. The cases cover swap, chain and pop moves, rotation, level completion and
 * gold, running out of moves, hint timing, shuffle, relaxed mode, camera gestures, cell tasks and
 * bombs.
 */
using System.Linq;
using Xunit;

public class BoardTests
{
    /// <summary>Level 1 in the given match mode, with help off so no help dialog covers the board, then the commands.</summary>
    internal static string OnBoard(string mode, params string[] commands) => OnBoard(GameRun.WithPlayer(), mode, commands);

    internal static string OnBoard(GameRun run, string mode, params string[] commands)
    {
        // The edit comes before Play, so the run starts from a save that already has ShowHelp
        // false.
        run.Edit(save => save["ShowHelp"] = false);
        // Only the exact "click Swap" step is replaced, so the mode click keeps its place between
        // btPlay and btStartLevel, for example "click Pop".
        return run.Play(BoardMenuTests.ToBoard.Select(c => c == "click Swap" ? "click " + mode : c).Concat(commands).ToArray());
    }

    [Fact]
    public void SwapWithoutMatchGoesBackAndMatchCountsTowardTask()
    {
        var output = OnBoard("Swap", "drag 1 1 2 1", "wait 2", "show", "drag 3 2 4 2", "wait 3", "show");
        // This slice holds only the output between the two drags, so its assertions see the state
        // after the swap that made no match: still 25 moves and row 1 as it started.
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
        // Each gesture is one move that clears three reds, so moves drop from 25 to 24 and
        // progress reaches 3/9, as the matching swap above also gives.
        var output = OnBoard(mode, gesture, "wait 3", "show");
        Assert.Contains("labelProgress: 3/9", output);
        Assert.Contains("labelMoviments: 24", output);
    }

    [Theory]
    [InlineData("btRotateLeft", "   2  # b g g b b g r # #", "   8  # r r g y b g g # #")]
    [InlineData("btRotateRight", "   1  # # g g b y g r r #", "   7  # # r g b b g g b #")]
    public void RotateTurnsTheBoardEachWay(string button, string firstRow, string lastRow)
    {
        // The top row r y b r y y b becomes the left column read upward, or the right column read downward.
        var output = OnBoard("Swap", "click " + button, "wait 3", "show");
        Assert.Contains(firstRow, output);
        Assert.Contains(lastRow, output);
    }

    [Fact]
    public void MatchingAllTaskTokensCompletesTheLevelAndContinueLoadsTheNext()
    {
        var run = GameRun.WithPlayer();
        // Five taps, each followed by wait 3. The extra wait 6 lets the completion dialog appear,
        // which reports 5 moves made and 20 of the 25 remaining.
        var taps = new[] { "1 1", "5 3", "4 1", "6 3", "4 1" }.SelectMany(t => new[] { "tap " + t, "wait 3" });
        var output = OnBoard(run, "Pop", taps.Concat(new[] { "wait 6", "show", "click btContinue", "wait 3", "show" }).ToArray());
        Assert.Contains("dialog: formLevelCompleted\n  lbMovements: 5\n  lbMovementsRemain: 20\n  lbScore: 130", output);
        Assert.Contains("labelLevelStart: Level 2", output);
        Assert.Equal(2, (int)run.Save["playerList"][0]["Level"]);
        Assert.True((bool)run.Save["Statistics"]["PopMode"]);
    }

    [Fact]
    public void CompletedLevelCountsGoldTilesIntoThePlayersGold()
    {
        var run = GameRun.WithPlayer(level: 2);
        var output = OnBoard(run, "Pop", "click btSkip", "wait 9", "show", "click btVillage", "wait 3", "show");
        Assert.Contains("lbGoldTile: 6\n  lbTotalGold: 300\n  lbPercenteCompleted: 2%", output);
        Assert.Contains("scene: Village", output);
        // The shown lbTotalGold and the saved Gold must agree at 300.
        Assert.Equal(300, (int)run.Save["playerList"][0]["Gold"]);
    }

    [Fact]
    public void OutOfMovesOffersExtraMovesThenOnlyARestartAndTheMenuRestartsTheLevel()
    {
        var run = GameRun.WithPlayer(level: 4);
        // Five extra moves in the save make the out-of-moves dialog offer 5. After buying them,
        // moves read 5, and when those run out the dialog offers only btRestart. The save ends
        // with 0.
        run.Edit(save => save["playerList"][0]["ExtraMoves"] = 5);
        // Twenty-five swaps that each match, none of them next to a rock, then five more once the extra moves are spent.
        var swaps = "3 2 4 2,4 2 4 3,3 1 4 1,3 3 4 3,1 1 2 1,4 1 4 2,1 1 2 1,3 2 4 2,4 5 4 6,5 1 6 1,6 1 6 2,5 3 5 4,5 4 6 4,4 1 4 2,4 1 4 2,6 1 7 1,3 1 3 2,5 3 6 3,5 1 5 2,5 2 5 3,7 1 7 2,7 1 7 2,4 1 5 1,6 1 6 2,4 2 4 3".Split(',').SelectMany(d => new[] { "drag " + d, "wait 3" });
        var more = "4 2 4 3,6 2 7 2,3 4 4 4,3 2 3 3,1 5 2 5".Split(',').SelectMany(d => new[] { "drag " + d, "wait 3" });
        var output = OnBoard(run, "Swap", swaps.Concat(new[] { "show", "click btBuy5Hints", "wait 1", "show" }).Concat(more).Concat(new[] { "show", "click btRestart", "wait 3", "show",
            "click Swap", "click btStartLevel", "wait 2", "click btMenu", "wait 1", "click btRestart", "wait 3", "show" }).ToArray());
        Assert.Contains("dialog: formNoMovesLeft\n  labelNoMovesLeft: You are out of moves. You have 5 extra moves: use 5 of them?", output);
        var bought = output.Substring(output.IndexOf("> click btBuy5Hints"));
        Assert.Contains("labelMoviments: 5\n", bought);
        Assert.Contains("labelExtraMoves: +5 extra moves", bought);
        Assert.Contains("dialog: fornNoMovesLeftNoExtraMoves\n  buttons: btRestart\n", bought);
        // Splitting gives one more piece than there are matches, so 3 pieces means the level-start
        // text appears exactly twice.
        Assert.Equal(3, output.Split("labelLevelStart: Level 4").Length);
        // No hint is worked out before the level starts.
        Assert.DoesNotContain("hint:", output.Substring(output.LastIndexOf("> click btRestart")));
        Assert.Equal(0, (int)run.Save["playerList"][0]["ExtraMoves"]);
    }

    [Theory]
    [InlineData("Swap", "wait 11", "hint: Right from 1 3")]
    [InlineData("Pop", "hold h 0.2", "hint: 1 1, 1 2, 2 2")]
    public void HintShowsAfterTenSecondsOrWhileHIsHeld(string mode, string command, string hint)
    {
        var output = OnBoard(mode, "show", command, "show");
        // The last show divides the output: nothing before it may hold a hint, and the part after
        // it must. Wait 11 passes the ten-second delay in swap mode, and holding h for 0.2 seconds
        // brings the hint in pop mode.
        Assert.DoesNotContain("hint:", output.Substring(0, output.LastIndexOf("> show")));
        Assert.Contains(hint, output.Substring(output.LastIndexOf("> show")));
    }

    [Fact]
    public void ShuffleUnlocksAfterSeventySecondsAndMixesTheTokens()
    {
        // The first click comes before the seventy seconds and only reports the button off. After
        // wait 71 the second click mixes row 1, and the last buttons list no longer has btShuffle.
        var output = OnBoard("Pop", "click btShuffle", "wait 71", "click btShuffle", "wait 3", "show");
        Assert.Contains("btShuffle is off", output);
        Assert.Contains("   1  # b b r b y y g # #", output);
        Assert.DoesNotContain("btShuffle", output.Substring(output.LastIndexOf("buttons:")));
    }

    [Fact]
    public void RelaxedModeHidesTheMovesAndSaysSoWhenCompleted()
    {
        var run = GameRun.WithPlayer();
        // GameMode 1 in the save gives the relaxed mode checked here: no moves label on the board,
        // and "Relaxed" in the completion dialog.
        run.Edit(save => save["playerList"][0]["GameMode"] = 1);
        var output = OnBoard(run, "Pop", "show", "click btSkip", "wait 9", "show");
        Assert.DoesNotContain("labelMoviments", output);
        Assert.Contains("lbMovementsRemain: Relaxed", output);
    }

    [Fact]
    public void PinchZoomsAndSwipePansTheBoardCamera()
    {
        var output = OnBoard("Pop", "pinch out 400", "swipe 1 0", "show", "pinch in 600", "wait 3", "show");
        // Pinch out 400 followed by a one-step swipe gives zoom 1.8 with the camera at -20 0 at
        // the first show.
        Assert.Contains("camera: zoom 1.8 at -20 0\n", output);
        // Zoomed back past the least zoom, it eases back to 1 and drifts home.
        Assert.Contains("camera: zoom 1 at 0 0\n", output.Replace("-0", "0"));
    }

    [Theory]
    [InlineData(2, "drag 4 6 4 7", "labelProgress: 3/6")]
    [InlineData(3, "drag 3 3 3 4", "labelProgress: 1/4")]
    [InlineData(4, "drag 4 5 5 5,drag 2 4 3 4,drag 2 6 3 6", "labelProgress: 2/3")]
    [InlineData(5, "drag 2 6 3 6", "labelProgress: 1/5")]
    [InlineData(6, "drag 3 2 3 3,drag 3 5 4 5,drag 5 3 6 3", "cells: chain1 3 4, chain2 4 4, chain2 5 4, chain1 6 4")]
    [InlineData(7, "drag 4 7 5 7", "labelProgress: 3/6")]
    [InlineData(8, "drag 5 5 5 6,drag 4 6 4 7", "labelProgress: 1/5")]
    public void MatchesBesideOrOnACellBreakItForItsTask(int level, string swaps, string after)
    {
        // Each comma-separated swap becomes a drag followed by wait 3, with one show at the end.
        // Level 6 checks its cells' listing instead of a progress label.
        var output = OnBoard(GameRun.WithPlayer(level: level), "Swap", swaps.Split(',').SelectMany(d => new[] { d, "wait 3" }).Append("show").ToArray());
        Assert.Contains(after, output);
    }

    [Theory]
    [InlineData("Chain", "drag 1 1 1 2 2 2", "drag 5 3 5 4 6 4 7 4 7 5 6 5 5 5", "tap 5 5")]
    [InlineData("Pop", "tap 1 2", "tap 5 4", "wait 0")]
    public void GroupOfSevenMakesABombThatATapExplodes(string mode, string reds, string blues, string select)
    {
        // A chain's bomb is selected by a first tap and explodes on a second; in pop mode one tap explodes it.
        var output = OnBoard(mode, reds, "wait 3", blues, "wait 3", "show", select, "tap 5 5", "wait 3", "show");
        // This slice runs from the first show up to the last, so it sees the board after the reds
        // and blues are cleared. The * at column 5 of row 5 is the bomb that "tap 5 5" then
        // targets.
        var made = output.Substring(output.IndexOf("> show"), output.LastIndexOf("> show") - output.IndexOf("> show"));
        Assert.Contains("   5  # b r b r * r g # #", made);
        // After the bomb explodes, progress rises from the 3/9 that the reds gave to 6/9.
        Assert.Contains("labelProgress: 6/9", output.Substring(output.LastIndexOf("> show")));
    }
}
