/*
 * Exposes Android intent launching to C# through one shared instance. Each request is forwarded by
 * Java method name and arguments to the Java object that the AndroidPlugin base builds from
 * GetJavaClassName. The one-argument URL overload takes its MIME type from MimeTypes.Get before
 * delegating to the two-argument form.
 */
using System;
using UnityEngine;

public class AndroidLaunchIntent : AndroidPlugin {

	//=============================== Singleton ===============================

	private AndroidLaunchIntent () { }
	/// <summary>
	/// Built during static initialization, so the base constructor's JNI attach and Java object
	/// creation run the first time this class is used.
	/// </summary>
	private static AndroidLaunchIntent instance = new AndroidLaunchIntent();
	public static AndroidLaunchIntent GetInstance ()
	{
		return instance;
	}

	//=============================== AndroidPlugin ===============================

	protected override String GetJavaClassName() 
	{
		return "com.calsazo.plugin.LaunchIntentPlugin.Launcher";
	}
	
	public override string GetLastErrorMessage ()
	{
		return Call<String>("GetLastErrorMessage");
	}

	//=============================== LaunchIntent functions ===============================

	public bool LaunchIntent (String url) 
	{
		// The url is passed unchanged together with the type MimeTypes.Get returns for it.
		return LaunchIntent (url, MimeTypes.Get (url));
	}

	public bool LaunchIntent (String url, String type)
	{
		return Call<bool>("LaunchIntent", url, type);
	}

	public bool LaunchIntent (String title, String type, String[] extraKeys, String[] extraValues)
	{
		return Call<bool>("LaunchIntent", title, type, extraKeys, extraValues);
	}
	
	public bool LaunchMailIntent (String to, String subject) {
		return Call<bool>("LaunchMailIntent",to, subject);
	}
}
