/*
 * Builds a dark 640x122 message strip holding a loading animation, a text label and an invisible
 * button covering the whole strip. setText swaps the message and selects the "run" animation. The
 * "error" animation is registered but not selected anywhere in this class. isAction reports taps
 * on the strip.
 */
using UnityEngine;

public class AdsGetSprite : BaseSprite
{

	//全面
	public GameSprite allback;
	//コメント欄（半透明部分）の背景
	public GameWindow back;
	public GameSprite waitSprite;
	public GameLabel textLabel;
	public GameButton btn;

	public static AdsGetSprite create()
	{
		GameObject obj = new GameObject("AdsGetSprite");
		AdsGetSprite ret = obj.AddComponent<AdsGetSprite>();
		ret.setObjectType(ret.GetType());
		ret.init();
		
		return ret;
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
	
	/**
	* 初期化
	*/
	private void init()
	{
		GameObject tmp = GameObject.Find("Main Camera");
		Camera cam = tmp.GetComponent<Camera>();
		
		//暗い
		back = GameWindow.create(new Vector2(640, 122), "system/window_set_4");
		back.setColor(0, 0, 0, 0.8f);
		back.setPosition(0, 0, -10);
		addChild(back);
		
		//ロード
		waitSprite = GameSprite.create("system/wait");
		// Y grows upward, so children sit at negative y. The wait sprite's y is -122/2+32 = -29,
		// and the label's -61 is the strip's vertical middle, matching its MiddleLeft anchor.
		waitSprite.setPosition(16, -back.getSize().y / 2 + 32, -10);
		waitSprite.addAnime("run").setAnimeParam(true, 8, "0,1,2,3,4,5", ',');
		waitSprite.addAnime("error").setAnimeParam(true, 8, "0", ',');
		back.addChild(waitSprite);

		textLabel = GameLabel.create("font/PixelMplus12-Regular", 24, false, string.Empty);
		textLabel.setPosition(90, -back.getSize().y / 2, -10);
		textLabel.setColor(1f, 1f, 1f, 1f);
		textLabel.setAnchor(TextAnchor.MiddleLeft);
		back.addChild(textLabel);

		//ボタン
		btn = GameButton.create(cam, new Vector2(back.getSize().x, back.getSize().y));
		btn.name = "adsGetSpriteBtn";
		btn.setPosition(0, 0, -20);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		// Both colors have alpha 0, so the button never tints the strip.
		btn.setNormalColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
		back.addChild(btn);
	}

	public bool isAction()
	{
		
		return btn.isButtonAction();
	}

	public void setText(string text)
	{
		textLabel.setText(text);
		waitSprite.useAnime("run");
		updateAllForced();

	}
}
