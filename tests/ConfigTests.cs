/*
 * Writes a config.xml into a fresh temp data folder and checks how Config reads it. The tests
 * cover settings applied to Screen and QualitySettings, typed vars, and path tags that expand
 * earlier tags into file URLs per platform. They also cover saving, and the logged errors and
 * empty results given for unknown or malformed names. Each test gets its own folder, which Dispose
 * deletes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The config file in the data folder.
public class ConfigTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder name.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "ConfigTests" + Guid.NewGuid().ToString("N"));

    public ConfigTests()
    {
        EngineHost.Reset();
        Directory.CreateDirectory(dir + "/Data");
        // Config is expected to find its file in this path's Data folder.
        Application.persistentDataPath = dir;
        // The values test the parsing: " 3 " with spaces, "TRUE" in capitals, "1, 2" with a space,
        // and a path tag built from an earlier tag with a backslash.
        File.WriteAllText(dir + "/Data/config.xml", "<config><settings><setting name=\"show_cursor\">false</setting>" +
            "<setting name=\"resolution\">800 x 600</setting><setting name=\"fullscreen\">true</setting><setting name=\"quality\">1</setting></settings>" +
            "<vars><var name=\"lives\"> 3 </var><var name=\"speed\">0.5</var><var name=\"debug\">TRUE</var><var name=\"v2\">1, 2</var>" +
            "<var name=\"v3\">1,2,3</var><var name=\"v4\">1,2,3,4</var></vars>" +
            "<paths><path tag=\"levels\">$data$/levels</path><path tag=\"first\">$levels$\\1</path></paths></config>");
    }

    public void Dispose() { Directory.Delete(dir, true); }

    [Fact]
    public void LoadAppliesTheSettingsAndSavedVarsComeBack()
    {
        // OnCompleted is static, so the handler is removed in finally to keep it from counting
        // loads in later tests.
        int completed = 0;
        Action done = () => completed++;
        Config.OnCompleted += done;
        try { Config.Load(); }
        finally { Config.OnCompleted -= done; }

        Assert.True(Config.Loaded);
        Assert.Equal(1, completed);
        // "800 x 600" is split into the width and the height.
        Assert.Equal((800, 600, true, false, 1), (Screen.width, Screen.height, Screen.fullScreen, Screen.showCursor, QualitySettings.GetQualityLevel()));
        Assert.Equal(3, (int)Config.Var("lives"));
        Assert.Equal(0.5f, (float)Config.Var("speed"));
        Assert.True(Config.Var("debug"));
        Assert.Equal(new Vector2(1, 2), (Vector2)Config.Var("v2"));
        Assert.Equal(new Vector3(1, 2, 3), (Vector3)Config.Var("v3"));
        Assert.Equal(new Vector4(1, 2, 3, 4), (Vector4)Config.Var("v4"));

        Config.SetVar("lives", "5");
        Config.Save();
        Assert.Contains("$levels$\\1", File.ReadAllText(dir + "/Data/config.xml"));   // paths saved unresolved
        Config.Load();
        Assert.Equal(5, (int)Config.Var("lives"));
        Assert.Empty(EngineHost.Log);
    }

    [Fact]
    public void PathsExpandEarlierTagsWithFileUrlsPerPlatform()
    {
        // The expected data path has backslashes turned to slashes and the leading slash dropped,
        // e.g. /tmp/ConfigTestsab12/Data gives tmp/ConfigTestsab12/Data; each platform then puts
        // its own file scheme in front.
        string data = dir.Replace("\\", "/").TrimStart('/') + "/Data";
        Application.platform = RuntimePlatform.Android;
        Config.Load();
        Assert.Equal("file:///" + data, Config.DataPath);
        Assert.Equal("file:///" + data + "/levels/1", Config.Path("first"));
        // $first$ expands to levels/1, and the doubled slash before a is folded to one.
        Assert.Equal("file:///" + data + "/levels/1/a", Config.ResolvePath("$first$//a"));
        // false asks for the plain path, which has a leading slash and no file scheme.
        Assert.Equal("/" + data + "/levels", Config.Path("levels", false));
        // The scheme's // is kept, while the later // and the backslash each become one slash.
        Assert.Equal("http://127.0.0.1:8090/Service/a", Config.ResolvePath("http://127.0.0.1:8090//Service\\a"));

        Application.platform = RuntimePlatform.LinuxPlayer;
        Config.Load();
        Assert.Equal("http://127.0.0.1:8090/Service/a", Config.ResolvePath("http://127.0.0.1:8090//Service\\a"));
        Assert.Equal("file://" + data + "/levels/1", Config.Path("first"));   // two slashes off the phone and Mac platforms

        // A data path that the file gives is taken over the default.
        File.WriteAllText(dir + "/Data/config.xml", "<config><settings/><vars/><paths><path tag=\"data\">$app$/Mine</path></paths></config>");
        // $app$ is expected to stand for the temp folder itself, one level above Data.
        Config.Load();
        Assert.Equal("file://" + dir.Replace("\\", "/").TrimStart('/') + "/Mine", Config.DataPath);
    }

    [Fact]
    public void UnknownNamesAndMalformedValuesLogAndGiveEmptyResults()
    {
        Config.Load();
        // An unknown var reads as an empty string or as zero rather than throwing.
        Assert.Equal("", (string)Config.Var("nope"));
        Assert.Equal(0, (int)Config.Var("nope"));
        // TRUE does not parse as a float, so it reads as NaN.
        Assert.True(float.IsNaN(Config.Var("debug")));
        // v2 has two parts, too few for a Vector3, so its parts read as NaN and the error below is
        // logged.
        Assert.True(float.IsNaN(((Vector3)Config.Var("v2")).x));
        Assert.Null(Config.Path("nope"));
        // An unknown tag is dropped together with its dollar signs, leaving the rest of the path.
        Assert.Equal("nope/x", Config.ResolvePath("$nope$/x"));
        // SetVar does not add a var that the file lacks, so after a save and a reload the var is
        // still unknown.
        Config.SetVar("nope", "1");
        Config.Save();
        Config.Load();
        Assert.Equal("", (string)Config.Var("nope"));
        Assert.Contains("Config Query Error: Asking for the var named \"nope\", not found in the XML.", EngineHost.Log);
        Assert.Contains("Config Query Error: Asking for the path tagged \"nope\", not found in the XML.", EngineHost.Log);
        Assert.Contains("Config Query Error: Asking for the Vector3 named \"v2\", not found in the XML.", EngineHost.Log);
    }
}
