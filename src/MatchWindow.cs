/*
 * Places two MatchCharaInfo panels side by side in a dark window, with coloured mask strips above
 * and below, and forwards slot-indexed calls to them. create stores the EventExcute and calls
 * init, which gives each panel that object's userData and starts both panels hidden. The owner
 * polls update to learn which panel's button fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchWindow : BaseSprite {

	protected int selectIndex;

	public EventExcute eventExecute;

	public GameWindow back;
	
	public GameSprite maskTop;
	public GameSprite maskBottom;

	public List<MatchCharaInfo> charaInfoList = new List<MatchCharaInfo>();
	
	
	public MatchWindow(){
		
	}
	
	
	public static MatchWindow create(EventExcute eventExecute){



		GameObject obj = new GameObject("MatchWindow");
		MatchWindow sprite = obj.AddComponent<MatchWindow>();
		sprite.setObjectType(sprite.GetType());
		sprite.eventExecute = eventExecute;
		sprite.init();
		return sprite;
	}
	
	private void Start(){
		baseStart();
		
	}
	
	private void Update(){
		baseUpdate();
	}
	
	public void init(){


		back=GameWindow.create(new Vector2(640,680),"system/window_set");
		back.setColor(0.2f, 0.2f, 0.2f, 1);
		back.setPosition(0,-110,0);
		addChild(back);

		maskTop = GameSprite.create("system/box_1");
		maskTop.name = "maskTop";
		// A 111-tall strip placed directly above the window.
		maskTop.setScale(back.getSize().x,111);
		maskTop.setPosition(0,111,-90);
		maskTop.setColor(ColorUtil.colorRGB255(90,75,60,1));
		back.addChild(maskTop);

		maskBottom = GameSprite.create("system/box_1");
		maskBottom.name = "maskBottom";
		// Height (960-680)/2-1 = 139, placed just under the window's bottom edge at y -679.
		maskBottom.setScale(back.getSize().x,(960-back.getSize().y)/2-1);
		maskBottom.setPosition(0,-(back.getSize().y)+1,-90);
		maskBottom.setColor(ColorUtil.colorRGB255(90,75,60,1));
		back.addChild(maskBottom);

		float x = 10;
		float y = -10;
		// Panels sit at x 10 and 320, each 310 wide.
		for(int i=0;i<2;i++){

			MatchCharaInfo info = MatchCharaInfo.create(eventExecute.userData);
			info.setPosition(x,y,-10);
			info.drawInit(null);

			// Limits where each panel's button responds: a 640-wide band of the window's 680
			// height, starting at 960-(960-680)/2 = 820.
			info.btn.setEnableRect(0, 960-((960-back.getSize().y)/2), 640, back.getSize().y);

			back.addChild(info);
			charaInfoList.Add(info);


			x+=310;
		}

	}


	/// <summary>
	/// Returns the index of the first panel whose button fired, so panel 0 wins if both did, or -1
	/// when neither did.
	/// </summary>
	public int update(){
		

		for (int i = 0; i < charaInfoList.Count; i++)
		{
			MatchCharaInfo info = charaInfoList[i];
			
			if(info.isAction()){
				return i;
			}
			
		}

		return -1;
		
	}

	/// <summary>
	/// index must be 0 or 1; any other value makes the list indexer throw.
	/// </summary>
	public void draw(int index,PhotonGameObject obj){

		MatchCharaInfo info = charaInfoList[index];
		info.drawInit(obj);
	}

	public void drawLocal(int index,CharaData cd){
		
		MatchCharaInfo info = charaInfoList[index];
		info.drawCharaInfo(cd);
	}

	public void setOK(int index , bool flag){
		MatchCharaInfo info = charaInfoList[index];
		info.setOK(flag);
	}

	/// <summary>
	/// After this the list is empty, so draw, drawLocal and setOK throw for any index.
	/// </summary>
	public void delete(){

		charaInfoList.Clear();

		removeChildAll();


	}
}
