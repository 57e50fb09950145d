/*
 * Builds a tappable ad panel (window background, icon, label and an invisible full-size button)
 * and runs ad display through the ad system held by the shared EventExcute. updateInitAds checks
 * network reachability and asks the ad system to show an ad; if that fails, it clears the system
 * layer's front color and returns false. updateAds is polled afterwards and returns true once the
 * ad system stops showing, clearing the front color the same way. getAdResultCode then reads the
 * outcome.
 */
using UnityEngine;

public class AdButton : BaseSprite
{

	private EventExcute eventExecute;

	private GameWindow back;
	private GameSprite icon;
	private GameButton btn;
	private GameLabel label;
	/// <summary>
	/// eventExecute is stored but init does not use it; it must be set before updateInitAds,
	/// updateAds or getAdResultCode run.
	/// </summary>
	public static AdButton create(EventExcute eventExecute)
	{
		GameObject obj = new GameObject("AdButton");
		AdButton ret = obj.AddComponent<AdButton>();
		ret.setObjectType(ret.GetType());
		ret.eventExecute = eventExecute;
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

	private void init()
	{
		GameObject tmp = GameObject.Find("Main Camera");
		Camera cam = tmp.GetComponent<Camera>();


		back = GameWindow.create(new Vector2(200,44), "system/window_set");
		back.setPosition(0 , 0, 0);
		addChild(back);

		icon = GameSprite.create("system/ad");
		icon.setScale(1.5f, 1.5f);
		icon.setPosition(8, -4, -10);
		icon.setParentCopyColor(false);
		back.addChild(icon);

		label = GameLabel.create("font/PixelMplus12-Regular", 32, true, "EXPアップ");
		label.setAnchor(TextAnchor.UpperLeft);
		label.setColor(ComColor.TEXT_DEFULT);
		label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		label.setPosition(50, -4, -10);
		back.addChild(label);

		// The button matches the 200x44 window, so a tap anywhere on the panel counts. Alpha 0
		// hides it until touched, when a half-transparent blue tint shows.
		btn = GameButton.create(cam, new Vector2(back.getSize().x, back.getSize().y));
		btn.setPosition(0, 0, -10);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
		back.addChild(btn);

	}

	public bool isAction()
	{
		if (btn.isButtonAction())
		{
			return true;
		}
		return false;
	}
	public bool updateInitAds()
	{
		//インターネット接続が可能か

		bool isInternet = false;
		
		switch (Application.internetReachability)
		{
		case NetworkReachability.NotReachable:
			Debug.Log("ネットワークには到達不可");
			isInternet = false;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			Debug.Log("キャリアデータネットワーク経由で到達可能");
			isInternet = true;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			Debug.Log("Wifiまたはケーブル経由で到達可能");
			isInternet = true;
			break;
		}

		// Short-circuit evaluation keeps ShowAd from being called while unreachable. isInternet
		// also stays false for any reachability value the switch does not list.
		if (isInternet && eventExecute.adsystem.ShowAd())
		{
			return true;
		}
		else
		{
			adsDrawEnd();
			return false;
		}

	}
	public bool updateAds()
	{
		if (!eventExecute.adsystem.isShowing())
		{
			adsDrawEnd();
			return true;
		}
		return false;
	}

	private void adsDrawEnd()
	{
		eventExecute.systemLayer.frontColor(0, 0, 0, 0, 0, 0);
	}
	public int getAdResultCode()
	{
		return eventExecute.adsystem.getResultCode();
	}
}
