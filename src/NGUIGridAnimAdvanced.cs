using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Grid that places children around a chosen pivot, optionally sorts them by a leading number or by
/// name, and can tween them into place.
/// </summary>
public class NGUIGridAnimAdvanced : UIGrid {

    public NGUIGridAnimAdvanced.SortDirection sort;

    public bool RepositionTween;

    /// <summary>
    /// Hides the base pivot; only this field drives the layout below.
    /// </summary>
    public new UIWidget.Pivot pivot = UIWidget.Pivot.Left;

    #region Methods

    [ContextMenu("Execute")]
    public override void Reposition() 
    {
        // In play mode, layout waits for initialisation; setting the flag defers it until the base
        // grid runs it.
        if (Application.isPlaying && !this.mInitDone && NGUITools.GetActive(this))
        {
            this.mReposition = true;
        }
        else
        {
            if (!this.mInitDone)
            {
                this.Init();
            }
            this.mReposition = false;
            Transform cachedTransform = this.transform;
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            float num4 = 0f;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < cachedTransform.childCount; i++)
            {
                Transform child = cachedTransform.GetChild(i);
                if (child)
                {
                    // With hideInactive set, inactive children are left out of the layout and keep
                    // their current position.
                    if (!hideInactive || (hideInactive && NGUITools.GetActive(child.gameObject)))
                        list.Add(child);
                }
            }
            if (base.sorted)
            {
                
                if (cachedTransform.childCount > 0)
                {
                    int temp;
                    // Only the first child's first character chooses the sort mode, so every item
                    // is parsed as numbered if that one is.
                    if (Int32.TryParse(cachedTransform.GetChild(0).name[0].ToString(), out temp))
                    {
                        try
                        {
                            // The key is the text before the '-' minus one more character, so "12
                            // - Foo" gives "12". A name without '-' makes the length negative and
                            // throws.
                            list = list.OrderBy(n => int.Parse(n.name.Substring((0), n.name.IndexOf('-') - 1).Trim()))
                                .ToList();
                        }
                        catch
                        {
                            // If any name fails to parse, the list stays in child order and only
                            // this warning is logged.
                            Debug.LogWarning("Grid items must have the following sintax: '{Number} - {Text}'");
                        }
                    }
                    else
                        list.Sort(new Comparison<Transform>(UIGrid.SortByName));
                    
                    // Descending reverses whichever ascending order was produced above.
                    if (sort == SortDirection.Descending)
                    {
                        list.Reverse();
                    }
                        
                }

            }
            int count = list.Count;
            switch (this.arrangement)
            {
                case UIGrid.Arrangement.Horizontal:
                    // num3 is the number of rows for horizontal layout. For example, 7 items with
                    // maxPerLine 3 give ceil(7/3) = 3 rows and num4 = 3 columns. With maxPerLine 0
                    // everything goes on one row.
                    num3 = (float)((this.maxPerLine != 0) ? Mathf.Ceil((float)count / (float)this.maxPerLine) : 1f);
                    num4 = (float)((this.maxPerLine != 0) ? this.maxPerLine : count);
                    break;
                case UIGrid.Arrangement.Vertical:
                    // For vertical layout num3 is the items per column and num4 is the column
                    // count.
                    num3 = (float)((this.maxPerLine != 0) ? this.maxPerLine : count);
                    num4 = (float)((this.maxPerLine != 0) ? Mathf.Ceil((float)count / (float)this.maxPerLine) : 1f);
                    break;
            }
            // num is the position within the current line and num2 is the line index. Each pivot
            // case advances num and wraps it at maxPerLine.
            for (int j = 0; j < count; j++)
            {
                Transform transform = list[j];
                Vector3 result = transform.localPosition;
                float z = transform.localPosition.z;
                
                // A pivot not handled here leaves result at the child's current position.
                switch (this.pivot)
                {
                    case UIWidget.Pivot.TopLeft:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * num, -(float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            result = new Vector3((float)this.cellWidth * num2, -(float)this.cellHeight * num, z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Top:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Centres the line around x = 0. For example, with maxPerLine 3, slots
                            // 0..2 map to -1, 0 and +1 cell widths.
                            result = new Vector3((float)this.cellWidth * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), -(float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            result = new Vector3((float)this.cellWidth * (num2 - (num4 - 1f) / 2f), -(float)this.cellHeight * num, z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.TopRight:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * num, -(float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            // The right-hand pivots step num downward, so items run in the
                            // negative direction. They wrap when num reaches -maxPerLine.
                            result = new Vector3(-(float)this.cellWidth * num2, (float)this.cellHeight * num, z);
                        }
                        num -= 1f;
                        if (num <= (float)(-(float)this.maxPerLine) && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Left:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Centres the block of rows vertically. For example, with 3 rows, rows
                            // 0..2 sit at +1, 0 and -1 cell heights.
                            result = new Vector3((float)this.cellWidth * num, -(float)this.cellHeight * (num2 - (num3 - 1f) / 2f), z);
                        }
                        else
                        {
                            result = new Vector3((float)this.cellWidth * num2, (float)this.cellHeight * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;

                    case UIWidget.Pivot.Center:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), -(float)this.cellHeight * (num2 - (num3 - 1f) / 2f), z);
                        }
                        else
                        {
                            result = new Vector3(-(float)this.cellWidth * (num2 - (num4 - 1f) / 2f), (float)this.cellHeight * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Right:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3(-(float)this.cellWidth * num, -(float)this.cellHeight * (num2 - (num3 - 1f) / 2f), z);
                        }
                        else
                        {
                            result = new Vector3(-(float)this.cellWidth * num2, (float)this.cellHeight * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.BottomLeft:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * num, (float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            result = new Vector3((float)this.cellWidth * num2, (float)this.cellHeight * num, z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Bottom:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * (num - (float)((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), (float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            result = new Vector3((float)this.cellWidth * (num2 - (num4 - 1f) / 2f), (float)this.cellHeight * num, z);
                        }
                        num += 1f;
                        if (num >= (float)this.maxPerLine && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;

                    case UIWidget.Pivot.BottomRight:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3((float)this.cellWidth * num, (float)this.cellHeight * num2, z);
                        }
                        else
                        {
                            result = new Vector3(-(float)this.cellWidth * num2, -(float)this.cellHeight * num, z);
                        }
                        num -= 1f;
                        if (num <= (float)(-(float)this.maxPerLine) && this.maxPerLine > 0)
                        {
                            num = 0f;
                            num2 += 1f;
                        }
                        break;
                }
                if (RepositionTween && Application.isPlaying)
                {
                    // The tween starts from the current position, so repeated calls retarget the
                    // motion instead of snapping.
                    HOTween.To(transform, 0.5f, "localPosition", result);
                }
                else
                    transform.localPosition = result;
            }
            // Runs right after the positions are set, so a running tween has not yet moved the
            // children when the panel is constrained.
            if (this.keepWithinPanel && this.mPanel != null)
            {
                this.mPanel.ConstrainTargetToBounds(cachedTransform, true);
            }
            if (this.onReposition != null)
            {
                this.onReposition();
            }
        }
    }

    #endregion

    #region Enum

    /// <summary>
    /// Only applied when the base sorted flag is set.
    /// </summary>
    public enum SortDirection : int
    {
        Ascending,
        Descending,
    }

    #endregion
}
