/*
 * Runs the loading scripts, the DATA object and the ad start-up one frame at a time. The tests
 * check what is drawn, which level loads, which options go to and from PlayerPrefs, how
 * screenshots are named and how ad settings are fetched. Ad settings come from a one-request local
 * HTTP server reached through the default HTTP proxy.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Parallel runs are off for the assembly because these tests change process-wide state: static
/// DATA fields, PlayerPrefs, Time.timeScale, Environment.CurrentDirectory and
/// HttpClient.DefaultProxy.
/// </summary>
public class LoadingTests : GameTest
{
    [Fact]
    public void GameloadStartsAppLovinThenLoadsTheMenu()
    {
        var load = new GameObject("load").AddComponent<gameload>();
        load.mySkin = new GUISkin();
        // The interstitial is expected to be preloaded as soon as the component is added, before
        // any frame runs.
        Assert.True(AppLovin.HasPreloadedInterstitial());
        Engine.Frame(5);
        Assert.Equal(20, load.mySkin.label.fontSize);
        Assert.Equal(new[] { "LOADING..." }, Engine.Drawn);
        Engine.Frame();
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelloadLoadsTheLevelToLoadAfterATenthOfASecond()
    {
        DATA.levelToLoad = "level3";
        // Time starts stopped, and the final assertions expect levelload to have set timeScale
        // back to 1 by the time the level loads.
        Time.timeScale = 0;
        var load = new GameObject("load").AddComponent<levelload>();
        load.mySkin = new GUISkin();
        Engine.Frame(6); // the first frame ran at timeScale 0
        Assert.Equal("", Application.loadedLevelName);
        Assert.Equal(new[] { "LOADING..." }, Engine.Drawn);
        Engine.Frame();
        Assert.Equal("level3", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, load.mySkin.label.fontSize);
    }

    [Fact]
    public void DataWritesFirstLaunchOptionsAndSurvivesLevelLoads()
    {
        Level.Data();
        Engine.Frame();
        // A first launch with no saved prefs is expected to get steer rate 2, steer return 2,
        // music on and control type 1, with the three integers also written to PlayerPrefs.
        Assert.Equal((2, 2, true, 1), (DATA.optSteerRate, DATA.optSteerReturn, DATA.optMusicOn, DATA.optControlType));
        Assert.Equal((2, 2, 1), (PlayerPrefs.GetInt("optSteerRate"), PlayerPrefs.GetInt("optSteerReturn"), PlayerPrefs.GetInt("optControlType")));
        Application.LoadLevel("menu");
        Engine.Frame();
        // UnityEngine.Object converts to bool as true only while the object exists, so this checks
        // DATA survived the menu load.
        Assert.True(GameObject.Find("DATA"));
    }

    [Fact]
    public void DataReadsSavedOptions()
    {
        PlayerPrefs.SetInt("optSteerRate", 5);
        PlayerPrefs.SetInt("optSteerReturn", 3);
        PlayerPrefs.SetInt("optMusicOn", 1);
        Level.Data();
        Engine.Frame();
        // With optMusicOn saved as 1 the test expects music off, and the unsaved control type
        // reads 0 rather than the first-launch 1.
        Assert.Equal((5, 3, false, 0), (DATA.optSteerRate, DATA.optSteerReturn, DATA.optMusicOn, DATA.optControlType));
    }

    [Fact]
    public void ScreenshotsAreNumbered()
    {
        string before = Environment.CurrentDirectory;
        // A fresh directory keeps older screenshots from shifting the numbering, and finally
        // restores the process-wide directory even on failure.
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var data = Level.Data();
            data.screenShot();
            data.screenShot();
            Assert.True(File.Exists("Screenshot0.png") && File.Exists("Screenshot1.png"));
        }
        finally
        {
            Environment.CurrentDirectory = before;
        }
    }

    // A one-request HTTP server on this machine, which the ad settings' host is sent to as a proxy.
    static Task Serve(TcpListener listener, string status, string body) => Task.Run(() =>
    {
        using var client = listener.AcceptTcpClient();
        using var stream = client.GetStream();
        var buffer = new byte[4096];
        // Reads until the blank line that ends the request headers, and any request body is
        // ignored.
        for (string seen = ""; !seen.Contains("\r\n\r\n");) seen += System.Text.Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer));
        // Content-Length is body.Length, which equals the byte count because the body is ASCII: 9
        // for "banner,35".
        var reply = $"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}";
        stream.Write(System.Text.Encoding.ASCII.GetBytes(reply));
    });

    /// <summary>
    /// Sets the flag once the nested routine finishes, using a one-element array because iterator
    /// methods cannot take ref parameters.
    /// </summary>
    static IEnumerator Until(IEnumerator routine, bool[] done)
    {
        yield return routine;
        done[0] = true;
    }

    [Fact]
    public void GetDataSetsAdSettingsAndKeepsThemOnAnHttpError()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        var data = Level.Data();
        // The 500 round sends different data, and the unchanged assertion shows the values from
        // the 200 round were kept.
        foreach (var (status, body) in new[] { ("200 OK", "banner,35"), ("500 Server Error", "other,1") })
        {
            Task served = Serve(listener, status, body);
            var done = new bool[1];
            data.StartCoroutine(Until(data.getData(), done));
            // Pumps frames for at most ten seconds of wall time, so a stalled request fails the
            // assertion instead of hanging.
            for (var until = DateTime.Now.AddSeconds(10); !done[0] && DateTime.Now < until;) Engine.Frame();
            Assert.True(served.IsCompletedSuccessfully && done[0]);
            Assert.Equal(("banner", 35), (DATA.adVar, DATA.adPct));
        }
        listener.Stop();
    }

    [Fact]
    public void DirectTapStartsWithItsCodeInLandscapeWithTheIconBottomRight()
    {
        new GameObject("ads").AddComponent<directTapInit>().applicationCode = "code1";
        Engine.Frame();
        Assert.Equal(("code1", 3, "'bottom-right'"), (DirectTapPluginAndroid.Starter.StartedCode,
            DirectTapPluginAndroid.Starter.Orientation, DirectTapPluginAndroid.Starter.IconPosition));
    }
}
