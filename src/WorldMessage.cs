/*
 * Shows a message window for a world event: a grey GameWindow holding a backing sprite, a face
 * sprite and four text labels. draw fills it from a WorldEventData and shows it, and passing null
 * hides it at once. update hides it after TIME_MAX seconds in which draw was not called again with
 * the same record.
 */
using UnityEngine;

using System.Collections.Generic;

//---------------------------
// ウィンドウ
//---------------------------
public class WorldMessage : BaseSprite
{
    public GameWindow back;

    public GameSprite messback;

    public GameSprite kao;

    public WorldEventData worldEventData;

    /// <summary>
    /// Seconds a message stays visible after the last draw call for it.
    /// </summary>
    private const float TIME_MAX = 2;

    private bool isDraw;

    private float timeCnt;

    public List<GameLabel> textLabels = new List<GameLabel>();

    public WorldMessage()
    {

    }


    void Start()
    {
        baseStart();
    }

    //更新
    void Update()
    {
        baseUpdate();
    }

    //------------------------------
    // 静的作成系
    //------------------------------
    public static WorldMessage create()
    {
        var gb = new GameObject("WorldMessage");
        WorldMessage obj = gb.AddComponent<WorldMessage>();
        obj.setObjectType(obj.GetType());
        obj.init();
        return obj;
    }

    protected void init()
    {
        back = GameWindow.create(new Vector2(640, 144));
        back.name = "status_back";
        back.setScale(1, 1);
        back.setColor(ColorUtil.colorRGB255(50, 50, 50, 1f));
        back.setPosition(0, 0, -10);
        addChild(back);

        messback = GameSprite.create("system/world_mess");
        messback.name = "messback";
        messback.setPosition(14, 0, -10);
        back.addChild(messback);



        kao = GameSprite.create("chara/world_kao");
        kao.name = "world_kao";
        kao.setPattern(0);
        kao.setPosition(574, -121, -20);
        kao.setScale(4, 4);
        back.addChild(kao);

        textLabels.Clear();

        float labelX = 12;
        float labelY = -12;

        // The first label holds the name and gets an extra 6 units of space below it, so the
        // labels sit at y −12, −48, −78 and −108.
        for (int i = 0; i < 4; i++)
        {
            GameLabel label = GameLabel.create("defult", 28, true, string.Empty);
            label.name = "worldlabel_" + i;
            label.setAnchor(TextAnchor.UpperLeft);
            label.setColor(ComColor.TEXT_DEFULT);
            label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
            label.setPosition(labelX, labelY, -20);
            messback.addChild(label);
            textLabels.Add(label);

            if (i == 0)
            {
                labelY -= 6;
            }

            labelY -= 30;
        }

        timeCnt = 0;
        isDraw= false;
    }

    public void draw(WorldEventData data)
    {
        // Redrawing the record already shown only restarts the timer, which keeps the window open
        // while draw is called every frame.
        if(this.worldEventData == data)
        {
            if (data != null)
            {
                timeCnt = 0;
            }
            return;
        }


        this.worldEventData = data;

        if(data == null)
        {
            setActive(false);
            updateAllForced();
            isDraw = false;
        }
        else
        {
            kao.setPattern(data.SpriteNum);

            // Label 0 takes the name, and at most three text lines fit in labels 1–3; any further
            // lines are dropped.
            var split = data.Text.Split('\n');

            // Old text is cleared first so a shorter message leaves no lines from the previous
            // one.
            for (int i = 0; i < textLabels.Count;i++)
            {
                textLabels[i].setText(string.Empty);
            }

            textLabels[0].setText("* " + data.Name + " *");

            {
                int index = 1;
                for (int i = 0; i < split.Length && index < textLabels.Count; i++)
                {
                    var text = split[i];
                    textLabels[index].setText(text);
                    index++;
                }
            }

            setActive(true);
            updateAllForced();

            timeCnt = 0;
            isDraw = true;
        }
        
        
    }

    public void update()
    {
        if(isDraw)
        {
            timeCnt += Time.deltaTime;

            if(timeCnt >= TIME_MAX)
            {
                isDraw = false;

                // Clearing the record lets a later draw of the same event show the window again
                // instead of only resetting the timer.
                worldEventData = null;

                setActive(false);
                updateAllForced();
            }
        }
    }
}
