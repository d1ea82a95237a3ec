/*
 * Saves and loads objects of type T either as indented XML or through BinaryFormatter, with XML as
 * the default format. The public Load and Save dispatch to private helpers. XML is written without
 * namespace declarations and through a writer that always emits full end tags. Binary loading
 * installs a SerializedTypeBinder built for T, and the Stream overload of Load reads XML only.
 */
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectXMLSerializer<T> where T : class
{
	public class XmlTextWriterFull : XmlTextWriter
	{
		public XmlTextWriterFull(TextWriter sink) : base(sink)
		{
			this.Formatting = Formatting.Indented;
		}
		
		/// <summary>
		/// An empty element is written as a start tag followed by a separate end tag instead of the
		/// self-closing short form.
		/// </summary>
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
	
	private static T LoadFromDocumentFormat (string path)
	{
		T loadedObject = null;
		using (TextReader reader = new StreamReader(path))
		{
			var serializer = new XmlSerializer(typeof(T));
			// The as cast yields null instead of throwing when the deserialized object is not a T.
			loadedObject = serializer.Deserialize(reader) as T;
		}
		return loadedObject;
	}
	
	private static T LoadFromDocumentFormat (Stream stream)
	{
		T loadedObject = null;
		// Disposing the StreamReader also closes the caller's stream, so that stream cannot be
		// read again after Load.
		using (TextReader reader = new StreamReader(stream))
		{
			var serializer = new XmlSerializer(typeof(T));
			loadedObject = serializer.Deserialize(reader) as T;
		}
		return loadedObject;
	}
	
	private static T LoadFromBinaryFormat (string path)
	{
		T loadedObject = null;
		// FileMode.Open throws if the file is absent.
		using (Stream stream = new FileStream(path, FileMode.Open))
		{
			var formatter = new BinaryFormatter();
			formatter.Binder = new SerializedTypeBinder(typeof(T));
			loadedObject = formatter.Deserialize(stream) as T;
		}
		return loadedObject;
	}
	
	private static void SaveToDocumentFormat (T serializableObject, string path)
	{
		using (TextWriter writer = new StreamWriter(path))
		{
			var ns = new XmlSerializerNamespaces();
			// An empty prefix mapped to an empty namespace keeps XmlSerializer from adding its
			// default xsi and xsd declarations to the root element.
			ns.Add(string.Empty, string.Empty);
			var serializer = new XmlSerializer(typeof(T));
			serializer.Serialize(new XmlTextWriterFull(writer), serializableObject, ns);
		}
	}
	
	private static void SaveToBinaryFormat (T serializableObject, string path)
	{
		// FileMode.Create overwrites any existing file at path.
		using (Stream stream = new FileStream(path, FileMode.Create))
		{
			var formatter = new BinaryFormatter();
			formatter.Serialize(stream, serializableObject);
		}
	}
	
	public static T Load (string path, SerializedFormat serializedFormat = SerializedFormat.Document)
	{
		T loadedObject = null;
		switch (serializedFormat)
		{
			case SerializedFormat.Binary:
				loadedObject = LoadFromBinaryFormat(path);
				break;
			case SerializedFormat.Document:
			// Any value other than Binary, including undefined enum values, falls through to XML.
			default:
				loadedObject = LoadFromDocumentFormat(path);
				break;
		}
		return loadedObject;
	}
	
	public static T Load (Stream stream)
	{
		return LoadFromDocumentFormat(stream);
	}
	
	public static void Save (T serializableObject, string path, SerializedFormat serializedFormat = SerializedFormat.Document)
	{
		switch (serializedFormat)
		{
			case SerializedFormat.Binary:
				SaveToBinaryFormat(serializableObject, path);
				break;
			case SerializedFormat.Document:
			default:
				SaveToDocumentFormat(serializableObject, path);
				break;
		}
	}
	
}
