/*
 * A tappable list cell for one network room. create builds a 620 by 120 background holding a name
 * label, a right-aligned player count label and a transparent button over the whole cell. drawInit
 * writes the room's name and count and keeps the count for getNowRoomCnt, and isAction reports the
 * button's tap.
 */
using UnityEngine;

/// <summary>
/// ルームのセル
/// </summary>
public class RoomCell : BaseSprite
{
	private GameWindow back;
	public GameLabel nameLabel;
	public GameLabel countLabel;
	public GameButton btn;

	public bool isUseFlag;

	/// <summary>
	/// Player count from the last drawInit with a room. RoomSelectWindow refuses the room when this
	/// is 2 or more.
	/// </summary>
	private int _roomcnt;

	public RoomCell()
	{
	}

	public static RoomCell create()
	{
		GameObject obj = new GameObject("RoomCell");
		RoomCell instance = obj.AddComponent<RoomCell>();
		instance.setObjectType(instance.GetType());
		instance.init();
		return instance;
	}

	// Use this for initialization
	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
	}

	private void init()
	{
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		// 背景
		back = GameWindow.create(new Vector2(620, 120), "system/window_set");
		back.setPosition(0, 0, 0);
		this.addChild(back);

		// ルームネーム
		nameLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
		nameLabel.setPosition(10, -10, -10);
		nameLabel.setColor(ComColor.TEXT_DEFULT);
		nameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(nameLabel);

		// ルーム入室者数
		countLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
		countLabel.setPosition(back.getSize().x - 10, -10, -10); // 右寄せ
		countLabel.setAnchor(TextAnchor.UpperRight);
		countLabel.setColor(ComColor.TEXT_DEFULT);
		countLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(countLabel);

		// 本体
		btn = GameButton.create(mainCamera, new Vector2(back.getSize().x, back.getSize().y));
		btn.setPosition(0, 0, -20);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		// The normal colour has alpha 0, so the button is invisible; a touch tints the cell blue
		// at half alpha.
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
		back.addChild(btn);
	}

	/// <summary>
	/// 更新処理
	/// ルーム入室でtrue
	/// </summary>
	/// <returns></returns>
	public bool isAction()
	{
		// ボタンが押下されたら
		return btn.isButtonAction();
	}

	/// <summary>
	/// 描画初期化
	/// </summary>
	/// <param name="room"></param>
	public void drawInit(PhotonRoom room)
	{
		// A null room shows placeholders and leaves _roomcnt at its last value, which is 0 for a
		// new cell.
		if (room == null) {
			// 情報無し
			nameLabel.setText("room ---");
			countLabel.setText("-/-");
		} else {
			// 情報有り
			_roomcnt = room.Count;
			nameLabel.setText("room " + room.Name);
			countLabel.setText(room.Count + "/" + room.CountMax);
		}
	}

	/// <summary>
	/// 参照しているルームの入室人数を取得
	/// </summary>
	/// <returns></returns>
	public int getNowRoomCnt()
	{
		return _roomcnt;
	}
}
