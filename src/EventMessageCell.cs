/*
 * One row of the conversation log: a framed window holding the line's text and, for lines with
 * Index 1, a character portrait. create builds the frame and label once through init, and drawInit
 * then fills them from a message node.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class EventMessageCell : BaseSprite
{
    public GameWindow back;
    private GameLabel messageLabel;
    private GameSprite charaSprite;
    private EventBattleMessageData messageData;
    private UserData userData;

    public EventMessageCell()
    {
    }

    public static EventMessageCell create(UserData ud)
    {
        GameObject obj = new GameObject("EventMessageCell");
        EventMessageCell cell = obj.AddComponent<EventMessageCell>();
        cell.setObjectType(cell.GetType());

        cell.userData = ud;

        cell.init();

        return cell;
    }


    // Use this for initialization
    void Start()
    {
        baseStart();
    }

    // Update is called once per frame
    void Update()
    {
        baseUpdate();
    }

    private void init()
    {
        
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        back = GameWindow.create(new Vector2(620f, 164f),"system/window_set");
        back.setPosition(0f, 0f, 0f);
        this.addChild(back);

        messageLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, string.Empty);
        messageLabel.setPosition(172f, -10f, -10f);
        messageLabel.setColor(ComColor.TEXT_DEFULT);
        messageLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(messageLabel);
        

    }
    public void drawInit(EventBattleMessageData data, CharaData cd)
    {
        this.messageData = data;
        this.messageLabel.setText(data.Text);
        
        // Index 1 adds the portrait built from cd and keeps the text at x 172, to the right of it.
        // Index 0 draws no portrait, moves the text to x 10 and does not read cd. Any other Index
        // keeps the text where init placed it.
        if (data.Index == 1)
        {
            this.charaSprite = createChara(cd.FilePath_Chara, cd.ID);
            back.addChild(this.charaSprite);

            this.messageLabel.setPosition(172f, -10f, -10f);

        }
        else if(data.Index == 0)
        {
            this.messageLabel.setPosition(10f, -10f, -10f);
            int sizeH = this.messageLabel.getText().Split('\n').Length;
        }
    }


    private GameSprite createChara(string spriteName,int charaId)
    {
        SpriteData sprite = userData.getSpriteDataByName(spriteName);
        float fileScale = 0.6f;
        // Character ids from 100 up to 99999 are drawn at 0.4 instead of 0.6.
        if (charaId >= 100 && charaId < 100000)
            fileScale = 0.4f;

        GameSprite chara =  GameSprite.create("chara/" + sprite.FileName);
        // Drawn height, used to raise the sprite by half of it: SizeH 200, ScaleY 1 and scale 0.6
        // give 120, so y = -160 + 60 = -100.
        float charaH = (float)sprite.SizeH* (float)sprite.ScaleY * fileScale;

        
        chara.setPosition(80f, -160f + (charaH/2), -10f);
        chara.setScale(sprite.ScaleX * fileScale, sprite.ScaleY * fileScale);
        chara.setColor(1f, 1f, 1f, 1f);        
        chara.setVisible(true);

        return chara;
    }
}
