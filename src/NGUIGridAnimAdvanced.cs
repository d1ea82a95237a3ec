/*
 * Lays out this grid's children on a cell lattice anchored at a chosen pivot, optionally sorting
 * them first and tweening them into place. Reposition gathers the children and orders them by a
 * leading number or by name. It then counts rows and columns and walks the list, giving each child
 * a local position from its index within a line and its line index. Positions are either set at
 * once or animated with HOTween. Afterwards the grid may be pulled back inside its panel, and
 * onReposition is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

public class NGUIGridAnimAdvanced : UIGrid {

    /// <summary>
    /// Applied only when sorted is on: Descending reverses whichever order the numeric or name sort
    /// produced.
    /// </summary>
    public SortDirection sort;

    /// <summary>
    /// When true and the game is running, children move to their new spots over half a second; in
    /// edit mode positions are always set directly.
    /// </summary>
    public bool RepositionTween;

    /// <summary>
    /// Hides the base class pivot with a field of its own, which the layout switch reads; it
    /// defaults to Left.
    /// </summary>
    public new UIWidget.Pivot pivot = UIWidget.Pivot.Left;

    #region Methods

    /// <summary>
    /// ContextMenu lets Reposition be run from the component's inspector menu, in edit mode as
    /// well.
    /// </summary>
    [ContextMenu("Execute")]
    public override void Reposition() 
    {
        // While playing, an active grid that has not initialised yet only marks a reposition as
        // pending instead of laying out now.
        if (Application.isPlaying && !this.mInitDone && NGUITools.GetActive(this))
        {
            this.mReposition = true;
        }
        else
        {
            // In every other case the grid initialises on demand and clears the pending flag
            // before laying out.
            if (!this.mInitDone)
            {
                this.Init();
            }
            this.mReposition = false;
            Transform cachedTransform = this.transform;
            float x = 0f;
            float y = 0f;
            float rows = 0f;
            float columns = 0f;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < cachedTransform.childCount; i++)
            {
                Transform child = cachedTransform.GetChild(i);
                if (child)
                {
                    // With hideInactive on, inactive children are left out of the list entirely,
                    // so they neither take a cell nor get moved.
                    if (!hideInactive || (hideInactive && NGUITools.GetActive(child.gameObject)))
                        list.Add(child);
                }
            }
            if (base.sorted)
            {
                
                if (cachedTransform.childCount > 0)
                {
                    int temp;
                    // Only the first character of the first child in transform order picks the
                    // sort: a digit selects numeric ordering, anything else selects name order.
                    if (Int32.TryParse(cachedTransform.GetChild(0).name[0].ToString(), out temp))
                    {
                        try
                        {
                            // The number is the text before the '-', minus one character for the
                            // space: '12 - Apples' has '-' at index 3, giving Substring(0, 2) =
                            // '12'. A name with no '-' or a non-numeric prefix throws inside
                            // ToList, so list is never reassigned: children keep transform order
                            // and only the warning is logged.
                            list = list.OrderBy(n => int.Parse(n.name.Substring(0, n.name.IndexOf('-') - 1).Trim()))
                                .ToList();
                        }
                        catch
                        {
                            Debug.LogWarning("Grid items must have the following sintax: '{Number} - {Text}'");
                        }
                    }
                    else
                        list.Sort(UIGrid.SortByName);
                    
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
                    // Horizontal lines are rows. For example, 7 items with maxPerLine 3 give
                    // ceil(7/3) = 3 rows and 3 columns. With maxPerLine 0 everything goes on one row.
                    rows = (this.maxPerLine != 0) ? Mathf.Ceil((float)count / this.maxPerLine) : 1f;
                    columns = (this.maxPerLine != 0) ? this.maxPerLine : count;
                    break;
                case UIGrid.Arrangement.Vertical:
                    // Vertical lines are columns of maxPerLine items. With maxPerLine 0 everything
                    // goes in one column.
                    rows = (this.maxPerLine != 0) ? this.maxPerLine : count;
                    columns = (this.maxPerLine != 0) ? Mathf.Ceil((float)count / this.maxPerLine) : 1f;
                    break;
            }
            // x is the position within the current line and y is the line index. Each pivot
            // case advances x and wraps it at maxPerLine.
            for (int j = 0; j < count; j++)
            {
                Transform child = list[j];
                Vector3 result = child.localPosition;
                // Only x and y are laid out; each child keeps its own local z.
                float z = child.localPosition.z;
                
                switch (this.pivot)
                {
                    // Top-left anchor: horizontal lines run right and step down one cellHeight per
                    // row, and vertical lines run down and step right per column.
                    case UIWidget.Pivot.TopLeft:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3(this.cellWidth * x, -this.cellHeight * y, z);
                        }
                        else
                        {
                            result = new Vector3(this.cellWidth * y, -this.cellHeight * x, z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Top:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // The Top pivot centres each line horizontally. With maxPerLine 3, x
                            // runs 0..2 and (3 - 1) / 2 = 1 is subtracted, giving -1, 0 and 1 cell
                            // widths; with maxPerLine 0 the single line is centred using count -
                            // 1.
                            result = new Vector3(this.cellWidth * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), -this.cellHeight * y, z);
                        }
                        else
                        {
                            // Vertical columns are centred as a group: with 3 columns, indices
                            // 0..2 become -1, 0 and 1 cell widths.
                            result = new Vector3(this.cellWidth * (y - (columns - 1f) / 2f), -this.cellHeight * x, z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.TopRight:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Horizontal rows run leftwards because x is decremented: 0, then
                            // -cellWidth, then -2 cellWidth, wrapping at -maxPerLine onto the next
                            // row down.
                            result = new Vector3(this.cellWidth * x, -this.cellHeight * y, z);
                        }
                        else
                        {
                            // The right-hand pivots step x downward, so items run in the
                            // negative direction. They wrap when x reaches -maxPerLine.
                            result = new Vector3(-this.cellWidth * y, this.cellHeight * x, z);
                        }
                        x -= 1f;
                        if (x <= -this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Left:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Left pivot: rows start at the origin and run right, and the block of
                            // rows is centred vertically; with 3 rows, y = 0..2 gives +1, 0 and -1
                            // cell heights.
                            result = new Vector3(this.cellWidth * x, -this.cellHeight * (y - (rows - 1f) / 2f), z);
                        }
                        else
                        {
                            // Vertical: each column is centred on the vertical axis and columns
                            // step right; x grows upwards here because cellHeight is positive.
                            result = new Vector3(this.cellWidth * y, this.cellHeight * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;

                    case UIWidget.Pivot.Center:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Example with 7 items, maxPerLine 3 and 3 rows: index 3 has x 0 and y
                            // 1, giving (0 - 1) * cellWidth and -(1 - 1) * cellHeight, which is
                            // (-cellWidth, 0).
                            result = new Vector3(this.cellWidth * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), -this.cellHeight * (y - (rows - 1f) / 2f), z);
                        }
                        else
                        {
                            // Vertical centring mirrors the horizontal case, with columns laid out
                            // right to left because -cellWidth multiplies the centred column
                            // index.
                            result = new Vector3(-this.cellWidth * (y - (columns - 1f) / 2f), this.cellHeight * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Right:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Right pivot: rows run leftwards from the origin because cellWidth is
                            // negated while x still increases; the rows are centred vertically as
                            // with Left.
                            result = new Vector3(-this.cellWidth * x, -this.cellHeight * (y - (rows - 1f) / 2f), z);
                        }
                        else
                        {
                            result = new Vector3(-this.cellWidth * y, this.cellHeight * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.BottomLeft:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // Bottom-left: a positive cellHeight makes successive rows, or the
                            // items within a vertical column, climb upwards from the origin.
                            result = new Vector3(this.cellWidth * x, this.cellHeight * y, z);
                        }
                        else
                        {
                            result = new Vector3(this.cellWidth * y, this.cellHeight * x, z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                    case UIWidget.Pivot.Bottom:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            // The Bottom pivot centres lines horizontally like Top but stacks rows
                            // upwards.
                            result = new Vector3(this.cellWidth * (x - ((this.maxPerLine != 0) ? (this.maxPerLine - 1) : (count - 1)) / 2f), this.cellHeight * y, z);
                        }
                        else
                        {
                            result = new Vector3(this.cellWidth * (y - (columns - 1f) / 2f), this.cellHeight * x, z);
                        }
                        x += 1f;
                        if (x >= this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;

                    case UIWidget.Pivot.BottomRight:
                        if (this.arrangement == UIGrid.Arrangement.Horizontal)
                        {
                            result = new Vector3(this.cellWidth * x, this.cellHeight * y, z);
                        }
                        else
                        {
                            // x steps negative, so -cellHeight * x climbs upwards while -cellWidth
                            // * y moves each new column to the left.
                            result = new Vector3(-this.cellWidth * y, -this.cellHeight * x, z);
                        }
                        x -= 1f;
                        if (x <= -this.maxPerLine && this.maxPerLine > 0)
                        {
                            x = 0f;
                            y += 1f;
                        }
                        break;
                }
                // HOTween animates localPosition over 0.5 seconds, so a child's position read
                // right after this call has not reached result yet.
                if (RepositionTween && Application.isPlaying)
                {
                    HOTween.To(child, 0.5f, "localPosition", result);
                }
                else
                    child.localPosition = result;
            }
            // With keepWithinPanel on and a panel found, the grid transform is shifted so that its
            // contents fit the panel's bounds.
            if (this.keepWithinPanel && this.mPanel != null)
            {
                this.mPanel.ConstrainTargetToBounds(cachedTransform, true);
            }
            // onReposition fires once layout has been issued, whether positions were set directly
            // or only tweens were started.
            if (this.onReposition != null)
            {
                this.onReposition();
            }
        }
    }

    #endregion

    #region Enum

    public enum SortDirection
    {
        Ascending,
        Descending,
    }

    #endregion
}
