// Stand-in for the Unity engine's WWW (no network): a finished request without error.
namespace UnityEngine
{
	public sealed class WWW
	{
		public string error;

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(); }
	}
}
