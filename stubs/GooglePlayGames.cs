// Stand-in for the Google Play Games plugin (NerdGPG) and its Social platform (GPGSocial): a local
// sign-in, achievement steps, leaderboards and cloud slots, all kept in memory and printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class NerdGPG {
	private static NerdGPG instance = new NerdGPG();

	private readonly SortedDictionary<string, int> achievementSteps = new SortedDictionary<string, int>();
	private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
	private readonly Dictionary<int, string> cloudSlots = new Dictionary<int, string>();

	public static NerdGPG Instance() {
		return instance;
	}

	public void incrementAchievement(string id, int steps, Action<bool> done) {
		int total;
		achievementSteps.TryGetValue(id, out total);
		total += steps;
		achievementSteps[id] = total;
		Console.WriteLine("achievement " + id + ": " + total + " steps");
		if (done != null) {
			done(true);
		}
	}

	public void showLeaderBoards(string id) {
		long best;
		if (bestScores.TryGetValue(id, out best)) {
			Console.WriteLine("leaderboard " + id + ": best score " + best);
		} else {
			Console.WriteLine("leaderboard " + id + ": no score submitted yet");
		}
	}

	/// <summary>Keeps the best score of each board.</summary>
	public void submitScore(string id, long score, Action<bool> done) {
		long best;
		if (!bestScores.TryGetValue(id, out best) || score > best) {
			bestScores[id] = score;
		}
		if (done != null) {
			done(true);
		}
	}

	public void saveToCloud(int slot, string data) {
		cloudSlots[slot] = data;
	}

	/// <summary>Null when the slot is empty.</summary>
	public string loadFromCloud(int slot) {
		string data;
		return cloudSlots.TryGetValue(slot, out data) ? data : null;
	}

	internal IEnumerable<KeyValuePair<string, int>> AchievementSteps {
		get { return achievementSteps; }
	}

	internal static void ResetState() {
		instance = new NerdGPG();
	}
}

namespace UnityEngine.SocialPlatforms {

	/// <summary>Every GPGSocial shares one local user, so a new one does not sign out.</summary>
	public class GPGSocial : ISocialPlatform {
		private static readonly LocalUser user = new LocalUser();

		public ILocalUser localUser {
			get { return user; }
		}

		/// <summary>Prints each achievement id with its total steps.</summary>
		public void ShowAchievementsUI() {
			bool any = false;
			foreach (KeyValuePair<string, int> achievement in NerdGPG.Instance().AchievementSteps) {
				Console.WriteLine("achievement " + achievement.Key + ": " + achievement.Value + " steps");
				any = true;
			}
			if (!any) {
				Console.WriteLine("achievements: none yet");
			}
		}

		internal static void ResetState() {
			user.authenticated = false;
			user.id = null;
		}

		private class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string id { get; set; }

			/// <summary>Signs in with a local id built from the user name of this machine.</summary>
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				id = "local-" + Environment.UserName;
				if (callback != null) {
					callback(true);
				}
			}
		}
	}
}
