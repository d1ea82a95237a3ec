/*
 * Drives the download classes through EngineHost frames, using local files written to a temp
 * folder as file URLs and a loopback HttpListener whose answers a test can hold back. The tests
 * check the completion order by priority and the byte and progress totals in Loader.Instance. They
 * also check what LoaderGUI draws while downloads run, that it hides at full progress, and that
 * ConnectionChecker asks the service for the date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

public class DownloadTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "DownloadTests-" + Guid.NewGuid().ToString("N"));

    public DownloadTests() { EngineHost.Reset(); }

    /// <summary>
    /// Only tests that call Write create the folder.
    /// </summary>
    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

    string Write(string name, byte[] data)
    {
        string path = Path.Combine(dir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
        // Tests pass this file URL to the downloads in place of a web address.
        return "file://" + path;
    }

    // A loopback server answering every request with answer(path and query); answer may block.
    static HttpListener Serve(out string url, Func<string, string> answer)
    {
        // HttpListener prefixes must end in a slash, so url does too.
        url = "http://127.0.0.1:" + Loopback.FreePort() + "/";
        var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        new Thread(() =>
        {
            try
            {
                // GetContext throws once the listener is stopped or closed, and the catch then
                // ends the thread.
                while (true)
                {
                    HttpListenerContext c = http.GetContext();
                    c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer(c.Request.RawUrl)));
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return http;
    }

    [Fact]
    public void FetchesAnXmlDocumentATextureAndALocutionsClipByPriority()
    {
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = dir;
        Config.LoadFromResources();
        // The clip file goes under the persistent data path's Data/locutions folder, where the
        // test expects the hello locution to be read from on Android.
        Write("Data/locutions/hello.mp3", new byte[] { 0xFF, 0xFB, 0x90, 0 });
        var done = new List<string>();

        var xml = new XmlDownload(Write("doc.xml", Encoding.UTF8.GetBytes("<root><item id=\"a\"/></root>")));
        XmlDocument doc = null;
        xml.OnXmlCompleted += (s, d) => { doc = d; done.Add("xml"); };
        xml.Start(true);
        byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAAD0lEQVR4nGP4z8DA8J8BAAf/Af8Bf4mnAAAAAElFTkSuQmCC");
        // This is Low priority, so the texture is expected to finish after the clip even though it
        // started first.
        var tex = new TextureDownload(Write("pixel.png", png), Download.PriorityType.Low);
        Texture2D texture = null;
        tex.OnTextureCompleted += (s, t) => { texture = t; done.Add("texture"); };
        tex.Start(true);

        var group = new LocutionGroup { Locutions = new List<Locution> { new Locution { Id = "Hello", Filename = "hello" } } };
        Assert.Null(group.Get("bye"));
        // The lookup by id ignores case, so HELLO finds Hello, while an id that is not in the
        // group gives null.
        Locution hello = group.Get("HELLO");
        AudioClip clip = null;
        hello.OnLocutionLoaded += c => { clip = c; done.Add("clip"); };
        hello.Load();

        Assert.True(EngineHost.RunUntil(() => done.Count == 3, 5));
        Assert.Equal(new[] { "xml", "clip", "texture" }, done);
        Assert.Equal("a", doc.DocumentElement.FirstChild.Attributes["id"].Value);
        Assert.Equal(2, texture.width);
        Assert.Equal(1, texture.height);
        Assert.Equal("hello", clip.name);
        Assert.True(clip.isReadyToPlay);
        Assert.Equal(1f, Loader.Instance.Progress);
        // Bytes sums every file read: the 27-character XML, the PNG and the 4-byte clip file.
        Assert.Equal(27 + png.Length + 4, Loader.Instance.Bytes);
    }

    [Fact]
    public void LoadingScreenShowsProgressBytesAndTheLastErrorThenHidesAtFull()
    {
        // The gate holds the HTTP answer back, so progress stays at two of three downloads until
        // gate.Set.
        var gate = new ManualResetEventSlim();
        using HttpListener server = Serve(out string url, path => { gate.Wait(); return "ok"; });
        new XmlDownload(Write("a.xml", Encoding.UTF8.GetBytes("<a/>"))).Start(true);
        // This file is never written, so its download fails and its error becomes
        // Loader.Instance.Error.
        new XmlDownload("file://" + Path.Combine(dir, "missing.xml")).Start(true);
        new HTTPGet(url).Start(true);
        var gui = new GameObject("LoaderGUI").AddComponent<LoaderGUI>();
        gui.logo.texture = new Texture2D(4, 4);
        gui.logo.size = new Vector2(200, 100);
        gui.logo.position = new Vector2(0, -50);
        gui.progressBar.size = new Vector2(300, 20);

        Assert.True(EngineHost.RunUntil(() => Loader.Instance.Progress > 0.6f, 5));
        EngineHost.RunFrame();
        // The expected rect fits a 1280 by 720 screen with the logo centred and moved up 50: x =
        // 640 − 200/2 = 540, y = 360 − 50 − 100/2 = 260.
        Assert.Equal(new Rect(540, 260, 200, 100), GUI.Textures.Single(t => t.texture == gui.logo.texture).rect);
        // Two quads are drawn: the 300-wide bar and its fill at two thirds, 300 × 2/3 = 200.
        Assert.Equal(new[] { 300f, 200f }, GL.Quads.Select(q => (float)Math.Round(q.rect.width, 2)));
        // Two of the three downloads count as done, the failed one included, which gives 66.67%,
        // and only the 4 bytes of <a/> have arrived.
        Assert.Contains(GUI.Labels, l => l.text == (200f / 3).ToString("0.00") + "% - 4 bytes");
        Assert.StartsWith("Couldn't open file", Loader.Instance.Error);
        // The error label's bottom edge sits at 720, the screen bottom that the logo numbers
        // imply.
        Assert.Equal(720, GUI.Labels.Single(l => l.text == Loader.Instance.Error).rect.yMax);

        gate.Set();
        Assert.True(EngineHost.RunUntil(() => !gui.gameObject.activeSelf, 5));
        // This is the 4 bytes of <a/> plus the 2 bytes of ok.
        Assert.Equal(6, Loader.Instance.Bytes);
    }

    [Fact]
    public void ConnectionCheckerFindsALoopbackServer()
    {
        Config.LoadFromResources();
        string asked = null, result = null;
        HttpListener server = Serve(out string url, path => { asked = path; return "2014-04-04 10:00:00"; });
        Config.SetVar("serviceUrl", url + "Service/");
        var checker = new GameObject("Checker").AddComponent<ConnectionChecker>();
        checker.OnConnectionFound += () => result = "found";
        checker.OnConnectionNotFound += () => result = "not found";

        checker.Check();
        Assert.True(EngineHost.RunUntil(() => result != null, 5));
        Assert.Equal("found", result);
        // The checker appends service.php?method=getDate to serviceUrl.
        Assert.Equal("/Service/service.php?method=getDate", asked);
        // Closed by hand here, which also ends the serving thread.
        server.Close();
    }
}
