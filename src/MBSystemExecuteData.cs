/*
 * Holds one job's outcome, filled once by setResult from an SDK callback and read by polling code.
 */
using System.Collections.Generic;
using NCMB;

/**
 * MBSystemのジョブの実行結果
 */
public class MBSystemExecuteData {
	//終了したか
	public bool isEnd				= false;
	//成功したか
	public bool success				= false;
	//エラーコード
	public string errorCode			= string.Empty;
	//登録・更新したオブジェクト
	private NCMBObject upsertResult;
	//検索結果
	private List<NCMBObject> queryResults;

	/**
	 * 結果をセットする
	 */
	public void setResult(NCMBException error, NCMBObject upsertResult, List<NCMBObject> queryResults){
		// errorCode stays empty on success, and success stays false on error; isEnd is set last,
		// after both results are stored.
		if(error == null){
			success				= true;
		}else{
			errorCode			= error.ErrorCode;
		}
		this.upsertResult		= upsertResult;
		this.queryResults		= queryResults;
		isEnd					= true;
	}

	/**
	 * 登録・更新結果
	 */
	public NCMBObject getUpsertResult(){
		return upsertResult;
	}

	/**
	 * 検索結果
	 */
	public List<NCMBObject> getQueryResults(){
		return queryResults;
	}
}
