using Xunit;

public class GameTests : Playing
{
    [Fact]
    public void RunMovesForwardAndCountsTheScore()
    {
        Program.Load();
        float start = MainScene.player.transform.position.x;
        Play("hit Block", "step 120");
        Assert.InRange(MainScene.player.transform.position.x - start, 9.9f, 10.4f);
        Assert.Equal("Score: 10", Text("timeT"));
    }
}
