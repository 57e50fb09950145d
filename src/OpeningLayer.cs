/*
 * Plays an opening text crawl on a 640x864 layer. Eleven story lines and a logo hang below a
 * parent sprite, and that parent rises at a fixed speed. Each line's opacity comes from its
 * distance to a fixed y band, so lines fade in and out as they pass through it. A SKIP button, or
 * 56 seconds passing, ends the layer. drawPhase selects the current scene: updateMain calls its
 * per-frame method, and initSprite clears the shared spriteMap, labelList, back's children and
 * time before building the new scene. The ship, bird and people methods follow the same pattern of
 * building sprites and advancing drawPhase after a timer. Callers call init, then poll update
 * until it returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpeningLayer : BaseLayer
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
    private GameButton btn;
    
    //--------------------
    private Phase phase;

    /// <summary>
    /// Seconds since the current scene was built by initSprite.
    /// </summary>
    public float time = 0f;

    public int drawPhase = 0;

    /// <summary>
    /// Named sprites of the current scene that the update methods look up by key. Dictionary.Add
    /// throws on a duplicate key, so initSprite must clear this before any init method runs.
    /// </summary>
    public Dictionary<string,GameSprite> spriteMap = new Dictionary<string,GameSprite>();
    
    /// <summary>
    /// Text lines of the crawl, whose opacity is recomputed every frame.
    /// </summary>
    public List<GameLabel> labelList = new List<GameLabel>();

    //--------------------
    public static OpeningLayer create(EventExcute eventexecute)
    {
        GameObject go = new GameObject("OpeningLayer");
		OpeningLayer bl = go.AddComponent< OpeningLayer >();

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

        back = GameWindow.create(new Vector2(640,864));
        back.setPosition(0,960);
        back.setColor(0.5f,0.5f,0.5f,0f);
        addChild(back);
        
        initSprite();

        updateAllForced();
    }

    /// <summary>
    /// Always reports ready.
    /// </summary>
    public bool initWait()
    {
        return true;
    }

    //--------------------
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
        	updateWorld();
        }
        else if( drawPhase == 1 )
        {
            updateTitle();
        }
    }

    /// <summary>
    /// Clearing happens before building, so each scene starts with empty collections, an empty back
    /// and time at 0.
    /// </summary>
    private void initSprite()
    {
        spriteMap.Clear();
        labelList.Clear();

        back.removeChildAll();

        time = 0f;

        if( drawPhase == 0 )
        {
            initWorld();
        }
        else if( drawPhase == 1 )
        {
            initTitle();
        }
    }

    /// <summary>
    /// The ship sits directly on back. The floor and three character sprites hang under an
    /// invisible "yukabase" sprite, so moving that one base moves all of them together.
    /// </summary>
    private void initShip()
    {
        GameSprite windowSprite = GameSprite.create("opening/ship");
        windowSprite.setPosition(-342,-4,-10);
        windowSprite.setScale(2,2);
        back.addChild(windowSprite);

        spriteMap.Add("ship",windowSprite);

        GameSprite windowSprite2 = null;
        GameSprite yukaSprite = GameSprite.create("system/box");
        yukaSprite.setPosition(0,0,0);
        yukaSprite.setOpacity(0f);
        back.addChild(yukaSprite);

        spriteMap.Add("yukabase",yukaSprite);

        
        windowSprite2 = yukaSprite;
        
        GameSprite yukaSprite2 = GameSprite.create("opening/yuka");
        yukaSprite2.setPosition(-28,-724,-20);
        yukaSprite2.setScale(2,2);
        windowSprite2.addChild(yukaSprite2);

        spriteMap.Add("yuka",yukaSprite2);

        GameSprite headSprite1 = GameSprite.create("chara/chara_015");
        headSprite1.setPosition(540,-760,-30);
        headSprite1.setScale(1.5f,1.5f);
        windowSprite2.addChild(headSprite1);

        spriteMap.Add("human1",headSprite1);

        GameSprite headSprite2 = GameSprite.create("chara/chara_015");
        headSprite2.setPosition(400,-760,-30);
        headSprite2.setScale(1.5f,1.5f);
        windowSprite2.addChild(headSprite2);

        spriteMap.Add("human2",headSprite2);

        GameSprite headSprite3 = GameSprite.create("chara/chara_015");
        headSprite3.setPosition(120,-760,-30);
        headSprite3.setScale(1.5f,1.5f);
        windowSprite2.addChild(headSprite3);

        spriteMap.Add("human3",headSprite3);
    }

    /// <summary>
    /// Each frame the base moves opposite to spd, which is 60 units/s in x and 4 units/s in y. The
    /// ship only starts moving the other way after 6 s. At 20 s the next scene is built.
    /// </summary>
    private void updateShip()
    {
        time += Time.deltaTime;

        Vector3 pos = spriteMap["ship"].getPositionVector3();
        Vector3 spd = new Vector3( 60*Time.deltaTime,4*Time.deltaTime,0 );

        pos += spd;

        if( time >= 6 )
        {
            spriteMap["ship"].setPosition( pos );
        }
        spriteMap["yukabase"].setPosition( spriteMap["yukabase"].getPositionVector3()-spd );
        

        if( time >= 20 )
        {
            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }
    

    /// <summary>
    /// Everything that scrolls is a child of "labelback" at z -1020. The SKIP label and its button
    /// are placed directly on back, so they stay fixed.
    /// </summary>
    private void initWorld()
    {
        Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();


        GameSprite sprite = GameSprite.create("system/box_1");
        sprite.name = "labelback";
        sprite.setPosition(0,-480f,-1020f);

        sprite.setScale(2,2);

        sprite.setOpacity(0);
        back.addChild(sprite);

        spriteMap.Add("labelback",sprite);


        List<string> texts = new List<string>();
        texts.Add("事の始まりは何だったのか。");
        texts.Add("その国にはただ強さを求める戦いがあった。");
        texts.Add("強き者は称えられ、地位と名誉と金が与えられた。");
        texts.Add("それが例え男であろうと女であろうと。");
        texts.Add("奴隷であろうと貴族であろうと。");
        texts.Add("世に反する無頼漢であろうと。");
        texts.Add("四肢を地につけた畜生であろうと。");
        texts.Add("強き英雄を人は求め続ける。");
        texts.Add("そして今日もまたひとり");
        texts.Add("金のためか名誉のためか、英雄となるべく");
        texts.Add("戦いの地へと足を踏み入れた。");


        float startY = -622f;
        // Line i sits at -200-64*i, so the 11 lines span -200 to -840. The logo goes 160 below the
        // slot after the last line, at -1064.
        startY = -200f;

        int i;

        for( i = 0; i < texts.Count; i++ )
        {
            string text = texts[i];

            GameLabel label = GameLabel.create("font/PixelMplus12-Regular",24,false,text);
            label.setPosition(320,startY-64*i,-10);
            label.setParentCopyColor( false );
            label.setColor(1,1,1,1);

            label.setOpacity(0);
            label.setAnchor(TextAnchor.UpperCenter);

            spriteMap["labelback"].addChild(label);

            labelList.Add(label);
        }

        GameSprite logoSprite = GameSprite.create("system/logo");
        logoSprite.setPosition(320,startY-64*texts.Count-160f,-10);
        logoSprite.setScale(2,2);
        logoSprite.setOpacity(0);
        spriteMap["labelback"].addChild(logoSprite);
        spriteMap.Add("logo",logoSprite);

        GameLabel skipLabel = GameLabel.create("font/PixelMplus12-Regular",24,false,"S K I P ");
        skipLabel.setPosition(620,-10,-1020);
        skipLabel.setParentCopyColor( false );
        skipLabel.setColor(1,1,1,0.8f);

        skipLabel.setAnchor(TextAnchor.UpperRight);

        back.addChild(skipLabel);


        // 100x40 hit area placed over the SKIP text at the top right.
        btn = GameButton.create(mainCamera,new Vector2(100,40));
        btn.setPosition(530,-6,-1020);
        btn.setVisible(true);
        btn.setActionType(GameButton.ACTION_TYPE.UP);
        btn.setParentCopyScale(false);
        back.addChild(btn);
    }

    /// <summary>
    /// labelback's y is -480 plus 21 units per second (6*60*3.5/60). For example, at 10 s it is at
    /// -270. It reaches the 600 cap after about 51.4 s and is held there.
    /// </summary>
    private void updateWorld()
    {
        time += Time.deltaTime;

        bool skipAction = false;

        if( btn.isButtonAction() )
        {
            skipAction = true;
        }

        if( time >= 0 )
        {
            float baseY = -480;

            float timeY = time;

            Vector3 lp = spriteMap["labelback"].getPositionVector3();

            float toY = baseY + ( 6*60*3.5f *( timeY/60f ) );

            spriteMap["labelback"].setPosition( lp.x,toY,lp.z );

            float textY = 0;

            // Once capped, the logo is forced fully visible. Line opacities still use the uncapped
            // toY, so they keep fading past the band.
            if( spriteMap["labelback"].getPositionVector3().y >= 600f )
            {
                spriteMap["labelback"].setPosition( lp.x,600f,lp.z );

                foreach( GameLabel lb in labelList )
                {
                    
                    textY = toY + lb.getPositionVector3().y;
                    lb.setOpacity( getTextOpa( baseY,toY,textY ) );
                }

                spriteMap["logo"].setOpacity(1);
            }
            else
            {
                textY = toY + spriteMap["logo"].getPositionVector3().y;
                float opa1 = getTextOpa( baseY,toY,textY );
                spriteMap["logo"].setOpacity(opa1);

                foreach( GameLabel lb in labelList )
                {
                    
                    textY = toY + lb.getPositionVector3().y;
                    lb.setOpacity( getTextOpa( baseY,toY,textY ) );
                }

            }

        }

        // The layer ends after 56 s or on a SKIP tap, and everything it built is cleared.
        if( time >= 56 || skipAction )
        {
            phase = Phase.END;

            spriteMap.Clear();
            labelList.Clear();

            back.removeChildAll();

            updateAllForced();
        }
    }

    /// <summary>
    /// Only the distance from checkY to baseY matters. Within 100 the result is 1, from 100 to 200
    /// it falls linearly to 0, and beyond 200 it is clamped to 0. For example, a distance of 150
    /// gives 0.5.
    /// </summary>
    private float getTextOpa( float baseY,float y ,float checkY )
    {
        float subY = Mathf.Abs( baseY-checkY );
        float opa = (200-subY)/200f;

        if( subY <= 100)
        {
            opa = 1;
        }
        else if( subY <= 200 )
        {
            opa = (100-( subY-100))/100f;
        }

        opa = opa >= 1 ? 1 : opa;
        opa = opa <= 0 ? 0 : opa;

        return opa;
    }

    private void initBird()
    {
        GameSprite windowSprite = GameSprite.create("opening/birdscene");
        windowSprite.setPosition(0,0,-10);
        windowSprite.setScale(2,2);
        back.addChild(windowSprite);

        spriteMap.Add("birdscene",windowSprite);
        

    }

    /// <summary>
    /// Shows the scene for 20 s, then moves on to the next drawPhase.
    /// </summary>
    private void updateBird()
    {
        time += Time.deltaTime;

        if( time >= 20 )
        {
            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }

    private void initWorld2()
    {
    }

    private void updateWorld2()
    {
    }

    private void initPeople()
    {
        GameSprite windowSprite = GameSprite.create("opening/people");
        windowSprite.setPosition(0,0,-10);
        windowSprite.setScale(2,2);
        back.addChild(windowSprite);

        spriteMap.Add("people",windowSprite);
    }

    /// <summary>
    /// Same 20 s timer as updateBird before advancing.
    /// </summary>
    private void updatePeople()
    {
        time += Time.deltaTime;

        if( time >= 20 )
        {
            drawPhase ++;

            initSprite();
            updateAllForced();
        }
    }

    private void initTitle()
    {
        GameSprite windowSprite = GameSprite.create("system/logo");
        windowSprite.setPosition(320,-400,-20);
        windowSprite.setScale(2,2);
        back.addChild(windowSprite);

        spriteMap.Add("logo",windowSprite);
    }

    /// <summary>
    /// Holds the logo for 15 s, then ends the layer and empties back.
    /// </summary>
    private void updateTitle()
    {
        time += Time.deltaTime;

        if( time >= 15 )
        {
            phase = Phase.END;
            spriteMap.Clear();
            back.removeChildAll();
            updateAllForced();
        }
    }

    private void updateTutorial()
    {
    }


    //--------------------
    public void delete()
    {
        removeChildAll();
    }
}
