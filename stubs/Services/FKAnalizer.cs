// Stand-in for the analytics service: nothing is sent anywhere; sessions, page views and events are recorded.
using System.Collections.Generic;

public static class FKConstants
{
	/// <summary>The analytics application key; the stand-in only records it.</summary>
	public const string FLURRY_ANDROID_KEY = "stand-in-analytics-key";
}

public static class FKAnalizer
{
	public static readonly List<string> events = new List<string>();
	public static int pageViews;
	public static string sessionKey;
	public static bool inSession;

	public static void onStartSession(string key) { sessionKey = key; inSession = true; }
	public static void onEndSession() { inSession = false; }
	public static void onPageView() { pageViews++; }
	public static void LogEvent(string name) { events.Add(name); }
}
