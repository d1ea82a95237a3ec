/*
 * Lays out a UIGrid's children around a chosen pivot, with optional ordering and an ascending or
 * descending switch. Reposition first collects the children and sorts them, either by a leading
 * number or by name. It then derives row and column counts from arrangement and maxPerLine and
 * places each child cell by cell, keeping its z. Finally it constrains the grid to its panel if
 * asked and raises onReposition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NGUIGridAdvanced : UIGrid 
{
	/// <summary>
	/// Applied after sorting; Descending reverses whichever order the sort produced.
	/// </summary>
	public enum Custom { Ascending, Descending }
	public Custom sort;

	public UIWidget.Pivot pivot = UIWidget.Pivot.Left;

	[ContextMenu("Execute")]
	public override void Reposition ()
	{
		// While playing, an active grid that has not run Init only sets the flag and returns, so
		// layout happens after Init; in any other case Init runs here first.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		else if (!mInitDone) Init();

		mReposition = false;
		Transform t = transform;
		float x = 0f;
		float y = 0f;
		float rows = 0f;
		float columns = 0f;
		
		List<Transform> list = new List<Transform>();

		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child) continue;
			
			// The condition reduces to hideInactive combined with an inactive child, so inactive
			// children are dropped only when hideInactive is set.
			if (hideInactive && (!hideInactive || !NGUITools.GetActive(child.gameObject))) continue;
			list.Add(child);
		}

		if (sorted) 
		{
			if (t.childCount > 0) 
			{
				int r;

				// Numeric ordering is chosen only when the first character of the first child's
				// name is a digit; the other children are not checked.
				if(int.TryParse(t.GetChild(0).name[0].ToString(), out r)) 
				{
					try 
					{
						// Takes the text before the first hyphen minus the character just before
						// it; for "12 - Apple" the hyphen is at index 3, so Substring(0, 2) gives
						// "12". A name with no hyphen gives length -2 and throws. ToList runs
						// inside the try, so after a failure the list keeps its collected order
						// and only the warning is logged.
						list=list.OrderBy(n => int.Parse(n.name.Substring(0, n.name.IndexOf('-') - 1).Trim())).ToList(); 
					}
					catch 
					{
						Debug.LogWarning("Grid items must have the following sintax: '{Number} - {Text}'");
					}
				}
				else 
				{
					list.Sort(SortByName);
				}

				// Also reverses the unsorted list that a failed numeric parse leaves behind.
				if (sort == Custom.Descending) 
				{
					list.Reverse ();
				}
			}
		}

		int count = list.Count;
		switch(arrangement) 
		{
			// For 7 children with maxPerLine 3, Horizontal gives rows = Ceil(7/3) = 3 and columns
			// = 3, while Vertical swaps the two; with maxPerLine 0 all children share one line.
			case Arrangement.Horizontal: rows = (maxPerLine!=0)? Mathf.Ceil(((float)count)/((float)maxPerLine)) : 1f; 
										 columns = (maxPerLine!=0)? maxPerLine : count; 
										 break;
			case Arrangement.Vertical: 	 rows = (maxPerLine!=0)? maxPerLine : count; 
										 columns = (maxPerLine!=0)? Mathf.Ceil(((float)count)/((float)maxPerLine)) : 1f; 
										 break;
		}

		// x is the position along the current line and y the line index; x returns to 0 and y
		// grows after maxPerLine items, and with maxPerLine 0 y stays 0.
		for (int i = 0; i < count; ++i)
		{
			Transform child = list[i];
			// The child's existing z is kept so that only x and y are laid out.
			float depth = child.localPosition.z;

			switch(pivot)
			{
				case UIWidget.Pivot.TopLeft: child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*x, -cellHeight*y, depth) : new Vector3(cellWidth*y, -cellHeight*x, depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				// Centering subtracts (n - 1) / 2 cells, where n is maxPerLine or, when that is 0,
				// count; with maxPerLine 3 the x values 0, 1, 2 become -1, 0, 1 cells.
				case UIWidget.Pivot.Top:	 child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), -cellHeight*y, depth) : new Vector3(cellWidth*(y - ((columns-1)/2f)), -cellHeight*x, depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				// x counts down here, so horizontally the positions run 0, -1, -2 cells leftward,
				// and the line wraps once x reaches -maxPerLine.
				case UIWidget.Pivot.TopRight:child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*x, -cellHeight*y, depth) : new Vector3(-cellWidth*y, cellHeight*x, depth);
											 x--;
											 if (x <= -maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.Left:	 child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*x, -cellHeight*(y - ((rows-1)/2f)), depth) : new Vector3(cellWidth*y, cellHeight*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.Center:  child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), -cellHeight*(y - ((rows-1)/2f)), depth) : new Vector3(-cellWidth*(y - ((columns-1)/2f)), cellHeight*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.Right:  child.localPosition = (arrangement == Arrangement.Horizontal)?  											   	   new Vector3(-cellWidth*x, -cellHeight*(y - ((rows-1)/2f)), depth) : new Vector3(-cellWidth*y, cellHeight*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.BottomLeft:child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*x, cellHeight*y, depth) : new Vector3(cellWidth*y, cellHeight*x, depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.Bottom:	 child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*(x - ((maxPerLine == 0)?count-1:maxPerLine-1)/2f), cellHeight*y, depth) : new Vector3(cellWidth*(y - ((columns-1)/2f)), cellHeight*x, depth);
											 x++;
											 if (x >= maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;

				case UIWidget.Pivot.BottomRight:child.localPosition = (arrangement == Arrangement.Horizontal)?  											   new Vector3(cellWidth*x, cellHeight*y, depth) : new Vector3(-cellWidth*y, -cellHeight*x, depth);
											 x--;
											 if (x <= -maxPerLine && maxPerLine > 0)
											 {
											 	x = 0; y++;
											 }
											 break;
			}
		}

		// Runs after every child is placed, so the bounds check sees the final layout before
		// listeners are notified.
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(t, true);
		}
		
		if (onReposition != null) onReposition();
	}
}
