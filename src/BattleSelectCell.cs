/*
 * Shows one opponent entry in a battle selection list. init builds a fixed layout of labels, a
 * rank icon and a transparent tap button on a window, and drawInit fills them from a BattleData,
 * so one cell can be reused for different entries. Character sprites come from a shared
 * CharaSpriteChash and are moved into this cell's window, then marked in use by id. Ordinary
 * battles show name and level, event battles show remaining days and attempts, and ad entries
 * blank all text and host nendAdsButton instead.
 */
using UnityEngine;
using System;

public class BattleSelectCell : BaseSprite {

	public GameWindow back;

	private GameSprite charaSprite;
	private GameSprite rankicon;
	private GameLabel titleLabel;
	private GameLabel nameLabel;
	private GameLabel lvLabel;
	private GameLabel dateLabel;
	private GameLabel cntLabel;
	private GameLabel winLabel;
	private GameLabel loseLabel;


	public GameButton btn;

	public CharaData charaData;


	private BattleData battleData;
	private UserData userData;
	/// <summary>
	/// Shared sprite cache; sprites taken from it are reparented into this cell.
	/// </summary>
	private CharaSpriteChash chash;
	/// <summary>
	/// Last BattleData drawn; drawInit returns early when given the same reference.
	/// </summary>
	private BattleData bkBattleData;

	public NendAdsButton nendAdsButton;

	public static BattleSelectCell create(UserData ud, CharaSpriteChash chash, NendAdsButton adsbtn)
	{	
		GameObject gameObject = new GameObject("BattleSelectCell");
		BattleSelectCell ss = gameObject.AddComponent<BattleSelectCell>();
		ss.setObjectType(ss.GetType());
		ss.userData = ud;
		ss.chash = chash;
		ss.nendAdsButton = adsbtn;
		ss.init();
		return ss;
	}
	
	void Start ()
	{
		baseStart();
	}
	
	
	void Update () {
		baseUpdate();
	}
	
