// Stand-in for the leaderboard service: nothing is sent anywhere; each board keeps the scores handed to it.
using System.Collections.Generic;

public static class OpenFeint
{
	/// <summary>The scores submitted, by leaderboard id, in order.</summary>
	public static readonly Dictionary<long, List<long>> scores = new Dictionary<long, List<long>>();

	public static void SubmitHighScore(long score, string displayText, long leaderboardId, bool silently)
	{
		List<long> board;
		if (!scores.TryGetValue(leaderboardId, out board)) scores[leaderboardId] = board = new List<long>();
		board.Add(score);
	}
}
