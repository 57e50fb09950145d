/*
 * Builds a fixed dialog panel from nested children: an outer window, an inner back window, solid
 * mask sprites above and below the back, a scroll area holding a text label, and a transparent
 * button over the back. create makes the GameObject, attaches the component and runs init, which
 * does all layout once, sizing the scroll range from the label text at that moment. Scrolling
 * starts off and is toggled by setScrollFlag.
 */
using UnityEngine;
using TMPro;

public class DialogWindow : BaseSprite {
	private const float HEAD_HEIGHT = 42.0f;

	protected int selectIndex;

	public GameWindow window;
	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public GameLabel textLabel;
	public GameLabel titleLabel;

	public DialogWindow()
	{
	}

	public static DialogWindow create()
	{
		GameObject obj = new GameObject ("DialogWindow");
		DialogWindow dialog = obj.AddComponent<DialogWindow> ();
		dialog.setObjectType (dialog.GetType ());

		dialog.init ();

		return dialog;
	}

	private GameButton btn;

	private void Start()
	{
		baseStart ();
	}

	private void Update()
	{
		baseUpdate ();
	}

	public void init()
	{
		// Needs a scene object named Main Camera with a Camera component; both the scroll area and
		// the button are created against it.
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		window = GameWindow.create (new Vector2 (600, 400), "system/window_set");
		window.setPosition (0, 0, 0);
		window.setColor (1, 1, 1, 1);
		addChild (window);

		back = GameWindow.create (new Vector2 (600, 400), "system/window_set_4");
		back.setPosition (10, -102, -10);
		back.setColor (1, 1, 1, 1);
		window.addChild (back);
		
		maskTop = GameSprite.create ("system/box_1");
		maskTop.name = "maskTop";
		maskTop.setScale (back.getSize ().x, 1003);
		maskTop.setPosition (0, 1003, -90);
		maskTop.setColor (ColorUtil.colorRGB255 (90, 75, 60, 1f));
		back.addChild (maskTop);
		
		maskBottom = GameSprite.create ("system/box_1");
		maskBottom.name = "maskBottom";
		// Height is (960 - back height) / 2 - 1, placed one unit below the back's lower edge; with
		// a back height of 400 this gives 279 at y -399.
		maskBottom.setScale (back.getSize ().x, (960 - back.getSize ().y) / 2.0f - 1);
		maskBottom.setPosition (0, -back.getSize ().y + 1, -90);
		maskBottom.setColor (ColorUtil.colorRGB255 (90, 75, 60, 1f));
		back.addChild (maskBottom);

		scrollArea = GameScrollArea.create (cam, new Vector2 (0, 0));
		scrollArea.setColor (0, 0, 0, 0);
		scrollArea.setPosition (10, -10, -10);
		scrollArea.setFlickFlag (true);
		scrollArea.setMaxScroll (0, 0);
		back.addChild (scrollArea);

		// テキスト表示エリア
		textLabel = GameLabel.create ("font/PixelMplus12-Regular", 24, false, string.Empty);
		textLabel.setPosition (90, -4, -10);
		textLabel.setColor (1, 1, 1, 1);
		textLabel.setAnchor (TextAnchor.UpperLeft);
		scrollArea.addChild (textLabel);
		float tmp = 0;
		int count = 0;
		// Adds one text size per label line, then 30 of padding; the label is still empty, so
		// Split yields one line, and with a text size of 24 tmp becomes 54, below a 400 back
		// height, so min scroll stays 0.
		for (int i = 0; i < textLabel.getText ().Split ('\n').Length; i++) {
			tmp += textLabel.getTextSize ();
			count++;
		}
		tmp += 30;
		scrollArea.setSize (640, back.getSize ().y + tmp);

		if (tmp <= back.getSize ().y) {
			scrollArea.setMinScroll (0, 0);
		} else {
			scrollArea.setMinScroll (0, -(tmp - back.getSize ().y));
		}
		setScrollFlag (false);

		// Covers the whole back area and stays fully transparent when normal and when touched.
		btn = GameButton.create (cam, new Vector2 (back.getSize ().x, back.getSize ().y));
		btn.setPosition (0, 0, -20);
		btn.setActionType (GameButton.ACTION_TYPE.UP);
		btn.setNormalColor (ColorUtil.colorRGB255 (0, 0, 0, 0f));
		btn.setTouchColor (ColorUtil.colorRGB255 (0, 0, 0, 0f));
		back.addChild (btn);
	}

	public void setScrollFlag(bool flag)
	{
		scrollArea.setScrollFlag (flag);
	}

	/// <summary>
	/// Clears the children this dialog added in init through the base class helper.
	/// </summary>
	public void delete()
	{
		removeChildAll ();
	}
}
