// Stand-in for the Unity 4 engine API: the Social front end and its platform interfaces.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public static class Social {
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ISocialPlatform {
		ILocalUser localUser { get; }

		void ShowAchievementsUI();
	}

	public interface ILocalUser {
		bool authenticated { get; }
		string id { get; }

		void Authenticate(Action<bool> callback);
	}
}
