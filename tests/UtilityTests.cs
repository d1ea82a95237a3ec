/*
 * Exercises helpers that need no running scene: a plural format provider used through
 * string.Format, two object file serializers (one generic and one that takes a Type) in XML and
 * binary form, and HttpHelper's entity decoding, query parsing and page download. The serializer
 * test writes into a uniquely named temporary folder and deletes it in finally. The download test
 * serves a single request from an HttpListener on a free loopback port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using YoutubeExtractor;

// Plural formatting, object files and web page helpers.
public class UtilityTests
{
    public UtilityTests() { EngineHost.Reset(); }

    [Fact]
    public void PluralFormatPicksTheSingularOnlyForOne()
    {
        // In the format text, the part before the semicolon is the singular and the part after it
        // is the plural: 1 gives "life", while 3 and 0 give "lives".
        var plural = new PluralFormatProvider();
        Assert.Equal("1 life", string.Format(plural, "{0:life;lives}", 1));
        Assert.Equal("3 lives", string.Format(plural, "{0:life;lives}", 3));
        Assert.Equal("0 lives", string.Format(plural, "{0:life;lives}", 0));
        // No format, no int, or a single form: formatted as usual, or that form for every count.
        Assert.Equal("Ana: 3, 2 life", string.Format(plural, "{0}: {1}, {2:life}", "Ana", 3, 2));
    }

    /// <summary>
    /// Serializable so that the binary format accepts it; the XML format writes its public fields.
    /// </summary>
    [Serializable]
    public class Score
    {
        public string Player;
        public int Points;
        /// <summary>
        /// Initialized so that the object initializer's Times = { ... } can add to an existing
        /// list.
        /// </summary>
        public List<float> Times = new List<float>();
    }

    [Fact]
    public void ObjectsSaveAndLoadAsDocumentOrBinary()
    {
        // A Guid-named folder keeps repeated or parallel runs from sharing files.
        string dir = Path.Combine(Path.GetTempPath(), "UtilityTests" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            var score = new Score { Player = "Ana", Points = 42, Times = { 1.5f, 2f } };
            string xml = dir + "/score.xml", bin = dir + "/score.bin", xml2 = dir + "/score2.xml", bin2 = dir + "/score2.bin";
            // Each of the two classes writes both an XML file and a binary file, and the two XML
            // texts must be identical.
            ObjectXMLSerializer<Score>.Save(score, xml);
            ObjectXMLSerializer<Score>.Save(score, bin, ObjectXMLSerializer<Score>.SerializedFormat.Binary);
            ObjectXMLSerializerNoTemplates.Save(score, xml2, typeof(Score));
            ObjectXMLSerializerNoTemplates.Save(score, bin2, typeof(Score), ObjectXMLSerializerNoTemplates.SerializedFormat.Binary);
            Assert.StartsWith("<?xml", File.ReadAllText(xml));
            Assert.Equal(File.ReadAllText(xml), File.ReadAllText(xml2));

            // Every file is read back by the class that did not write it, once from a path and
            // once from a stream, so the two classes' formats must be interchangeable.
            var loaded = new List<Score> {
                ObjectXMLSerializer<Score>.Load(xml2),
                ObjectXMLSerializer<Score>.Load(bin2, ObjectXMLSerializer<Score>.SerializedFormat.Binary),
                ObjectXMLSerializer<Score>.Load(new MemoryStream(File.ReadAllBytes(xml))),
                (Score)ObjectXMLSerializerNoTemplates.Load(xml, typeof(Score)),
                (Score)ObjectXMLSerializerNoTemplates.Load(bin, typeof(Score), ObjectXMLSerializerNoTemplates.SerializedFormat.Binary),
                (Score)ObjectXMLSerializerNoTemplates.Load(new MemoryStream(File.ReadAllBytes(xml2)), typeof(Score)) };
            // Times are joined with spaces so that one tuple comparison checks every field of each
            // loaded copy.
            foreach (Score s in loaded)
                Assert.Equal(("Ana", 42, "1.5 2"), (s.Player, s.Points, string.Join(" ", s.Times)));

            // A binary file holding another type is refused, not built.
            ObjectXMLSerializerNoTemplates.Save(new List<string> { "x" }, bin, typeof(List<string>), ObjectXMLSerializerNoTemplates.SerializedFormat.Binary);
            // The binary file now holds a List<string>, and loading it as Score must throw
            // SerializationException.
            Assert.Throws<SerializationException>(() => ObjectXMLSerializer<Score>.Load(bin, ObjectXMLSerializer<Score>.SerializedFormat.Binary));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void HtmlHexEntitiesDecodeAndABadOneIsSkipped()
    {
        // Hex entities decode with digits in either case (e9, 3C, 41, 3e), while a bare &, the
        // named &amp; and the decimal &#65; stay as written.
        Assert.Equal("caf\u00e9 <A> & &amp; &#65;", HttpHelper.HtmlDecode("caf&#xe9; &#x3C;&#x41;&#x3e; & &amp; &#65;"));
        // Only the tail is asserted, so it is left open whether the &#x part survives.
        Assert.EndsWith("ZZ; b", HttpHelper.HtmlDecode("a &#xZZ; b"));     // left undecoded, no throw
    }

    [Fact]
    public void QueryStringsParseAndUrlDecode()
    {
        // The part up to '?' is dropped, + and %20 both become spaces, %C3%A9 decodes as UTF-8 to
        // one character, and a key without '=' maps to an empty string.
        var withUrl = HttpHelper.ParseQueryString("http://127.0.0.1/watch?v=abc&title=caf%C3%A9+au%20lait&flag");
        Assert.Equal(new Dictionary<string, string> { { "v", "abc" }, { "title", "caf\u00e9 au lait" }, { "flag", "" } }, withUrl);
        // Without a '?' the whole string is the query, and encoded separators inside a value do
        // not split it.
        Assert.Equal(new Dictionary<string, string> { { "url", "http://x/?a=1" } }, HttpHelper.ParseQueryString("url=http%3A%2F%2Fx%2F%3Fa%3D1"));
        Assert.Equal("2", HttpHelper.ParseQueryString("a=1&a=2")["a"]);   // a repeated key keeps its last value
    }

    [Fact]
    public void PageDownloadsFromTheLoopback()
    {
        // FreePort stops its probe listener before returning, so the HttpListener can bind the
        // same port.
        int port = Loopback.FreePort();
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Serves one request and echoes its path, so the test sees which URL was fetched; the
            // é checks that the body is decoded as UTF-8.
            Task serve = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("<p>" + context.Request.Url.AbsolutePath + " \u00e9</p>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            Assert.Equal("<p>/page \u00e9</p>", HttpHelper.DownloadString("http://127.0.0.1:" + port + "/page"));
            // The wait is bounded at 5 seconds so that a request that never arrived cannot hang
            // the test before the listener is disposed.
            serve.Wait(5000);
        }
    }
}
