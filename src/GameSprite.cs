/*
 * Sprite object that displays frames loaded from Resources through a SpriteRenderer and hands
 * animation and movement to two manager objects, with most public methods forwarding straight to
 * them. Each frame, and again on updateForced, it runs the base update, then steps animations and
 * moves and passes each step's result back to its manager as the end flag. create instantiates the
 * shared prefab, loads every sprite at the given path and shows the first.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * スプライトのゲームオブジェ継承用のクラス
 * SpriteRendererを使用してるので重い処理を多く並べると重くなる
 */
public class GameSprite : BaseSprite
{
	//アニメーションの管理のマネージャー
	protected SpriteAnimeManager anime_mger = new SpriteAnimeManager();
	//移動の管理のマネージャー
	protected SpriteMoveManager move_mger = new SpriteMoveManager();

	// Use this for initialization
	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
		// The bool from stepping the animations is stored back as the end state; moves follow the
		// same pattern on the next line.
		anime_mger.setEndAnime(updateAnime());
		move_mger.setEndMove(updateMove());
	}

	//強制アップデート.
	public void updateForced()
	{
		//Start もとい Update()
		baseUpdate();
		// Same order as Update, so a forced call advances state exactly like one frame.
		anime_mger.setEndAnime(updateAnime());
		move_mger.setEndMove(updateMove());
	}

	//クラスの初期化
	public static GameSprite create(string filePath)
	{
		GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_GameSprite, Vector3.zero, Quaternion.identity);
		GameSprite obj_gs = obj.GetComponent<GameSprite>();
		obj_gs.setObjectType(obj_gs.GetType());

		//スプライト素材の登録.
		obj_gs.m_sprites = Resources.LoadAll<Sprite>(filePath);
		obj_gs.m_spriteRenderer = obj.GetComponent<SpriteRenderer>();
		// The first loaded sprite becomes the displayed one, so a path with no sprites fails here
		// with an index error.
		obj_gs.m_spriteRenderer.sprite = obj_gs.m_sprites[0];

		return obj_gs;
	}

	////////////////////////////////////////////////////
	//BASE [SPRITE]

	//アニメの追加
	public SpriteAnime addAnime(string name)
	{
		// Animations are registered with this sprite as their owner.
		return anime_mger.addAnime(name, this);
	}
	//アニメの削除
	public void removeAnime(string name)
	{
		// Removal hands the manager the GameObject rather than this component, unlike addAnime.
		anime_mger.removeAnime(name, gameObject);
	}
	public void removeAnime(SpriteAnime anime)
	{
		anime_mger.removeAnime(anime, gameObject);
	}
	//アニメの取得
	public SpriteAnime getAnime(string name)
	{
		return anime_mger.getAnime(name);
	}
	//セットされているアニメ全て取得.
	public List<SpriteAnime> getAnimeAll()
	{
		return anime_mger.getAnimeAll();
	}

	//アニメの開始
	public SpriteAnime useAnime(string name)
	{
		return anime_mger.useAnime(name);
	}

	//実行中のアニメの全て停止
	public void allStopAnime()
	{
		anime_mger.allStopAnime();
	}

	//アニメが全て終了していたらtrue
	public bool isEndAnime()
	{
		return anime_mger.isEndAnime();
	}

	//アニメの更新
	protected bool updateAnime()
	{
		return anime_mger.updateAnime();
	}
	//次に開始する.
	public void addNextAnime(string name)
	{
		// Queues an animation to start next.
		anime_mger.addNextAnime(name);
	}
	//開始待ちの削除.
	public void clearNextAnime()
	{
		anime_mger.clearNextAnime();
	}

	//その時点のアニメを維持. (ないなら実行)
	public void setStayAnime(bool flag)
	{
		anime_mger.setStayAnime(flag);
	}

	//////////////////////

	public void isStayAnime()
	{
		anime_mger.isStayAnime();
	}

	////////////////////////////////////////////////////
	//////////////////

	////////////////////////////////////////////////////
	//BASE [MOVE]

	//移動の追加
	public SpriteMove addMove(string name)
	{
		// Moves are registered with this sprite as their owner, mirroring addAnime.
		return move_mger.addMove(name, this);
	}
	//移動の削除
	public void removeMove(string name)
	{
		// As with animations, removal passes the GameObject to the manager.
		move_mger.removeMove(name, gameObject);
	}
	public void removeMove(SpriteMove move)
	{
		move_mger.removeMove(move, gameObject);
	}
	//移動の取得
	public SpriteMove getMove(string name)
	{
		return move_mger.getMove(name);
	}
	//セットされている移動全て取得.
	public List<SpriteMove> getMoveAll()
	{
		return move_mger.getMoveAll();
	}

	//移動の開始
	public SpriteMove useMove(string name)
	{
		return move_mger.useMove(name);
	}

	//実行中の移動の全て停止
	public void allStopMove()
	{
		move_mger.allStopMove();
	}

	//移動が全て終了していたらtrue
	public bool isEndMove()
	{
		return move_mger.isEndMove();
	}

	//移動の更新
	protected bool updateMove()
	{
		return move_mger.updateMove();
	}
	//次に開始する.
	public void addNextMove(string name)
	{
		// Queues a move to start next.
		move_mger.addNextMove(name);
	}
	//開始待ちの削除.
	public void clearNextMove()
	{
		move_mger.clearNextMove();
	}

	//その時点の移動を維持. (ないなら実行)
	public void setStayMove(bool flag)
	{
		move_mger.setStayMove(flag);
	}

	//////////////////////

	public void isStayMove()
	{
		move_mger.isStayMove();
	}

	////////////////////////////////////////////////////
	//////////////////
}
