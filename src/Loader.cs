using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs every download as a coroutine on its WWW and keeps the totals the loading screen shows.
/// One is made on a "Loader" object when first needed if the scene has none.
/// </summary>
public class Loader : MonoBehaviour {

	#region VARIABLES

	private static Loader instance;

	/// <summary>
	/// Downloads waiting for their turn, highest priority first.
	/// </summary>
	private List<Download> queue = new List<Download>();

	private bool queueRunning;
	private int handed;
	private int done;
	private long bytes;
	private string error = string.Empty;

	#endregion

	#region GETTERS AND SETTERS

	public static Loader Instance {
		get {
			if(!instance)
				instance = new GameObject("Loader").AddComponent<Loader>();
			return instance;
		}
	}

	/// <summary>
	/// The share of the downloads handed over that are done, from 0 to 1; 1 when none is waiting.
	/// </summary>
	public float Progress {
		get { return done == handed ? 1f : (float)done / handed; }
	}

	/// <summary>
	/// Bytes downloaded so far.
	/// </summary>
	public long Bytes {
		get { return bytes; }
	}

	/// <summary>
	/// The last download error, or empty.
	/// </summary>
	public string Error {
		get { return error; }
	}

	#endregion

	#region MONOBEHAVIOUR METHODS

	void Awake() {
		instance = this;
	}

	#endregion

	#region METHODS

	/// <summary>
	/// Queued downloads run one at a time, behind those of the same or a higher priority; the others
	/// start at once.
	/// </summary>
	internal void Add(Download download, bool queued) {
		// Once everything handed over is done, the next download starts a new count.
		if(done == handed)
			done = handed = 0;
		handed++;

		if(!queued) {
			StartCoroutine(Run(download));
			return;
		}

		int index = queue.FindIndex(d => d.Priority < download.Priority);
		queue.Insert(index < 0 ? queue.Count : index, download);
		if(!queueRunning)
			StartCoroutine(RunQueue());
	}

	private IEnumerator RunQueue() {
		queueRunning = true;
		while(queue.Count > 0) {
			Download download = queue[0];
			queue.RemoveAt(0);
			IEnumerator run = Run(download);
			while(run.MoveNext())
				yield return run.Current;
		}
		queueRunning = false;
	}

	private IEnumerator Run(Download download) {
		WWW www = download.Destroyed ? null : download.Begin();
		if(www != null)
			yield return www;
		done++;

		// A download destroyed meanwhile is only counted.
		if(www == null || download.Destroyed)
			yield break;

		if(string.IsNullOrEmpty(www.error))
			bytes += www.bytes.Length;
		else
			error = www.error;
		download.End();
	}

	#endregion
}
