/*
 * Creates an 8x8 placeholder texture at construction with the chosen format, mipmap flag and wrap
 * mode, so Texture is never null before loading. When the request finishes, the downloaded image
 * is loaded into that same texture and OnTextureCompleted passes it on. Clear and Destroy both
 * release the texture with GameObject.Destroy; Clear then builds a fresh placeholder so the object
 * can be reused.
 */
using UnityEngine;

public class TextureDownload : Download {

	private Texture2D				texture;
	private bool					mipmap;
	private TextureWrapMode			wrapMode			= TextureWrapMode.Clamp;
	private TextureFormat			format				= TextureFormat.DXT5;

	public delegate void	CompleteHandler				(TextureDownload sender, Texture2D texture);
	public event CompleteHandler	OnTextureCompleted;

	//________________________________________________________

	public Texture2D Texture { get { return texture; } }

	//________________________________________________________

	public TextureDownload (string path, PriorityType priority = Download.PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) : base (path, priority) {
		this.wrapMode = wrapMode;
		Init();
	}

	public TextureDownload (string path, TextureFormat format, bool mipmap, PriorityType priority = Download.PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) : base (path, priority) {
		this.format		= format;
		this.mipmap		= mipmap;
		this.wrapMode	= wrapMode;
		Init();
	}

	//________________________________________________________
	
	private void Init () {
		// The 8x8 size only matters until LoadImageIntoTexture runs, because that call resizes the
		// texture to match the downloaded image.
		texture			= new Texture2D(8, 8, format, mipmap);
		texture.wrapMode= wrapMode;
	} 

	//________________________________________________________

	protected override void DownloadCompleted () {
		www.LoadImageIntoTexture( texture );
		base.DownloadCompleted();
		// The handler runs after base.DownloadCompleted and before Dispose, so subscribers receive
		// the filled texture.
		if (OnTextureCompleted != null) OnTextureCompleted(this, Texture);
		Dispose ();
	}

	//________________________________________________________
	
	public void Clear () {
		// Destroy also nulls OnTextureCompleted, so subscribers must register again after Clear.
		Destroy ();
		texture			= new Texture2D(8, 8, format, mipmap);
		texture.wrapMode= wrapMode;
	}

	//________________________________________________________

	public override void Destroy () {
		OnTextureCompleted = null;
		GameObject.Destroy(texture);
		texture = null;
		base.Destroy ();
	}
}
