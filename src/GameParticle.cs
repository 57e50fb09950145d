/*
 * Drives every ParticleSystem under an effect prefab as one unit, with a start delay and an
 * optional ParticleShake. create instantiates the prefab, picks up the shake component and runs
 * init, which caches the child systems and activates the whole hierarchy. play only sets flags.
 * Each Update then runs updateParticle, which waits out delayTime, starts all systems once and
 * updates the shake every frame. Once no system reports isPlaying, it resets its flags and
 * counter. stop, pause, restart and clear act on the systems at once and switch the shake through
 * its useFlag.
 */
using UnityEngine;

/*
 * Particleのゲームオブジェ継承用のクラス
 * パーティクルをポーとさせる専用のクラス(Prefabにして使用する)
 * 演出用なので特になにか機能を持たせているわけでは無い
 */
public class GameParticle : BaseSprite{
	//パーティクル管理のクラス配列
	protected ParticleSystem[] m_particleSystems;

	//パーティクルの震えクラス
	protected ParticleShake m_particleShake;

	//ディレイ後の再生の初期化.
	private bool isInitPlay = false;
	//パーティクルの再生フラグ
	private bool isPlay = false;
	//再生までのディレイの時間. (秒)
	private float delayTime;
	//再生までのの計測
	private float delayCnt;

	// Use this for initialization
	void Start(){
		baseStart();
	}

	// Update is called once per frame
	void Update(){
		updateParticle();
		baseUpdate();
	}

	//強制アップデート.
	public void updateForced(){
		updateParticle();
		baseUpdate();
	}

	//クラスの初期化 (基本用)
	public static GameParticle create(){
		return create(ComPrefab.prefab_Particle);
	}
	//クラスの初期化 (プレハブから)
	public static GameParticle create(GameObject prefab){
		GameObject obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		GameParticle gpt = obj.GetComponent<GameParticle> ();

		//パーティクルの震えクラスの取得
		gpt.m_particleShake = obj.GetComponent<ParticleShake> ();

		gpt.setObjectType(gpt.GetType());
		gpt.init();
		return gpt;
	}

	//初期化
	protected void init(){
		// GetComponentsInChildren includes a ParticleSystem on the root object itself, if it has
		// one; the loop below activates every Transform in the hierarchy, the root included.
		m_particleSystems = base.gameObject.GetComponentsInChildren<ParticleSystem> ();
		base.gameObject.SetActive (true);
		foreach(Transform child in GetComponentsInChildren<Transform>()){
			child.gameObject.SetActive(true);
		}
	}

	//パーティクル・アップデート
	protected void updateParticle(){
		if (isPlay == false) {
			return;
		}
		//ディレイ計測
		delayCnt += Time.deltaTime;
		// The counter is clamped at delayTime so it stops growing while the effect plays. With the
		// default delay of 0, the systems start on the first update after play.
		if (delayCnt >= delayTime) {
			delayCnt = delayTime;
		} else {
			return;
		}
		//遅延初期化.
		if (isInitPlay == false) {
			foreach (var ps in m_particleSystems) {
				ps.Play ();
			}

			if (m_particleShake != null) {
				m_particleShake.initShake ();
			}
			isInitPlay = true;
		}

		//パーティクルを震わせる場合の処理.
		if (m_particleShake != null) {
			m_particleShake.updateShake ();
		}

		//パーティクルが全て完了していたら終了の判定にする
		bool playflag = true;
		foreach (var ps in m_particleSystems) {
			if (ps.isPlaying) {
				playflag = false;
			}
		}
		if (playflag) {
			isPlay = false;
			isInitPlay = false;
			delayCnt = 0f;
		}
	}

	//パーティクル再生
	public void play(){
		isPlay = true;
		isInitPlay = false;
		delayCnt = 0f;
	}

	//パーティクルを停止
	public void stop(){
		isPlay = false;
		foreach (var ps in m_particleSystems) {
			ps.Stop ();
		}
		if (m_particleShake != null) {
			m_particleShake.useFlag = false;
		}
	}
	//パーティクルのポーズ
	public void pause(){
		foreach (var ps in m_particleSystems) {
			ps.Pause ();
		}
		if (m_particleShake != null) {
			m_particleShake.useFlag = false;
		}
	}
	//パーティクルの再始動.
	public void restart(){
		// Unlike play, this calls Play directly without the delay or the isPlay flag, so
		// updateParticle does not track this run.
		foreach (var ps in m_particleSystems) {
			ps.Play ();
		}
		if (m_particleShake != null) {
			m_particleShake.useFlag = true;
		}
	}
	//エミッタからパーティクルを消す.
	public void clear(){
		isPlay = false;
		isInitPlay = false;
		delayCnt = 0f;
		foreach (var ps in m_particleSystems) {
			ps.Clear ();
		}
		if (m_particleShake != null) {
			m_particleShake.initShake();
			m_particleShake.useFlag = false;
		}
	}

	//パーティクルの再生のディレイ. (フレーム.)
	public void setDelay(int delay){
		// The delay is given in frames and converted to seconds at the target frame rate: 30
		// frames at 60 fps gives 0.5 seconds.
		float nTime = delay/(float)Application.targetFrameRate;
		this.delayTime = nTime;
	}
	//パーティクルのループ .
	public void setLoop(bool flag){
		foreach (var ps in m_particleSystems) {
			ps.loop = flag;
		}
	}

	//////////////////////
	//パーティクルを震わせるクラスの呼び出し
	public ParticleShake getParticleShake(){
		return m_particleShake;
	}
}
