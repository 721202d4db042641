// Stand-in for Google Play Games (outside plug-in): the sign-in service set-up; it does nothing but log.
// The BasicApi.Multiplayer and BasicApi.SavedGame namespaces are only named by the callers' usings.
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {

	public class PlayGamesPlatform {

		public static bool DebugLogEnabled;

		public static void InitializeInstance(PlayGamesClientConfiguration config) {
			Debug.Log("PlayGamesPlatform: initialized (no sign-in service here)");
		}

		/// <summary>
		/// Only logs; the real plug-in makes itself Social.Active here.
		/// </summary>
		public static void Activate() {
			Debug.Log("PlayGamesPlatform: activated (no sign-in service here)");
		}
	}
}

namespace GooglePlayGames.BasicApi {

	public class PlayGamesClientConfiguration {

		public class Builder {
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer { }

namespace GooglePlayGames.BasicApi.SavedGame { }
