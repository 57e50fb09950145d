/*
 * Character creation screen: a header with the character image and a name field, and below it
 * panels that share one BonusParamData built from the given character and an optional master
 * character. create only stores the user data and the event handler, so init must run before
 * update, updateMaster or any master accessor, because init creates bonusParamData and the child
 * windows. update forwards to the content panels and reports when the name field changes between
 * blank and filled, a state that isInputNameNotBlank then exposes.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Photon;

/// <summary>
/// キャラクリエイトウィンドウ
/// </summary>
public class CharaMakeWindow : BaseSprite
{
	public UserData userData;
	public CharaData charaData;

	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;

	public GameWindow headBack;
	public GameLabel headLabel;
	public GameSprite charaSprite;
	public GameLabel nameLabel;
	public GameLabel drawNameHelpLabel;
	public GameInputField nameField;

	public GameScrollArea scrollArea;

	public ContentWindow content;

	public SkillContentWindow skillcontent;

	public MasterWindow masterWindow;

	public BonusParamData bonusParamData;

	public EventExcute eventExecute;


	public static CharaMakeWindow create(UserData ud, EventExcute eventExecute)
	{
		GameObject obj = new GameObject ("CharaMakeWindow");
		CharaMakeWindow target = obj.AddComponent<CharaMakeWindow> ();
		target.setObjectType (target.GetType ());
			
		// createChara reads this during init to look up the sprite data.
		target.userData = ud;
		target.eventExecute = eventExecute;

		return target;
	}

	void Start()
	{
		baseStart ();
	}

	void Update()
	{
		baseUpdate ();
	}

	//初期
	private bool isInputName = false;
	/// <summary>
	/// Resets isInputName so a fresh screen counts as blank until update sees text.
	/// </summary>
	public void init(CharaData cd, CharaData mastercd)
	{
		charaData = cd;
		isInputName = false;

		//カメラ
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Canvas canvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();

		// The lower frame starts 370 below the top, and the masks fill the space above and below
		// it.
		float posY = -370;

		back = GameWindow.create (new Vector2 (640, 520), "system/window_set");
		back.setPosition (0, posY, 0);
		back.setColor (0.2f, 0.2f, 0.2f, 1);
		this.addChild (back);

		this.maskTop = GameSprite.create ("system/box_1");
		this.maskTop.name = "maskTop";
		// The top mask is 640 by 370 and sits 370 above the frame, covering from the frame's top
		// edge upward.
		this.maskTop.setScale (back.getSize().x, posY * -1);
		this.maskTop.setPosition (0, posY * -1, -90);
		this.maskTop.setColor (ColorUtil.colorRGB255(90,75,60,1));
		back.addChild (this.maskTop);

		this.maskBottom = GameSprite.create ("system/box_1");
		this.maskBottom.name = "maskBottom";
		// The bottom mask is 960 - (370 + 520) = 70 tall and placed at the frame's lower edge.
		this.maskBottom.setScale (back.getSize().x, 960 - (this.maskTop.getScaleY() +back.getSize().y));
		this.maskBottom.setPosition (0,- back.getSize().y, -90);
		this.maskBottom.setColor (ColorUtil.colorRGB255(90,75,60,1));
		back.addChild (this.maskBottom);


		this.headBack = GameWindow.create (new Vector2 (640, 240));
		this.headBack.setPosition (0, -120, -100);
		this.addChild (this.headBack);

		this.charaSprite = this.createChara (charaData.FilePath_Chara);
		this.headBack.addChild (this.charaSprite);

		this.headLabel = GameLabel.create ("font/PixelMplus12-Regular", 32, true, "- 登録情報 -");
		this.headLabel.setPosition (320, -10, -10);
		this.headLabel.setAnchor (TextAnchor.UpperCenter);
		this.headLabel.setColor (ComColor.TEXT_DEFULT);
		this.headLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		this.headBack.addChild (this.headLabel);

		this.nameLabel = GameLabel.create ("font/PixelMplus12-Regular", 24, true, "名前を入力(最大8文字)");
		this.nameLabel.setPosition (260, -60, -10);
		this.nameLabel.setColor (ComColor.TEXT_DEFULT);
		this.nameLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		this.headBack.addChild (this.nameLabel);

		this.nameField = GameInputField.create (canvas, string.Empty);
		this.nameField.setPlaceholderText ("名前を入力");
		this.nameField.setPosition (260, -100, -100);
		this.nameField.setTextColor (Color.white);
		this.nameField.setBackColor (new Color(0, 0, 0, 1));
		// The 8-character limit matches the label text.
		this.nameField.setCharacterLimit (8);
		this.nameField.fixedSizeByCharacterLimit ();
		this.headBack.addChild (this.nameField);

		this.drawNameHelpLabel = GameLabel.create ("font/PixelMplus12-Regular", 20, true, "※入力不可文字が含まれていた場合\n自動で削除されます。");
		this.drawNameHelpLabel.setPosition (260, -160, -10);
		this.drawNameHelpLabel.setColor (ComColor.TEXT_DEFULT);
		this.drawNameHelpLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		this.headBack.addChild (this.drawNameHelpLabel);

		//ボーナスパラメータ初期化
		bonusParamData = BonusParamData.create ();
		// These starting values equal what the reset row restores: all points, sum 40, width 5 and
		// no gold.
		bonusParamData.MaxPoint = this.eventExecute.sdao.getBonusPoint();
		bonusParamData.NowPoint = bonusParamData.MaxPoint;
		bonusParamData.PARAM_SUM = 40;
		bonusParamData.PARAM_WIDTH = 5;
		bonusParamData.ADD_GOLD = 0;
		// SrcCharaData takes charaData.clone() rather than cd itself, while the child windows
		// receive cd.
		bonusParamData.SrcCharaData = charaData.clone ();

		//マスター設定
		this.setMasterCharaData (mastercd);

		// All three panels get cd and the same bonusParamData, so a point change in one is seen by
		// the others.
		this.content = ContentWindow.create (cd, bonusParamData);
		this.content.setPosition (0, -370, -100);
		this.addChild (this.content);

		this.skillcontent = SkillContentWindow.create (cd, bonusParamData);
		this.skillcontent.setPosition (320, -370, -100);
		this.addChild (this.skillcontent);

		this.masterWindow = MasterWindow.create (cd, bonusParamData);
		this.masterWindow.setPosition (320, -370-394, -100);
		this.addChild (this.masterWindow);
	}

	public bool update()
	{
		// Both panels are updated on every call, whatever the name state.
		content.update ();
		skillcontent.update ();

		// Returns true only when the name changes between blank and filled, not on every frame;
		// clearing the name back to empty gives true once more.
		if (!isInputName) {
			if (this.getNameText ().Length > 0) {
				isInputName = true;
				return true;
			}
		} else if (this.getNameText ().Length <= 0) {
			isInputName = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Kept separate from update so the caller chooses when the master window is polled.
	/// </summary>
	public bool updateMaster()
	{
		return masterWindow.update();
	}

	public bool isInputNameNotBlank()
	{
		return isInputName;
	}

	public string getNameText()
	{
		return nameField.getText ();
	}

	private GameSprite createChara(string spriteName)
	{
		SpriteData spriteData 	= userData.getSpriteDataByName (spriteName);

		GameSprite _BackSprite = GameSprite.create("chara/" + spriteData.FileName);

		float zoom = 0.75f;

		// Sprites with an ID of 100 or more start at zoom 0.5; all others start at 0.75.
		if (spriteData.ID >= 100) {
			zoom = 0.5f;
		}

		float w = spriteData.SizeW * spriteData.ScaleX * zoom;
		float h = spriteData.SizeH * spriteData.ScaleY * zoom;

		// Images that are too wide are refit to exactly 232: SizeW 160 with ScaleX 2 gives 240 at
		// zoom 0.75, so the zoom becomes 232 / 320 = 0.725.
		if (w >= 232) {
			zoom = 232f / (spriteData.SizeW * spriteData.ScaleX);
			w = spriteData.SizeW * spriteData.ScaleX * zoom;
			h = spriteData.SizeH * spriteData.ScaleY * zoom;
		}

		// Centred on x 116 of the 232-wide area, with y at -230 plus half the scaled height.
		_BackSprite.setPosition (232f/2, -230f + h/2, -10);
		_BackSprite.setScale (spriteData.ScaleX * zoom, spriteData.ScaleY * zoom);
		_BackSprite.setColor (1, 1,1, 1);

		// 'nomove' holds frame 0; the sprite starts on 'wait', which uses the pattern and timing
		// from the sprite data.
		_BackSprite.addAnime ("nomove").setAnimeParam (true, 1, "0", new char[]{ ':' });
		_BackSprite.addAnime ("wait").setAnimeParam (true, spriteData.PutternTime, spriteData.Puttern, new char[]{ ':' });
		_BackSprite.useAnime ("wait");

		_BackSprite.setVisible (true);

		return _BackSprite;
	}

	public void setNameFieldActive(bool flag)
	{
		nameField.setActive (flag);
	}

	public void setMasterCharaData(CharaData cd)
	{
		// Reads bonusParamData, so this works only from init onward.
		this.bonusParamData.MasterCharaData = cd;
	}

	public CharaData getMasterCharaData()
	{
		return this.bonusParamData.MasterCharaData;
	}

	public void masterWindowDrawInit()
	{
		// Call only after init, which creates masterWindow.
		this.masterWindow.drawInitMaster ();
	}

	public void delete()
	{
		removeChildAll ();
	}
}
