using System.Collections.Generic;
using System.IO;

/// <summary>
/// MIME types by file extension, for opening a file or URL with the app that handles it.
/// </summary>
public static class MimeTypes {

	/// <summary>
	/// Any type; lets the system offer every app when the extension is unknown.
	/// </summary>
	private const string defaultType = "*/*";

	private static readonly Dictionary<string, string> types = new Dictionary<string, string> {
		{ ".pdf", "application/pdf" },
		{ ".jpg", "image/jpeg" },
		{ ".jpeg", "image/jpeg" },
		{ ".png", "image/png" },
		{ ".gif", "image/gif" },
		{ ".mp4", "video/mp4" },
		{ ".mp3", "audio/mpeg" },
		{ ".html", "text/html" },
		{ ".htm", "text/html" },
		{ ".txt", "text/plain" },
		{ ".doc", "application/msword" },
		{ ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
		{ ".xls", "application/vnd.ms-excel" },
		{ ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
		{ ".ppt", "application/vnd.ms-powerpoint" },
		{ ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
		{ ".zip", "application/zip" },
	};

	/// <summary>
	/// The MIME type of the URL's file extension, in any case, a query or fragment ignored.
	/// </summary>
	public static string Get(string url) {
		string file = url.Split('?', '#')[0];
		string type;
		return types.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out type) ? type : defaultType;
	}
}
