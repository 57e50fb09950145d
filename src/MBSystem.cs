/*
 * Wraps NCMB requests as numbered jobs. Each call stores a pending MBSystemExecuteData under a new
 * job number before starting the async request, and the SDK callback fills it in. Callers poll
 * checkResult with that number until isEnd, then free it with deleteResult.
 */
using UnityEngine;
using System.Collections.Generic;
using NCMB;

/**
 * シーンのバックエンド(NCMB)への接続
 * 呼び出しはジョブ番号を返し、結果はcheckResultで取得、deleteResultで削除する
 */
public class MBSystem : MonoBehaviour {
	//最後に発行したジョブ番号
	private int jobId = 0;
	//ジョブ番号ごとの実行結果
	private Dictionary<int, MBSystemExecuteData> resultMap = new Dictionary<int, MBSystemExecuteData>();
	//現在のプレイヤー
	private NCMBUser player;

	/**
	 * 登録(ObjectIdがあれば更新)
	 */
	public int upsert(NCMBObject obj){
		MBSystemExecuteData data = new MBSystemExecuteData();
		// Pre-increment makes the first job number 1; the entry exists before the request starts,
		// so checkResult works at once.
		resultMap.Add(++jobId, data);
		obj.SaveAsync((NCMBException error) => {
			data.setResult(error, obj, null);
		});
		return jobId;
	}

	/**
	 * 検索
	 */
	public int query(NCMBQuery<NCMBObject> query){
		MBSystemExecuteData data = new MBSystemExecuteData();
		resultMap.Add(++jobId, data);
		query.FindAsync((List<NCMBObject> objects, NCMBException error) => {
			data.setResult(error, null, objects);
		});
		return jobId;
	}

	/**
	 * 新規ユーザー登録(成功すれば現在のプレイヤーになる)
	 */
	public int signUp(string userId, string pass){
		MBSystemExecuteData data = new MBSystemExecuteData();
		resultMap.Add(++jobId, data);
		NCMBUser user = new NCMBUser();
		user.UserName = userId;
		user.Password = pass;
		user.SignUpAsync((NCMBException error) => {
			if(error == null){
				player = user;
			}
			data.setResult(error, user, null);
		});
		return jobId;
	}

	/**
	 * ログイン(成功すれば現在のプレイヤーになる)
	 */
	public int logIn(string userId, string pass){
		MBSystemExecuteData data = new MBSystemExecuteData();
		resultMap.Add(++jobId, data);
		// The player is taken from NCMBUser.CurrentUser only once the login callback reports no
		// error.
		NCMBUser.LogInAsync(userId, pass, (NCMBException error) => {
			if(error == null){
				player = NCMBUser.CurrentUser;
			}
			data.setResult(error, player, null);
		});
		return jobId;
	}

	/**
	 * 実行結果を取得
	 */
	public MBSystemExecuteData checkResult(int id){
		// The Dictionary indexer throws KeyNotFoundException for a number never issued or already
		// deleted.
		return resultMap[id];
	}

	/**
	 * 実行結果を削除
	 */
	public void deleteResult(int id){
		resultMap.Remove(id);
	}

	/**
	 * ログイン済みのユーザーがuserIdなら現在のプレイヤーにする
	 */
	public void setCurrentPlayer(string userId){
		// Cleared first, so a missing or different logged-in user leaves no player.
		player = null;
		if(NCMBUser.CurrentUser != null && NCMBUser.CurrentUser.UserName.Equals(userId)){
			player = NCMBUser.CurrentUser;
		}
	}

	/**
	 * 現在のプレイヤー(いなければnull)
	 */
	public NCMBUser currentPlayer(){
		return player;
	}
}
