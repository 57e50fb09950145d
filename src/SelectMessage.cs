/*
 * Builds a vertical stack, a single row or a wrapping grid of same-sized choice windows from a
 * list of strings, and puts a transparent touch button and an animated pointer sprite on each
 * window. The anchor and the horizontal and wrap flags must be set before init, because init reads
 * them once while placing the windows. Changing them later has no effect until init runs again.
 * Callers poll updateSelectBtn each frame to learn which choice was released, and that choice's
 * text is then kept for getSelectText. delete empties the lists and removes every child window.
 */
using System.Collections.Generic; // List等
using UnityEngine;

/// <summary>
/// 選択用ウインドウクラス
/// </summary>
public class SelectMessage : BaseSprite
{
	/// <summary>
	/// When true, windows go side by side; when false, they stack downward. Only init reads this
	/// flag.
	/// </summary>
	protected bool m_isHorizon;
	/// <summary>
	/// Has an effect only when m_isHorizon is true: windows then wrap into rows of a computed count
	/// instead of forming one long row.
	/// </summary>
	protected bool m_isReturn;
	/// <summary>
	/// Fraction of the whole block's size by which the first window is offset. The x part is
	/// negated, so a positive x moves the block left, and a positive y raises it.
	/// </summary>
	protected Vector2 m_anchor = Vector2.zero;
	protected List<MessageWindow> selectSprites = new List<MessageWindow>();
	protected List<GameSprite> haneSprites = new List<GameSprite>();
	protected List<GameButton> selectBtns = new List<GameButton>();

	protected string		m_selectText = string.Empty;
	/// <summary>
	/// Copy of the strings passed to init, kept for getSelectCount and getTextByIndex.
	/// </summary>
	private List<string>	m_messageTextList = new List<string>();

	//========================================

	/// <summary>
	/// 生成関数.
	/// </summary>
	public static SelectMessage create()
	{
		GameObject gameObject = new GameObject("SelectMessage");
		SelectMessage script = gameObject.AddComponent<SelectMessage>();

		script.setObjectType(script.GetType());
		return script;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		// 基底スプライトスタート処理
		baseStart();
	}
	
	/// <summary>
	/// アップデート
	/// </summary>
	void Update () {
		// 基底スプライトアップデート処理
		baseUpdate();
	}

