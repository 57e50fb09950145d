/*
 * Counts connection attempts in a separate save slot, loaded from SaveData id -99999, and reports
 * when they pile up. startConnect is called before each connection and endConnect after it
 * finishes or fails. validateConnect then rejects once more than 30 starts have built up without
 * an end or a day reset. Each counter change is saved immediately.
 */
using UnityEngine;
using System;

//-----------------------------------------------------
// システム検証用セーブデータの入出力用クラス
//-----------------------------------------------------
public class SystemValidateDataAccess {

	//セーブデータ
	private SaveData saveData;

	public SystemValidateDataAccess(){
	}

	/// <summary>
	/// 生成
	/// </summary>
	public static SystemValidateDataAccess create(){
		SystemValidateDataAccess instance = new SystemValidateDataAccess ();
		//--
		instance.init ();
		return instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init(){
		saveData = SaveData.load(-99999);
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public void save(){
		saveData.save ();
	}

	/// <summary>
	/// データ出力
	/// </summary>
	public void outputData(){
		string jsonString = JsonMapper.ToJson (saveData);
		FileUtil.writeText (Application.persistentDataPath+"/systemdata_"+saveData.ID+".json",jsonString);
	}

	/// <summary>
	/// 通信開始
	/// </summary>
	public void startConnect(){
		// When no start time is stored, the current time is recorded and the span is zero, so the
		// counters continue without a reset.
		DateTime nowDateTime = DateTime.Now;
		DateTime lastUpdateDateTime = DateTime.Now;
		string lastUpdateDateTimeStr = getStartConnectDateTimeLocal ();
		if (!string.Empty.Equals (lastUpdateDateTimeStr)) {
			lastUpdateDateTime = MBUtil.toDateTimeMBFormat (lastUpdateDateTimeStr);
		} else {
			setStartConnectDateTimeLocal (MBUtil.toMBFormatDateTime (nowDateTime));
		}
		TimeSpan span = nowDateTime - lastUpdateDateTime;
		Debug.Log ("前回更新から経過した時間(Validate): "+span.Days+"days "+span.Hours+":"+span.Minutes+":"+span.Seconds);
		// The counters reset when the stored time is a day or more in the past, or more than a day
		// in the future. The stored time moves only on this reset, so the daily window runs 24
		// hours from its first attempt.
		if (span.TotalDays >= 1 || span.TotalDays < -1) {
			setStartConnectCnt (0);
			setStartConnectCntByDate (0);
			setStartConnectDateTimeLocal (MBUtil.toMBFormatDateTime (nowDateTime));
		}
		setStartConnectCnt (getStartConnectCnt () + 1);
		setStartConnectCntByDate (getStartConnectCntByDate () + 1);
		int sumCnt = getConnectCntSum();
		sumCnt++;
		// The lifetime total wraps to 1 after 900000, so one more start after 900000 stores 1.
		sumCnt = sumCnt <= 900000 ? sumCnt : 1;
		setConnectCntSum (sumCnt);
		//セーブする
		save();
		Debug.Log ("startConnect 試行回数:"+getStartConnectCnt ()+" 日:"+getStartConnectCntByDate ()+"累計:"+getConnectCntSum ());
	}

	/// <summary>
	/// 通信終了(エラー時含む)
	/// </summary>
	public void endConnect(){
		// Only the consecutive counter is cleared; the daily and lifetime counts keep their
		// values.
		setStartConnectCnt (0);
		//セーブする
		save();
		Debug.Log ("endConnect");
	}

	/// <summary>
	/// 通信試行状況をチェック
	/// </summary>
	public bool validateConnect(){
		int startConnectCnt = getStartConnectCnt ();
		//通信開始回数が30回を超える場合はエラー
		if (startConnectCnt > 30) {
			Debug.Log ("異常なアクセス数を検知");
			return false;
		}
		Debug.Log ("正常なアクセス");
		return true;
	}

	/// <summary>
	/// 前回の通信開始時刻(ローカルベース)を取得
	/// </summary>
	public string getStartConnectDateTimeLocal(){
		return saveData.getGameData ("systemvalidate","Connect","StartConnectDateTimeLocal","string").getValueString ();
	}

	/// <summary>
	/// 前回の通信開始時刻(ローカルベース)を設定
	/// </summary>
	public void setStartConnectDateTimeLocal(string time){
		saveData.setGameData ("systemvalidate","Connect","StartConnectDateTimeLocal","string",time);
	}

	/// <summary>
	/// 通信開始試行回数を取得
	/// </summary>
	public int getStartConnectCnt(){
		return saveData.getGameData ("systemvalidate","Connect","startconnectcnt","int").getValueInt ();
	}

	/// <summary>
	/// 通信開始試行回数を設定
	/// </summary>
	public void setStartConnectCnt(int cnt){
		saveData.setGameData ("systemvalidate","Connect","startconnectcnt","int",""+cnt);
	}

	/// <summary>
	/// 通信開始試行回数(日付ベース)を取得
	/// </summary>
	public int getStartConnectCntByDate(){
		return saveData.getGameData ("systemvalidate","Connect","startconnectcntByDate","int").getValueInt ();
	}

	/// <summary>
	/// 通信開始試行回数(日付ベース)を設定
	/// </summary>
	public void setStartConnectCntByDate(int cnt){
		saveData.setGameData ("systemvalidate","Connect","startconnectcntByDate","int",""+cnt);
	}

	/// <summary>
	/// 通信回数
	/// </summary>
	public int getConnectCntSum(){
		return saveData.getGameData ("systemvalidate","Connect","sum","int").getValueInt ();
	}

	/// <summary>
	/// 通信回数を設定
	/// </summary>
	public void setConnectCntSum(int cnt){
		saveData.setGameData ("systemvalidate","Connect","sum","int",""+cnt);
	}
}
