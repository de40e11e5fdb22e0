/*
 * Stand-in for the online leaderboard service, which can't be had here: it keeps each board's
 * best score for this run of the program and prints every submission with that best.
 */
using System;
using System.Collections.Generic;

namespace ProjectRoo.Ouya
{
	public class Leaderboards : ILeaderboards
	{
		private readonly Dictionary<string, int> best = new Dictionary<string, int>();

		public void SubmitScore(string leaderboard, int score)
		{
			best[leaderboard] = best.TryGetValue(leaderboard, out var top) ? Math.Max(top, score) : score;
			Console.WriteLine("Leaderboard {0}: submitted {1}, best {2}", leaderboard, score, best[leaderboard]);
		}
	}
}
