/*
 * Draws one row of the options list: a framed cell with an icon, a setting name, its current value
 * and a SelectMessage button. The type field chooses the row. Types 0 to 5 show a setting read
 * from eventExecute.sdao, and 100 to 102 are plain buttons. create runs init, which needs type
 * already set. drawInit fills the texts from the stored values through getText. isAction polls the
 * button and, on a press, calls updateSetting, which cycles the stored value and applies it. The
 * displayed value only changes when drawInit runs again.
 */
using UnityEngine;


public class OptionCell : BaseSprite
{
    //--------------------
    private GameWindow back;
    private GameSprite icon;
    private GameLabel l_name;
    private GameLabel l_param_val;

    public SelectMessage selectMessage;

    //--------------------
	private EventExcute eventExecute;

    /// <summary>
    /// 0 BGM volume, 1 SE volume, 2 battle wait toggle, 3 day speed, 4 FPS, 5 SNS sharing; 100, 101
    /// and 102 are title, credit and help buttons.
    /// </summary>
    public int type;
    
    //--------------------
    public static OptionCell create(EventExcute eventExecute,int type)
    {
        GameObject go = new GameObject("OptionCell");
		OptionCell bar = go.AddComponent< OptionCell >();
        
        bar.setObjectType( bar.GetType() );

        // Must be assigned before init, because init reads type to lay out the button.
        bar.type = type;
        bar.eventExecute = eventExecute;

        bar.init();

        return bar;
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
    private void init()
    {
        GameObject cameraObj = GameObject.Find("Main Camera");
        Camera mainCamera = cameraObj.GetComponent<Camera>();

        back = GameWindow.create(new Vector2( 480,104 ),"system/window_set");
        back.setPosition(0,0,0f);
        addChild(back);

        icon = GameSprite.create("system/icon");
        icon.setScale(3,3);
        icon.setPosition(2,-8,-10);
        icon.setPattern(1);
        icon.setParentCopyColor(false);
        back.addChild(icon);

        l_name = GameLabel.create("font/PixelMplus12-Regular",32,true,string.Empty);
        l_name.setPosition(82,-10,-10);
        l_name.setColor(ComColor.TEXT_DEFULT);
        l_name.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_name);

        l_param_val = GameLabel.create("font/PixelMplus12-Regular",32,true,string.Empty);
        l_param_val.setPosition(82,-54,-10);
        l_param_val.setColor( ColorUtil.colorRGB255(30,80,200,1) );
        l_param_val.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_param_val);


        // By default the button sits at the right edge with a right anchor. Types 100 to 102 move
        // it lower to x 10, 250 and 600, using left, left and right anchors.
        selectMessage = SelectMessage.create();
        selectMessage.setPosition(600,-20,-10);
        selectMessage.setHorizon(true);
        selectMessage.setAnchor( new Vector2(1,0) );
        selectMessage.setColor(1,0.6f,0.6f,1);
        back.addChild(selectMessage);

