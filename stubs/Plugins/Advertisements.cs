// Stand-in for Unity Ads (UnityEngine.Advertisements, outside service): no ad is ever ready, none is shown.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {

		/// <summary>
		/// Always false; real Unity Ads gives true once the placement's ad has loaded.
		/// </summary>
		public static bool IsReady(string placementId) { return false; }

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Advertisement: no ad to show for " + placementId);
		}
	}
}
