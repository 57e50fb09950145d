using UnityEngine;

/// <summary>
/// Status tab: the character's StatusSprite (parameters with item and param-up bonuses), the 12
/// equipped skill slots with their skill levels and the 4 ability slots. Display only.
/// </summary>
public class StatusLayer : BaseLayer
{
	private const string HELP_MAIN = "キャラクターの状態を確認できます。";
	private const string EMPTY_SLOT = "------";

	//--------------------
	public EventExcute eventExecute;
	private CharaData charaData;

	//--------------------
	public static StatusLayer create(EventExcute eventexecute)
	{
		GameObject go = new GameObject("StatusLayer");
		StatusLayer bl = go.AddComponent< StatusLayer >();

		bl.setObjectType( bl.GetType() );

		bl.eventExecute = eventexecute;

		return bl;
	}

	//--------------------
	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
	}

	//--------------------
	public void init()
	{
		charaData = eventExecute.createCharaData();
		charaData.updateAddData( eventExecute.userData );

		GameWindow back_from = GameWindow.create(new Vector2(640,864));
		back_from.setPosition(0,960);
		back_from.setColor(0.5f,0.5f,0.5f,1);
		addChild(back_from);

		GameWindow msgBack = GameWindow.create( new Vector2(196,44) );
		msgBack.setPosition(10,-10,-100);
		back_from.addChild(msgBack);

		GameLabel titleLabel = GameLabel.create("font/PixelMplus12-Regular",32,true,"ステータス");
		titleLabel.setAnchor( TextAnchor.UpperLeft );
		titleLabel.setColor(ComColor.TEXT_DEFULT);
		titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		titleLabel.setPosition( 6,-4,-10 );
		msgBack.addChild( titleLabel );

		StatusSprite statusSprite = StatusSprite.create( eventExecute, charaData );
		statusSprite.setPosition(10,-64,-10);
		back_from.addChild( statusSprite );

		// スキル: two columns of six slots, each with the level of its skill type (LV_OF_SKILL_LIST
		// is indexed by the skill's Icon, as in battle).
		GameWindow skillBack = GameWindow.create( new Vector2(620,268) );
		skillBack.setPosition(10,-218,-10);
		back_from.addChild(skillBack);
		addLabel( skillBack, 10, -8, TextAnchor.UpperLeft, "スキル" );

		for( int i = 0; i < 12; i++ )
		{
			float x = 10 + 305 * (i / 6);
			float y = -48 - 36 * (i % 6);
			SkillData sd = eventExecute.userData.getSkillDataById( charaData.SKILL_LIST[i] );
			if( sd == null )
			{
				addLabel( skillBack, x, y, TextAnchor.UpperLeft, EMPTY_SLOT );
				continue;
			}
			addLabel( skillBack, x, y, TextAnchor.UpperLeft, sd.Name );
			if( sd.Icon < charaData.LV_OF_SKILL_LIST.Count )
			{
				addLabel( skillBack, x + 290, y, TextAnchor.UpperRight, "Lv" + charaData.LV_OF_SKILL_LIST[sd.Icon] );
			}
		}

		// アビリティ: two columns of two slots.
		GameWindow itemBack = GameWindow.create( new Vector2(620,124) );
		itemBack.setPosition(10,-496,-10);
		back_from.addChild(itemBack);
		addLabel( itemBack, 10, -8, TextAnchor.UpperLeft, "アビリティ" );

		for( int i = 0; i < 4; i++ )
		{
			ItemData item = eventExecute.userData.getItemDataById( charaData.ITEM_LIST[i] );
			addLabel( itemBack, 10 + 305 * (i / 2), -48 - 36 * (i % 2), TextAnchor.UpperLeft, item != null ? item.Name : EMPTY_SLOT );
		}

		HelpWindow helpWindow = HelpWindow.create();
		helpWindow.setPosition(0,160,-100);
		helpWindow.setText( HELP_MAIN );
		addChild( helpWindow );

		updateAllForced();
	}

	private void addLabel( BaseSprite parent, float x, float y, TextAnchor anchor, string text )
	{
		GameLabel label = GameLabel.create("font/PixelMplus12-Regular",24,true,text);
		label.setAnchor( anchor );
		label.setColor(ComColor.TEXT_DEFULT);
		label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		label.setPosition( x,y,-10 );
		parent.addChild( label );
	}

	/// <summary>
	/// Nothing to drive: StatusSprite refreshes itself every frame.
	/// </summary>
	public void update()
	{
	}

	//--------------------
	public void delete()
	{
		removeChildAll();
	}
}