	//========================================
	// 初期化

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(params string[] textList)
	{
		// Uses window type 0.
		init(0, textList);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(int type, params string[] textList)
	{
		// Uses a text size of 32.
		init(type, 32, textList);
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void init(int type, int textSize, params string[] textList)
	{
		m_messageTextList = new List<string>(textList);

		string resPath = string.Empty;
		Color fontColor = new Color(0f, 0f, 0f, 0f);
		Color shadowColor = new Color(0f, 0f, 0f, 0f);
		// Type 2 uses the second window set with white text and a fully transparent shadow; type 0
		// and any other value use the default window and the default text and shadow colors.
		if(type == 0) {
			resPath = "system/window_set";
			fontColor = ComColor.TEXT_DEFULT;
			shadowColor = ComColor.TEXT_DEFULT_SHADOW;
		} else if(type == 2) {
			resPath = "system/window_set_2";
			fontColor = ComColor.TEXT_WHITE;
			shadowColor = new Color(0f, 0f, 0f, 0f);
		} else {
			resPath = "system/window_set";
			fontColor = ComColor.TEXT_DEFULT;
			shadowColor = ComColor.TEXT_DEFULT_SHADOW;
		}

		// 初期化
		setSelectText(string.Empty);

		//-- 文字列の長さ/最小3文字
		int len = 0;
		// The longest string, counted in characters, sets the width of every window. The floor of
		// 3 keeps windows for very short or empty choices usable.
		for (int i = 0; i < textList.Length; ++i) {
			string text = textList[i];
			len = text.Length <= len ? len : text.Length;
		}
		if(len < 3) {
			len = 3;
		}

		//-- ウインドウを画面端に揃えて、サイズを均等に配置していく
		Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera>();

		selectSprites.Clear();
		selectBtns.Clear();
		haneSprites.Clear();

		float w = 0f;
		float h = 0f;
		float x = 0f;
		float y = 0f;

		int retMax = 0;
		int retCount = 0;

		// 横並びの場合
		if(m_isHorizon) {
			// Example: text size 32 with a longest text of 4 characters gives w = 4*32+12 = 140
			// and h = 32*2-4 = 60.
			w = len * textSize + 12;
			h = textSize * 2 - 4;

			if(m_isReturn) {
				// Counts how many windows plus 30-wide gaps fit in 640: 640/(140+30) = 3.76,
				// truncated to 3. The row starts at (140*3 + 30*2) * -anchor.x, so an anchor x of
				// 0.5 puts the 480-wide row at -240.
				retMax = (int)(640.0f / (w + 30f));
				x = (w * retMax + 30 * (retMax - 1)) * -m_anchor.x;
			} else {
				x = w * textList.Length * -m_anchor.x;
			}
			y = h * m_anchor.y;
		} else {
			w = len * textSize + 12;
			h = textSize * 2 - 4;

			x = w * -m_anchor.x;
			// The stack grows downward, so the start y is raised by count*h scaled by anchor.y.
			y = textList.Length * h * m_anchor.y;
		}

		// Each choice adds one window, one button and one hand, so index i means the same choice
		// in all three lists; updateSelectBtn relies on this.
		for(int i = 0; i < textList.Length; i++)
		{
			string text = textList[i];

			MessageWindow sprite = MessageWindow.create(new Vector2(w, h), resPath);
			sprite.name = "select_window_" + i;
			sprite.setPosition(x, y, -10);
			sprite.setText(text);
			sprite.getLabel().setColor(fontColor);
			sprite.getLabel().setShadowColor(shadowColor);
			sprite.getLabel().setTextSize(textSize);
			sprite.setLabelAnchor(TextAnchor.MiddleCenter);
			addChild(sprite);
			selectSprites.Add(sprite);

			// ボタンの生成
			GameButton btn = GameButton.create(camera, new Vector2(sprite.getSize().x, sprite.getSize().y));
			btn.name = "select_btn_" + i;
			// The button is a child of the window, sized to it and placed at its origin, so it
			// covers the window. It fires on release, is clear when idle and half-transparent blue
			// while touched.
			btn.setPosition(0, 0, -10);
			btn.setActionType(GameButton.ACTION_TYPE.UP);
			btn.setVisible(true);
			btn.setNormalColor(ColorUtil.colorRGB255(255,255,255,0.0f));
			btn.setTouchColor(ColorUtil.colorRGB255(0,0,255,0.5f));
			sprite.addChild(btn);
			selectBtns.Add(btn);

			// 手のスプライトを生成
			GameSprite hand = GameSprite.create("system/select_hane");
			hand.name = "select_hane_" + i;
			// The hand sits 12 in from the window's right edge and slightly above it, drawn in
			// front at z -20.
			hand.setPosition(sprite.getSize().x * sprite.getScaleX() - 12f , -8, -20);
			hand.addAnime("wait").setAnimeParam (true, 12, "0,1,2,1", new char[] { ',' });
			hand.useAnime("wait");
			hand.setScale(2, 2);
			sprite.addChild(hand);
			haneSprites.Add(hand);

			// 次のスプライト座標を決める
			if(m_isHorizon) {
				if(m_isReturn) {
					x += w + 30;
					retCount++;
					// After retMax windows in a row, x returns to the row start and y drops one
					// row plus a 10 gap; with retMax 3, the fourth choice opens the second row.
					if(retCount >= retMax) {
						x = (w * retMax + 30 * (retMax - 1)) * -m_anchor.x;
						y -= h + 10;
						retCount = 0;
					}
				} else {
					// Without wrapping, each window steps right by its width plus 10.
					x += w + 10;
				}
			} else {
				// In the vertical layout, each window steps down by its height plus 10.
				y -= h + 10;
			}
		}
	}

	/// <summary>
	/// アンカー値設定
	/// </summary>
	public void setAnchor(Vector2 anc)
	{
		m_anchor = anc;
	}

	/// <summary>
	/// アンカー値取得
	/// </summary>
	public Vector2 getAnchor()
	{
		return m_anchor;
	}

	/// <summary>
	/// 横幅一定か設定
	/// </summary>
	public void setHorizon(bool flag)
	{
		m_isHorizon = flag;
	}

	/// <summary>
	/// 横幅一定か取得
	/// </summary>
	public bool isHorizon()
	{
		return m_isHorizon;
	}

	/// <summary>
	/// 折り返しレイアウトにするか設定
	/// </summary>
	public void setReturn(bool flag)
	{
		m_isReturn = flag;
	}

	/// <summary>
	/// 折り返しレイアウトにするか取得
	/// </summary>
	public bool isReturn()
	{
		return m_isReturn;
	}

	/// <summary>
	/// 選択テキスト設定
	/// </summary>
	protected void setSelectText(string text)
	{
		m_selectText = text;
	}

	/// <summary>
	/// 選択テキスト取得
	/// </summary>
	public string getSelectText()
	{
		return m_selectText;
	}

	/// <summary>
	/// 選択項目の数量を取得
	/// </summary>
	public int getSelectCount()
	{
		return m_messageTextList.Count;
	}

	/// <summary>
	/// インデックス値から、テキストを取得
	/// </summary>
	public string getTextByIndex(int index)
	{
		return m_messageTextList[index];
	}

	/// <summary>
	/// 入力更新
	/// </summary>
	public int updateSelectBtn()
	{
		// Returns the index of the first button that reports an action, plays the enter sound and
		// stores that window's text. Returns -1 when no button fired; the stored text is then
		// unchanged, and init resets it to empty.
		for(int i = 0; i < selectBtns.Count; i++)
		{
			GameButton btn = selectBtns[i];
			if(btn.isButtonAction()) {
				// SE再生
				SoundUtil.playSE ("enter");
				setSelectText(selectSprites[i].getText());
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// タッチ判定範囲の設定
	/// </summary>
	public void setEnableRect(float x, float y, float w, float h)
	{
		setEnableRect(new Rect(x, y, w, h));
	}

	/// <summary>
	/// タッチ判定範囲の設定
	/// </summary>
	public void setEnableRect(Rect rect)
	{
		// Applies the same touch rect to each button that exists now, so call this after init.
		for(int i = 0; i < selectBtns.Count; i++)
		{
			GameButton btn = selectBtns[i];
			btn.setEnableRect(rect);
		}
	}

	/// <summary>
	/// 要素ボタンのリストを取得
	/// </summary>
	public List<GameButton> getButtonList()
	{
		return selectBtns;
	}

	/// <summary>
	/// 要素メッセージリストを取得
	/// </summary>
	public List<MessageWindow> getMessageList()
	{
		return selectSprites;
	}

	/// <summary>
	/// ウインドウ削除
	/// </summary>
	public void delete()
	{
		// After this, getSelectCount returns 0 and updateSelectBtn returns -1 until init builds
		// the windows again.
		m_messageTextList.Clear();
		selectSprites.Clear();
		selectBtns.Clear();
		haneSprites.Clear();
		removeChildAll();
	}
}
