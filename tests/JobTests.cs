using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, through the example's scenes and frames.</summary>
public class JobTests
{
    [Fact]
    public void IntroShowsNormasLinesThreeSecondsEachThenLoadsTheGameScene()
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

    [Fact]
    public void DescentFallsOverMaxFallingTimeAndShowsJumpOnlyInTheSaveWindow()
    {
        GameHost.Start("GameScene");
        var jump = Scene.Get<TMP_Text>("Jump");
        Scene.Run(90);
        string altitude = Scene.Get<TMP_Text>("Altitude").text;
        Assert.Equal(30000 - 90 * 30000 / 180f, float.Parse(altitude.Substring(10, altitude.Length - 11)), 20.0);
        Scene.Run(29.9f);
        Assert.Equal("", jump.text);
        Scene.Run(0.2f);
        Assert.Equal("JUMP!!", jump.text);
        Scene.Run(39.8f);
        Assert.Equal("JUMP!!", jump.text);
        Scene.Run(0.2f);
        Assert.Equal("", jump.text);
    }

    [Fact]
    public void NormaUploadsOrTurnsTheGunsOnTheDemonAndResumesTheUpload()
    {
        GameHost.Start("GameScene");
        var norma = Scene.Get<NormaLogic>("Norma");
        var head = Scene.Find("DemonHead").transform;
        var gun = Scene.Find("RightGun").transform;
        var beam = Scene.Find("RightGunBeam");
        Scene.Run(54);
        float y = head.position.y;
        Scene.Run(2);
        float closing = y - head.position.y;
        Assert.Equal(40, norma.GetUploadStatus(), 0.5);

        GameHost.Send("Upload");
        float stopped = norma.GetUploadStatus();
        Assert.True(Vector3.Angle(gun.up, head.position - gun.position) > 8);
        for (int i = 0; i < 150 && !beam.activeSelf; i++) Scene.Run(0.02f);
        Assert.True(Vector3.Angle(gun.up, head.position - gun.position) <= 8);
        Assert.Equal(1.5f, Vector2.Distance(beam.GetComponent<LineRenderer>().GetPosition(1), head.position), 0.1);
        Scene.Run(0.3f);
        Assert.True(beam.activeSelf);
        Scene.Run(0.3f);
        Assert.False(beam.activeSelf);
        y = head.position.y;
        Scene.Run(2);
        Assert.True(y - head.position.y < closing * 0.8f, $"slowed: {y - head.position.y} of {closing}");
        Assert.Equal(stopped, norma.GetUploadStatus());

        GameHost.Send("Upload");
        Scene.Run(1);
        Assert.Equal(stopped + 100 / 140f, norma.GetUploadStatus(), 0.05);
    }

    [Theory]
    [InlineData("177 Escape", "SAFE", "You have escaped. / You are safe.")]
    [InlineData("157 Escape", "NORMADEAD", "You have escaped. / However, Norma did not made it.")]
    [InlineData("77 Escape", "CRASHED", "Your ship crashed onto / the surface.")]
    [InlineData("230", "INSANITY", "KIUAGIUFGAIU&$^@^#!% / You know the definition / of insanity?")]
    public void EndingsLoadTheOutroWithTheirSpriteAndText(string line, string ending, string text)
    {
        // The GameScene loads 27 s after Fire; Escape comes 150, 130 or 50 s after that.
        var output = new StringWriter();
        var log = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(log);
        GameHost.Run(new StringReader("0 Fire\n" + line), output);
        Console.SetError(stderr);
        Assert.Contains("Background: " + ending, output.ToString());
        Assert.Contains("Text: " + text, output.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
