using UnityEngine;

/// <summary>
/// Param-up tab: ParamUpWindow spends EXP on stats and skills. Each change is written to the event's
/// chara data at once; SystemTabLayer saves when the tab is left.
/// </summary>
public class ParamUpLayer : BaseLayer
{
	private const string HELP_MAIN = "EXPを使用してパラメータを上げたりスキルを習得できます。";

	//--------------------
	public EventExcute eventExecute;
	private ParamUpWindow paramUpWindow;
	private HelpWindow helpWindow;

	//--------------------
	public static ParamUpLayer create(EventExcute eventexecute)
	{
		GameObject go = new GameObject("ParamUpLayer");
		ParamUpLayer bl = go.AddComponent< ParamUpLayer >();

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
		GameWindow back_from = GameWindow.create(new Vector2(640,864));
		back_from.setPosition(0,960);
		back_from.setColor(0.5f,0.5f,0.5f,1);
		addChild(back_from);

		GameWindow msgBack = GameWindow.create( new Vector2(196,44) );
		msgBack.setPosition(10,-10,-100);
		back_from.addChild(msgBack);

		GameLabel titleLabel = GameLabel.create("font/PixelMplus12-Regular",32,true,"パラメータ");
		titleLabel.setAnchor( TextAnchor.UpperLeft );
		titleLabel.setColor(ComColor.TEXT_DEFULT);
		titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		titleLabel.setPosition( 6,-4,-10 );
		msgBack.addChild( titleLabel );

		paramUpWindow = ParamUpWindow.create( eventExecute );
		paramUpWindow.setPosition(0,960,-10);
		paramUpWindow.setScrollFlag(true);
		addChild( paramUpWindow );

		helpWindow = HelpWindow.create();
		helpWindow.setPosition(0,160,-100);
		helpWindow.setText( HELP_MAIN );
		addChild( helpWindow );

		updateAllForced();
	}

	public void update()
	{
		// 1 means a skill was learned: its name is shown in the help line.
		if( paramUpWindow.update() == 1 )
		{
			helpWindow.setText( eventExecute.userData.getSkillDataById( paramUpWindow.getSkillID() ).Name + "を習得しました。" );
		}
	}

	//--------------------
	public void delete()
	{
		if( paramUpWindow != null )
		{
			paramUpWindow.delete();
			paramUpWindow = null;
		}

		removeChildAll();
	}
}
