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
		AudioType type;
		string extension = ".mp3";
		// Clips are always requested as MPEG with an mp3 extension appended to the filename.
		type = AudioType.MPEG;

		AudioDownload locutionClipXml = new AudioDownload (Config.Path ("locutionsPath", true) + "/" + filename + extension, false, false, type, Download.PriorityType.Normal);
		locutionClipXml.OnAudioCompleted += download_OnAudioCompleted;
		// Completion comes through the callback; OnLocutionLoaded fires with the clip once the
		// download ends.
		locutionClipXml.Start (true);
	}

	private void download_OnAudioCompleted(AudioDownload sender, AudioClip audioClip) {
		if (OnLocutionLoaded != null)
			OnLocutionLoaded (audioClip);
	}

	#endregion
}
