/*
 * Does the same XML or binary save and load as the generic serializer, but takes the target type
 * at run time. Each public method first stores that type in the static currentType, and the
 * private helpers read it from there. Loaded objects come back as plain object without any type
 * check. The Stream overload of Load reads XML only.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectXMLSerializerNoTemplates
{
	public class XmlTextWriterFull : XmlTextWriter
	{
		public XmlTextWriterFull(TextWriter sink) : base(sink)
		{
			this.Formatting = Formatting.Indented;
		}
		
		public override void WriteEndElement ()
		{
			base.WriteFullEndElement ();
		}
		
	}
	
	public enum SerializedFormat
	{
		Binary,
		Document
	}
	
	/// <summary>
	/// The helpers read this field rather than taking the type as a parameter, so it must be set
	/// first, as each public method does; the field is shared by every caller.
	/// </summary>
	static Type currentType;
	
	private static object LoadFromDocumentFormat (string path)
	{
		object loadedObject = null;
		using (TextReader reader = new StreamReader(path))
		{
			var serializer = new XmlSerializer(currentType);
			// There is no cast here, so the caller receives whatever object XmlSerializer produces
			// for currentType.
			loadedObject = serializer.Deserialize (reader);
		}
		return loadedObject;
	}

	private static object LoadFromDocumentFormat (Stream stream)
	{
		object loadedObject = null;
		// Disposing the reader also closes the stream the caller passed in.
		using (TextReader reader = new StreamReader(stream))
		{
			var serializer = new XmlSerializer(currentType);
			loadedObject = serializer.Deserialize (reader);
		}
		return loadedObject;
	}

	private static object LoadFromBinaryFormat (string path)
	{
		object loadedObject = null;
		using (Stream stream = new FileStream(path, FileMode.Open))
		{
			var formatter = new BinaryFormatter();
			// The binder is built from whichever type the last public call stored.
			formatter.Binder = new SerializedTypeBinder(currentType);
			loadedObject = formatter.Deserialize (stream);
		}
		return loadedObject;
	}

	private static void SaveToDocumentFormat (object serializableObject, string path)
	{
		using (TextWriter writer = new StreamWriter(path))
		{
			var ns = new XmlSerializerNamespaces();
			ns.Add(string.Empty, string.Empty);
			var serializer = new XmlSerializer(currentType);
			serializer.Serialize (new XmlTextWriterFull(writer), serializableObject, ns);
		}
	}

	private static void SaveToBinaryFormat (object serializableObject, string path)
	{
		using (Stream stream = new FileStream(path, FileMode.Create))
		{
			var formatter = new BinaryFormatter();
			// BinaryFormatter writes the object's own runtime type; currentType plays no part in
			// binary saving.
			formatter.Serialize (stream, serializableObject);
		}
	}
	
	public static object Load (string path, Type type, SerializedFormat serializedFormat = SerializedFormat.Document)
	{
		currentType = type;
		object loadedObject = null;
		switch (serializedFormat)
		{
			case SerializedFormat.Binary:
				loadedObject = LoadFromBinaryFormat(path);
				break;
			case SerializedFormat.Document:
			default:
				// Any value other than Binary falls back to XML.
				loadedObject = LoadFromDocumentFormat (path);
				break;
		}
		return loadedObject;
	}

	public static object Load (Stream stream, Type type)
	{
		currentType = type;
		return LoadFromDocumentFormat(stream);
	}
	
	public static void Save (object serializableObject, string path, Type type, SerializedFormat serializedFormat = SerializedFormat.Document)
	{
		currentType = type;
		switch (serializedFormat)
		{
			case SerializedFormat.Binary:
				SaveToBinaryFormat (serializableObject, path);
				break;
			case SerializedFormat.Document:
			default:
				SaveToDocumentFormat(serializableObject, path);
				break;
		}
	}

}
