/*
 * Sprite row for events with size, scale, position, depth, a parent ID, and up to five animation
 * slots, each slot spread over three numbered properties. getAnimes gathers the slots into
 * EventAnimeData objects and keeps only the slots whose name is set.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// イベントスプライトデータ
/// </summary>
[Serializable]
public class EventSpriteData : BaseData
{
	/// <summary>ID</summary>
	public int ID { get; set; }
	/// <summary>イベント名</summary>
	public string Name { get; set; }
	public string FileName { get; set; }
	public int SizeW { get; set;}
	public int SizeH { get; set; }
	public int ScaleX { get; set; }
	public int ScaleY { get; set; }
	public int X { get; set; }
	public int Y { get; set; }

	public int Z { get; set; }

	public int ParentID { get; set; }

	public int AnimeTime1 { get; set; }
	public int AnimeTime2 { get; set; }
	public int AnimeTime3 { get; set; }
	public int AnimeTime4 { get; set; }
	public int AnimeTime5 { get; set; }

	public string Anime1 { get; set; }
	public string Anime2 { get; set; }
	public string Anime3 { get; set; }
	public string Anime4 { get; set; }
	public string Anime5 { get; set; }

	public string AnimeName1 { get; set; }
	public string AnimeName2 { get; set; }
	public string AnimeName3 { get; set; }
	public string AnimeName4 { get; set; }
	public string AnimeName5 { get; set; }
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>イベント</returns>
	public static EventSpriteData create()
	{
		EventSpriteData data = new EventSpriteData();
		return data;
	}
	
	/// <summary>
	/// アニメ内容取得
	/// </summary>
	/// <returns>The anime list.</returns>
	public List<EventAnimeData> getAnimes()
	{
		List<EventAnimeData> timeList = new List<EventAnimeData>();

		// The three arrays are aligned by index: index i holds the name, pattern and time of slot
		// i+1.
		string[] aNameList = {AnimeName1,AnimeName2,AnimeName3,AnimeName4,AnimeName5};

		string[] aAnimeList = {Anime1,Anime2,Anime3,Anime4,Anime5};

		int[] aTimelist = {AnimeTime1,AnimeTime2,AnimeTime3,AnimeTime4,AnimeTime5};

		for(int i= 0;i < 5; ++i)
		{
			// A slot is kept only when its name is non-null and non-empty, and its pattern and
			// time are copied even if empty or zero. E.g. names set only in slots 1 and 3 give a
			// two-item list in slot order.
			if(aNameList[i] != null && !string.Empty.Equals(aNameList[i])){
				EventAnimeData data = new EventAnimeData();
				data.name = aNameList[i];
				data.puttern = aAnimeList[i];
				data.time = aTimelist[i];
				timeList.Add(data);
			}
		}
		return timeList;
	}
	
	/// <summary>
	/// Plain holder returned by getAnimes; its fields default to 0 and empty strings.
	/// </summary>
	public class EventAnimeData
	{
		public int time = 0;
		public string name = string.Empty;
		public string puttern = string.Empty;
	}
}
