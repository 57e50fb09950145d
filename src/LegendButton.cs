/*
 * Builds the home screen's hall-of-fame button as a 64×64 window with a centred "殿堂" label,
 * covered by a button that isButtonAction reports to the caller, which polls it.
 */
using UnityEngine;

/// <summary>
/// The home screen's button to the hall of fame (殿堂入り選手名鑑).
/// </summary>
public class LegendButton : BaseSprite
{
	private GameWindow back;
	private GameButton btn;
	private GameLabel label;

	public static LegendButton create()
	{
		GameObject obj = new GameObject("LegendButton");
		LegendButton ret = obj.AddComponent<LegendButton>();
		ret.setObjectType(ret.GetType());
		ret.init();

		return ret;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		baseUpdate();
	}

	private void init()
	{
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

		back = GameWindow.create(new Vector2(64, 64), "system/window_set");
		back.setPosition(0, 0, 0);
		addChild(back);

		label = GameLabel.create("font/PixelMplus12-Regular", 24, true, "殿堂");
		label.setAnchor(TextAnchor.MiddleCenter);
		label.setColor(ComColor.TEXT_DEFULT);
		label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		label.setPosition(32, -32, -10);
		back.addChild(label);

		// Sized from back.getSize(), so the touch area matches the window it covers.
		btn = GameButton.create(cam, back.getSize());
		btn.setPosition(0, 0, -10);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		// Alpha 0 keeps the button invisible at rest; only a touch tints it half-transparent blue.
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
		back.addChild(btn);
	}

	public bool isButtonAction()
	{
		return btn.isButtonAction();
	}
}
