/*
 * Gives a platform-neutral singleton for launching intents. The inherited plugin field holds the
 * AndroidLaunchIntent singleton, and every method casts that field back and forwards its arguments
 * unchanged.
 */
using System;
using UnityEngine;

public class LaunchIntentPlugin : Plugin {

	//=============================== Singleton ===============================

	private LaunchIntentPlugin () {
		// Fetching the AndroidLaunchIntent singleton here also triggers that class's static
		// creation, and with it the Java object.
		plugin = AndroidLaunchIntent.GetInstance ();
	}
	private static LaunchIntentPlugin instance = new LaunchIntentPlugin();
	public static LaunchIntentPlugin GetInstance ()
	{
		return instance;
	}

	//=============================== LaunchIntent functions ===============================

	public bool LaunchIntent (String title, String type, String[] extraKeys, String[] extraValues) {
		// If plugin held some other PlatformPlugin, the as cast would give null and this call
		// would throw a NullReferenceException.
		return (plugin as AndroidLaunchIntent).LaunchIntent (title, type, extraKeys, extraValues);
	}

	public bool LaunchIntent (String url, String type) {
		return (plugin as AndroidLaunchIntent).LaunchIntent (url, type);
	}

	public bool LaunchIntent (String url) 
	{
		return (plugin as AndroidLaunchIntent).LaunchIntent (url);
	}
	
	public bool LaunchMailIntent (String to, String subject) {
		return (plugin as AndroidLaunchIntent).LaunchMailIntent (to,subject);
	}

	//=============================== Common functions ===============================

	public string GetLastErrorMessage ()
	{
		return (plugin as AndroidLaunchIntent).GetLastErrorMessage ();
	}
}
