using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void PlayFromTheTitleLoadsTheFirstLevelAndSpawnsTheRobot()
    {
        GameObject manager = Scenes.Start(controls);
        var tm = manager.GetComponentInChildren<transitionManager>();

        manager.GetComponent<metaManager>().loadLevel();
        Assert.True(tm.transitionActive);
        World.Run(4);

        Assert.Equal(Scenes.FirstLevel, SceneManager.GetActiveScene().name);
        Assert.Equal("Level One", tm.DisplayName);
        Assert.False(tm.transitionActive);
        Assert.Equal(levelManager.Type.Puzzle, manager.GetComponentInChildren<levelManager>().currentLevelType);
        var music = World.Get<AudioSource>(manager.GetComponentInChildren<musicManager>(), "myAudioPlayer");
        Assert.True(music.isPlaying);
        Assert.Equal("Level One Music", music.clip.name);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player").GetComponent<Character.Carry>());
        Assert.False(manager.GetComponentInChildren<transitionManager>().GetComponent<Canvas>().enabled);
        NoErrors();
    }
}
