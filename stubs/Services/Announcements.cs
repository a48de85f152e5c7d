// Stand-in for the announcements and offer-wall service: no wall opens; coins are earned only when a test grants them,
// and a pull hands them back through didGetTapJoyPoints as the native side would.
using UnityEngine;

public static class Announcements
{
	public static bool initialized;
	/// <summary>The body of the latest announcement delivered; none unless a test or the Player (--announcement) delivers one.</summary>
	public static string announcementBody = string.Empty;
	public static int wallShown;
	static int s_earnedPoints;

	/// <summary>For tests: the coins the offer wall has earned since the last pull.</summary>
	public static void grantPoints(int points) { s_earnedPoints += points; }

	public static void initAnnouncements() { initialized = true; }
	public static void update() { }
	public static void tapjoy_show() { wallShown++; }

	/// <summary>Hands earned coins, if any, to every active object that listens for didGetTapJoyPoints.</summary>
	public static void tapjoy_pull()
	{
		if (s_earnedPoints == 0) return;
		string points = s_earnedPoints.ToString();
		s_earnedPoints = 0;
		foreach (GameObject go in PlayerLoop.Objects)
			if (go.active) go.SendMessage("didGetTapJoyPoints", points);
	}
}
