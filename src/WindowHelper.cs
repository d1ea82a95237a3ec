/// <summary>
/// Holds static window helpers, GetUnityWindow and SetWindowVisibility, whose bodies are empty, so
/// calling them has no effect.
/// </summary>
public class WindowHelper
{
	public WindowHelper () {}
	
	public static void GetUnityWindow() {
	}
	
	public static void SetWindowVisibility (bool visible)
	{
	}
}
