using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void ClassicRoundScoresEachLandingAndEndsInGameOver()
    {
        TestGame.StartInMode("classic");
        TestGame.Run("press Manage DoPlay");
        for (int i = 0; i < 3; i++)
        {
            TestGame.TapInPlace();
        }
        Assert.True(TestGame.WaitFor(() => ScoreManager.score >= 3));
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 20));
        TestGame.Run("wait 3");
        string shown = TestGame.Shown();
        Assert.Contains("UIGameOverScore: " + ScoreManager.score, shown);
        Assert.Equal(ScoreManager.score, PlayerPrefs.GetInt("key_hs"));
    }
}
