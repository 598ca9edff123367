using Xunit;

public class MainMenuTests
{
    [Fact]
    public void FirstStartCreatesPlayerAndSaves()
    {
        var run = new GameRun();
        var output = run.Play("type Ann a!1", "show", "key Return", "show");
        Assert.Contains("edName: [Anna1]", output);
        Assert.Contains("dialog: formGameMode", output);
        Assert.Equal("Anna1", (string)run.Save["playerList"][0]["Name"]);
        Assert.Equal(0, (int)run.Save["ActivePlayerIndex"]);
    }
}