	private void init(){
		
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		
		this.back = GameWindow.create(new Vector2(620, 164), "system/window_set");
		this.back.setPosition(0f, 0f, 0.0f);
		this.addChild(this.back);

		// Text labels start at x 172, right of the character area; count sits at 372 and level at
		// 504, and drawInit replaces every text.
		this.titleLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, "Lv500マイキャラと互角に戦える大剣豪");
		this.titleLabel.setPosition(+0 + 172, -10, -20);
		this.titleLabel.setColor(ComColor.TEXT_DEFULT);
		this.titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.titleLabel);

		this.nameLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "ダイちゃん");
		this.nameLabel.setPosition(+0 + 172, -54, -20);
		this.nameLabel.setColor(ComColor.TEXT_DEFULT);
		this.nameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.nameLabel);

		this.lvLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "Lv50");
		this.lvLabel.setPosition(+0 + 504, -54, -20);
		this.lvLabel.setColor(ComColor.TEXT_DEFULT);
		this.lvLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.lvLabel);

		this.dateLabel = GameLabel.create("font/PixelMplus12-Regular", 24, true, "更新日:2000年00月00日");
		this.dateLabel.setPosition(+0 + 172, -124, -20);
		this.dateLabel.setColor(ComColor.TEXT_DEFULT);
		this.dateLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.dateLabel);

		this.cntLabel = GameLabel.create("font/PixelMplus12-Regular", 24, true, "");
		this.cntLabel.setPosition(+0 + 372, -54, -20);
		this.cntLabel.setColor(ComColor.TEXT_DEFULT);
		this.cntLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.cntLabel);

		this.winLabel = GameLabel.create("font/PixelMplus12-Regular", 24, true, "勝利:年齢が＋２歳年を");
		this.winLabel.setPosition(+0 + 172, -94, -20);
		this.winLabel.setColor(ColorUtil.colorRGB255(30, 80, 200, 1.0f));
		this.winLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.winLabel);

		this.loseLabel = GameLabel.create("font/PixelMplus12-Regular", 24, true, "敗北:年齢が＋２歳年を取る");
		this.loseLabel.setPosition(+0 + 172, -124, -20);
		this.loseLabel.setColor(ColorUtil.colorRGB255(200, 30, 30, 1.0f));
		this.loseLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.back.addChild(this.loseLabel);

		this.rankicon = GameSprite.create("system/rankicon");
		this.rankicon.setScale(2, 2);
		this.rankicon.setPosition(+0 + 6, -6, -20);
		this.rankicon.setPattern(0);
		this.back.addChild(this.rankicon);

		// Covers the whole window at z -30 and tints blue at half alpha while touched; isAction
		// polls it, and ad entries link nendAdsButton to it.
		btn = GameButton.create(camera, new Vector2(back.getSize ().x, back.getSize ().y));
		btn.setPosition (0, 0, -30.0f);
		btn.setActionType (GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0f));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
		back.addChild (btn);
	}

	/// <summary>
	/// A null bd is stored as battleData and returns before any label changes; bkBattleData is not
	/// updated in that case, so a later call with the previous data redraws it.
	/// </summary>
	public void drawInit(BattleData bd){

		if (this.bkBattleData == bd) {
			return;
		}

		this.battleData = bd;
		if (this.battleData == null) {return;}


		this.charaData = userData.getCharaDataById (battleData.CharaDataID);
		int lv = this.battleData.LV;
		if (this.battleData.EventBattleDataID == -1) {
			titleLabel.setText(this.battleData.Name);
			nameLabel.setText(this.charaData.CharaName);
			// Tens and then the last digit, which for non-negative levels matches the plain
			// number; e.g. 157 gives 15 and 7.
			lvLabel.setText(string.Format("Lv {0}{1}", lv/10 , lv%10));
			dateLabel.setText(string.Empty);
			cntLabel.setText(string.Empty);
			winLabel.setText(string.Empty);
			loseLabel.setText(string.Empty);
		} else {
			titleLabel.setText(this.battleData.Name);
			nameLabel.setText("");
			lvLabel.setText(string.Format("Lv {0}{1}", lv/10 , lv%10));
			// Event layout lifts the level label up to the title row.
			lvLabel.setPosition(+0 + 504, -10, -10);
			dateLabel.setText("あと "+string.Format("{0} 日", this.battleData.EventDate));
			cntLabel.setText("挑戦可能回数 "+string.Format("{0} 回", this.battleData.EventCnt));
			winLabel.setText("勝利: "+string.Format("{0}", "取得ランクポイント+100%"));
			loseLabel.setText("敗北: "+string.Format("{0}", "死ぬ"));
		}

		//ランクごと
		if (this.battleData.EventBattleDataID > -1) {
			rankicon.setPattern(9);
		} else {
			if(this.charaData.Rank==-1){
				rankicon.setPattern(10);
			}else if(this.charaData.Rank==100){
				rankicon.setPattern(9);
			}else if(this.charaData.Rank==50){
				rankicon.setPattern(8);
			}else{
				rankicon.setPattern(this.charaData.Rank);
				if(this.charaData.Legend){
					rankicon.setPattern(6);
				}
			}
		}

		//chara追加
		if (chash.getSprite (battleData.CharaDataID) == null) {
			chash.addSprite(battleData.CharaDataID, this.charaData.FilePath_Chara );
		}
		charaSprite = chash.getSprite (battleData.CharaDataID);
		if (charaSprite.getParent () != null) {
			charaSprite.getParent ().removeChildNoDestroy (charaSprite);
		}
		charaSprite.setVisible (true);
		charaSprite.setActive (true);
		chash.setUseFlag (battleData.CharaDataID, true);
		back.addChild (charaSprite);

		// Keeps only the part before 'T', with dashes turned to slashes; this runs after the
		// branch above, so it also overwrites the event text when UpdateDate is set.
		if (battleData.UpdateDate != null) {
			if(string.Empty.Equals(this.battleData.UpdateDate)){
				dateLabel.setText("更新日:---");
			}else{
				string[] str = this.battleData.UpdateDate.Replace("-","/").Split('T');
				dateLabel.setText("更新日:" + str[0]);
			}
		}
		// Ad entries blank every label and move the shared nendAdsButton into this window, linking
		// it to btn through originalBtn.
		if (battleData.IsADs) {
			titleLabel.setText(string.Empty);
			nameLabel.setText(string.Empty);
			lvLabel.setText(string.Empty);
			dateLabel.setText(string.Empty);
			cntLabel.setText(string.Empty);
			winLabel.setText(string.Empty);
			loseLabel.setText(string.Empty);
			if (nendAdsButton != null) {
				BaseSprite parent = nendAdsButton.getParent ();
				if (parent != null) {
					parent.removeChildNoDestroy (nendAdsButton);
				}
				nendAdsButton.setPosition (0, 0, -10.0f);
				nendAdsButton.originalBtn = btn;
				back.addChild (nendAdsButton);
			}
		}

		this.bkBattleData = bd;
	}

	public bool isAction(){
		if ( btn.isButtonAction()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Requires drawInit to have stored non-null data first.
	/// </summary>
	public int getEventBattleID(){
		return this.battleData.EventBattleDataID;
	}
	
	/// <summary>
	/// Scales to 0.6, or 0.4 for ids 100 to 99999, then caps the width at 160; e.g. a 400-wide
	/// sprite at scale 1 and id 5 becomes 240, so ration becomes 0.4. The sprite is centered at x
	/// 80 with its bottom at y -160.
	/// </summary>
	private GameSprite createChara(string spriteName, int charaId){
		SpriteData form  = userData.getSpriteDataByName(spriteName);
		GameSprite charaSprite_ = GameSprite.create("chara/" + form.FileName);
		float ration = 0.6f;
		if (100 <= charaId && charaId < 100000) {
			ration = 0.4f;
		}
		float xsize = form.SizeW * form.ScaleX*ration;
		float ysize = form.SizeH * form.ScaleY*ration;
		if(xsize >= 160){
			ration = 160f/(form.SizeW * form.ScaleX);
			xsize = form.SizeW * form.ScaleX*ration;
			ysize = form.SizeH * form.ScaleY*ration;
		}
		charaSprite_.setPosition(80f, -160f+ysize/2, -10f);
		charaSprite_.setScale(form.ScaleX*ration, form.ScaleY*ration);
		charaSprite_.setColor(1f, 1f, 1f, 1f);
		charaSprite_.setVisible (true);

		return charaSprite_;
	}
}
