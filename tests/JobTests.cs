using TMPro;
using UnityEngine;
using Xunit;

public class IntroTests
{
    [Fact]
    public void FireShowsNormasLinesThreeSecondsEachThenLoadsTheGameScene()
    {
        GameHost.Start("Intro");
        Assert.False(Scene.Get<AudioSource>("NormaBubble").isPlaying);
        GameHost.Send("Fire");
        Assert.Equal("Wake up, Rex. I think life\nmade us a cruel joke, again.", Scene.Get<TMP_Text>("NormaText").text);
        Assert.True(Scene.Get<AudioSource>("NormaBubble").isPlaying);
        Scene.Run(2.9f);
        Assert.StartsWith("Wake up", Scene.Get<TMP_Text>("NormaText").text);
        Scene.Run(0.2f);
        Assert.Equal("I have a bad news\nand a good news.", Scene.Get<TMP_Text>("NormaText").text);
        Scene.Run(23.8f);
        Assert.Equal("Intro", Engine.scene);
        Scene.Run(0.2f);
        Assert.Equal("GameScene", Engine.scene);
    }
}
