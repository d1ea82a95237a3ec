/*
 * Holds one contact's name, mail, phone and photo, set in the Unity inspector through serialized
 * private fields and exposed read-only for UIContact to display.
 */
using System;
using UnityEngine;

[Serializable]
public class ContactInfo {
	[SerializeField]
	private string name;
	
	[SerializeField]
    private string mail;

    [SerializeField]
    private string phone;

    [SerializeField]
    private Texture photo;

    public string Name {
		get {
			return name;
		}
	}
	
	public string Mail {
		get {
			return mail;
		}
	}
	
	public string Phone {
		get {
			return phone;
		}
	}
	
	public Texture Photo {
		get {
			return photo;
		}
	}
}
