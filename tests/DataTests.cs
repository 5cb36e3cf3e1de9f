using System.IO;
using UnityEngine;
using Xunit;

// Issue 3's rules: what the player's data and the content sets keep across a restart and a sync.
public class DataTests
{
    [Fact]
    public void TutorialOnceCompletedStaysViewedAfterARestart()
    {
        GameScene.Start();
        Assert.False(AppDataHandler.tutorialViewed);

        EventHandler.PostNotification("TutorialComplete");
        GameScene.Start(freshSave: false);

        Assert.True(AppDataHandler.tutorialViewed);
    }

    [Fact]
    public void FlowSetWrittenByTheSyncIsReadBackByTheCommodity()
    {
        GameScene.Start();
        string written = File.ReadAllText(Path.Combine(Application.persistentDataPath, "oil_flow.json"));
        FlowDataObject first = JsonUtility.FromJson<FlowDataWrapper>(written).data[0];

        GameScene.Click("Home/button-play", 2f);
        GameScene.Click("Selection/oilButton", 2f);

        FlowDataObject read = GameController.instance.activeCommodity.data.flowData.GetEvent(0);
        Assert.Equal(first.headline, read.headline);
        Assert.Equal(first.story_point_1, read.story_point_1);
    }
}
