/*
 * Wraps a Java object for Unity's Android bridge. The constructor attaches the thread to JNI,
 * takes Unity's current activity and creates the Java class named by the subclass, passing that
 * activity to its constructor. Both Call overloads then forward method names and arguments to that
 * object.
 */
using System;
using UnityEngine;

public abstract class AndroidPlugin : PlatformPlugin {

	//=============================== Init AndroidPlugin ===============================

	private AndroidJavaObject actividad;
	private AndroidJavaObject plugin;

	public AndroidPlugin ()
	{
		AndroidJNI.AttachCurrentThread();

		actividad = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		// GetJavaClassName is reached from the base constructor here, before a subclass
		// constructor body runs, so overrides must not depend on anything that body sets.
		Reset();
	}

	protected abstract String GetJavaClassName();

	protected void Reset() 
	{
		plugin = new AndroidJavaObject(GetJavaClassName(), actividad);
	}

	//=============================== Common functions ===============================

	protected void Call(String method, params object[] args) 
	{
		plugin.Call(method, args);
	}

	protected T Call<T>(String method, params object[] args) 
	{
		return plugin.Call<T>(method, args);
	}
	
	public abstract String GetLastErrorMessage ();
}

public class PlatformPlugin {
	
	public PlatformPlugin () { }
}
