// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and a shown video finishes at once
// with ShowResult.Finished.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isShowing { get { return false; } }

		public static void Initialize(string gameId, bool testMode) { }

		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
