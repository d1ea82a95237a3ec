/*
 * Turns a successful download's WWW into an AudioClip and passes it to OnAudioCompleted listeners.
 * Download.End calls DownloadCompleted only when the WWW has no error, so failures reach only
 * OnError.
 */
using UnityEngine;

/// <summary>
/// Fetches a sound file into an AudioClip, handed to listeners once the download completes.
/// </summary>
public class AudioDownload : Download {

	private bool					threeD;
	private bool					stream;
	private AudioType				audioType;

	public delegate void	CompleteHandler				(AudioDownload sender, AudioClip clip);
	public event CompleteHandler	OnAudioCompleted;

	//________________________________________________________

	public AudioDownload (string path, bool threeD, bool stream, AudioType audioType, PriorityType priority = Download.PriorityType.Normal) : base (path, priority) {
		this.threeD		= threeD;
		this.stream		= stream;
		this.audioType	= audioType;
	}

	//________________________________________________________

	protected override void DownloadCompleted () {
		// The clip is read from www here, while it is still set; Dispose and Destroy set www to
		// null.
		AudioClip clip = www.GetAudioClip(threeD, stream, audioType);
		base.DownloadCompleted();
		if (OnAudioCompleted != null) OnAudioCompleted(this, clip);
	}

	//________________________________________________________

	public override void Destroy () {
		// Drops this subclass's own listeners, since base Destroy clears only OnError.
		OnAudioCompleted = null;
		base.Destroy ();
	}
}
