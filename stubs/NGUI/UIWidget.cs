// Stand-in for NGUI: the widgets (UIWidget, UILabel, UISprite, UITexture). They keep size, pivot and colour; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; OnResize(); } }
    public int height { get { return mHeight; } set { mHeight = value; OnResize(); } }
    public Transform cachedTransform { get { return transform; } }

    /// <summary>(0,0) for the bottom left corner, (1,1) for the top right.</summary>
    public Vector2 pivotOffset { get { return PivotOffset(mPivot); } }

    public static Vector2 PivotOffset(Pivot p)
    {
        int i = (int)p;
        return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
    }

    /// <summary>Bottom left and top right corners in the widget's own space.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            return new[] { new Vector3(x0, y0, 0f), new Vector3(x0 + mWidth, y0 + mHeight, 0f) };
        }
    }

    protected virtual void OnResize() { }

    /// <summary>Snaps the widget to whole pixels: a rounded position and a unit scale.</summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }
}

/// <summary>Text keeps its width; the height follows the wrapped line count (glyphs half the font size wide).</summary>
public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";
    public int fontSize = 20;

    public string text { get { return mText; } set { mText = value ?? ""; OnResize(); } }

    protected override void OnResize()
    {
        int perLine = Mathf.Max(1, mWidth / Mathf.Max(1, fontSize / 2));
        int lines = 0;
        foreach (string line in mText.Split('\n'))
            lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
        mHeight = lines * fontSize;
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>Takes the size of the shown part of the texture.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture == null) return;
        mWidth = Mathf.RoundToInt(mainTexture.width * Mathf.Abs(uvRect.width));
        mHeight = Mathf.RoundToInt(mainTexture.height * Mathf.Abs(uvRect.height));
    }
}
