/*
 * Shows the chosen master's face and name in a small box and reports taps on the face. init builds
 * the frame, heading, face sprite, name label and a transparent button over the face, then calls
 * drawInitMaster. drawInitMaster reads MasterCharaData from the shared BonusParamData and replaces
 * the sprite and the label text; it can be called again whenever the master changes. update passes
 * the button's action state to the caller each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 師表示ウィンドウのクラスです
/// </summary>
public class MasterWindow : BaseSprite
{
	/// <summary>
	/// Statusウィンドウがあります。
	/// </summary>
	public GameWindow window;

	public GameSprite masterSprite;

	public GameLabel masterNameLabel;
	
	/// <summary>
	/// 見出しです。
	/// </summary>
	public GameLabel headLabel;

	/// <summary>
	/// Endボタンです。
	/// </summary>
	public SelectMessage selectMessage;
	
	private GameButton btn;

	/// <summary>
	/// CharaDataです。
	/// </summary>
	public CharaData charaData;

	private BonusParamData bonusParamData;



	private Dictionary<int, StatusSprite> spriteMap = new Dictionary<int, StatusSprite>();
	
	/// <summary>
	/// コンストラクタです
	/// </summary>
	public MasterWindow() { }
	
	/// <summary>
	/// ウィンドウを生成します
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="cd">CD.</param>
	/// <param name="bonusParamData">Bonus param data.</param>
	public static MasterWindow create(CharaData cd, BonusParamData bonusParamData)
	{
		GameObject obj = new GameObject ("MasterWindow");
		MasterWindow mw = obj.AddComponent<MasterWindow>();
		mw.setObjectType (mw.GetType ());
		mw.charaData = cd;
		mw.bonusParamData = bonusParamData;
		mw.init ();
		return mw;
	}
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private void init()
	{
		window = GameWindow.create(new Vector2(192, 124));
		window.setPosition(64, -2, -20);
		addChild(window);

		string chara_str = "- 師 -";
		headLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, chara_str);
		headLabel.setPosition(window.getSize().x / 2, -10, -10);
		headLabel.setAnchor(TextAnchor.UpperCenter);
		headLabel.setColor(ComColor.TEXT_DEFULT);
		headLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		window.addChild(headLabel);
		
		masterSprite = GameSprite.create("chara/kao_null");
		masterSprite.setPattern(0);
		masterSprite.setPosition(window.getSize().x / 2 - 24, -50, -10);
		masterSprite.setScale(2, 2);
		window.addChild(masterSprite);

		masterNameLabel = GameLabel.create("font/PixelMplus12-Regular", 20, true, "設定なし");

		masterNameLabel.setPosition(window.getSize().x / 2, -100, -10);
		masterNameLabel.setAnchor(TextAnchor.UpperCenter);
		masterNameLabel.setColor(ComColor.TEXT_DEFULT);
		masterNameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		window.addChild(masterNameLabel);

		// A 24-unit face at scale 2 gives a 48 by 48 hit area at the sprite's position, placed
		// just in front of it. The button is clear normally and tinted blue while touched.
		btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(masterSprite.getScaleX() * 24, masterSprite.getScaleY() * 24));
		btn.setPosition(masterSprite.getPosition().x, 
		                masterSprite.getPosition().y, 
		                -12);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0f));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
		window.addChild(btn);

		drawInitMaster();


		updateAllForced();
	}

	public void drawInitMaster()
	{
		var cd = bonusParamData.MasterCharaData;
		string file = string.Empty;
		int pattern = 0;
		
		// With no master, the fallback text and the blank face with pattern 0 are used. Otherwise
		// the master's name, its "chara/" + FilePath image and its SpriteNum pattern are shown.
		if (cd == null)
		{
			masterNameLabel.setText("設定なし");
			file = "chara/kao_null";
			pattern = 0;
		}
		else
		{
			masterNameLabel.setText(cd.Name);
			file = "chara/" + cd.FilePath;
			pattern = cd.SpriteNum;
		}

		// The sprite is rebuilt rather than repatterned because the image file can change too. The
		// button is not rebuilt, so it stays over the fixed face position.
		if (masterSprite != null)
		{
			masterSprite.getParent().removeChild(masterSprite);
			masterSprite = null;
		}
		masterSprite = GameSprite.create(file);
		masterSprite.setPattern(pattern);
		masterSprite.setPosition(window.getSize().x / 2 - 24, -50, -10);
		masterSprite.setScale(2, 2);
		window.addChild(masterSprite);

		updateAllForced();
	}
	
	/// <summary>
	/// This instance is updated.
	/// </summary>
	public bool update()
	{
		// Fires on release, since init sets ACTION_TYPE.UP.
		return btn.isButtonAction();
	}
}
