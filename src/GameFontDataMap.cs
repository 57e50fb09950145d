/*
 * Caches font bit data per file path in a static map: the first request for a path builds an info
 * object that loads its TEXT entries through DataAccess, and later requests return that same
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class 	GameFontDataMap {
	
	public static Dictionary<string, FontDataMapInfo> fontDataInfoMap = new Dictionary<string, FontDataMapInfo> ();

	public static FontDataMapInfo createFontDataMapInfo(string filePath)
	{
		FontDataMapInfo fontDataMapInfo = null;
		// A cached path returns at once without reloading.
		if (fontDataInfoMap.TryGetValue (filePath, out fontDataMapInfo) == true) {
			return fontDataMapInfo;
		}

		fontDataMapInfo = new FontDataMapInfo (filePath);
		fontDataInfoMap.Add (filePath, fontDataMapInfo);

		return fontDataMapInfo;
	}

	public class FontDataMapInfo
	{
		public string filePath = string.Empty;
		public Dictionary<string, FontBitData> fontDataMap = new Dictionary<string, FontBitData> ();

		public FontDataMapInfo(string filePath)
		{
			this.filePath = filePath;

			loadFontBitData (filePath);
		}

		private void loadFontBitData(string filePath)
		{
			DataAccess<FontBitData> dataAccess = new DataAccess<FontBitData> ("FontBitData", filePath, true, true);
			// Replaces the empty map from the field initializer with the one read under the TEXT
			// key.
			fontDataMap = dataAccess.getDataMap ("TEXT");
		}
	}
}
