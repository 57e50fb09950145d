/*
 * Builds and fills one player's panel in a match lobby: a window with a rank icon, a character
 * sprite standing on a stage, the user id, the name, an HP bar, six stat rows, a ready label and a
 * transparent button over the whole panel. create stores the UserData and calls init, which builds
 * every child once and registers the six stat rows in labelMap, keyed by their display strings.
 * drawInit hides the panel when it gets no object or no character data. Otherwise it shows the
 * ready label and hands off to drawCharaInfo, which rebuilds the character sprite and stage on
 * each call and rescales every bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchCharaInfo :BaseSprite {

	/// <summary>
	/// Read only through createChara and createCharaStage, so it must be set before drawCharaInfo
	/// runs; create assigns it before init.
	/// </summary>
	private UserData userData;

	public GameLabel user_label;
	public GameLabel name_label;

	private GameWindow back;
	private GameWindow infoback;
	private GameWindow userinfoback;
	private GameSprite baseStage;
	private GameSprite charaSprite;
	private GameSprite rankicon;

	public GameLabel hp_label;
	public GameLabel hp_label_val;
	public GameSprite hp_bar;

	public GameLabel ok_label;

	public GameButton btn;

	public bool isUseFlag;

	private List<GameSprite> charaStage = new List<GameSprite>();
	/// <summary>
	/// Filled in init and read in drawCharaInfo by the same stat strings; a string missing from the
	/// map makes the indexer throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string,StatusLabel> labelMap = new Dictionary<string, StatusLabel>();

	public MatchCharaInfo(){
		
	}
	
	
	/// <summary>
	/// init runs synchronously here, so btn and the other children exist as soon as create returns;
	/// MatchWindow uses btn straight after create.
	/// </summary>
	public static MatchCharaInfo create(UserData ud){
		GameObject obj = new GameObject("MatchCharaInfo");
		MatchCharaInfo sprite = obj.AddComponent<MatchCharaInfo>();
		sprite.setObjectType(sprite.GetType());
		sprite.userData = ud;
		sprite.init();
		return sprite;
	}
	
	private void Start(){
		baseStart();
		
	}
	
	private void Update(){
		baseUpdate();
	}


	private void init(){
		
		// The camera is found by object name and passed to the button; if no object has that name,
		// Find returns null and GetComponent throws.
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		
		back=GameWindow.create(new Vector2(310,660),"system/window_set");
		back.setPosition(0,0,0);
		addChild(back);

		rankicon = GameSprite.create("system/rankicon");
		rankicon.setScale(2,2);
		rankicon.setPosition(6,-6,-10);
		rankicon.setPattern(0);
		back.addChild(rankicon);

		baseStage = GameSprite.create("system/box_1");
		baseStage.setPosition(160,-230 , -10);
		// Fully transparent, it only marks the point (160,-230) where createCharaStage attaches
		// the stage; createChara uses the same point for the character.
		baseStage.setColor(0,0,0,0);
		back.addChild(baseStage);


		userinfoback=GameWindow.create(new Vector2(288,32),"system/window_set_4");
		userinfoback.setColor(0.8f, 0.8f, 0.8f, 0.7f);
		userinfoback.setPosition(10,-280,-30);
		back.addChild(userinfoback);

		user_label = GameLabel.create("font/PixelMplus12-Regular",24,false);
		// The x of half the 288 width (144), with UpperCenter, centres the id text in its strip.
		user_label.setPosition(userinfoback.getSize().x/2 , -4 , -10);
		user_label.setAnchor(TextAnchor.UpperCenter);
		user_label.setColor(ComColor.TEXT_WHITE);
		user_label.setParentCopyColor(false);
		userinfoback.addChild(user_label);


		infoback=GameWindow.create(new Vector2(288,280),"system/window_set_4");
		infoback.setColor(0.8f, 0.8f, 0.8f, 0.7f);
		infoback.setPosition(10,-320,-10);
		back.addChild(infoback);

		name_label = GameLabel.create("font/PixelMplus12-Regular",32,false);
		name_label.setPosition(10 , -10 , -10);
		name_label.setColor(ComColor.TEXT_WHITE);
		name_label.setParentCopyColor(false);
		infoback.addChild(name_label);

		
		hp_label = GameLabel.create("font/PixelMplus12-Regular",28,false);
		hp_label.setPosition(10,-50 , -10);
		hp_label.setText("HP");
		hp_label.setAnchor(TextAnchor.UpperLeft);
		hp_label.setColor(ComColor.TEXT_WHITE);
		hp_label.setParentCopyColor(false);
		infoback.addChild(hp_label);


		hp_label_val = GameLabel.create("font/PixelMplus12-Regular",28,false);
		hp_label_val.setPosition(280,-50 , -10);
		hp_label_val.setAnchor(TextAnchor.UpperRight);
		hp_label_val.setColor(ComColor.TEXT_WHITE);
		hp_label_val.setParentCopyColor(false);
		infoback.addChild(hp_label_val);


		hp_bar = GameSprite.create("system/box_1");
		// Zero width keeps the bar empty until drawCharaInfo sets a width from HP.
		hp_bar.setScale(0,20);
		hp_bar.setColor(ColorUtil.colorRGB255(255,255,255,1));
		hp_bar.setPosition(70,-54,-10);
		hp_bar.setParentCopyColor(false);
		infoback.addChild(hp_bar);


		

		// The map must be empty before the loop, because Add throws on a key that is already
		// present.
		labelMap.Clear();


		// These strings are both the row text and the labelMap keys, so they must match the table
		// in drawCharaInfo exactly.
		string[] nameTable = { 
			"攻撃", 
			"防御", 
			"命中",
			"回避",
			"回復",
			"必殺"
		};

		Color[] colorTable = { 
			ColorUtil.colorRGB255(255,255,255,1),
			ColorUtil.colorRGB255(255,255,255,1),
			ColorUtil.colorRGB255(255,255,255,1),
			ColorUtil.colorRGB255(255,255,255,1),
			ColorUtil.colorRGB255(255,255,255,1),
			ColorUtil.colorRGB255(255,255,255,1)
		};


		float x=10;
		// Rows step down 30 each, giving y = -80, -110, … -230 for the six stats.
		float y=-80;

		for(int i=0;i<6;i++){
			
			StatusLabel statusLabel = new StatusLabel();
			
			statusLabel.nameLabel = GameLabel.create("defult",28,false);
			statusLabel.nameLabel.setText(nameTable[i]);
			statusLabel.nameLabel.name = nameTable[i] + "_label";
			statusLabel.nameLabel.setAnchor(TextAnchor.UpperLeft);
			statusLabel.nameLabel.setColor(ComColor.TEXT_WHITE);
			statusLabel.nameLabel.setParentCopyColor(false);
			statusLabel.nameLabel.setPosition(x,y,-20);
			infoback.addChild(statusLabel.nameLabel);

			statusLabel.valueLabel = GameLabel.create("defult",28,false);
			statusLabel.valueLabel.setText("");
			statusLabel.valueLabel.name = nameTable[i] + "_val";
			statusLabel.valueLabel.setAnchor(TextAnchor.UpperRight);
			statusLabel.valueLabel.setColor(ComColor.TEXT_WHITE);
			statusLabel.valueLabel.setParentCopyColor(false);
			// x+270 = 280 with right anchoring lines the value up with hp_label_val.
			statusLabel.valueLabel.setPosition(x+270,y,-20);
			infoback.addChild(statusLabel.valueLabel);


			statusLabel.bar = GameSprite.create("system/box_1");
			statusLabel.bar.name = nameTable[i] + "_bar";
			statusLabel.bar.setScale(0,24);
			statusLabel.bar.setColor(colorTable[i]);
			statusLabel.bar.setParentCopyColor(false);
			// x+60 = 70 starts each stat bar at the same x as hp_bar.
			statusLabel.bar.setPosition(x+60,y-4,-10);
			infoback.addChild(statusLabel.bar);



			labelMap.Add(nameTable[i],statusLabel);


			y-=30;
		}

		ok_label = GameLabel.create("font/PixelMplus12-Regular",32,true);
		ok_label.name = "ok_label";
		// Stays hidden until drawInit receives an object that has character data.
		ok_label.setText("準備中...");
		ok_label.setPosition(back.getSize().x/2 , -620 , -10);
		ok_label.setAnchor(TextAnchor.UpperCenter);
		ok_label.setColor(ComColor.TEXT_DEFULT);
		ok_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(ok_label);
		ok_label.setVisible(false);



		// The button is the full 310x660 panel, and its normal and touch colours are fully
		// transparent, so it adds a touch area and nothing visible.
		btn = GameButton.create(cam,new Vector2(back.getSize().x,back.getSize().y));
		btn.setPosition(0,0 , -20);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(0,0,0,0));
		btn.setTouchColor(ColorUtil.colorRGB255(0,0,0,0));
		back.addChild(btn);




	}



	public bool isAction(){
		return btn.isButtonAction();
	}



	/// <summary>
	/// A null object or one with null cd deactivates the panel and returns. This is the only place
	/// that shows ok_label, so drawCharaInfo alone leaves its visibility unchanged.
	/// </summary>
	public void drawInit(PhotonGameObject obj){

		if(obj == null){
			back.setActive(false);
			updateAllForced();
			return;
		}else{
			if(obj.cd == null){
				back.setActive(false);
				updateAllForced();
				return;
			}
		}
		ok_label.setVisible(true);

		drawCharaInfo(obj.cd);


	}


	/// <summary>
	/// charaData is dereferenced at once and must not be null. Rank 100 gives icon pattern 9 and
	/// rank 50 gives pattern 8. Any other rank is used directly as the pattern unless Legend is
	/// set, which forces pattern 6: Rank 3 with Legend true shows pattern 6.
	/// </summary>
	public void drawCharaInfo(CharaData charaData){
		
		back.setActive(true);

		if(charaData.Rank == 100){
			rankicon.setPattern(9);
		}else if(charaData.Rank == 50){
			rankicon.setPattern(8);
		}else{
			rankicon.setPattern(charaData.Rank);
			if(charaData.Legend){
				rankicon.setPattern(6);
			}
		}
		updateAllForced();


		// The previous character sprite is detached and destroyed before a new one is made, so
		// repeated draws do not stack sprites.
		if(charaSprite != null){
			back.removeChild(charaSprite);
			charaSprite.removeChildAll();
			Destroy(charaSprite.gameObject);
			charaSprite = null;
		}

		charaSprite = createChara(charaData.FilePath_Chara,charaData.ID);
		
		back.addChild(charaSprite);

		// Clearing the stage holder leaves only the stage created just below.
		baseStage.removeChildAll();

		createCharaStage(baseStage,charaData.FilePath_Chara);

		// A null or empty UserId shows "LocalData" instead.
		if(charaData.UserId != null && !string.Empty.Equals(charaData.UserId)){
			user_label.setText(charaData.UserId);
		}else{
			user_label.setText("LocalData");
		}

		name_label.setText(charaData.Name);

		// The bar is 160 px per 999 HP, so HP 500 gives 80.08. For rank 100 above 1200 HP, the
		// number is blanked and the width is capped at 640: HP 5000 gives 800.8, which is capped
		// to 640. Other ranks have no cap.
		if(charaData.Rank == 100){
			if(charaData.HP <= 1200){
				hp_label_val.setText(string.Empty + charaData.HP);
				hp_bar.setScale(charaData.HP/999f * 160 , 20);
			}else{
				float hp_barscale = charaData.HP/999f * 160;
				if(hp_barscale > 160*4){
					hp_barscale = 160*4;
				}
				hp_label_val.setText(string.Empty);
				hp_bar.setScale(hp_barscale , 20);
			}
		}else{
			hp_label_val.setText(string.Empty + charaData.HP);
			hp_bar.setScale(charaData.HP/999f * 160 , 20);
		}


		string[] nameTable = { 
			"攻撃", 
			"防御", 
			"命中",
			"回避",
			"回復",
			"必殺"
		};

		// Each stat is clamped to its maximum and its bar is val/max*160 wide. ATK 120 becomes 99
		// and a full 160 bar; CRITICAL 25 against its max of 50 gives 80.
		float[] maxTable = { 
			99, 
			99, 
			99,
			99,
			99,
			50
		};

		int[] longTable = { 
			charaData.ATK , 
			charaData.DEF , 
			charaData.HIT ,
			charaData.KAIHI , 
			charaData.SP_KAIHUKU , 
			charaData.CRITICAL
		};
		
		for (int i = 0; i < 6; i++)
		{

			string name = nameTable[i];

			int val = longTable[i];

			val = val > maxTable[i] ? (int)maxTable[i] : val;

			StatusLabel info = labelMap[name];


			info.valueLabel.setText(string.Empty + val);

			info.bar.setScale((float)val / maxTable[i] * 160 , 20);

		}
	}

	/// <summary>
	/// Only swaps the text; visibility is controlled by drawInit.
	/// </summary>
	public void setOK(bool flag){
		if(flag){
			ok_label.setText("準備OK！");
		}else{
			ok_label.setText("準備中...");
		}
	}

	/// <summary>
	/// Sprite data with ID 100 or more is drawn at 0.5 of its scale, and the rest at 0.75. y is
	/// -230 + sizeY/2: SizeH 64, ScaleY 2 and ratio 0.75 give sizeY 96 and y -182. The "wait"
	/// animation splits its frame string on ':' and is the one started.
	/// </summary>
	private GameSprite createChara(string spriteName , int charaId){
		
		
		
		SpriteData spritedata = userData.getSpriteDataByName(spriteName);
		
		GameSprite chara = GameSprite.create("chara/" + spritedata.FileName);
		float charaSpriteRatio = 0.75f;
		if(spritedata.ID >= 100){
			charaSpriteRatio = 0.5f;
		}

		float sizeY = (float)spritedata.SizeH * (float)spritedata.ScaleY*charaSpriteRatio;
		chara.setPosition(160 ,-230+sizeY/2,-20);
		chara.setScale(spritedata.ScaleX*charaSpriteRatio,spritedata.ScaleY*charaSpriteRatio);
		chara.setColor(1,1,1,1);
		chara.addAnime("nomove").setAnimeParam(true , 1 , "0" ,new char[] { ':' } );
		chara.addAnime("wait").setAnimeParam(true , spritedata.PutternTime , spritedata.Puttern ,new char[] { ':' } );
		
		chara.useAnime("wait");
		chara.setVisible(true);

		return chara;

	}

	/// <summary>
	/// Picks stage pattern 0–3 from the scaled width, using the same ratio rule as createChara:
	/// under 120 gives 0, under 180 gives 1, under 240 gives 2, and anything else gives 3. SizeW
	/// 100, ScaleX 2 and ratio 0.75 give 150, so pattern 1.
	/// </summary>
	private GameSprite createCharaStage(BaseSprite parent, string spriteName){

		
		SpriteData spritedata = userData.getSpriteDataByName(spriteName);
		
		float charaSpriteRatio = 0.75f;
		if(spritedata.ID >= 100){
			charaSpriteRatio = 0.5f;
		}

		float sizeX = spritedata.SizeW * spritedata.ScaleX*charaSpriteRatio;

		int range = 0;

		if(sizeX < 120){
			range = 0;
		}else if(sizeX < 180){
			range = 1;
		}else if(sizeX < 240){
			range = 2;
		}else{
			range = 3;
		}

		GameSprite charastage = GameSprite.create("chara/stage");
		charastage.setPattern(range);
		charastage.setPosition(0,0,-1);
		charastage.setScale(2.5f,2.5f);

		parent.addChild(charastage);


		return charastage;


	}

	/// <summary>
	/// One stat row's label, value text and bar, kept together so drawCharaInfo can update them
	/// through a single labelMap lookup.
	/// </summary>
	public class StatusLabel{
		public GameLabel nameLabel;
		public GameLabel valueLabel;
		public GameSprite bar;
	}	
}
