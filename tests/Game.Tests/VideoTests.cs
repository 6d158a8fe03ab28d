/*
 * Loads video scenes, drives them with waits and key taps, and checks console output, the "Video"
 * renderer's material, recorded GUI draws and values read through CVideoTest.getSetParam. Each
 * assertion depends on state left by the taps and waits before it.
 */
using UnityEngine;
using Xunit;

public class VideoTests
{
    static int Param(int param)
    {
        return CVideoTest.getSetParam(param);
    }

    /// <summary>
    /// The offset must be the exact negation of the scale, so scale (-1, -0.75) requires offset (1,
    /// 0.75).
    /// </summary>
    static void AssertVideo(string texture, Vector2 scale)
    {
        Material material = Play.Get<Renderer>("Video").material;
        Assert.Equal(texture, material.mainTexture.ToString());
        Assert.Equal(scale, material.GetTextureScale("_MainTex"));
        Assert.Equal(scale * -1, material.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void VideoTestPlaysSmokeAndItsKeysPausePlayDestroyDropAndLoad()
    {
        string output = Play.Output(() => { Play.Load("VideoTest"); Play.Wait(0.5f); });
        Assert.Contains("video duration (sec*1000): 1960", output);
        AssertVideo("64x64", new Vector2(-1, -0.75f));
        Assert.Contains("DrawTexture 64x64 (0, 0, 1920, 1080)", GUI.drawn);
        Assert.InRange(Param(11), 480, 520);

        // After A the value must hold still across a 0.2 s wait; after S it must grow.
        Play.Tap(KeyCode.A);
        int paused = Param(11);
        Play.Wait(0.2f);
        Assert.Equal(paused, Param(11));
        Play.Tap(KeyCode.S);
        Play.Wait(0.2f);
        Assert.True(Param(11) > paused);

        // After F and a short wait, no draw call must be recorded.
        Play.Tap(KeyCode.F);
        Play.Wait(0.02f);
        Assert.Empty(GUI.drawn);
        output = Play.Output(() => Play.Tap(KeyCode.G));
        Assert.Contains("video duration (sec*1000): 866", output);
        // For the 128x64 texture the scale is (-0.78125, -0.9375).
        AssertVideo("128x64", new Vector2(-100 / 128f, -60 / 64f));
        Assert.Contains("DrawTexture 128x64 (0, 0, 1920, 1080)", GUI.drawn);
        Play.Tap(KeyCode.D);
        Assert.Equal(0, Param(8));
        // After H, parameter 8 must match the 866 duration printed above.
        Play.Tap(KeyCode.H);
        Assert.Equal(866, Param(8));
        Assert.Equal(0, Param(11));
        Play.Tap(KeyCode.Z);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void MyVideoTestPrintsThePauseAndRestartsOnS()
    {
        Play.Load("MyVideoTest");
        Play.Wait(1);
        Assert.Equal("1", Play.Output(() => Play.Tap(KeyCode.A)).Trim());
        Assert.InRange(Param(11), 980, 1020);
        Assert.Equal("play res: 1", Play.Output(() => Play.Tap(KeyCode.S)).Trim());
        Assert.InRange(Param(11), 0, 40);
        AssertVideo("64x64", new Vector2(-1, -0.75f));
    }
}
