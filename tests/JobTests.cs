/*
 * Drives a scene through text commands given to Scene.Do and checks the outcome through objects
 * found by name, the playing animation and audio clip, the activity's listening flag and opened
 * links, and the console text. Each test instance sends Console output to its own StringWriter
 * before building the scene, so messages from startup and from every command can be searched
 * afterwards. The static helpers read live scene state at the moment they are called, so each
 * assertion sees the effect of the commands that came before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's scene and drives it with the example's commands.</summary>
public class JobTests
{
    /// <summary>
    /// Collects everything written to Console while this test runs; assertions match against its
    /// whole text.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly Scene scene;

    public JobTests()
    {
        // Redirecting first means anything the Scene constructor writes also ends up in log.
        Console.SetOut(log);
        scene = new Scene();
    }

    /// <summary>
    /// Runs the commands in order and ignores what scene.Do returns; BackKeyQuitsThroughTheArEngine
    /// checks that value directly.
    /// </summary>
    void Do(params string[] lines)
    {
        Array.ForEach(lines, line => scene.Do(line));
    }

    /// <summary>
    /// Uses the found object's implicit bool conversion, so a name that Find does not return reads
    /// as false.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name);
    static bool Listening => UnityPlayerActivity.current.listening;
    static Transform Character => GameObject.Find("Boy").transform;
    static string Animation() => GameObject.FindWithTag("Player").GetComponent<Animation>().playing;

    static string Clip()
    {
        AudioSource audio = GameObject.Find("VoiceObject").GetComponent<AudioSource>();
        // Returns null when there is no AudioSource or nothing is playing, which lets tests assert
        // silence.
        return audio && audio.isPlaying ? audio.clip.name : null;
    }

    [Fact]
    public void ArStartsOnceBehindTheRefusedKeyAndForwardsPauseAndResume()
    {
        // Together with whatever ran before, this extra call must leave exactly one "fail to build
        // AR" line, as Assert.Single checks.
        GameObject.Find("EasyAR").GetComponent<EasyARBehaviour>().Initialize();
        Do("pause", "resume");
        string text = log.ToString();
        Assert.Single(Regex.Matches(text, "fail to build AR"));
        Assert.Contains("Load target (True): 1 (picture 0)", text);
        Assert.Contains("EasyAR: engine paused", text);
        Assert.Contains("EasyAR: engine resumed", text);
    }

    [Fact]
    public void FoundPictureShowsItsModelAndListensUntilLost()
    {
        Assert.False(Shown("Boy"));
        Do("found 0");
        Assert.True(Shown("Character 0"));
        Assert.False(Shown("Character 1"));
        Assert.True(Listening);
        Do("lost 0");
        Assert.False(Shown("Boy"));
        Assert.False(Listening);
        Do("found 1");
        Assert.True(Shown("Character 1"));
        Assert.False(Shown("Character 0"));
    }

    [Fact]
    public void PictureWithAChildStaysTrackedHidesTheChildAndStartsListeningOnce()
    {
        GameObject target = GameObject.Find("ImageTarget");
        // Giving the target a child changes what happens on loss: the target stays active and only
        // the child is hidden.
        new GameObject("Frame").transform.parent = target.transform;
        Do("found 0");
        Assert.Single(Regex.Matches(log.ToString(), "!!startVoice!!"));
        Do("lost 0");
        Assert.True(target.activeInHierarchy);
        Assert.False(Shown("Frame"));
    }

    [Fact]
    public void LockedCharacterStaysBelowTheCameraUntilUnlockedWithThePictureLost()
    {
        // The wait gives the character time to reach its place; positions compare as strings with
        // two decimals.
        Do("found 0", "wait 1");
        Assert.Equal("(0.00, -1.50, -2.60)", Character.position.ToString());
        Do("lock", "wait 1");
        Assert.True(Shown("Unlock"));
        Assert.False(Shown("Lock"));
        Assert.Equal("(0.00, -2.00, -0.70)", Character.position.ToString());
        // Compares the pitch within 0.5 degrees instead of exactly.
        Assert.Equal(30, Character.rotation.eulerAngles.x, 0.5);
        // While locked, losing the picture keeps the character shown; the unlock that follows
        // hides it because the picture is no longer seen.
        Do("lost 0");
        Assert.True(Shown("Boy"));
        Do("unlock");
        Assert.False(Shown("Boy"));
        Assert.False(Listening);
        Assert.True(Shown("Lock"));
    }

    [Fact]
    public void UnlockWhileThePictureIsSeenFollowsItAgain()
    {
        Do("found 0", "lock", "unlock", "wait 1");
        Assert.True(Shown("Boy"));
        Assert.Equal("(0.00, -1.50, -2.60)", Character.position.ToString());
    }

    [Fact]
    public void SecondPictureHasItsOwnOffsetAndStaysUprightWhenLocked()
    {
        Do("found 1", "lock", "wait 1");
        // Picture 1 locks at a different depth than picture 0 (-0.20 against -0.70) and without
        // the 30-degree pitch.
        Assert.Equal("(0.00, -2.00, -0.20)", Character.position.ToString());
        Assert.Equal("(0.00, 0.00, 0.00)", Character.rotation.eulerAngles.ToString());
    }

    [Fact]
    public void TapOnTheCharacterPlaysOneOfItsEightClips()
    {
        Do("found 0", "wait 1");
        Assert.Equal("daiji", Animation());
        // A tap at 10,10 misses the character; the bare tap below hits it and logs the raycast.
        Do("tap 10 10");
        Assert.DoesNotContain("Raycast Boy", log.ToString());
        Do("tap");
        Assert.Contains("Raycast Boy:Character 0", log.ToString());
        // Argument order is item then collection: the animation now playing must be one of the
        // eight names.
        Assert.Contains(Animation(), new[] { "yidong", "paobu", "daiji", "pingshen", "yaotou", "fennu", "huishou", "diantou" });
    }

    [Fact]
    public void PhrasePlaysItsClipAndAnimationThenListeningRestarts()
    {
        Do("found 0", "say 你好");
        Assert.Equal("你好", GameObject.Find("VoiceText").GetComponent<Text>().text);
        Assert.Equal("mp3/hanwudi_01", Clip());
        Assert.Equal("diantou", Animation());
        // Listening pauses while the clip plays and is back after 2.1 seconds.
        Assert.False(Listening);
        Do("wait 2.1");
        Assert.True(Listening);
    }

    [Fact]
    public void UnmatchedTextPlaysNoOnlyWhenLongerThanThreeCharacters()
    {
        // A three-character unmatched text plays nothing and keeps listening; the five-character
        // one below plays "mp3/no".
        Do("found 0", "say 嗯嗯嗯");
        Assert.Null(Clip());
        Assert.True(Listening);
        Do("say 今天天气好");
        Assert.Equal("mp3/no", Clip());
    }

    [Fact]
    public void RecognitionErrorRestartsListeningOnlyWhenIdle()
    {
        Do("found 0", "mishear");
        Assert.True(Listening);
        // With a clip still playing, the recognition error leaves listening off.
        Do("say 你好", "found 0", "mishear");
        Assert.False(Listening);
    }

    [Fact]
    public void TestButtonPlaysTheLastEntryAndItsQueueInOrder()
    {
        Do("found 0", "test");
        // The test button starts with the last entry's clip and animation; after 1.5 seconds the
        // queue moves on to the next animation.
        Assert.Equal("mp3/hanwudi_05", Clip());
        Assert.Equal("pingshen", Animation());
        Do("wait 1.5");
        Assert.Equal("diantou", Animation());
    }

    [Fact]
    public void ScreenshotSavesAJpegIntoTheGalleryAndShowsSaveText()
    {
        Do("shot");
        string saved = Regex.Match(log.ToString(), @"\S+/DCIM/Camera/IMG_\d{8}_\d{6}\.jpg").Value;
        // The first three bytes must be the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(saved).Take(3));
        Assert.Contains("from android:scanned " + saved, log.ToString());
        Assert.True(Shown("UI"));
        Assert.True(Shown("SaveText"));
        Do("wait 2");
        Assert.False(Shown("SaveText"));
        // Once the gallery folder is removed, the next shot still restores the UI but shows no
        // SaveText.
        Directory.Delete(Path.GetDirectoryName(saved), true);
        Do("shot");
        Assert.True(Shown("UI"));
        Assert.False(Shown("SaveText"));
    }

    [Fact]
    public void BackKeyQuitsThroughTheArEngine()
    {
        // The quit command returns false, and stopping the engine unloads the targets.
        Assert.False(scene.Do("quit"));
        Assert.Contains("EasyAR: engine stopped", log.ToString());
        Assert.Contains("Unload target (True): 2 (picture 1)", log.ToString());
    }

    [Fact]
    public void GridShowsEachProgrammeAndHidesSpareSlots()
    {
        Do("past");
        Transform slot = GameObject.Find("Programme 1").transform;
        Assert.Equal(4, slot.GetChild(0).GetComponent<RawImage>().texture.width);
        Assert.Equal("Programme 2: 2018-01-13", slot.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Placeholder entry", slot.GetChild(2).GetComponent<Text>().text);
        Assert.True(Shown("Programme 2"));
        Assert.False(Shown("Programme 3"));
    }

    [Fact]
    public void PanelOpensTheEntryLinksAndGoesBack()
    {
        Do("past", "url 1");
        Assert.Equal("https://example.com/programmes/2", UnityPlayerActivity.current.openedUrls.Single());
        Do("back");
        Assert.False(Shown("Past programmes panel"));
    }

    [Fact]
    public void SentenceWithTwoPhrasesPlaysTheFirstEntryOnly()
    {
        // A sentence that matches two phrases plays only the first entry's clip and animation.
        Do("found 0", "say 你好，你是谁");
        Assert.Equal("mp3/hanwudi_01", Clip());
        Assert.Equal("diantou", Animation());
    }

    [Theory]
    [InlineData(-2)]
    [InlineData(2)]
    public void NearlyLevelPictureLeavesTheCharacterUnturnedWhicheverWayItTilts(float tilt)
    {
        // Both signs are tried because a tilt of -2 reads back as 358 in eulerAngles; either way
        // the character must stay unturned.
        GameObject.Find("ImageTarget").transform.rotation = Quaternion.Euler(new Vector3(tilt, 0, 0));
        Do("found 0", "wait 1");
        Assert.Equal("(0.00, 0.00, 0.00)", Character.rotation.eulerAngles.ToString());
    }
}
