/*
 * Choice panel that slides up during an event conversation: a dark frame holding the player's face
 * icon and a SelectMessage list. EventMessageLayer fills it with initSelectMessage and polls
 * updateSelectBtn each frame. After a pick it reads the answer with getSelectText and then calls
 * deleteSelectMessage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class EventMessageSelectWindow : BaseSprite
{
    public GameWindow back;
    public CharaData charaData;
    private GameSprite charaIcon;
    private SelectMessage selectMessage;

    public EventMessageSelectWindow()
    {
    }

    public static EventMessageSelectWindow create(CharaData charaData)
    {
        GameObject obj = new GameObject("EventMessageSelectWindow");
        EventMessageSelectWindow cell = obj.AddComponent<EventMessageSelectWindow>();
        cell.setObjectType(cell.GetType());

        cell.charaData = charaData;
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
    public void init()
    {
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        back = GameWindow.create(new Vector2(640f, 420f), "system/window_set");
        back.setPosition(0f, 0f, 0f);
        back.setColor(0.2f, 0.2f, 0.2f, 1f);
        this.addChild(back);

        charaIcon = GameSprite.create("chara/" + charaData.FilePath);
        charaIcon.name = "status_kao";
        charaIcon.setPattern(charaData.SpriteNum);
        
        charaIcon.setPosition(8f, -10f, -10f);
        charaIcon.setScale(2f, 2f);
        back.addChild(charaIcon);

        selectMessage = SelectMessage.create();
        selectMessage.setPosition(320f, -44f, -10f);
        selectMessage.setHorizon(true);
        selectMessage.setReturn(true);
        selectMessage.setAnchor(new Vector2(0.5f, 1f));
        back.addChild(selectMessage);
    }
    public void initSelectMessage(string text)
    {
        Debug.Log(text);
        // The options arrive with the two characters backslash and n between them, which are
        // turned into a real newline before splitting. A then backslash-n then B therefore yields
        // two options, A and B.
        string[] selectList = text.Replace("\\n","\n").Split('\n');

        selectMessage.init(0, 24, selectList);
    }
    public void deleteSelectMessage()
    {
        selectMessage.delete();
    }
    public int updateSelectBtn()
    {
        return selectMessage.updateSelectBtn();
    }
    public string getSelectText()
    {
        return selectMessage.getSelectText();
    }

    public int update()
    {
        
        return -1;
    }

}
