using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;

/// <summary>
/// I18n string data class.
/// It is used by LocaleManager.LocaleData generically.
/// </summary>
[System.Serializable]
public class I18nString : IXmlSerializable {

	#region VARIABLES

	/// <summary>
	/// The translated strings.
	/// </summary>
	private Dictionary<string, string> translatedStrings = new Dictionary<string, string>();

	#endregion

	#region GETTERS AND SETTERS

	/// <summary>
	/// Order follows Dictionary enumeration, which is not guaranteed to match file order, and each
	/// call copies the whole dictionary.
	/// </summary>
	public string this[int index] {
		get { return translatedStrings.ToList() [index].Value; }
	}

	public string this[string lang] {
		// A missing language yields an empty string instead of throwing.
		get { return translatedStrings.ContainsKey (lang) ? translatedStrings [lang] : string.Empty; }
		set { translatedStrings [lang] = value; }
	}

	#endregion

	#region METHODS

	/// <summary>
	/// Adds the string for the given locale.
	/// </summary>
	/// <param name="locale">Locale.</param>
	/// <param name="text">Text.</param>
	private void AddString(string locale, string text) {
		// Add throws on a duplicate language element within one text.
		translatedStrings.Add (locale, text);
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
		// Must be captured before Read, because Read moves past the start element and
		// IsEmptyElement then describes a different node.
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read ();

		if (wasEmpty)
			return;

		while(reader.NodeType != XmlNodeType.EndElement) {

			// Each child element's name is the language code and its text content the translation.
			AddString (reader.LocalName, reader.ReadString ());

			reader.Read ();
		}

		// Moves past the text's closing element, as the empty case above does.
		reader.ReadEndElement ();
	}

	/// <summary>
	/// Writes the xml (save XML).
	/// </summary>
	/// <param name="writer">Writer.</param>
	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<string, string> s in translatedStrings) {
			writer.WriteStartElement (s.Key);
			// CDATA keeps markup characters in translations unescaped.
			writer.WriteCData (s.Value);
			writer.WriteEndElement ();
		}
	}

	#endregion

	#region OVERRIDES

	/// <summary>
	/// Lets an I18nString be used as a string, resolving to the current language; null converts to
	/// an empty string.
	/// </summary>
	public static implicit operator string (I18nString src) {
		if (src == null)
			return string.Empty;
		return src [LocaleManager.CurrentLanguage];
	}

	#endregion
}
