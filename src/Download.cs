using UnityEngine;

/// <summary>
/// A file fetched by URL through a WWW that the Loader runs; subclasses turn the bytes into what
/// they stand for in DownloadCompleted.
/// </summary>
public abstract class Download {

	public enum PriorityType { Low, Normal, High }

	private string					path;
	private PriorityType			priority;
	private byte[]					bytes;
	private bool					destroyed;
	protected WWW					www;

	public delegate void	ErrorHandler				(Download sender, string errorMessage);
	public event ErrorHandler		OnError;

	//________________________________________________________

	internal PriorityType Priority { get { return priority; } }

	/// <summary>
	/// The downloaded bytes, null until the download completes.
	/// </summary>
	public byte[] Bytes { get { return bytes; } }

	internal bool Destroyed { get { return destroyed; } }

	//________________________________________________________

	protected Download (string path, PriorityType priority) {
		this.path		= path;
		this.priority	= priority;
	}

	//________________________________________________________

	/// <summary>
	/// Hands the download to the Loader: queued behind the others by priority, or started at once.
	/// </summary>
	public void Start (bool queued) {
		Loader.Instance.Add(this, queued);
	}

	internal WWW Begin () {
		www = new WWW(path);
		return www;
	}

	/// <summary>
	/// Called by the Loader once the WWW is done: OnError with its error, or the bytes kept and
	/// DownloadCompleted.
	/// </summary>
	internal void End () {
		if (!string.IsNullOrEmpty(www.error)) {
			if (OnError != null) OnError(this, www.error);
		} else {
			bytes = www.bytes;
			DownloadCompleted();
		}
	}

	//________________________________________________________

	protected virtual void DownloadCompleted () {
	}

	//________________________________________________________

	/// <summary>
	/// Releases the WWW; Bytes stay available.
	/// </summary>
	public void Dispose () {
		if (www != null) {
			www.Dispose();
			www = null;
		}
	}

	/// <summary>
	/// Drops the listeners, the bytes and the WWW; a download not yet done is abandoned.
	/// </summary>
	public virtual void Destroy () {
		destroyed	= true;
		OnError		= null;
		bytes		= null;
		Dispose();
	}
}
