/*
 * Tests of the main menu and its dialogs. Each test drives the program through GameRun with typed
 * commands, then checks the printed text and the JSON save. A GameRun keeps one save folder, so a
 * second Play on the same run starts a new process that reads what the first one wrote; tests use
 * this to check that choices outlast a restart. Output checks look for lines the program prints,
 * such as dialog, scene and buttons lines. Play has already reduced their line ends to \n.
 */
using System.Linq;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void FirstStartCreatesPlayerAndSaves()
    {
        var run = new GameRun();
        // The typed text "Ann a!1" is expected to show as "Anna1": the space and the "!" are left
        // out of the name field. That filtered name is also the one saved.
        var output = run.Play("type Ann a!1", "show", "key Return", "show");
        Assert.Contains("edName: [Anna1]", output);
        Assert.Contains("dialog: formGameMode", output);
        Assert.Equal("Anna1", (string)run.Save["playerList"][0]["Name"]);
        // The first player made becomes the active one, at index 0.
        Assert.Equal(0, (int)run.Save["ActivePlayerIndex"]);
    }

    [Fact]
    public void BlankOrTakenNameShowsErrorAndAddsNoPlayer()
    {
        var run = new GameRun();
        // Return on an empty name field. The wait lets the error dialog open before show prints
        // the screen.
        var output = run.Play("key Return", "wait 1", "show");
        Assert.Contains("dialog: formError", output);
        // A new process on the same save, where Ann already exists. Return in the new-player
        // dialog is expected to be refused with an error, so neither attempt adds a player.
        run.Play("type Ann", "key Return", "click btOk", "click btChangePlayer", "wait 1", "click btNew", "wait 1", "key Return", "wait 1", "show");
        Assert.Contains("dialog: formError", run.Output);
        Assert.Single(run.Save["playerList"]);
    }

    [Fact]
    public void PlayersDialogAddsDeletesAndKeepsPlayers()
    {
        var run = new GameRun();
        // The three Backspaces remove text already in the new-player field before Bob is typed. Ok
        // on the list then makes Bob active, so the menu greets Bob.
        run.Play("type Ann", "key Return", "click btOk", "click btChangePlayer", "wait 1", "click btNew", "wait 1",
            "key Backspace", "key Backspace", "key Backspace", "type Bob", "key Return", "click btOk", "show");
        Assert.Contains("Welcome, Bob!", run.Output);
        Assert.Equal(2, run.Save["playerList"].Count());
        run.Play("click btChangePlayer", "wait 1", "show", "click btDelete", "wait 1", "click btOk", "wait 1", "show", "click btOk", "wait 1", "show");
        // The list is left by Ok, which sets the active player again after a delete.
        Assert.Contains("buttons: Player1, Player2[on], btDelete, btNew, btOk", run.Output);
        // After the delete only Player1 is left, marked on, and the buttons line has no btDelete.
        Assert.Contains("buttons: Player1[on], btNew, btOk", run.Output);
        Assert.Contains("Welcome, Ann!", run.Output);
        // The save keeps exactly one player, and it is Ann.
        Assert.Equal("Ann", (string)Assert.Single(run.Save["playerList"])["Name"]);
    }

    [Fact]
    public void OptionsOkKeepsAndCancelPutsBack()
    {
        var run = new GameRun();
        // Each option is changed once and the dialog is closed with Ok, which writes all four to
        // the save.
        run.Play("type Ann", "key Return", "click btOk", "click btOptions", "wait 1", "click French", "click cbFullScreen", "click cbShowHelp", "slide MusicVolume 0.2", "click btOk", "wait 1");
        Assert.Equal("French", (string)run.Save["GameLanguage"]);
        Assert.True((bool)run.Save["FullScreen"]);
        Assert.False((bool)run.Save["ShowHelp"]);
        // The slider value is stored as a double, so it is compared to 3 decimal places.
        Assert.Equal(0.2, (double)run.Save["MusicVolume"], 3);
        // German is chosen and then cancelled. Reopening the dialog must still show French as the
        // chosen language.
        run.Play("click btOptions", "wait 1", "click German", "click btCancel", "wait 1", "click btOptions", "wait 1", "show");
        Assert.Contains("French[on]", run.Output);
        Assert.Equal("French", (string)run.Save["GameLanguage"]);
    }

    [Fact]
    public void EscapeOpensQuitDialogAndOkEnds()
    {
        // WithPlayer starts from a save that is past the intro, so Escape on the main menu opens
        // the quit dialog.
        var output = GameRun.WithPlayer().Play("key Escape", "wait 1", "show", "click btOk", "show");
        Assert.Contains("dialog: formQuitGame", output);
        // After Ok, the later show must not print a scene, because the program has ended by then.
        Assert.DoesNotContain("> show\nscene", output.Substring(output.IndexOf("click btOk")));
    }

    [Fact]
    public void GameModeOkSavesAndCancelPutsBack()
    {
        var run = new GameRun();
        // A new player is in Challenge, and the dialog shows it chosen.
        Assert.Contains("buttons: Challenge[on], Relaxed, btOk", run.Play("type Ann", "key Return", "show", "click Relaxed", "click btCancel", "wait 1"));
        // Cancel leaves the saved mode at 0, which is Challenge.
        Assert.Equal(0, (int)run.Save["playerList"][0]["GameMode"]);
        // A separate run with its own save folder checks the Ok path, where Relaxed is stored as
        // 1.
        var saved = new GameRun();
        saved.Play("type Ann", "key Return", "click Relaxed", "click btOk", "wait 1");
        Assert.Equal(1, (int)saved.Save["playerList"][0]["GameMode"]);
    }

    [Fact]
    public void PlayShowsIntroFirstThenVillage()
    {
        var run = new GameRun();
        // The first Play goes through the intro, and Skip leads on to the village.
        Assert.Contains("scene: Intro", run.Play("type Ann", "key Return", "click btOk", "click btPlay", "wait 1", "show", "click btSkip", "wait 2", "show"));
        Assert.Contains("scene: Village", run.Output);
        // A new process on the same save goes straight to the village, so having seen the intro is
        // kept in the save.
        Assert.Contains("scene: Village", run.Play("click btPlay", "wait 2", "show"));
    }

    [Fact]
    public void ExtrasOpenAddressAndCreditsGoesBackToMenu()
    {
        // btTwitter is expected to print an "[open url]" line rather than open anything.
        var output = GameRun.WithPlayer().Play("click btExtras", "wait 1", "click btTwitter", "click btCredits", "wait 2", "show", "key Escape", "wait 2", "show");
        Assert.Contains("[open url] http", output);
        Assert.Contains("scene: credits\n", output);
        // Matching edWelcome right after the scene line shows that Escape from the credits landed
        // on the main menu.
        Assert.Contains("scene: MainMenu\n  edWelcome", output);
    }
}
