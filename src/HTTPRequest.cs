/// <summary>
/// A request to a web server whose answer is handed on as text.
/// </summary>
public abstract class HTTPRequest : Download {

	public delegate void	CompleteHandler				(HTTPRequest sender, string response);
	public event CompleteHandler	OnRequestCompleted;

	//________________________________________________________

	protected HTTPRequest (string url, PriorityType priority) : base (url, priority) {
	}

	//________________________________________________________

	protected override void DownloadCompleted () {
		base.DownloadCompleted();
		if (OnRequestCompleted != null) OnRequestCompleted(this, www.text);
	}

	//________________________________________________________

	public override void Destroy () {
		OnRequestCompleted = null;
		base.Destroy ();
	}
}
