using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class LocaleManager {

	#region VARIABLES

	private static LocaleData data;

	private static bool loaded = false;
	/// <summary>
	/// The texts.
	/// </summary>
	private static Dictionary<string, I18nString> texts = new Dictionary<string, I18nString>();

	#endregion

	#region DELEGATES

	public delegate void TextLoadedHandler();
	public delegate void LanguageChangedHandler();

	#endregion

	#region EVENTS

	public static event TextLoadedHandler OnTextLoaded;		// Event invoked when the text is loaded
	public static event LanguageChangedHandler OnLanguageChanged;	// Event invoked when language is changed

	#endregion

	#region GETTERS AND SETTERS

	public static bool Loaded { get { return loaded; }}

	/// <summary>
	/// data is null until a load happens, so this and the language properties throw before then.
	/// </summary>
	public static LocaleData.TextGroupData[] TextGroups { get { return data.TextGroups; }}

	public static string[] TextKeys { get { return texts.Keys.ToArray (); } }

	public static string[] AvailableLanguages { get { return data.AvailableLanguages; } }

	public static string DefaultLanguage { get { return data.DefaultLanguage; } }

	public static string CurrentLanguage {
		get { return data.CurrentLanguage; }
		set {
			// Unknown languages are logged and ignored, leaving the current language and listeners
			// untouched.
			if (data.AvailableLanguages.FirstOrDefault(l => l == value) == null)
				Debug.LogError ("Language '" + value + "' not found in available languages");
			else {
				data.CurrentLanguage = value;
				
				if (OnLanguageChanged != null)
					OnLanguageChanged.Invoke ();
			}
		}
	}

	#endregion

	#region GENERIC METHODS

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public static void Reset () {
		// Clears subscribers too, so components that subscribed earlier stop receiving changes
		// until they subscribe again.
		loaded = false;
		data = null;
		texts.Clear ();
		OnTextLoaded = null;
		OnLanguageChanged = null;
	}

	/// <summary>
	/// Load this instance.
	/// </summary>
	public static void Load () {
		Load (Config.GetDefaultDataPath (true) + "/xml/texts.xml");
	}

	/// <summary>
	/// Load the specified path in the WWW format (asset bundles).
	/// </summary>
	/// <param name="wwwPath">Www path.</param>
	public static void Load (string wwwPath) {
		// The WWW scheme prefix is stripped so the path can be read as a plain file.
		Load (ObjectXMLSerializer<LocaleManager.LocaleData>.Load (wwwPath.Replace("file://", string.Empty), ObjectXMLSerializer<LocaleManager.LocaleData>.SerializedFormat.Document));
	}

	/// <summary>
	/// Loads from resources.
	/// </summary>
	/// <param name="path">Path.</param>
	public static void LoadFromResources (string path = "xml/texts") {
		TextAsset asset = Resources.Load (path) as TextAsset;
		// Throws if no TextAsset exists at the path, since asset is then null.
		Load (ObjectXMLSerializer<LocaleManager.LocaleData>.Load (new MemoryStream (asset.bytes)));
	}

	/// <summary>
	/// Load the specified data.
	/// </summary>
	/// <param name="data">Data.</param>
	private static void Load (LocaleData data) {
		// Assigns the static field, not the parameter, which shadows it.
		LocaleManager.data = data;
		
		// language specified in XML against the system language
		data.CurrentLanguage = data.DefaultLanguage;
		
		// Outside play mode data is set but loaded stays false and no events fire.
		if (Application.isPlaying) {
			loaded = true;
			
			// Text-loaded listeners run before language-changed ones, so they see the texts first.
			if (OnTextLoaded != null)
				OnTextLoaded.Invoke ();
			if (OnLanguageChanged != null)
				OnLanguageChanged.Invoke ();
		}
	}

	#endregion

	#region NETWORK METHODS

	private static void download_OnXmlCompleted (XmlDownload sender, XmlDocument doc) {
		// Same steps as Load(LocaleData), fed from the downloaded bytes.
		data = ObjectXMLSerializer<LocaleManager.LocaleData>.Load (new MemoryStream (sender.Bytes));
		
		// language specified in XML against the system language
		data.CurrentLanguage = data.DefaultLanguage;
		
		if (Application.isPlaying) {
			loaded = true;
			
			if (OnTextLoaded != null)
				OnTextLoaded.Invoke ();
			if (OnLanguageChanged != null)
				OnLanguageChanged.Invoke ();
		}
	}

	#endregion

	/// <summary>
	/// Gets the text with the giving id from the current language.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="id">Identifier.</param>
	public static I18nString GetText (string id) {
		if (texts.ContainsKey (id))
			return texts [id];

		// Logs and returns null; callers converting to string then get an empty string.
		Debug.LogError ("Text with ID: '" + id + "' not found.");
		return null;
	}

	/// <summary>
	/// Locale data class.
	/// </summary>
	[Serializable]
	[XmlRoot("config", Namespace = "")]
	public class LocaleData {

		#region VARIABLES

		/// <summary>
		/// The default language.
		/// </summary>
		private string defaultLanguage;

		/// <summary>
		/// The current language.
		/// </summary>
		private string currentLanguage;

		/// <summary>
		/// The available languages.
		/// </summary>
		private string[] availableLanguages;

		/// <summary>
		/// The text group.
		/// </summary>
		private TextGroupData[] textGroups;

		#endregion

		#region GETTERS AND SETTERS

		[XmlElement("default_language")]
		public string DefaultLanguage {
			get { return defaultLanguage; }
			set { defaultLanguage = value; }
		}

		public string CurrentLanguage {
			get { return currentLanguage; }
			set { currentLanguage = value; }
		}

		[XmlArray("available_languages")]
		[XmlArrayItem("language", typeof(string))]
		public string[] AvailableLanguages {
			get { return availableLanguages; }
			set { availableLanguages = value; }
		}

		[XmlArray("text_groups")]
		[XmlArrayItem("text_group", typeof(TextGroupData))]
		public TextGroupData[] TextGroups {
			get { return textGroups;}
			set { textGroups = value; }
		}

		#endregion

		/// <summary>
		/// Text Group data class.
		/// </summary>
		public class TextGroupData : IXmlSerializable {

			#region VARIABLES

			/// <summary>
			/// The identifier for the group.
			/// </summary>
			private string groupId;

			/// <summary>
			/// The texts.
			/// </summary>
			private Dictionary<string, I18nString> texts = new Dictionary<string, I18nString>();

			#endregion

			#region METHODS

			/// <summary>
			/// Keys are joined with a slash for dropdown display, while the global dictionary uses
			/// an underscore.
			/// </summary>
			public string[] GetPopupKeys()
			{
				string[] keys = new string[texts.Count];

				int i = 0;
				foreach (KeyValuePair<string, I18nString> kvp in texts)
				{
					keys[i] = groupId + "/" + kvp.Key;
					i++;
				}

				return keys;
			}

			/// <summary>
			/// Gets the schema.
			/// </summary>
			/// <returns> null (IXmlSerializable implementation). </returns>
			public XmlSchema GetSchema() {
				return null;
			}

			/// <summary>
			/// Reads the xml (read method while loading XML).
			/// </summary>
			/// <param name="reader">Reader.</param>
			public void ReadXml (XmlReader reader) {
				groupId = reader.GetAttribute ("id");

				// Moves from the text_group start element to its first child.
				bool cont = reader.Read ();

				while (cont) {
					string id = reader.GetAttribute ("id");
					I18nString i18nString = new I18nString ();
					i18nString.ReadXml (reader);
					// A text without an id attribute passes null here and Add throws; duplicate
					// ids in a group also throw.
					texts.Add (id, i18nString);

					// Stops at the group's closing element.
					if (reader.NodeType == XmlNodeType.EndElement)
						cont = false;
				}

				// Moves past the group's closing element, so the serializer reads on to the next group.
				reader.Read ();

				// Add texts to locale's main dictionary
				foreach (KeyValuePair<string, I18nString> kvp in texts) {
					// Global keys are groupId_textId; the first group to register a key keeps it
					// and later duplicates are ignored.
					if (!LocaleManager.texts.ContainsKey(groupId + "_" + kvp.Key))
						LocaleManager.texts.Add (groupId + "_" + kvp.Key, kvp.Value);
				}
			}

			/// <summary>
			/// Writes the xml (save XML).
			/// </summary>
			/// <param name="writer">Writer.</param>
			public void WriteXml(XmlWriter writer) {
				// The serializer writes the text_group wrapper; this adds its id and the texts.
				writer.WriteAttributeString ("id", groupId);

				foreach (KeyValuePair<string, I18nString> kvp in texts) {
					writer.WriteStartElement ("text");
					writer.WriteAttributeString ("id", kvp.Key);
					kvp.Value.WriteXml (writer);
					writer.WriteEndElement ();
				}
			}

			#endregion
		}
	}
}
