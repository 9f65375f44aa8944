using UnityEngine;
using Xunit;

public class SmokeTest : GameTest {
    [Fact]
    public void NewGameThenFire() {
        StartRun();
        Run("frames 60");
        Assert.Equal(30, Scene.Score);
    }
}
