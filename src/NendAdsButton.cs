/*
 * Lays out an ad block: a PR label, a wrapped short-text label, an "i" info label, and two
 * invisible buttons for the ad area and the info area. init then hands the block to a
 * NendAdsScript it creates. create stores the collider sizes and the touch rectangle before init,
 * because init positions the labels and buttons from them. Each Update recomputes two 2D box
 * colliders, clipping them to enableRect and enabling each only while both originalBtn and its own
 * button are touched. OnDestroy destroys the script's GameObject too.
 */
using UnityEngine;


public class NendAdsButton : BaseSprite
{
	public NendAdsScript nendAdsScript;
	public EventExcute eventExecute;
	private BoxCollider2D boxCollider;
	private BoxCollider2D infoBoxCollider;
	public GameLabel prLabel;
	public GameLabel shortlabel;
	public GameLabel infolabel;
	//タッチを優先される
	public GameButton originalBtn;
	public GameButton btn;
	public GameButton infoBtn;
	/// <summary>
	/// coliderSize is the ad area and infoColliderSize the info area, as width and height.
	/// enableRect is the world-space region the colliders are clipped to, with its y as the lower
	/// edge.
	/// </summary>
	private Vector2 coliderSize = new Vector2(0, 0);
	private Vector2 infoColliderSize = new Vector2(0, 0);
	private Rect enableRect = new Rect(0, 0, 640, 960);
	public static NendAdsButton create(EventExcute eventExecute, Vector2 coliderSize, Vector2 infocolliderSize, Rect enableRect)
	{
		GameObject obj = new GameObject("NendAdsButton");
		NendAdsButton ret = obj.AddComponent<NendAdsButton>();
		ret.boxCollider = obj.AddComponent<BoxCollider2D>();
		ret.coliderSize = coliderSize;
		ret.boxCollider.size = coliderSize;
		// An offset of (w/2, -h/2) puts the box's top-left corner at the object origin; a 300x100
		// area gives offset (150, -50).
		ret.boxCollider.offset = new Vector2(coliderSize.x / 2, -coliderSize.y / 2);
		ret.infoColliderSize = infocolliderSize;
		ret.eventExecute = eventExecute;
		ret.enableRect = enableRect;


		ret.setObjectType(ret.GetType());
		ret.init();

		return ret;
	}

	// Use this for initialization
	void Start()
	{
		baseStart();
	}
	// 破棄し忘れ対策
	void OnDestroy()
	{
		if (nendAdsScript != null && nendAdsScript.gameObject != null)
		{
			Object.Destroy(nendAdsScript.gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
		updateBoxColliderSize();
	}

	//初期化
	private void init()
	{
		GameObject tmp = GameObject.Find("Main Camera");
		Camera cam = tmp.GetComponent<Camera>();

		prLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, "PR");
		prLabel.name = "NendAdsLabel_PR";
		prLabel.setAnchor(TextAnchor.UpperLeft);
		prLabel.setColor(ComColor.TEXT_DEFULT);
		prLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		prLabel.setPosition(172, -10, -10);
		addChild(prLabel);
		shortlabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
		shortlabel.name = "NendAdsLabel_Short";
		shortlabel.setAnchor(TextAnchor.UpperLeft);
		shortlabel.setColor(ComColor.TEXT_DEFULT);
		shortlabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		shortlabel.setPosition(172, -54, -10);
		addChild(shortlabel);

		// The "i" label's font size follows the info area width (width 32 gives size 28), and the
		// label sits just right of the ad area.
		infolabel = GameLabel.create("font/PixelMplus12-Regular", (int)infoColliderSize.x-4, true, "i");
		infolabel.name = "NendAdsLabel_info";
		infolabel.setAnchor(TextAnchor.UpperLeft);
		infolabel.setColor(ComColor.TEXT_DEFULT);
		infolabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		infolabel.setPosition(coliderSize.x + 4, -6, -32);
		addChild(infolabel);


		btn = GameButton.create(cam, new Vector2(coliderSize.x, coliderSize.y));
		btn.name = "NendAdsBtn_Ad";
		btn.setPosition(0, 0, -30);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0));
		addChild(btn);

