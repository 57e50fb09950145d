/*
 * Shows a character's fourteen skills in a two-column grid, each cell holding an icon, a level
 * number and three growth stars. create stores the CharaData and BonusParamData and calls init,
 * which builds the cells into spriteMap keyed by skill id and then calls drawSkillInfo.
 * drawSkillInfo first runs the two bonusParamData updates on the character, then re-parses the
 * ':'-separated level and growth strings, indexed by skill id, to refresh the numbers and stars.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillContentWindow : BaseSprite{


	public GameWindow window;

	public GameSprite mask;

	public GameWindow infoback;

	public GameLabel headLabel;
	
	public CharaData charaData;
	
	public	GameLabel helpLabel;
	
	private BonusParamData bonusParamData;


	/// <summary>
	/// Keyed by skill id; Add throws on a repeated id, so the ids in menuTable must be distinct.
	/// </summary>
	private Dictionary<int,StatusSprite> spriteMap = new Dictionary<int, StatusSprite>();
		
	
	public SkillContentWindow(){

	}

	public static SkillContentWindow create(CharaData cd , BonusParamData bonusParamData){
		GameObject obj = new GameObject("SkillContentWindow");
		SkillContentWindow sprite = obj.AddComponent<SkillContentWindow>();
		sprite.setObjectType(sprite.GetType());
		sprite.charaData = cd;
		sprite.bonusParamData = bonusParamData;
		sprite.init();
		return sprite;
	}
	
	
	private void init(){
		
		mask= GameSprite.create("system/box_1");
		mask.name = "mask";
		mask.setScale(320,590);
		mask.setPosition(0,0,-10);
		mask.setColor(ColorUtil.colorRGB255(90,75,60,1));
		addChild(mask);

		window = GameWindow.create(new Vector2(312,384));
		window.setPosition(4,-4,-20);
		addChild(window);

		headLabel = GameLabel.create("font/PixelMplus12-Regular",28,true,"- 初期スキルレベル -");
		headLabel.setPosition(160,-10,-10);
		headLabel.setAnchor(TextAnchor.UpperCenter);
		headLabel.setColor(ComColor.TEXT_DEFULT);
		headLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		window.addChild(headLabel);

		infoback=GameWindow.create(new Vector2(288,300),"system/window_set_4");
		
		infoback.setColor(0.8f, 0.8f, 0.8f, 0.7f);
		infoback.setPosition(10,-60,-10);
		window.addChild(infoback);

		int[] menuTable = { 
			(int)Util.SKILL.LV_UP_ATTACK ,
			(int)Util.SKILL.LV_UP_HP_MAX ,
			(int)Util.SKILL.LV_UP_DEFENSE ,
			(int)Util.SKILL.LV_UP_SP_MAX ,
			(int)Util.SKILL.LV_UP_ATTACK_RANGE ,
			(int)Util.SKILL.LV_UP_WAITTIME ,
			(int)Util.SKILL.LV_UP_WAIT_RESTTIME ,
			(int)Util.SKILL.LV_UP_SP_RESUME ,
			(int)Util.SKILL.LV_UP_SP_ATTACK ,
			(int)Util.SKILL.LV_UP_SP_DEFENSE ,
			(int)Util.SKILL.LV_UP_COST ,
			(int)Util.SKILL.LV_UP_MOVERANGE ,
			(int)Util.SKILL.LV_UP_SP_COST ,
			(int)Util.SKILL.LV_UP_RESCUE 
		};
		// Both lists are indexed by skill id, not by position in menuTable. Growth is padded with
		// zeros up to 20 entries so absent entries read as 0; the level list is not padded and
		// needs an entry for every id used.
		List<int> growthIntList = StringUtil.toIntList(charaData.Growth_OF_SKILL_LIST_STRING,':');
		List<int> skillListIntList = StringUtil.toIntList(charaData.LV_OF_SKILL_LIST_STRING,':');
		for(int i=growthIntList.Count;i<20;i++){
			growthIntList.Add(0);
		}
		float x=10;
		float y=-10;
		for(int i=0;i < menuTable.Length;i++){

			int skillId = menuTable[i];

			StatusSprite spriteStatus = new StatusSprite();
			
			spriteStatus.icon = GameSprite.create("system/icon");
			spriteStatus.icon.setScale(1.25f,1.25f);
			spriteStatus.icon.setPosition(x,y,-10);
			spriteStatus.icon.setPattern(skillId);
			infoback.addChild(spriteStatus.icon);
			spriteStatus.valueLabel = GameLabel.create("defult",28,false);
			spriteStatus.valueLabel.setText(string.Empty+skillListIntList[skillId]);
			spriteStatus.valueLabel.setAnchor(TextAnchor.MiddleRight);
			spriteStatus.valueLabel.setColor(ComColor.TEXT_WHITE);
			spriteStatus.valueLabel.setParentCopyColor(false);
			spriteStatus.valueLabel.setPosition(x+70,y-2,-20);
			infoback.addChild(spriteStatus.valueLabel);

			spriteStatus.stars.Clear();
			
			for (int wi = 0; wi <3; wi++)
			{
				GameSprite statusStar = GameSprite.create("system/star");
				statusStar.setScale(1.0f, 1.0f);		
				statusStar.setPosition(x+40+40+12*wi,y-4,-20-wi);
				// Stars below the growth value use pattern 1 and the rest pattern 0. The first
				// star is always shown; growth 2 shows stars 0 and 1 filled and hides star 2.
				statusStar.setPattern(growthIntList[skillId]<=wi?0:1);
				statusStar.setParentCopyColor(false);

				if(growthIntList[skillId]>wi||wi==0){
					statusStar.setVisible(true);
				}else{
					statusStar.setVisible(false);
				}
				
				spriteStatus.stars.Add(statusStar);
				infoback.addChild(statusStar);
			}


			spriteMap.Add(skillId,spriteStatus);



			// Even i moves one column right by 150, and odd i returns to x 10 and drops 40, so the
			// fourteen cells fill seven rows of two.
			if(i==0 || i%2==0){
				x+=150;
			}else{
				x=10;
				y-=40;
			}
		}

		drawSkillInfo();
		updateAllForced();
		
	}
			

	/// <summary>
	/// The strings are parsed only after the two bonusParamData updates, so the values shown are
	/// the ones those calls leave on charaData.
	/// </summary>
	public void drawSkillInfo(){
				
		bonusParamData.updateSkillGrowth(charaData);

		bonusParamData.updateAddSkillLv(charaData);

		List<int> skillLvListIntList = StringUtil.toIntList(charaData.LV_OF_SKILL_LIST_STRING,':');
		List<int> growthIntList = StringUtil.toIntList(charaData.Growth_OF_SKILL_LIST_STRING,':');

		// The keys are copied to an array first, and the loop then reads each cell through that
		// array.
		int[] keyArr = new int[spriteMap.Keys.Count];
		spriteMap.Keys.CopyTo(keyArr,0);
		
		foreach(int skillId in keyArr){

			StatusSprite spriteStatus = spriteMap[skillId];
			
			spriteStatus.valueLabel.setColor(ColorUtil.colorRGB255(255,255,255,1));
			
			spriteStatus.valueLabel.setText(string.Empty+skillLvListIntList[skillId]);

			
			for (int wi = 0; wi <3; wi++)
			{
				GameSprite statusStar = spriteStatus.stars[wi];
				
				statusStar.setPattern(growthIntList[skillId]<=wi?0:1);

				// A filled star gets pattern 2 when it lies within the top
				// AddSkillGrowthList[skillId] stars. With growth 3 and a bonus of 1, only star 2
				// passes (3 > 2 and 3-1 <= 2); stars 0 and 1 stay pattern 1.
				if(growthIntList[skillId] > wi &&  (growthIntList[skillId]-bonusParamData.AddSkillGrowthList[skillId] <= wi) ){
					statusStar.setPattern(2);
				}

				if(growthIntList[skillId] > wi || wi == 0){
					statusStar.setVisible(true);
				}else{
					statusStar.setVisible(false);
				}
				
			}
		}

		updateAllForced();
	}

	public void update(){
		
	}
	
	/// <summary>
	/// One skill cell. init fills stars with exactly three sprites, which drawSkillInfo reads at
	/// indexes 0–2.
	/// </summary>
	public class StatusSprite{
		
		public GameSprite icon;
		public GameLabel valueLabel;
		public List<GameSprite> stars = new List<GameSprite>();
	}
	
}
