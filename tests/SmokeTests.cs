using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void TitleGivesWayToMenu()
    {
        Do("wait 3");
        Assert.False(GameController.onTitleScreen);
        Assert.Contains("buttons: play skins settings", Host.Screen());
    }
}
