using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoginWithTheLanguageTableLoaded()
    {
        var g = new TestGame();
        string screen = g.Show();
        Assert.Contains("LoginRoot", screen);
        Assert.Empty(g.Errors());
    }

    [Fact]
    public void SignedInStartLoadsTheProfileIntoTheMainMenu()
    {
        var g = TestGame.SignedIn();
        Assert.Single(g.Calls("get_user_profile_V2"));
        Assert.Contains("MenuRoot", g.Show());
        Assert.Empty(g.Errors());
    }
}