		infoBtn = GameButton.create(cam, new Vector2(infoColliderSize.x, infoColliderSize.y));
		infoBtn.name = "NendAdsBtn_info";
		// The info collider lives on infoBtn's own GameObject, so its offset is relative to
		// infoBtn's position (coliderSize.x, -4). updateBoxColliderSize uses the same point for
		// pos_info.
		infoBoxCollider = infoBtn.gameObject.AddComponent<BoxCollider2D>();
		infoBoxCollider.size = infoColliderSize;
		infoBoxCollider.offset = new Vector2(infoColliderSize.x / 2, -infoColliderSize.y / 2);
		infoBtn.setPosition(coliderSize.x, -4, -31);
		infoBtn.setActionType(GameButton.ACTION_TYPE.UP);
		infoBtn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0.5f));
		infoBtn.setTouchColor(ColorUtil.colorRGB255(0, 255, 255, 1));
		addChild(infoBtn);



		//nendインスタンス生成
		nendAdsScript = NendAdsScript.create();
		nendAdsScript.initAds(this);
	}

	/// <summary>
	/// Works in two passes. The first joins the lines of shortText with an ideographic space,
	/// turning a line that is only a full-width tilde into an ASCII '~'; lines "A" and "B" become
	/// "A", ideographic space, "B". The second re-wraps by StringUtil.getStringLength, breaking
	/// before any character that would push the running length past 15, except the last character.
	/// Three or fewer resulting lines use size 28; more use 24.
	/// </summary>
	public void setText(string prText, string shortText)
	{
		prLabel.setText(prText);
		prLabel.setTextSize(28);
		string stringBuf = string.Empty;

		{
			int row = 0;

			foreach (string part in shortText.Replace("\r\n", "\n").Split(new char[] { '\n' }))
			{
				if (row > 0) { stringBuf += "\u3000"; }
				if ("～".Equals(part)) { stringBuf += "~"; }else { stringBuf += part; }
				row++;
			}
		}
		//文字列を行に分割
		{
			string tmpText = string.Empty;

			{
				float len = 0;
				float tmpLen = 0;
				int row = 1;
				for (int i = 0; i < stringBuf.Length; i++)
				{
				
					char setString = stringBuf[i];
					string tmpString = string.Empty;
					
					tmpString += setString;
					
					tmpLen = StringUtil.getStringLength(tmpString);
					
					
					if (len + tmpLen > 15f && i < stringBuf.Length - 1)
					{
						len = 0;
						tmpText += "\n";
						tmpText += tmpString;
						row++;
					}
					else
					{
						tmpText += tmpString;
						len += tmpLen;
					}
				}
				shortlabel.setText(tmpText);

				if (row <= 3)
				{
					shortlabel.setTextSize(28);
				}
				else
				{
					shortlabel.setTextSize(24);
				}
			}
		}
		
	}
	/// <summary>
	/// World y grows upward. up_crop is how far the box's bottom edge (pos.y - coliderSize.y) lies
	/// below enableRect.y, and down_crop is how far its top edge lies above enableRect.y + height.
	/// Example with enableRect (0, 0, 640, 960), pos (500, 980) and size 300x100: right_crop is
	/// 160, down_crop 20 and the others 0. That gives width 140, height 80 and offset (70, -60).
	/// </summary>
	private void updateBoxColliderSize()
	{
		Vector3 pos = getPositionWorld();
		{
			float left_crop = enableRect.x - pos.x;
			float up_crop = enableRect.y - (pos.y - coliderSize.y);
			float right_crop = (pos.x + coliderSize.x - (enableRect.x + enableRect.width));
			float down_crop = (pos.y - (enableRect.y + enableRect.height));

			left_crop = left_crop < 0 ? 0 : left_crop;
			up_crop = up_crop < 0 ? 0 : up_crop;
			right_crop = right_crop < 0 ? 0 : right_crop;
			down_crop = down_crop < 0 ? 0 : down_crop;

			float width = coliderSize.x - (left_crop + right_crop);
			float height = coliderSize.y - (down_crop + up_crop);

			width = width < 0 ? 0 : width;
			height = height < 0 ? 0 : height;


			float offsetX = left_crop + width / 2;
			float offsetY = -height / 2 - down_crop;

			// The collider is enabled only while originalBtn exists and is touched down or
			// actioned, the clipped area is non-empty, and btn itself is touched. Otherwise it
			// shrinks to 1x1, moves to (-1000000, -1000000) and is disabled, so no hit can
			// register on it.
			if (originalBtn == null || !(originalBtn.isTouchDown() || originalBtn.isButtonAction()) || width == 0 || height == 0 || !(btn.isTouchDown() || btn.isButtonAction()))
			{
				boxCollider.size = new Vector2(1, 1);
				boxCollider.offset = new Vector2(-1000000, -1000000);
				boxCollider.enabled = false;
			}
			else
			{
				boxCollider.size = new Vector2(width, height);
				boxCollider.offset = new Vector2(offsetX, offsetY);
				boxCollider.enabled = true;
			}
		}

		{
			// Applies the same clipping to the info area, starting from the infoBtn origin at
			// (coliderSize.x, -4) from this object.
			Vector3 pos_info = pos + new Vector3(coliderSize.x, -4, 0);

			float leftx_crop = enableRect.x - pos_info.x;
			float upx_crop = enableRect.y - (pos_info.y - infoColliderSize.y);
			float rightx_crop = (pos_info.x + infoColliderSize.x - (enableRect.x + enableRect.width));
			float downx_crop = (pos_info.y - (enableRect.y + enableRect.height));
			
			leftx_crop = leftx_crop < 0 ? 0 : leftx_crop;
			upx_crop = upx_crop < 0 ? 0 : upx_crop;
			rightx_crop = rightx_crop < 0 ? 0 : rightx_crop;
			downx_crop = downx_crop < 0 ? 0 : downx_crop;
			
			float infowidth = infoColliderSize.x - (leftx_crop + rightx_crop);
			float infoheight = infoColliderSize.y - (downx_crop + upx_crop);
			
			infowidth = infowidth < 0 ? 0 : infowidth;
			infoheight = infoheight < 0 ? 0 : infoheight;


			float offsetX = leftx_crop + infowidth / 2;
			float offsetY = -infoheight / 2 - downx_crop;

			if (originalBtn == null || !(originalBtn.isTouchDown() || originalBtn.isButtonAction()) || infowidth == 0 || infoheight == 0 || !(infoBtn.isTouchDown() || infoBtn.isButtonAction()))
			{
				infoBoxCollider.size = new Vector2(1, 1);
				infoBoxCollider.offset = new Vector2(-1000000, -1000000);
				infoBoxCollider.enabled = false;
			}
			else
			{
				infoBoxCollider.size = new Vector2(infowidth, infoheight);
				infoBoxCollider.offset = new Vector2(offsetX, offsetY);
				infoBoxCollider.enabled = true;
			}
		}
	}
}
