/*
 * Each fact starts a scene with GameHost.Start, sends input actions through GameHost.Send and
 * advances time with Scene.Run. It then checks objects found by name: their text, layers,
 * transforms, or private fields read by reflection. The endings theory instead gives GameHost.Run
 * a script of timed commands and searches its printed output. All tests share the static Engine
 * state, so Scene.cs turns off parallel runs. Expected switch times are bracketed a tenth or two
 * on each side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, through the example's scenes and frames.</summary>
public class JobTests
{
    /// <summary>
    /// The bubble's audio starts only on Fire. The first line is still shown 2.9 s after Fire and
    /// the second by 3.1 s. The scene is still Intro 27.1 s after Fire and is GameScene at 27.3 s.
    /// </summary>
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

    /// <summary>
    /// The altitude number is read by dropping the text's first 10 characters and its last one.
    /// Altitude falls linearly from 30000 over 180 s, so at 90 s it is 30000 - 90 × 30000 / 180 =
    /// 15000, within 20. JUMP!! appears between 119.9 and 120.1 s and clears between 159.9 and
    /// 160.1 s.
    /// </summary>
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

    /// <summary>
    /// After 0.5 s to settle, walking right is checked every half second: the player must stay
    /// about 1.1 from the nearest part and be grounded. Walking left for 2 s returns it within 1 of
    /// the start with localScale.x at -1. Up-only input must move it less than 0.01.
    /// </summary>
    [Fact]
    public void WalkingFollowsTheHullFacingTheWayItWalksAndIgnoresVerticalInput()
    {
        GameHost.Start("GameScene");
        var player = Scene.Find("Player").transform;
        Scene.Run(0.5f);
        Vector3 start = player.position;

        GameHost.Send("Move", new Vector2(1, 0));
        for (int i = 0; i < 4; i++)
        {
            Scene.Run(0.5f);
            Assert.Equal(1.1, Scene.DistanceToNearestPart(player.position), 0.1);
            Assert.True(Scene.Grounded());
        }
        Assert.Equal(1, player.localScale.x);
        Assert.True(Vector2.Distance(start, player.position) > 5);
        Assert.True(player.position.x > 0, "walked right, clockwise, from the top");

        GameHost.Send("Move", new Vector2(-1, 0));
        Scene.Run(2);
        Assert.Equal(-1, player.localScale.x);
        Assert.True(Vector2.Distance(start, player.position) < 1);

        GameHost.Send("Move", new Vector2(0, 0));
        Scene.Run(1);
        Vector3 standing = player.position;
        GameHost.Send("Move", new Vector2(0, 1));
        Scene.Run(1);
        Assert.True(Vector2.Distance(standing, player.position) < 0.01f);

        // A part standing on the hull ahead, either way: the player turns up it, not through it.
        foreach (int x in new[] { 1, -1 })
        {
            GameHost.Start("GameScene");
            Scene.Run(0.5f);
            // The wall is on the ship-parts layer, so the ground check and the part-distance
            // helper treat it as hull. It sits at x ±1.2, y 5.2.
            var wall = new GameObject("Wall") { layer = GameHost.ShipPartsLayer };
            wall.transform.position = new Vector3(x * 1.2f, 5.2f);
            wall.AddComponent<CircleCollider2D>().radius = 0.5f;
            GameHost.Send("Move", new Vector2(x, 0));
            Scene.Run(0.3f);
            Assert.True(Scene.Find("Player").transform.position.y > 5.5f);
        }
    }

    /// <summary>
    /// Four smashes leave ShipPart0 at hp 1, and other parts are later expected at 5, so each smash
    /// removes one of five hp. Where(p =&gt; p) drops objects without the component through Unity's
    /// bool conversion.
    /// </summary>
    [Fact]
    public void FifthSmashSendsThePartAtTheDemonWhichItSlowsAndThePlayerLandsAgain()
    {
        GameHost.Start("GameScene");
        var part = Scene.Find("ShipPart0");
        var head = Scene.Find("DemonHead").transform;
        var parts = Engine.objects.Select(go => go.GetComponent<ShipPartLogic>()).Where(p => p).ToList();
        Scene.Run(0.5f);
        for (int i = 0; i < 4; i++)
        {
            GameHost.Send("Smash");
            Scene.Run(0.1f);
        }
        Assert.Equal(1, part.GetComponent<ShipPartLogic>().hp);
        Assert.Equal((GameHost.ShipPartsLayer, 4f), (part.layer, part.transform.position.y));

        float y = head.position.y;
        Scene.Run(1);
        float closing = y - head.position.y;
        // The fifth smash moves the part to the destroyed layer at once. A sixth must hurt no
        // other part, and the player, with no ground left under it, is airborne.
        GameHost.Send("Smash");
        Assert.Equal(GameHost.DestroyedShipPartsLayer, part.layer);
        GameHost.Send("Smash");
        Assert.All(parts.Where(p => p.gameObject != part), p => Assert.Equal(5, p.hp));
        Assert.False(Scene.Grounded());

        Scene.Run(2);
        Assert.True(Scene.Grounded());
        Assert.True(part.transform.position.y > 10, "the part flies up at the demon");
        // Waits at most 10 s (100 × 0.1) for the part to be destroyed. The head's fall over the
        // next second must then be at least 0.02 below the baseline.
        for (int i = 0; i < 100 && part; i++) Scene.Run(0.1f);
        Assert.False(part);
        y = head.position.y;
        Scene.Run(1);
        Assert.True(y - head.position.y < closing - 0.02f, $"slowed: {y - head.position.y} of {closing}");
    }

    /// <summary>
    /// Upload grows 100/140 per second: at 56 s it is 56 × 100 / 140 = 40. The head's fall from 54
    /// to 56 s is the baseline.
    /// </summary>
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

        // The first Upload freezes the status and turns RightGun, which starts more than 8° off
        // the head. Up to 150 steps of 0.02 s wait for the beam. Once it shows, the gun must be
        // within 8° and the beam's far end 1.5 ± 0.1 from the head. The beam is still on after 0.3
        // s and off by 0.6 s; then the head must close less than 80% of the baseline.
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

        // A second Upload resumes it: one second adds 100/140, about 0.71.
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
        // Standard error is collected only during the run and restored before the asserts. Nothing
        // written to it may contain "Exception".
        var log = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(log);
        GameHost.Run(new StringReader("0 Fire\n" + line), output);
        Console.SetError(stderr);
        Assert.Contains("Background: " + ending, output.ToString());
        Assert.Contains("Text: " + text, output.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void DemonClosesOnTheShipRaisingInsanitySwingsAndFacesThePlayer()
    {
        // A fixed seed makes the random swing the same on every run.
        UnityEngine.Random.InitState(1);
        GameHost.Start("GameScene");
        var demon = Scene.Find("Demon").transform;
        var face = Scene.Find("DemonFace").transform;
        var player = Scene.Find("Player").transform;
        Scene.Run(85);
        Assert.Equal(50, Scene.Get<PlayerLogic>("Player").instanity, 0.5);
        // The head falls straight from 34 to 0 over 170 s, so at 85 s its y is 34 - 85 × 34 / 170
        // = 17.
        Assert.Equal(34 - 85 * 34 / 170f, Scene.Find("DemonHead").transform.position.y, 0.1);
        Assert.True(Vector3.Angle(face.up, player.position - face.position) < 3);
        Quaternion swing = demon.rotation;
        Scene.Run(3);
        Assert.True(Quaternion.Angle(swing, demon.rotation) > 1);
    }

    [Fact]
    public void InsanityEffectIntensityFollowsInsanity()
    {
        GameHost.Start("GameScene");
        var manager = Scene.Get<InsanityManager>("InsanityManager");
        Scene.Run(30);
        Assert.True(Scene.Field<UnityEngine.Rendering.Universal.ScriptableRendererFeature>(manager, "_fullScreenFeature").isActive);
        float insanity = Scene.Get<PlayerLogic>("Player").instanity;
        // Intensity is insanity / 50, so an insanity of 25 gives 0.5.
        Assert.Equal(insanity / 50, Scene.Field<Material>(manager, "_material").GetFloat("_Intensity"), 0.001);
    }

    [Fact]
    public void JokesShowFiveSecondsEachInAShuffledOrderThatRepeats()
    {
        UnityEngine.Random.InitState(2);
        GameHost.Start("GameScene");
        var joke = Scene.Get<TMP_Text>("Joke");
        var bubble = Scene.Find("JokeBubble");
        var shown = new List<string>();
        // With seed 2 fixing the shuffle, Fires land 5.1 s apart. Each bubble is up at 4.9 s and
        // gone by 5.1 s.
        Scene.Run(0.1f);
        for (int i = 0; i < 8; i++)
        {
            GameHost.Send("Fire");
            shown.Add(joke.text);
            Scene.Run(4.9f);
            Assert.True(bubble.activeSelf);
            Scene.Run(0.2f);
            Assert.False(bubble.activeSelf);
        }
        var jokes = Scene.Field<List<string>>(Scene.Get<JokeManager>("JokeManager"), "fullScreenJokes");
        // The eight shown jokes must sort to the same list as fullScreenJokes but differ in order.
        // A ninth Fire shows the first joke again.
        Assert.Equal(jokes.OrderBy(j => j), shown.OrderBy(j => j));
        Assert.NotEqual(jokes, shown);
        GameHost.Send("Fire");
        Assert.Equal(shown[0], joke.text);

        Scene.Get<JokeManager>("JokeManager").ShowNormaJoke("Hold on, Rex.");
        Assert.Equal("Hold on, Rex.", Scene.Get<TMP_Text>("NormaText").text);
        Assert.True(Scene.Find("NormaBubble").activeSelf);
        Scene.Run(5.1f);
        Assert.False(Scene.Find("NormaBubble").activeSelf);
    }

    [Fact]
    public void DissolveGlowsMagentaAndGrowsDestroyByATenthEachFire()
    {
        GameHost.Start("GameScene");
        var material = Scene.Get<SpriteRenderer>("ShipPart12").material;
        var particles = Scene.Get<ParticleSystem>("Particles");
        Scene.Run(0.1f);
        Assert.False(particles.isPlaying);
        GameHost.Send("Fire");
        GameHost.Send("Fire");
        // Two Fires give 0.2, a tenth each.
        Assert.Equal(0.2f, material.GetFloat("_Destroy"), 0.0001);
        Assert.Equal(Color.magenta, material.GetColor("_GlowColor"));
        Assert.True(particles.isPlaying);
    }
}
