/*
 * Plays the first story from its opening line to the jump into Stage, checking the speaker, image,
 * message box and music between taps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : World
{
    [Fact]
    public void TheStoryShowsALineATapChangesMusicAtTheLastLineAndOpensTheStage()
    {
        Load("Story", 1);
        Assert.False(Scenes.Find("MessageBox").activeSelf);
        // The message box stays hidden through the opening and shows within three seconds.
        Scenes.Run(3);
        Assert.True(Scenes.Find("MessageBox").activeSelf);
        Assert.Equal("魔女", Get<Text>("CharName").text);
        Assert.Equal(TextAnchor.UpperLeft, Get<Text>("Message").alignment);

        // the music player drops a track started within 10 ms of the last
        System.Threading.Thread.Sleep(20);
        // The tap to the last line swaps the image and hides the box while it changes; that line's
        // music is track 7.
        Scenes.Click("TapArea");
        Scenes.Run(0.1f);
        Assert.Equal("勇者", Get<Text>("CharName").text);
        Assert.Equal("story1_end", Get<Image>("ImageBoard").sprite.name);
        Assert.False(Scenes.Find("MessageBox").activeSelf);
        Scenes.Run(1.2f);
        Assert.True(Scenes.Find("MessageBox").activeSelf);
        Assert.Equal(7, SingletonMonoBehaviour<SoundPlayer>.Instance.BGMIndexInPlaying);

        // A tap past the last line sets the tutorial flag and loads Stage.
        Scenes.Click("TapArea");
        Scenes.Run(1.2f);
        Assert.True(SystemManagerSingleton.isTutorial);
        Assert.Equal("Stage", Application.loadedLevelName);
    }
}
