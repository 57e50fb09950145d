/*
 * Runs a short intro sequence on a full-screen layer. A bird sprite grows in, a tap-driven run of
 * fading messages plays, then an MBLoginLayer runs. A second run of messages follows, and the bird
 * flies off before the layer reports it is done. drawPhase counts these steps from 0 to 5.
 * updateMain calls the per-frame method for the current step, and initSprite builds what the new
 * step needs each time drawPhase advances. The shared time field is reset at each step change. The
 * caller must call init before polling update, which returns true once phase is END.
 */
using UnityEngine;

public class FirstLayer : BaseLayer
{
	//--------------------
    public enum Phase
    {
        MAIN,
        END,
    }

    //--------------------
	public EventExcute eventExecute;
    public GameWindow back;

    public GameSprite bird;
    public GameSprite logo;
    public GameSprite logo_shadow;

    public GameLabel messageLabel;

    private MBLoginLayer mbLoginLayer;

    private GameButton btn;

    /// <summary>
    /// Seconds spent in the current step; every step change sets it back to 0, and updateRemoveBird
    /// depends on seeing exactly 0 on its first frame.
    /// </summary>
    public float time = 0f;

    /// <summary>
    /// Current step: 0 bird appears, 1 first messages, 2 login layer, 3 second messages, 4 bird
    /// leaves, 5 final frame.
    /// </summary>
    public int drawPhase = 0;
    /// <summary>
    /// Index of the message text, 0 to 6. It is reset only when the bird step ends, so step 1 shows
    /// messages 0 to 2 and step 3 continues with 3 to 6.
    /// </summary>
    private int messagePhase = 0;
    /// <summary>
    /// 0 while the message fades in and waits for a tap, 1 while it fades out.
    /// </summary>
    private int messageAnimeType = 0;

    //--------------------
    private Phase phase;

    //--------------------
    public static FirstLayer create(EventExcute eventexecute)
    {
        GameObject go = new GameObject("FirstLayer");
		FirstLayer bl = go.AddComponent< FirstLayer >();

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

        drawPhase = 0;

        // Holds the bird and message label; they are placed inside it with negative y values.
        back = GameWindow.create(new Vector2(640,960));
        back.setPosition(0,960);
        back.setColor(0.5f,0.5f,0.5f,0f);
        addChild(back);

        // Invisible button the size of the whole layer, used only as a tap detector in
        // updateMessage.
        btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(),new Vector2(640,960));
        btn.setPosition(0,960,0);
        btn.setActionType(GameButton.ACTION_TYPE.UP);
        btn.setVisible(false);
        addChild(btn);

        initSprite();

