using UnityEngine;

/// <summary>
/// アビリティアイコンスプライト描画＆操作クラス
/// The ability twin of SkillIconSprite: the card shows the item's icon and name.
/// </summary>
public class ItemIconSprite : BaseSprite
{
	#region VARIABLE

	// アイテムデータ
	public ItemData itemData;
	// ボタン
	public GameButton btn;
	// 背景
	public GameSprite back;
	// アイコン
	public GameSprite icon;
	// アイテム名
	public GameLabel l_name;
	#endregion

	#region FUNCTION
	//========================================

	/// <summary>
	/// 生成関数 (null gives an empty slot)
	/// </summary>
	public static ItemIconSprite create(ItemData id)
	{
		GameObject gameObject = new GameObject("ItemIconSprite");
		ItemIconSprite script = gameObject.AddComponent<ItemIconSprite>();

		script.itemData = id;
		script.setObjectType(script.GetType());

		script.init();
		return script;
	}

	void Start () {
		baseStart();
	}

	void Update () {
		baseUpdate();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera>();

		// 背景の生成
		back = GameSprite.create("system/skillicon");
		back.setScale(2, 2);
		back.setPattern(0);
		back.setPosition(0, 0, -10);
		addChild(back);

		// アイコン
		icon = GameSprite.create("system/icon");
		icon.setScale(3, 3);
		icon.setPosition(10 * back.getScale().x, - 20 * back.getScale().y, -10);
		icon.setParentCopyColor(true);
		back.addChild(icon);

		// アイテム名ラベル
		l_name = GameLabel.create("defult", 14, true, string.Empty);
		l_name.setAnchor(TextAnchor.UpperCenter);
		l_name.setColor(ColorUtil.colorRGB255(255, 255, 255, 1.0f));
		l_name.setShadowColor(ColorUtil.colorRGB255(0, 0, 0, 1.0f));
		l_name.setPosition(35 * back.getScale().x, -4 * back.getScale().y, -10);
		l_name.setParentCopyColor(true);
		back.addChild(l_name);

		// ボタンの生成
		btn = GameButton.create(camera, new Vector2(136, 208));
		btn.setPosition(2, -2, -20);
		btn.setActionType(GameButton.ACTION_TYPE.DOWN_START);
		// 色を透明
		btn.setNormalColor(ColorUtil.colorRGB255(0, 0, 0, 0.0f));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 0, 0.0f));
		back.addChild(btn);

		drawInitValue();
	}

	/// <summary>
	/// アイテムデータを変更 (drawInitValue shows it)
	/// </summary>
	public void changeItemData(ItemData id)
	{
		this.itemData = id;
	}

	/// <summary>
	/// アイテムの表示を更新
	/// </summary>
	public void drawInitValue()
	{
		icon.setPattern(itemData != null ? itemData.Icon : 0);
		l_name.setText(itemData != null ? itemData.Name : string.Empty);
		// アイコンの表示切替
		icon.setVisible(itemData != null);
	}

	/// <summary>
	/// ボタンタイプを設定
	/// </summary>
	public void setButtonActionType(GameButton.ACTION_TYPE type)
	{
		btn.setActionType(type);
	}

	#endregion
}
