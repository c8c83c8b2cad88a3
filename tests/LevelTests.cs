using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelAdvancesTheFrameAfterNoEnemyIsLeft()
    {
        World.Load("Level_1");
        var enemy = new GameObject("Bug") { tag = "Enemy" };
        new GameObject("GameLoop").AddComponent<GameLoopController>();
        Engine.Run(2);
        // Destroyed at 2 s, the scene is still Level_1 at 3 s and becomes Level_2 at 3.02 s.
        Object.Destroy(enemy);
        Engine.Run(1);
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
        Engine.Run(0.02f);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LastLevelLoadsNothing()
    {
        // Level_4 has no next level, so a scene with no enemies stays put.
        World.Load("Level_4");
        new GameObject("GameLoop").AddComponent<GameLoopController>();
        Engine.Run(1.5f);
        Assert.Equal("Level_4", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapeLoadsMainMenu()
    {
        World.Load("Level_3");
        new GameObject("GameLoop").AddComponent<GameLoopController>();
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.02f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MuteFollowsTheSavedSettingEachFrame()
    {
        World.Load("Level_1");
        // With the key gone, creating Sound_Controller writes _Mute itself, unmuted.
        PlayerPrefs.DeleteAll();
        var audio = new GameObject("Music").AddComponent<Sound_Controller>().GetComponent<AudioSource>();
        Assert.True(PlayerPrefs.HasKey("_Mute"));
        Assert.False(audio.mute);
        PlayerPrefs.SetInt("_Mute", 1);
        Engine.Run(0.02f);
        Assert.True(audio.mute);
        // Any nonzero value mutes, not only 1.
        PlayerPrefs.SetInt("_Mute", 2);
        Engine.Run(0.02f);
        Assert.True(audio.mute);
        PlayerPrefs.SetInt("_Mute", 0);
        Engine.Run(0.02f);
        Assert.False(audio.mute);
    }

    [Fact]
    public void AwakeReadsASavedMute()
    {
        World.Load("Level_1");
        PlayerPrefs.SetInt("_Mute", 1);
        // The setting is read during AddComponent, before any frame runs.
        Assert.True(new GameObject("Music").AddComponent<Sound_Controller>().GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void TreeSpawnsAGreenBugEvery15Seconds()
    {
        World.Load("Level_1");
        // The player's y matches the spawn point's, so the spawned bug's first impulse is straight
        // right.
        World.Body("Player", "Player", 10, -2.8f);
        var prefab = World.Body("GreenBug", "Enemy", 0, 0, GameObject.Prefab("GreenBug"));
        World.Bug(typeof(GreenBugBehaviour), prefab);
        new GameObject("Tree").AddComponent<TreeFactoryBehaviour>().greenBugPrefab = prefab;
        Engine.Run(14.98f);
        // The prefab is tagged Enemy but FindWithTag skips it. The first copy appears at 15 s.
        Assert.Null(GameObject.FindWithTag("Enemy"));
        Engine.Run(0.02f);
        var bug = GameObject.FindWithTag("Enemy");
        Assert.Equal(new Vector3(0, -2.8f, 0), bug.transform.position);
        // The spawned bug's first impulse comes 1 s after it appears.
        Engine.Run(1.1f);
        Assert.Equal(new Vector2(1, 0), bug.GetComponent<Rigidbody2D>().velocity);
        Assert.True(bug.GetComponent<Animator>().GetBool("MoveRight"));
        Object.Destroy(bug);
        // Spawning goes on every 15 s whether or not the last bug still lives.
        Engine.Run(15);
        Assert.NotNull(GameObject.FindWithTag("Enemy"));
    }
}
