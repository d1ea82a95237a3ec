/*
 * Runs NGUIGridAdvanced and NGUIGridAnimAdvanced through the same sorting and placement cases, and
 * checks a paged scroll view whose arrows fade at the first and last page. The Grid helper builds
 * each grid on an inactive object, adds its children and fields, then activates it, so the grid
 * starts with everything in place. Items reads the children back in child order, and LeftToRight
 * orders their names by x, which turns positions into a readable left-to-right order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Arr = UIGrid.Arrangement;

// Grids and scroll pages.
public class GridTests
{
    public GridTests() { EngineHost.Reset(); }

    // A grid loaded with its children ("a|b|c") and inspector fields, 100 x 50 cells.
    static T Grid<T>(string items, params object[] fields) where T : UIGrid
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T grid = go.AddComponent<T>();
        foreach (string item in items.Split('|')) new GameObject(item).transform.parent = go.transform;
        EngineHost.SetField(grid, "cellWidth", 100f);
        EngineHost.SetField(grid, "cellHeight", 50f);
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(grid, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return grid;
    }

    static T Child<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// GetComponentsInChildren includes the grid's own transform, which the filter drops; the rest
    /// come in hierarchy order.
    /// </summary>
    static Transform[] Items(UIGrid grid) => grid.GetComponentsInChildren<Transform>().Where(t => t != grid.transform).ToArray();

    static string LeftToRight(UIGrid grid) => string.Join("|", Items(grid).OrderBy(t => t.localPosition.x).Select(t => t.name));

    [Fact]
    public void GridsSortTheirItemsAndOneTweensThemIntoPlace()
    {
        // Leading numbers compare as numbers, not text: "10 - Ten" comes after "2 - Two", so in
        // child order the x positions with 100-wide cells are 200, 100 and 0.
        var levels = Grid<NGUIGridAdvanced>("10 - Ten|2 - Two|1 - One", "sorted", true);
        var shop = Grid<NGUIGridAnimAdvanced>("Cherry|Apple|Banana", "sorted", true, "RepositionTween", true,
            "sort", NGUIGridAnimAdvanced.SortDirection.Descending);
        EngineHost.RunFrame();
        Assert.Equal("1 - One|2 - Two|10 - Ten", LeftToRight(levels));
        Assert.Equal(new[] { 200f, 100f, 0f }, Items(levels).Select(t => t.localPosition.x));
        float banana = shop.transform.Find("Banana").localPosition.x;
        Assert.True(banana > 0f && banana < 50f);   // on its way, easing out
        // After 0.6 s the tween has ended on exact cells: descending names put Cherry at 0, Banana
        // at 100 and Apple at 200, which read back in child order as 0, 200, 100.
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(new[] { 0f, 200f, 100f }, Items(shop).Select(t => t.localPosition.x));
    }

    [Theory]
    [InlineData(false, "2 - b|10 - a|1 - c", "1 - c|2 - b|10 - a", false)]
    [InlineData(true, "2 - b|10 - a|1 - c", "10 - a|2 - b|1 - c", false)]
    [InlineData(false, "b|c|a", "a|b|c", false)]
    [InlineData(true, "b|c|a", "c|b|a", false)]
    [InlineData(true, "1 - a|2|3 - c", "3 - c|2|1 - a", true)]   // a name without " - " keeps the child order
    public void BothGridsSortByLeadingNumberOrName(bool descending, string items, string expected, bool warns)
    {
        var grid = Grid<NGUIGridAdvanced>(items, "sorted", true, "sort", descending ? 1 : 0);
        var anim = Grid<NGUIGridAnimAdvanced>(items, "sorted", true, "sort", descending ? 1 : 0);
        EngineHost.RunFrame();
        Assert.Equal((expected, expected), (LeftToRight(grid), LeftToRight(anim)));
        // One warning line is expected from each of the two grids when a name lacks the " - "
        // separator.
        Assert.Equal(warns ? 2 : 0, EngineHost.Log.Count(l => l.StartsWith("Grid items must have")));
    }

    // Four items, two to a line, in child order (the vertical Left and Right are in LocaleTests).
    [Theory]
    [InlineData(UIWidget.Pivot.TopLeft, Arr.Horizontal, "0,0 100,0 0,-50 100,-50")]
    [InlineData(UIWidget.Pivot.Top, Arr.Vertical, "-50,0 -50,-50 50,0 50,-50")]
    [InlineData(UIWidget.Pivot.TopRight, Arr.Horizontal, "0,0 -100,0 0,-50 -100,-50")]
    [InlineData(UIWidget.Pivot.Center, Arr.Horizontal, "-50,25 50,25 -50,-25 50,-25")]
    [InlineData(UIWidget.Pivot.Center, Arr.Vertical, "50,-25 50,25 -50,-25 -50,25")]
    [InlineData(UIWidget.Pivot.Right, Arr.Horizontal, "0,25 -100,25 0,-25 -100,-25")]
    [InlineData(UIWidget.Pivot.BottomRight, Arr.Vertical, "0,0 0,50 -100,0 -100,50")]
    public void BothGridsPlaceByPivotAndArrangement(UIWidget.Pivot pivot, Arr arrangement, string expected)
    {
        // Worked case for Center and Horizontal: the 2x2 block of 100x50 cells has cell centres at
        // 0 and 100 across and at 0 and -50 down, so centring shifts it by -50 and +25, giving
        // -50,25 50,25 -50,-25 50,-25.
        var grid = Grid<NGUIGridAdvanced>("a|b|c|d", "pivot", pivot, "arrangement", arrangement, "maxPerLine", 2);
        var anim = Grid<NGUIGridAnimAdvanced>("a|b|c|d", "pivot", pivot, "arrangement", arrangement, "maxPerLine", 2);
        EngineHost.RunFrame();
        // Adding 0f turns a negative zero into 0, so a cell at -0 prints as "0" and matches the
        // expected text.
        string Cells(UIGrid g) => string.Join(" ", Items(g).Select(t => (t.localPosition.x + 0f) + "," + (t.localPosition.y + 0f)));
        Assert.Equal((expected, expected), (Cells(grid), Cells(anim)));
    }

    [Theory]
    [InlineData(UIWidget.Pivot.Left, 1)]
    [InlineData(UIWidget.Pivot.Right, -1)]
    public void VerticalGridSpacesRowsByCellHeight(UIWidget.Pivot pivot, int side)
    {
        var grid = new GameObject("Grid").AddComponent<NGUIGridAdvanced>();
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.maxPerLine = 3;
        grid.pivot = pivot;
        grid.cellWidth = 200;
        grid.cellHeight = 50;
        for (int i = 0; i < 6; i++)
            new GameObject("Cell" + i).transform.parent = grid.transform;
        EngineHost.RunFrame();
        var cells = Enumerable.Range(0, 6).Select(i => grid.transform.GetChild(i).localPosition);
        // Rows are spaced by cellHeight 50, not cellWidth 200: three cells to a column give y -50,
        // 0, 50, and the second column sits 200 to the right for Left and 200 to the left for
        // Right.
        Assert.Equal(new[] { -50f, 0f, 50f, -50f, 0f, 50f }, cells.Select(p => p.y));
        Assert.Equal(new[] { 0f, 0f, 0f, 200f * side, 200f * side, 200f * side }, cells.Select(p => p.x));
    }

    [Fact]
    public void PagesResetOnEachShowAndArrowsFadeAtTheEnds()
    {
        var window = new GameObject("Pages");
        window.SetActive(false);
        window.AddComponent<ScrollViewReposition>();
        var scroll = Child<UIScrollView>("Scroll", window);
        // Each page is a 400x300 sprite placed 400 apart, matching this 400x300 clip region, so
        // one page fills the view.
        scroll.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 400f, 300f);
        var arrows = Child<UIScrollArrows>("Grid", scroll.gameObject);
        UISprite left = Child<UISprite>("Left", window), right = Child<UISprite>("Right", window);
        EngineHost.SetField(arrows, "leftArrow", left);
        EngineHost.SetField(arrows, "rightArrow", right);
        for (int i = 0; i < 3; i++)
        {
            var page = Child<UISprite>("Page" + i, arrows.gameObject);
            (page.width, page.height, page.transform.localPosition) = (400, 300, new Vector3(400f * i, 0f, 0f));
        }
        window.SetActive(true);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal((0f, 1f), (left.alpha, right.alpha));

        // Two swipes: after the first, the middle page shows both arrows; after the second, the
        // last page fades the right arrow to 0.
        foreach (float end in new[] { 1f, 0f })
        {
            scroll.SendMessage("OnDrag", new Vector2(-380f, 0f));   // let go near the next page
            scroll.SendMessage("OnPress", false);
            EngineHost.RunSeconds(1f);
            Assert.Equal((1f, end), (left.alpha, right.alpha));
        }
        // The last page sits at x 800, so it fills the view once the scroll has moved to -800; the
        // 2 is the number of decimal places compared.
        Assert.Equal(-800f, scroll.transform.localPosition.x, 2);

        window.SetActive(false);
        window.SetActive(true);
        // This is checked right after SetActive(true), with no frame run, so showing the window
        // resets the position and clip offset at once.
        Assert.Equal((Vector3.zero, Vector2.zero), (scroll.transform.localPosition, scroll.GetComponent<UIPanel>().clipOffset));
        EngineHost.RunSeconds(0.5f);
        Assert.Equal((0f, 1f), (left.alpha, right.alpha));
    }
}
