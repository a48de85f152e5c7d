// Stand-in for the ad banner service: no ads are fetched or shown; it keeps and reports the banner's state.
public static class AdManager
{
	public static bool initialized;
	public static bool visible;
	/// <summary>True at the top of the screen, false at the bottom.</summary>
	public static bool atTop;

	public static void init() { initialized = true; }
	public static void positionAd() { atTop = true; }
	public static void positionAdAt(bool top) { atTop = top; }
	public static void showAd() { visible = initialized; }
	public static void hideAd() { visible = false; }
}
