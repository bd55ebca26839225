using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelSourcesTests
{
    [Fact]
    public void LevelStepsWrapAroundTheListAndConfigsAreCached()
    {
        Host.Start("samples");
        var retriever = new LevelConfigRetriever(new LevelList { Levels = new System.Collections.Generic.List<int> { 1, 2, 3 } });

        var first = retriever.GetLevelConfig(0);
        var wrapped = retriever.GetLevelConfig(4);

        Assert.Equal(1, first.Id);
        Assert.Equal(2, wrapped.Id);
        Assert.Same(first, retriever.GetLevelConfig(3));
        Assert.True(File.Exists(Application.streamingAssetsPath + "/Levels/Physics.json"));
    }
}
