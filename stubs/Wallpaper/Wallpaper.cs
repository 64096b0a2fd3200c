// Stand-in for the Windows desktop-wallpaper helper that CEController calls: there is no desktop here,
// so it keeps the last picture and style it was asked to set.
public static class Wallpaper
{
	public enum Style { Tiled, Centered, Stretched, Fill }

	public static string CurrentPath;
	public static Style CurrentStyle;

	public static void Set(string path, Style style)
	{
		CurrentPath = path;
		CurrentStyle = style;
	}
}
