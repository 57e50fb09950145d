/*
 * Builds a waiting overlay: a translucent black window holding an animated sprite and a text label
 * whose trailing dots grow every half second. create makes the GameObject and init builds the
 * children; Update advances the dots before the base update. setText shows a new message with the
 * running animation and optional dots, while error shows a message, freezes the dots and switches
 * the sprite to its error animation.
 */
using UnityEngine;

public class WaitSprite : BaseSprite
{

		public GameSprite allback;
		public GameWindow back;
		public GameSprite waitSprite;
		public GameLabel textLabel;

		private float nowTime;
		private string defaultText = string.Empty;
		private float adddotTime = 0.5f;
		private bool isDrawDot = true;
		private bool isError;

		private int spriteType;

		public WaitSprite ()
		{
		}

		/// <summary>
		/// windowHight sets the window's height; the other overloads use 122.
		/// </summary>
		public static WaitSprite create (int spriteType, float windowHight)
		{
				//生成
				GameObject obj = new GameObject ("WaitSprite");
				WaitSprite parts = obj.AddComponent<WaitSprite> ();
				//初期化
				parts.setObjectType (parts.GetType ());
				parts.init (spriteType, windowHight);
				return parts;
		}

		public static WaitSprite create (int spriteType)
		{
				return create (spriteType, 122f);
		}

		public static WaitSprite create ()
		{
				return create (0);
		}

		// Use this for initialization
		void Start ()
		{
				baseStart ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				updateWaitText ();
				//基本アップデート処理
				baseUpdate ();
		}

		/// <summary>
		/// スプライトタイプ
		/// 0:戦闘中表示、1:チュートリアルイベント中表示
		/// </summary>
		/// <param name="spriteType">Sprite type.</param>
		void init (int spriteType)
		{
				init (spriteType, 122f);
		}

		void init (int spriteType, float windowHight)
		{
				//背景ウィンドウ
				back = GameWindow.create (new Vector2 (640, windowHight), "system/window_set_4");
				back.setColor (0, 0, 0, 0.8f);
				back.setPosition (0, 0, -10);
				addChild (back);
		
				// Types 0 and 1 differ only in the sprite asset; any other value creates no
				// sprite.
				if (spriteType == 0) {
						//待機中スプライト
						waitSprite = GameSprite.create ("system/wait");
						waitSprite.setPosition (16, -back.getSize ().y / 2 + 32, -10);
						waitSprite.addAnime ("run").setAnimeParam (true, 8, "0,1,2,3,4,5", new char[]{','});
						waitSprite.addAnime ("error").setAnimeParam (true, 8, "0", new char[]{','});
						back.addChild (waitSprite);
				} else if (spriteType == 1) {
						//待機中スプライト
						waitSprite = GameSprite.create ("system/tutorialwait");
						waitSprite.setPosition (16, -back.getSize ().y / 2 + 32, -10);
						waitSprite.addAnime ("run").setAnimeParam (true, 8, "0,1,2,3,4,5", new char[]{','});
						waitSprite.addAnime ("error").setAnimeParam (true, 8, "0", new char[]{','});
						back.addChild (waitSprite);
				}
		
				//テキスト
				textLabel = GameLabel.create ("font/PixelMplus12-Regular", 24, false, string.Empty);
				textLabel.setPosition (90, -back.getSize ().y / 2, -10);
				textLabel.setColor (1, 1, 1, 1);
				textLabel.setAnchor (TextAnchor.MiddleLeft);
				back.addChild (textLabel);
		
		}

		/// <summary>
		/// Subtracting the interval rather than zeroing keeps the leftover time, so the dots stay
		/// on a half-second beat whatever the frame rate.
		/// </summary>
		void updateWaitText ()
		{
				//前回アップデートからの時間加算
				nowTime += Time.deltaTime;
		
				//一定時間経過したかどうか
				if (nowTime >= adddotTime) {
						//経過分を引く
						nowTime -= adddotTime;
						//エラー表示中でなければテキストを一定時間ごとに更新する
						if (isError == false && isDrawDot == true) {
								//表示テキスト
								string text = textLabel.getText ();
								text += " .";
				
								//リセット判定
								if (defaultText.Length + 8 < text.Length) {
										text = defaultText;
								}
				
								textLabel.setText (text);
						}
				}
		}

		//エラー表示切り替え
		public void error (string text)
		{
				// isError stops the dots until setText clears it.
				defaultText = text;
				textLabel.setText (defaultText);
				nowTime = 0;
				isError = true;
				waitSprite.useAnime ("error");
				updateAllForced ();
		}

		//テキスト切り替え
		public void setText (string text, bool dotdraw)
		{
				defaultText = text;
				textLabel.setText (defaultText);
				// Zeroing nowTime makes the next dot appear a full interval after the text
				// changes.
				nowTime = 0;
				isError = false;
				isDrawDot = dotdraw;
				waitSprite.useAnime ("run");
				updateAllForced ();
		}

		public void setText (string text)
		{
				setText (text, true);
		}
}
