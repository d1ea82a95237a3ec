using System;

/// <summary>
/// A condition of a virtual axis. An abstract class rather than an interface, because
/// XmlSerializer refuses members typed as interfaces.
/// </summary>
[Serializable]
public abstract class IEvaluable {

	/// <summary>
	/// Prepares the condition once, after it has been read from XML.
	/// </summary>
	public abstract void Load ();

	/// <summary>
	/// Whether the condition holds this frame; called once per frame.
	/// </summary>
	public abstract bool Evaluate ();
}
