// Stand-in for the Google Play OBB downloader plug-in: the expansion files count as present, under
// Application.persistentDataPath; nothing is ever fetched.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return Application.persistentDataPath + "/obb";
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return expansionFilePath + "/main.obb";
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return expansionFilePath + "/patch.obb";
	}

	public static void FetchOBB() { }
}
