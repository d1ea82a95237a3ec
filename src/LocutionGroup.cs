/*
 * Holds locutions read from repeated locution elements under a group id, and looks one up by its
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class LocutionGroup {

	#region VARIABLES

	private string id;
	private List<Locution> locutions;

	#endregion

	#region GETTERS AND SETTERS

	[XmlAttribute ("id")]
	public string Id {
		get { return id; }
		set { id = value; }
	}

	[XmlElement ("locution")]
	public List<Locution> Locutions {
		get { return locutions; }
		set { locutions = value; }
	}

	#endregion

	#region METHODS

	public Locution Get (string id) {
		// Ids match regardless of case, since both sides are lowered, so "Intro" finds "intro".
		// When ids repeat, the first match wins.
		Locution l = locutions.FirstOrDefault (t => t.Id.ToLower() == id.ToLower());
		if (l == null) {
			UnityEngine.Debug.LogError ("Locution with id: '" + id + "' not found.");
			return null;
		}
		return l;
	}

	#endregion
}
