/// <summary>
/// An HTTP GET of the URL, query string included, made by a plain WWW.
/// </summary>
public class HTTPGet : HTTPRequest {

	public HTTPGet (string url, PriorityType priority = Download.PriorityType.Normal) : base (url, priority) {
	}
}
