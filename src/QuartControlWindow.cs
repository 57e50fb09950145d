/*
 * Builds a 3 by 3 on-screen directional pad and turns held touches into a direction index. init
 * creates nine arrow sprites on a transparent bottom window, each with an invisible button child
 * and single-frame 'wait' and 'active' animations. updateButtonAction is polled each frame. It
 * tracks how long the first held button has been down, lights that arrow and returns its index
 * once the hold passes a threshold. Button i, sprite i and btnCountList[i] share one index.
 */
using UnityEngine;
using System.Collections.Generic;




public class QuartControlWindow : BaseSprite {

	public GameWindow bottomWindow;


	public List<GameButton> buttons;
	public List<GameSprite> btnSprites;
	public List<float> btnCountList;

	public QuartControlWindow () {
		this.buttons = new List<GameButton> ();
		this.btnSprites = new List<GameSprite> ();

		// Holds one hold timer per pad button, in seconds; the nine entries must match the nine
		// buttons init creates.
		this.btnCountList = new List<float> (new float[]{
			0, 0, 0, 0, 0, 0, 0, 0, 0
		});
	}


	public static QuartControlWindow create(){
		GameObject go = new GameObject("QuartControlWindow");
		QuartControlWindow box = go.AddComponent<QuartControlWindow>();
		box.setObjectType(box.GetType());
		box.init();
		return box;
	}
	
	private void init(){
		
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		
		
		bottomWindow = GameWindow.create (new Vector2(620,326));
		bottomWindow.setPosition(0, 0, 0);
		bottomWindow.setColor (1, 1, 1, 0);
		this.addChild (bottomWindow);

		float offsetX = 22;
		float offsetY = 10;

		float scale = 3;
		// Each arrow cell is 192 by 96 after the 3x scale. Positions below step by these sizes
		// from the (22, -10) offset, giving columns at x 22, 214 and 406 and rows at y -10, -106
		// and -202.
		Vector2 yazirushiSize = new Vector2 (64 * scale, 32 * scale);


		this.buttons.Clear ();
		this.btnSprites.Clear ();
		for(int i=0;i<9;i++){
			//十字キュー
			GameButton tujiQuart = GameButton.create (mainCamera, new Vector2(44 * scale, 32 * scale));
			tujiQuart.name = "yazirushi_btn_" + i;
			tujiQuart.setPosition(10 * scale, 0, -1);
			// Both colors have zero alpha, so the button itself draws nothing over its arrow.
			tujiQuart.setNormalColor(new Color (0.0f, 0.0f, 1.0f, 0));
			tujiQuart.setTouchColor(new Color (0.0f, 0.0f, 1.0f, 0));
			tujiQuart.setActionType (GameButton.ACTION_TYPE.DOWN);


			float x = 0;
			float y = 0;
			int topHPattern = 0;
			int downHPattern = 0;
			// Indices 0 to 3 are the corners, 4 is the center, and 5 to 8 are up, down, left and
			// right. topHPattern and downHPattern are the sprite frames for the idle and pressed
			// states.
			if(i==0){x=offsetX;y=-offsetY;topHPattern=0;downHPattern=16;}//左上
			if(i==1){x=offsetX + yazirushiSize.x * 2;y=-offsetY;topHPattern=4; downHPattern=17;}//→右上
			if(i==2){x=offsetX;y=-offsetY-(yazirushiSize.y*2);topHPattern=8; downHPattern=18;}//←左下
			if(i==3){x=offsetX + yazirushiSize.x * 2;y=-offsetY-(yazirushiSize.y*2);topHPattern=12; downHPattern=19;}//→右下
			if(i==4){x=offsetX + yazirushiSize.x * 1;y=-offsetY-(yazirushiSize.y*1);topHPattern=20; downHPattern=21;}//センター
			if(i==5){x=offsetX + yazirushiSize.x * 1;y=-offsetY;topHPattern=24; downHPattern=28;}//上
			if(i==6){x=offsetX + yazirushiSize.x * 1;y=-offsetY-(yazirushiSize.y*2);topHPattern=25; downHPattern=29;}//下
			if(i==7){x=offsetX;y=-offsetY-(yazirushiSize.y*1);topHPattern=26; downHPattern=30;}//左
			if(i==8){x=offsetX + yazirushiSize.x * 2;y=-offsetY-(yazirushiSize.y*1);topHPattern=27; downHPattern=31;}//右


			GameSprite yazirushiSpr = GameSprite.create ("system/quart_yazirushi");
			yazirushiSpr.name = "yazirushi_" + i;
			yazirushiSpr.setPosition(x,y, -10);
			yazirushiSpr.setScale (scale, scale);
			yazirushiSpr.setPattern (topHPattern);
			yazirushiSpr.addAnime("wait").setAnimeParam(true, 1, ""+topHPattern, new char[]{','});
			yazirushiSpr.addAnime("active").setAnimeParam(true, 1, ""+downHPattern, new char[]{','});
			yazirushiSpr.useAnime ("wait");
			bottomWindow.addChild (yazirushiSpr);
			// Adding the button as a child of its arrow sprite places it relative to that sprite.
			yazirushiSpr.addChild (tujiQuart);
			this.btnSprites.Add (yazirushiSpr);

			buttons.Add (tujiQuart);
		}
	}


	/// <summary>
	/// クオート操作が行われたか判定する
	/// </summary>
	public int updateButtonAction(){

		int result = -1;
		// After this loop at most one timer is nonzero. Buttons before the first held one are
		// zeroed in the else branch and the rest by the inner loop; with nothing held, all timers
		// are zeroed.
		for(int i=0;i<buttons.Count;i++){
			if(((GameButton)buttons[i]).isButtonAction()){
				this.btnCountList[i] += Time.deltaTime;
				result = i;
				// Only the first pressed button in list order counts; timers for buttons after it
				// are reset this frame.
				for(int j=i+1;j<this.btnCountList.Count;j++){
					this.btnCountList[j] = 0;
				}
				break;
			}else{
				this.btnCountList[i] = 0;
			}
		}

		// The held button shows its pressed frame and all others show idle.
		for(int i=0;i<this.btnSprites.Count;i++){
			if(result == i){
				this.btnSprites [i].useAnime ("active");
			}else{
				this.btnSprites [i].useAnime ("wait");
			}
		}


		//一定時間押されていたら、連続でクリック判定とする
		result = -1;
		// Either branch returns index i once its held time reaches 4/60 s, about 0.067 s. A
		// shorter hold, such as the first frame at 60 fps with a count of 1/60, returns -1.
		for(int i=0;i<this.btnCountList.Count;i++){
			float count = this.btnCountList[i];
			if (count == 0) {
				continue;
			}
			if (count >= (0.0166667f * 14)) {
				for (;count >= (0.0166667f * 14);){
					count -= 0.0166667f * 10;
				}
				result = i;
			} else if(count >= (0.0166667f * 4)){
				result = i;
			}
		}

		return result;
	}



}
