using System;
using System.Collections.Generic;



/// <summary>
/// バトルイベントデータ
/// </summary>
[Serializable]
public class EventBattleData : BaseData
{
	/// <summary>バトルイベントID</summary>
	public int ID { get; set; }
	/// <summary>バトルイベント名</summary>
	public string Name { get; set; }
	/// <summary>キャラID</summary>
	public int CharaID { get; set; }
	/// <summary>イベント開始日</summary>
	public int StartDate { get; set; }
	/// <summary>イベント終了日</summary>
	public int EndDate { get; set; }

	public int StartRank{ get; set; }
	public int EndRank{ get; set; }

	public int ChallengeCnt {get; set;}
	public int WinCnt { get; set; }

	public string Text { get; set; }

	public string WinBonus { get; set; }
	public string LoseOnus { get; set; }

	public int AnotherDateCnt { get; set; }
	public int AnotherCallengeCnt { get; set; }


	/// <summary>
	/// Not set in create. It stays null unless a loader assigns it.
	/// </summary>
	public List<int> EventValueList { get; set; }

	public string NowScriptId { get; set; }
	

	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>イベント</returns>
	public static EventBattleData create()
	{
		EventBattleData data = new EventBattleData();
		return data;
	}
	/// <summary>
	/// Returns -1 for an index at or beyond Count. A
	/// null list throws.
	/// </summary>
	public int getEventValue(int index)
	{
		if(index >= EventValueList.Count){
			return -1;
		}
		return this.EventValueList[index];
	}
}
