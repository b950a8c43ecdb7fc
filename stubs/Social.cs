// Stand-in for the engine's Social API, signed in through the Play Games stand-in: sign-in always
// succeeds, and the scores reported to each leaderboard are kept here and printed when the
// leaderboard is shown. Nothing leaves the machine.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class LocalUser {
		public bool authenticated;

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			callback(true);
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			if(!scores.ContainsKey(board)) {
				scores[board] = new List<long>();
			}
			scores[board].Add(score);
			callback(true);
		}

		public static void ShowLeaderboardUI() {
			foreach(KeyValuePair<string, List<long>> board in scores) {
				Debug.Log("Leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
			}
		}

		internal static void Reset() {
			localUser = new LocalUser();
			scores.Clear();
		}
	}
}