        updateAllForced();
    }

    /// <summary>
    /// Returns false while the sequence is running and true once it has reached END.
    /// </summary>
    public bool update()
    {
        if( phase == Phase.MAIN )
        {
            updateMain();
            return false;
        }
        else if( phase == Phase.END )
        {
            return true;
        }

        return false;
    }

    private void updateMain()
    {
        if( drawPhase == 0 )
        {
        	updateBird();
        }
        else if( drawPhase == 1 )
        {
            updateMessage();
        }
        else if( drawPhase == 2 )
        {
            updateCreateUserId();
        }
        else if( drawPhase == 3 )
        {
            updateMessage();
        }
        else if( drawPhase == 4 )
        {
            updateRemoveBird();
        }
        else if( drawPhase == 5 )
        {
            updateTitle();
        }
    }

    /// <summary>
    /// Steps 1 and 3 both call initMessage, and the text shown depends on messagePhase. Steps 4 and
    /// 5 build nothing because they reuse the existing bird.
    /// </summary>
    private void initSprite()
    {
        if( drawPhase == 0 )
        {
            initBird();
        }
        else if( drawPhase == 1 )
        {
            initMessage();
        }
        else if( drawPhase == 2 )
        {
            initCreateUserId();
        }
        else if( drawPhase == 3 )
        {
            initMessage();
        }
        else if( drawPhase == 4 )
        {
        }
        else if( drawPhase == 5 )
        {
        }
    }

    private void initBird()
    {
        bird = GameSprite.create("chara/world_chara_000");
        bird.setPosition(320,-460,-10);
        // Starts at scale 0 so updateBird can grow it in from nothing.
        bird.setScale(0,0);
        back.addChild(bird);

        bird.addAnime("fly").setAnimeParam(true,8,"3:4:5:4",':');
        bird.addAnime("wait").setAnimeParam(true,8,"6");
        bird.useAnime("fly");
    }

    /// <summary>
    /// Scale is time*2 capped at 4, so it reaches full size at 2 s. Vertical offset stays 0 until 2
    /// s and then moves linearly to -40 at 4 s; for example, at 3 s the offset is -20 and the bird
    /// sits at y -480.
    /// </summary>
    private void updateBird()
    {
        time += Time.deltaTime;

         float texScale = time*4f/2f;
         texScale = texScale > 4f ? 4f : texScale;
         bird.setScale( texScale,texScale );

        float birdY = (time-2f)/2f;
        birdY = birdY < 0 ? 0 : birdY;
        birdY = birdY  > 1 ? 1 : birdY;
        birdY = birdY*-40;
        bird.setPosition(320,-460+birdY,-10);

        // After 4 s the bird switches to the wait animation, the message counters are cleared and
        // step 1 starts with its first text.
        if( time >= 4f )
        {
            time = 0;

            bird.useAnime("wait");

            messagePhase = 0;
            messageAnimeType = 0;
            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }

    private void initMessage()
    {

        // One label is created lazily and reused for every message in both message steps.
        if( messageLabel == null )
        {
            messageLabel = GameLabel.create("font/PixelMplus12-Regular",32,false,string.Empty);

            messageLabel.setPosition(320,-200,-10);
            messageLabel.setColor(1,1,1,1);
            messageLabel.setAnchor(TextAnchor.MiddleCenter);

            // Starts fully transparent; updateMessage fades it in.
            messageLabel.setOpacity(0f);
            
            back.addChild(messageLabel);
        }

        if( messagePhase == 0 )
        {
            messageLabel.setText("これは\nこれは...");
        }
        else if( messagePhase == 1 )
        {
            messageLabel.setText("お久しぶりでございます。");
        }
        else if( messagePhase == 2 )
        {
            messageLabel.setText("あなた様は確か...");
        }
        else if( messagePhase == 3 )
        {
            // First message of step 3, shown after the login layer has run in step 2, so the
            // stored user id is read at this point.
            string userId = eventExecute.sdao.getMBUserId();
            messageLabel.setText("そう\n" + userId + " 様でいらっしゃいますね。" );
        }
        else if( messagePhase == 4 )
        {
            messageLabel.setText("私を呼び出すとは\nさぞかしお困りの様子。");
        }
        else if( messagePhase == 5 )
        {
            messageLabel.setText("しかし心配にはおよびません。\n私が必ず見つけてきましょう。");
        }
        else if( messagePhase == 6 )
        {
            messageLabel.setText("\"つよきもの\"を...！");
        }

    }

    /// <summary>
    /// Each message fades in over 0.5 s, waits for a tap, fades out over 0.5 s, then advances
    /// messagePhase and loads the next text. Opacity is time/0.5 clamped to 0..1, inverted during
    /// the fade-out; at 0.25 s it is 0.5 either way.
    /// </summary>
    private void updateMessage()
    {
        time += Time.deltaTime;

        float texOpa = 0f;

        if( messageAnimeType == 0 )
        {
            texOpa = time/0.5f;
            texOpa = texOpa < 0 ? 0 : texOpa;
            texOpa = texOpa > 1 ? 1 : texOpa;
        }
        else
        {
            texOpa = time/0.5f;
            texOpa = texOpa < 0 ? 0 : texOpa;
            texOpa = texOpa > 1 ? 1 : texOpa;
            texOpa = 1f - texOpa;
        }

        messageLabel.setOpacity(texOpa);

        // Taps are ignored until the fade-in is complete. time keeps growing while waiting, but
        // opacity stays clamped at 1.
        if( messageAnimeType == 0 && time >= 0.5f && btn.isButtonAction() )
        {
            time = 0f;
            messageAnimeType = 1;
        }
        else if( messageAnimeType == 1 && time >= 0.5f )
        {
            time = 0f;
            messageAnimeType = 0;
            messagePhase ++;

            // Step 1 ends once messages 0 to 2 have been shown, and step 3 ends after messages 3
            // to 6.
            if( drawPhase == 1 && messagePhase >= 3 )
            {
                drawPhase ++;
            }
            if( drawPhase == 3 && messagePhase >= 7 )
            {
                drawPhase ++;
            }

            // When drawPhase has just become 2 this creates the login layer; within a message step
            // it only swaps the text. By now the label's opacity was set to 0 on this frame.
            initSprite();
        }
    }

    private void initCreateUserId()
    {
        // Placed at z -1000 and added as a child before initFirst is called on it.
        mbLoginLayer = MBLoginLayer.create(eventExecute);
        mbLoginLayer.setPositionZ(-1000);
        addChild( mbLoginLayer );
        mbLoginLayer.initFirst();

    }

    /// <summary>
    /// Polled each frame until the login layer reports it is finished. It is then deleted and step
    /// 3 begins with message 3.
    /// </summary>
    private void updateCreateUserId()
    {
        if( mbLoginLayer.update() )
        {
            if( mbLoginLayer.isReturnTitle() )
            {
                mbLoginLayer.delete();
            }
            else
            {
                mbLoginLayer.delete();
            }

            time = 0;
            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }

    /// <summary>
    /// The fly animation is restarted on the first frame of the step. Scale rises from 4 by 2 per
    /// second to 12 at 4 s. y starts at -500, where updateBird left the bird, and rises 60 per
    /// second to -260.
    /// </summary>
    private void updateRemoveBird()
    {
        if( time == 0 )
        {
            bird.useAnime("fly");
        }

        time += Time.deltaTime;

        float texScale = time/4f*8f;
        texScale += 4f;
        texScale = texScale > 12f ? 12f : texScale;
        bird.setScale( texScale,texScale );

        float birdY = time / 4f;
        birdY = birdY < 0 ? 0 : birdY;
        birdY = birdY  > 1 ? 1 : birdY;
        birdY = birdY*240f;
        bird.setPosition(320,-500+birdY,-10);

        // Once the bird has finished leaving it is hidden and the final step begins.
        if( time >= 4f )
        {
            time = 0;

            bird.setVisible(false);

            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }

    /// <summary>
    /// Builds the logo plus a grey copy offset by 4 units right and down as its shadow.
    /// </summary>
    private void initTitle()
    {
        logo = GameSprite.create("system/logo");
        logo.setScale(2f,2f);
        logo.setPosition(320,-400,-40);
        logo.setColor( ColorUtil.colorRGB255(255,255,255,1) );
        back.addChild(logo);

        logo_shadow = GameSprite.create("system/logo");
        logo_shadow.setScale(2f,2f);
        logo_shadow.setPosition(324,-404,-40);
        logo_shadow.setColor( ColorUtil.colorRGB255(120,120,120,0) );
        back.addChild(logo_shadow);
    }

    /// <summary>
    /// time is 0 on entry and only grows, so the first frame of this step ends the layer and
    /// empties back.
    /// </summary>
    private void updateTitle()
    {
        time += Time.deltaTime;

        if( time >= 0f )
        {
            phase = Phase.END;
            back.removeChildAll();
            updateAllForced();
        }
    }


    //--------------------
    public void delete()
    {
        if( mbLoginLayer != null )
        {
            mbLoginLayer.delete();
        }

        removeChildAll();
    }

}
