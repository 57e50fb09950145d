/*
 * Keeps one GameParticle per effect prefab from the Resources folder particle, keyed by the
 * prefab's name. addParticle, preLoad and preLoadAll create an instance only for names not yet in
 * the map and leave it cleared and stopped. play, stop, clear and getParticle act only on entries
 * already loaded. For unknown names they do nothing or return null. destoryAll destroys every
 * cached object and empties the map.
 */
using UnityEngine;
using System.Collections.Generic;  //Listを使用する場合は必要

/*
 * パーティクルのマネージャークラス
 * パーティクルのPrefabや独自クラスのデータを持っている
 */
public class ParticleManager{
	//マップのエフェクトマップ. Resources内のPrefabが対象
	public Dictionary<string,GameParticle> particleMap = new Dictionary<string,GameParticle>();
	
	//クラスの初期化
	public static ParticleManager create(){
		ParticleManager mger = new ParticleManager();
		mger.init();
		return mger;
	}
	
	//初期化
	protected void init(){
		particleMap.Clear();
	}
	
	//パーティクルの追加
	public GameParticle addParticle(string name){
		GameParticle gpt;
		// The lookup uses the argument but the entry is stored under the loaded prefab's name, so
		// a repeat call finds it only when the two are equal. Resources.Load returns null when
		// nothing exists at the path.
		if(particleMap.TryGetValue(name, out gpt) == false){
			GameObject prefab = (GameObject)Resources.Load(("particle/"+name));
			gpt = GameParticle.create(prefab);
			// clear resets the play flags and removes emitted particles, then stop halts the
			// systems and the shake, so a new effect stays idle until play.
			gpt.clear();
			gpt.stop();
			particleMap.Add(prefab.name,gpt);
		}
		return gpt;
	}
	//リソースを読み込みのみを行う(再生はしない)
	public void preLoad(string name){
		GameObject prefab = (GameObject)Resources.Load(("particle/"+name));
		GameParticle gpt;
		if(particleMap.TryGetValue(prefab.name, out gpt) == false){
			gpt = GameParticle.create(prefab);
			gpt.clear();
			gpt.stop();
			particleMap.Add(prefab.name,gpt);
		}
	}
	//リソースを全て読み込む.
	public void preLoadAll(){
		UnityEngine.Object[] assets = Resources.LoadAll ("particle", typeof(GameObject));
		foreach(UnityEngine.Object asset in assets){
			GameObject prefab = (GameObject)asset;
			GameParticle gpt;
			if(particleMap.TryGetValue(prefab.name, out gpt) == false){
				gpt = GameParticle.create(prefab);
				gpt.clear();
				gpt.stop();
				particleMap.Add(prefab.name,gpt);
			}
		}
	}
	//パーティクルを全て削除
	public void destoryAll(){
		List<GameParticle> dp = new List<GameParticle> ();
		//念の為取り出す.
		foreach(GameParticle gpt in particleMap.Values){
			dp.Add(gpt);
		}
		//削除
		for (int i = 0; i < dp.Count; i++) {
			dp [i].removeChildAll ();
			UnityEngine.Object.Destroy(dp[i].gameObject);
		}
		particleMap.Clear ();
	}
	
	//再生
	public void play(string name){
		GameParticle gpt;
		if(particleMap.TryGetValue(name, out gpt) == true){
			gpt.play();
		}
	}
	//停止
	public void stop(string name){
		GameParticle gpt;
		if(particleMap.TryGetValue(name, out gpt) == true){
			gpt.stop();
		}
	}
	//リセット.
	public void clear(string name){
		GameParticle gpt;
		if(particleMap.TryGetValue(name, out gpt) == true){
			// This clears particles already emitted and stops the effect.
			gpt.clear();
			gpt.stop();
		}
	}
	
	//////////////////////
	//パーティクルのクラスを取得
	public GameParticle getParticle(string name){
		GameParticle gpt;
		if(particleMap.TryGetValue(name, out gpt) == true){
			return gpt;
		}
		return null;
	}
}
