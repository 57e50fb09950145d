/*
 * Builds the options screen: an opaque background, a title box, a scrolling OptionWindow and a
 * help line. update runs a small phase machine. In MAIN it polls the option window, and a result
 * of 101 opens a credit window while 102 opens a tips window. CREDIT and TIPS then poll that
 * window until it reports done, delete and remove it, null the field and return to MAIN. The null
 * checks keep a second copy from being created while one exists.
 */
using UnityEngine;

public class OptionLayer : BaseLayer
{
	//--------------------
    private enum Phase
    {
        /// <summary>
        /// MAIN polls the option list; CREDIT and TIPS each run one overlay window until it
        /// finishes.
        /// </summary>
        MAIN,
        CREDIT,
        TIPS,
    }

    private const string HELP_MAIN = "各種設定を行えます。";

    //--------------------
	public EventExcute eventExecute;
    private OptionWindow optionWindow;
    private CreditWindow creditWindow;
    private TipsWindow tipsWindow;
    private HelpWindow helpWindow;
    //--------------------
    private Phase phase;

    //--------------------
    public static OptionLayer create(EventExcute eventexecute)
    {
        GameObject go = new GameObject("OptionLayer");
        OptionLayer bl = go.AddComponent< OptionLayer >();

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
        phase = Phase.MAIN;

        
        // Opaque grey background; the title box is a child of it, while the option and help
        // windows are added to the layer directly.
        GameWindow back_from = GameWindow.create(new Vector2(640,864));
        back_from.setPosition(0,960);
        back_from.setColor(0.5f,0.5f,0.5f,1);
        addChild(back_from);
        
        GameWindow msgBack = GameWindow.create( new Vector2(164,44) );
        msgBack.setPosition(10,-10,-100);
        back_from.addChild(msgBack);

        GameLabel titleLabel = GameLabel.create("font/PixelMplus12-Regular",32,true,"各種設定");
        titleLabel.setAnchor( TextAnchor.UpperLeft );
        titleLabel.setColor(ComColor.TEXT_DEFULT);
        titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        titleLabel.setPosition( 6,-4,-10 );

        msgBack.addChild( titleLabel );
		
		optionWindow = OptionWindow.create( eventExecute );
		optionWindow.setPosition(0,960,-10);
		optionWindow.setScrollFlag(true);
		addChild( optionWindow );
        
		helpWindow = HelpWindow.create();
		helpWindow.setPosition(0,160,-100);
		helpWindow.setText( HELP_MAIN );
		addChild( helpWindow );
        	
		updateAllForced();
    }

    public void update()
    {
        if( phase == Phase.MAIN )
        {
        	// 101 and 102 are the same numbers OptionCell uses for its credit and help cells.
        	int btn = optionWindow.update();

        	if( btn == 101 )
        	{
        		if( creditWindow == null )
        		{
		        	creditWindow = CreditWindow.create( eventExecute, false );
		        	creditWindow.setPosition(0,960,-10);
		        	creditWindow.setScrollFlag(true);
		        	addChild(creditWindow);
		        	
		        	// Auto-scroll is started after the window has been added and positioned.
		        	creditWindow.initAutoScroll();
		        	
        			updateAllForced();
        			
		        	phase = Phase.CREDIT;
		        }
        	}
        	else if( btn == 102 )
        	{
        		if( tipsWindow == null )
        		{
		        	tipsWindow = TipsWindow.create( eventExecute );
		        	tipsWindow.setPosition(0,960,-500);
		        	addChild(tipsWindow);
		        	
		        	
        			updateAllForced();
        			
		        	phase = Phase.TIPS;
		        }
        	}
        }
        else if( phase == Phase.CREDIT )
        {
        	// The window reports true once finished. Nulling the field after deletion lets the
        	// credit window be opened again later.
        	bool endFlag = creditWindow.update();
        	
        	if( endFlag )
        	{
        		creditWindow.delete();
        		removeChild( creditWindow );
        		creditWindow = null;
        		
        		updateAllForced();
        		phase = Phase.MAIN;
        	}
        }
        else if( phase == Phase.TIPS )
        {
        	// Same teardown as the credit window, so tips can also be reopened.
        	bool endFlag = tipsWindow.update();
        	
        	if( endFlag )
        	{
        		tipsWindow.delete();
        		removeChild( tipsWindow );
        		tipsWindow = null;
        		
        		updateAllForced();
        		phase = Phase.MAIN;
        	}
        }
    }

    private void updateBGMSelect()
    {
    	
    }

    //--------------------
    public void delete()
    {
    	if( optionWindow != null )
    	{
    		optionWindow.delete();
    	}
    	
        if( creditWindow != null )
    	{
    		creditWindow.delete();
    		creditWindow = null;
    	}
    	
        removeChildAll();

    }
}
