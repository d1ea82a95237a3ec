/*
 * Turns the finished response into an XmlDocument, then calls base.DownloadCompleted and passes
 * the document to OnXmlCompleted. Destroy drops both the handlers and the document.
 */
using System.IO;
using System.Text;
using System.Xml;

public class XmlDownload : Download {
	
	private XmlDocument				xml;
	private bool					isUTF8;
	
	public delegate void	CompleteHandler				(XmlDownload sender, XmlDocument doc);
	public event CompleteHandler	OnXmlCompleted;
	
	//________________________________________________________


	public XmlDocument Xml { get { return xml; } }

	//________________________________________________________
	
	public XmlDownload (string path, bool isUTF8 = true, PriorityType priority = Download.PriorityType.Normal) : base (path, priority) {
		this.isUTF8 = isUTF8;
	}
	
	//________________________________________________________

	protected override void DownloadCompleted () {
		xml				= new XmlDocument();
		// A null resolver stops XmlDocument from loading external references such as DTDs.
		xml.XmlResolver	= null;
		if (isUTF8) {
			// The response text is encoded back into UTF-8 bytes. Otherwise the raw Bytes are
			// passed in and XmlDocument detects the encoding itself.
			byte[] bytes	= Encoding.UTF8.GetBytes(www.text);
			// Malformed XML makes Load throw XmlException, so the completion steps below are
			// skipped.
			xml.Load(new MemoryStream( bytes ) );
		} else {
			xml.Load(new MemoryStream( Bytes ) );
		}
		base.DownloadCompleted();
		if (OnXmlCompleted != null) OnXmlCompleted(this, xml);
	}
	
	//________________________________________________________
	
	public override void Destroy () {
		OnXmlCompleted = null;
		xml = null;
		base.Destroy ();
	}
}
