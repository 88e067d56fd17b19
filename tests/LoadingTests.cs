using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingTests
{
    public LoadingTests() => Engine.Reset();

    [Fact]
    public void LevelloadLoadsTheLevelToLoadAfterATenthOfASecond()
    {
        DATA.levelToLoad = "level3";
        Time.timeScale = 0;
        var load = new GameObject("load").AddComponent<levelload>();
        load.mySkin = new GUISkin();
        Engine.Frame(6); // the first frame ran at timeScale 0
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(new[] { "LOADING..." }, Engine.Drawn);
        Engine.Frame();
        Assert.Equal("level3", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, load.mySkin.label.fontSize);
    }
}
