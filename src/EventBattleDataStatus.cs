/*
 * Per-event progress record with an ID, an active flag stored as an int, a start date, try, win
 * and loss counts, and event values kept as one string. create returns an empty instance.
 */
using System;



/// <summary>
/// バトルイベント状態データ
/// </summary>
[Serializable]
public class EventBattleDataStatus
{
	/// <summary>バトルイベントID</summary>
	public int ID { get; set; }
	/// <summary>表示できるかどうか</summary>
	public int IsActive { get; set; }
	public int StartDate { get; set; }
	public int Cnt { get; set; }
	public int WinCnt { get; set; }
	public int LoseCnt { get; set; }
	public string EventValueString { get; set; }
	public string ScriptId { get; set; }


	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>イベント</returns>
	public static EventBattleDataStatus create()
	{
		EventBattleDataStatus data = new EventBattleDataStatus();
		return data;
	}
	
}
