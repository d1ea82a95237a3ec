/*
 * Describes one audio locution whose id and filename come from XML attributes, and fetches its
 * clip. Load builds a path from the configured locutions folder, the filename and ".mp3", then
 * starts an MPEG audio download. The completion handler passes the clip to OnLocutionLoaded.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[Serializable]
public class Locution {

	#region VARIABLES

	private string id;
	private string filename;

	#endregion

	#region EVENTS

	public delegate void LocutionHandler (AudioClip clip);

	public event LocutionHandler OnLocutionLoaded;

	#endregion

	#region GETTERS AND SETTERS

	[XmlAttribute ("id")]
	public string Id {
		get { return id; }
		set { id = value; }
	}

	[XmlAttribute ("filename")]
	public string Filename {
		get { return filename; }
		set { filename = value; }
	}

	#endregion

	#region CALLBACKS

	public void Load () {
		AudioDownload download = new AudioDownload (Config.Path ("locutionsPath", true) + "/" + filename + ".mp3", false, false, AudioType.MPEG, Download.PriorityType.Normal);
		download.OnAudioCompleted += download_OnAudioCompleted;
		download.Start (true);
	}

	private void download_OnAudioCompleted(AudioDownload sender, AudioClip audioClip) {
		// With no subscriber, the downloaded clip is dropped.
		if (OnLocutionLoaded != null)
			OnLocutionLoaded (audioClip);
	}

	#endregion
}
