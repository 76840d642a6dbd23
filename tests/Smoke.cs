using Xunit;

public class SmokeTests
{
    [Fact]
    public void StartOpensTheStartScreen()
    {
        Game.Start();
        Assert.NotNull(Game.Widget<UIStart>());
    }
}
