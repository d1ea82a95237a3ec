/*
 * Declares the base wrapper that holds a PlatformPlugin in a protected field for subclasses to
 * fill, plus an empty iOSPlugin subclass of PlatformPlugin.
 */
using UnityEngine;

public class Plugin {
	
	protected PlatformPlugin plugin;
	
	public Plugin () { }
}

public class iOSPlugin : PlatformPlugin {

	public iOSPlugin () { }
}
