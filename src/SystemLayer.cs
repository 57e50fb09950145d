/*
 * Surrounds the 640×960 play area with four black boxes and keeps a fifth, transparent box for
 * colour fades over the screen. It also starts and waits on the battle start effect. create calls
 * init at once. For a fade, initFrontColor snapshots the overlay's current colour, then each
 * frontColor call with time and maxTime blends from that snapshot toward the target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// システムレイヤー
/// </summary>
public class SystemLayer : BaseLayer
{
    public EventExcute eventExecute;
    protected BattleStartEffect battleStartEffect;

    protected List<GameSprite> frontSprites = new List<GameSprite>();
    /// <summary>
    /// Fade start colour; transparent until initFrontColor is called.
    /// </summary>
    private Color frontColor_save = Color.clear;

    public SystemLayer() { }

    public static SystemLayer create(EventExcute eventexecute)
    {
        var gameObject = new GameObject("SystemLayer");
        var obj = gameObject.AddComponent<SystemLayer>();
        obj.eventExecute = eventexecute;
        obj.init();
        return obj;
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        baseStart();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        baseUpdate();
    }

    public void init()
    {
        frontSprites.Clear();

        var sprite = GameSprite.create("system/box_1");
        sprite.name = "front_left";
        sprite.setScale(1280, 1920);
        sprite.setPosition(-1280, 1440, 0);
        sprite.setColor(Color.black);
        this.addChild(sprite);
        frontSprites.Add(sprite);

        sprite = GameSprite.create("system/box_1");
        sprite.name = "front_right";
        sprite.setScale(1280, 1920);
        sprite.setPosition(640, 1440, 0);
        sprite.setColor(Color.black);
        this.addChild(sprite);
        frontSprites.Add(sprite);

        sprite = GameSprite.create("system/box_1");
        sprite.name = "front_top";
        sprite.setScale(1280, 480);
        sprite.setPosition(-320, (480 * 3), 0);
        sprite.setColor(Color.black);
        this.addChild(sprite);
        frontSprites.Add(sprite);

        sprite = GameSprite.create("system/box_1");
        sprite.name = "front_bottom";
        sprite.setScale(1280, 480);
        sprite.setPosition(-320, 0, 0);
        sprite.setColor(Color.black);
        this.addChild(sprite);
        frontSprites.Add(sprite);

        //エフェクト用Sprite(4番目)
        sprite = GameSprite.create("system/box_1");
        sprite.name = "front_bottom";
        sprite.setScale(680, 1000);
        sprite.setPosition(-40, 1000, 1);
        sprite.setColor(ColorUtil.colorRGB255(0,0,0,0.0f));
        this.addChild(sprite);
        frontSprites.Add(sprite);

    }

    public void initFrontColor()
    {
        frontColor_save = frontSprites[4].getColor();
    }

    public void frontColor(Color col)
    {
        frontSprites[4].setColor(col);
        Debug.Log("front color:" + col);
    }

    /// <summary>
    /// rate is time over maxTime; from maxTime on, the target is set exactly. At time 15 of 30,
    /// rate is 0.5, so half of diff is added to each channel of the start colour.
    /// </summary>
    public void frontColor(int r, int g, int b, float a, int time, int maxTime)
    {
        Color eventColor = ColorUtil.colorRGB255(r, g, b, a);

        //変化率を計算
        float rate = (float)time / (float)maxTime;

        if (time >= maxTime)
        {
            //到達地点は一定
            frontColor(eventColor);
            return;
        }

        Color startColor = frontColor_save;

        //差を求める
        Color diff = ColorUtil.diff(eventColor, startColor);
        Color diff2 = new Color(startColor.r + (diff.r * rate),
                                startColor.g + (diff.g * rate),
                                startColor.b + (diff.b * rate),
                                startColor.a + (diff.a * rate));


        frontColor(diff2);
    }

    /// <summary>
    /// 戦闘開始エフェクトを呼び出す
    /// </summary>
    public bool startBattleEffect()
    {
        // The effect is created on the first call; the caller polls until the capture ends and
        // execute runs, which returns true.
        if (this.battleStartEffect == null)
        {
            battleStartEffect = BattleStartEffect.create();
        }

        if (this.battleStartEffect.isCaptureEnd())
        {
            battleStartEffect.execute();
            return true;
        }

        return false;
    }

    /// <summary>
    /// 戦闘エフェクトの終了待ち
    /// </summary>
    public bool waitBattleEffect()
    {
        // Returns true when no effect exists or when the running one has finished. A finished
        // effect is destroyed and cleared so the next battle creates a new one.
        if (this.battleStartEffect != null)
        {
            if (battleStartEffect.isEnd())
            {
                battleStartEffect.destroy();
                battleStartEffect = null;
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    public void delete()
    {
        this.removeChildAll();
    }


}
