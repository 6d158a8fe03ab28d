using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class VideoTests
{
    [DllImport("videonator_win32_x86")]
    static extern int createVideoMem(byte[] data, int size);

    static int Param(int param)
    {
        return CVideoTest.getSetParam(param);
    }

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

        Play.Tap(KeyCode.A);
        int paused = Param(11);
        Play.Wait(0.2f);
        Assert.Equal(paused, Param(11));
        Play.Tap(KeyCode.S);
        Play.Wait(0.2f);
        Assert.True(Param(11) > paused);

        Play.Tap(KeyCode.F);
        Play.Wait(0.02f);
        Assert.Empty(GUI.drawn);
        output = Play.Output(() => Play.Tap(KeyCode.G));
        Assert.Contains("video duration (sec*1000): 866", output);
        AssertVideo("128x64", new Vector2(-100 / 128f, -60 / 64f));
        Assert.Contains("DrawTexture 128x64 (0, 0, 1920, 1080)", GUI.drawn);
        Play.Tap(KeyCode.D);
        Assert.Equal(0, Param(8));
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

    [Fact]
    public void HeadersGiveSizesAndTheDurationFromTheLastPageAndOtherBytesAreRefused()
    {
        byte[] smoke = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "smoke.ogv.bytes"));
        Assert.Equal(0, createVideoMem(smoke, smoke.Length));
        Assert.Equal(new[] { 64, 64, 64, 48, 1960 }, new[] { Param(0), Param(1), Param(4), Param(5), Param(8) });

        // A picture 300 wide, and the last page dropped: its granule position 37 << 6 | 11 is 48 frames.
        byte[] other = (byte[])smoke.Clone();
        other[28 + 16] = 44;
        other[28 + 15] = 1;
        int lastPage = other.Length - 1;
        while (other[lastPage] != 'O' || other[lastPage + 1] != 'g' || other[lastPage + 2] != 'g' || other[lastPage + 3] != 'S')
            lastPage--;
        Assert.Equal(0, createVideoMem(other, lastPage));
        Assert.Equal(new[] { 512, 300, 1920 }, new[] { Param(0), Param(4), Param(8) });

        other[29] = (byte)'v';
        Assert.Equal(-2, createVideoMem(other, other.Length));
        Assert.Equal(-2, createVideoMem(new byte[100], 100));
        Assert.Equal(0, Param(8));
    }
}
