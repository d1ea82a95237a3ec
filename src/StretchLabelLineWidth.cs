/*
 * Sets this label's width on each update to the screen width in UIRoot units, scaled and offset.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class StretchLabelLineWidth : Stretch
{
    private UILabel label;

    public Style style;
    public float offsetSize;
    public float relativeSize = 1;

    protected override void Awake()
    {
        base.Awake();

        this.label = GetComponent<UILabel>();
    }

    public override void DoStretch()
    {
        if (this.style == Style.None) return;

        float screenAspectRatio = (float)Screen.width / (float)Screen.height;

        // Example: a 16:9 screen with activeHeight 720, relativeSize 1 and offset 0 gives 1.778 ×
        // 720 = 1280.
        this.label.width = Mathf.RoundToInt(screenAspectRatio * this.uiRoot.activeHeight * this.relativeSize + offsetSize);
    }

    public enum Style
    {
        None,
        Horizontal
    }
}
