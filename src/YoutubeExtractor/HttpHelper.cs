using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace YoutubeExtractor
{
    internal static class HttpHelper
    {
        public static string DownloadString(string url)
        {
            // The using block disposes the client after its single download.
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }

        public static string HtmlDecode(string value)
        {
            // Only hexadecimal references such as &#x41; are handled; named and decimal entities
            // pass through unchanged.
            string[] parts = value.Split(new string[] { "&#x" }, StringSplitOptions.None);

            // Split removes every "&#x", so part 0 is the text before the first reference; e.g.
            // "a&#x41;b" gives "a" and "41;b", rejoined as "aAb".
            for (int i = 1; i < parts.Length; i++)
            {
                int semicolonIndex = parts[i].IndexOf(';');

                // A part without ';' is not a reference, so the prefix Split removed is put back.
                if (semicolonIndex < 0)
                {
                    parts[i] = "&#x" + parts[i];
                    continue;
                }

                string hexCode = parts[i].Substring(0, semicolonIndex);

                // A code that fails to parse is kept as it is rather than allowed to throw.
                try
                {
                    int charCode = Convert.ToInt32(hexCode, 16);
                    parts[i] = (char)charCode + parts[i].Substring(semicolonIndex + 1);
                }
                catch
                {
                    parts[i] = "&#x" + parts[i];
                }
            }

            return string.Join(string.Empty, parts);
        }

        public static IDictionary<string, string> ParseQueryString(string s)
        {
            // Only text after the first '?' is parsed; e.g. "p?a=1&b" yields a="1" and b="".
            if (s.Contains("?"))
            {
                s = s.Substring(s.IndexOf('?') + 1);
            }

            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            foreach (string pair in Regex.Split(s, "&"))
            {
                string[] keyValue = Regex.Split(pair, "=");
                // A repeated key keeps its last value. A pair without exactly one '=' maps to an empty
                // value.
                dictionary[keyValue[0]] = keyValue.Length == 2 ? UrlDecode(keyValue[1]) : string.Empty;
            }

            return dictionary;
        }

        public static string UrlDecode(string url)
        {
            return WWW.UnEscapeURL(url);
        }

        /// <summary>
        /// Reads the whole response body; both the stream and the reader are disposed on return.
        /// </summary>
        private static string ReadStreamFromResponse(WebResponse response)
        {
            using (Stream responseStream = response.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