        if( type == 100 )
        {
            selectMessage.setPosition(10,-60,-10);
            selectMessage.setAnchor( new Vector2(0,0) );
            selectMessage.init(0, new string[]{"タイトルへ"} );
        }
        else if( type == 101 )
        {
            selectMessage.setPosition(250,-60,-10);
            selectMessage.setAnchor( new Vector2(0,0) );
            selectMessage.init(0, new string[]{"クレジット"} );
        }
        else if( type == 102 )
        {
            selectMessage.setPosition(600,-60,-10);
            selectMessage.setAnchor( new Vector2(1,0) );
            selectMessage.init(0, new string[]{"ヘルプ"} );
        }
        else
        {
            selectMessage.init(0, new string[]{"変更"} );
        }
        
    }

    /// <summary>
    /// updateSelectBtn returns -1 when nothing was chosen. Any other result applies the change at
    /// once and reports true, so this should be polled once per frame.
    /// </summary>
    public bool isAction()
    {
        int btnSelect = selectMessage.updateSelectBtn();

        if( btnSelect != -1 )
        {
            updateSetting();
            return true;
        }

        return false;
    }

    public void drawInit()
    {
        // Button rows hide the icon and texts and give back zero alpha, leaving only the button
        // visible.
        if( type >= 100 )
        {
            icon.setVisible(false);
            l_name.setText(string.Empty);
            l_param_val.setText(string.Empty);
            back.setColor(0,0,0,0);
            return;
        }

        int iconId = 0;
        string title = string.Empty;
        string text = string.Empty;
        // Fallback colour, kept whenever getText does not assign one, for example for a day-speed
        // value outside 1 to 3.
        Color textColor = ColorUtil.colorRGB255(30,80,200,1);

        getText(type,ref iconId,ref title,ref text,ref textColor);

        icon.setPattern(iconId);
        l_name.setText(title);
        l_param_val.setText(text);
        l_param_val.setColor( textColor );
    }

    /// <summary>
    /// Writes its results through the ref parameters. Any output a branch does not assign keeps the
    /// caller's value, so an unmatched type leaves all of them unchanged.
    /// </summary>
    public void getText( int type, ref int iconId, ref string title, ref string text, ref Color col )
    {
        if( type == 0 )
        {
            iconId = 29;
            title = "BGM 音量";

            int val = eventExecute.sdao.getBGMVolumeSetting();

            // Displayed level is 5 minus the stored value; for example, stored 2 shows "3". Stored
            // 5 or above shows "0". The colour moves from red toward blue as the level drops.
            if( val == 0 )
            {
                text = "5";
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
            else if( val == 1 )
            {
                text = "4";
                col = ColorUtil.colorRGB255(180,40,70,1);
            }
            else if( val == 2 )
            {
                text = "3";
                col = ColorUtil.colorRGB255(150,50,110,1);
            }
            else if( val == 3 )
            {
                text = "2";
                col = ColorUtil.colorRGB255(110,60,150,1);
            }
            else if( val == 4 )
            {
                text = "1";
                col = ColorUtil.colorRGB255(70,70,180,1);
            }
            else
            {
                text = "0";
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
        }
        else if( type == 1 )
        {
            iconId = 29;
            title = "SE 音量";

            int val = eventExecute.sdao.getSEVolumeSetting();

            if( val == 0 )
            {
                text = "5";
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
            else if( val == 1 )
            {
                text = "4";
                col = ColorUtil.colorRGB255(180,40,70,1);
            }
            else if( val == 2 )
            {
                text = "3";
                col = ColorUtil.colorRGB255(150,50,110,1);
            }
            else if( val == 3 )
            {
                text = "2";
                col = ColorUtil.colorRGB255(110,60,150,1);
            }
            else if( val == 4 )
            {
                text = "1";
                col = ColorUtil.colorRGB255(70,70,180,1);
            }
            else
            {
                text = "0";
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
        }
        else if( type == 2 )
        {
            iconId = 29;
            title = "オフライン時 攻撃ウェイト";

            if( eventExecute.sdao.isBattleActionWait() )
            {
                text = "ウェイトあり";
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
            else
            {
                text = "ウェイトなし";
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
        }
        else if( type == 3 )
        {
            iconId = 29;
            title = "日数経過スピード";

            // Stored speed 0 to 2 is shown as 1 to 3; for example, stored 1 reads as 2 days per
            // battle with EXP ×2.
            int val = eventExecute.sdao.getGameTimeSpeed() + 1;
            text = "1戦闘ごとに" + val + "日経過(EXP×" + val + ")";

            if( val == 1 )
            {
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
            if( val == 2 )
            {
                col = ColorUtil.colorRGB255(160,30,160,1);
            }
            if( val == 3 )
            {
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
            
        }
        else if( type == 4 )
        {
            iconId = 29;
            title = "FPS設定";

            // Stored 0 to 3 map to 60, 50, 40 and 30 FPS. Any other value leaves text and colour
            // as the caller set them.
            int val = eventExecute.sdao.getFPSSetting();

            if( val == 0 )
            {
                text = "60FPS";
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
            if( val == 1 )
            {
                text = "50FPS";
                col = ColorUtil.colorRGB255(160,30,160,1);
            }
            if( val == 2 )
            {
                text = "40FPS";
                col = ColorUtil.colorRGB255(100,50,180,1);
            }
            if( val == 3 )
            {
                text = "30FPS";
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
        }
        else if( type == 5 )
        {
            iconId = 29;
            title = "SNS共有設定";

            // The four stored values cover every combination of showing or hiding the user name
            // and the character name.
            int val = eventExecute.sdao.getSNSSetting();

            if( val == 0 )
            {
                text = "ﾕｰｻﾞ名表示×/ｷｬﾗ名表示×";
                col = ColorUtil.colorRGB255(30,80,200,1);
            }
            if( val == 1 )
            {
                text = "ﾕｰｻﾞ名表示o/ｷｬﾗ名表示×";
                col = ColorUtil.colorRGB255(100,50,180,1);
            }
            if( val == 2 )
            {
                text = "ﾕｰｻﾞ名表示×/ｷｬﾗ名表示o";
                col = ColorUtil.colorRGB255(160,30,160,1);
            }
            if( val == 3 )
            {
                text = "ﾕｰｻﾞ名表示o/ｷｬﾗ名表示o";
                col = ColorUtil.colorRGB255(200,30,30,1);
            }
        }
    }

    /// <summary>
    /// Each setting is incremented and wraps to 0 past its top value: volumes 0 to 5, speed 0 to 2,
    /// FPS and SNS 0 to 3. For example, BGM stored 5 becomes 6 and wraps to 0, which shows as "5".
    /// The new value is saved before it is read back to apply it.
    /// </summary>
    public void updateSetting()
    {
        if( type == 0 )
        {
            int val = eventExecute.sdao.getBGMVolumeSetting();

            val += 1;

            val = val <= 5 ? val : 0;

            eventExecute.sdao.setBGMVolumeSetting( val );

            // Volume is read back from sdao after saving and passed to SoundSetting, then
            // SoundUtil refreshes playback.
            SoundSetting.setBGMVolume( eventExecute.sdao.getBGMVolume() );

            SoundUtil.updateBGMVolume();
        }
        else if( type == 1 )
        {
            int val = eventExecute.sdao.getSEVolumeSetting();

            val += 1;
            
            val = val <= 5 ? val : 0;


            eventExecute.sdao.setSEVolumeSetting( val );

            SoundSetting.setSEVolume(  eventExecute.sdao.getSEVolume() );

            SoundUtil.updateBGMVolume();
        }
        else if( type == 2 )
        {
            // Flips the stored boolean.
            eventExecute.sdao.setBattleActionWait( !eventExecute.sdao.isBattleActionWait() );
        }
        else if( type == 3 )
        {
            int val = eventExecute.sdao.getGameTimeSpeed();

            val += 1;

            val = val <= 2 ? val : 0;

            eventExecute.sdao.setGameTimeSpeed(val);
        }
        else if( type == 4 )
        {
            int val = eventExecute.sdao.getFPSSetting();

            val += 1;
            
            val = val <= 3 ? val : 0;


            eventExecute.sdao.setFPSSetting(val);

            // The frame-rate cap takes effect immediately through Application.targetFrameRate.
            Application.targetFrameRate = eventExecute.sdao.getFPSSettingValue();

        }
        else if( type == 5 )
        {
            int val = eventExecute.sdao.getSNSSetting();

            val += 1;
            
            val = val <= 3 ? val : 0;

            eventExecute.sdao.setSNSSetting(val);
        }
        else if( type == 100 )
        {
            // Replaces the current scene with "FirstScene". Types 101 and 102 change nothing here;
            // OptionLayer opens its credit and tips windows for those numbers.
            UnityEngine.SceneManagement.SceneManager.LoadScene("FirstScene");
        }
        else if( type == 101 )
        {
        }
        else if( type == 102 )
        {
        }
    }

    //--------------------
}
