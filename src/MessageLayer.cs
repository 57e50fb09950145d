/*
 * Shows up to three message windows, addressed by index 0 to 2, and one invisible 640×960 button
 * that the caller polls to advance. init(index) creates the list, that slot's window and the
 * shared button if they are missing, then empties the text. text resizes and places the window to
 * fit its content. update reports a tap with a sound, and delete drops everything so the next init
 * rebuilds it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// メッセージレイヤー
/// シーンエンジンから呼び出される
/// </summary>
public class MessageLayer : BaseLayer
{
    public EventExcute eventExecute;
    /// <summary>
    /// Three slots that start null and are filled on first init, so an index outside 0 to 2 fails.
    /// </summary>
    protected List<MessageWindow> windowList;
    protected GameButton btn;

    public MessageLayer() { }

    public static MessageLayer create(EventExcute eventexecute)
    {
        var gameObject = new GameObject("MessageLayer");
        var obj = gameObject.AddComponent<MessageLayer>();
        obj.eventExecute = eventexecute;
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

    public void init(int index)
    {
        MessageWindow window = null;

        if (this.windowList == null)
        {
            windowList = new List<MessageWindow>();
            windowList.Add(null);
            windowList.Add(null);
            windowList.Add(null);
        }

        window = windowList[index];
        if (window == null)
        {
            window = MessageWindow.create(new Vector2(600, 200));
            window.setPosition(20, 940, 999);
            window.setText(string.Empty);
            this.addChild(window);
            //反映
            windowList[index] = window;
        }

        //ボタンを仕込む
        if (this.btn == null)
        {
            // Created once and shared by all windows.
            this.btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(),new Vector2(640, 960));
            this.btn.setPosition(0, 960, 0);
            this.btn.setActionType(GameButton.ACTION_TYPE.UP);
            this.btn.setVisible(false);
            this.addChild(btn);
        }


        // Empty text shrinks the window to its minimum size.
        this.text(index, string.Empty);
    }

    public void text(int index, string text)
    {
        this.text(index, text, 0f);
    }

    /// <summary>
    /// Width comes from the longest line in getStringLength units, with a minimum of 3. A line
    /// counts as a row once any earlier or current line is non-empty, so leading blank lines are
    /// skipped but later ones count. "\nAB\n" gives 2 rows and length 3; at font size 32 that is w
    /// 96 and h 2 × 32 + 4 = 68, and a window of 120 × 92.
    /// </summary>
    public void text(int index, string text, float addY)
    {
        MessageWindow window = this.windowList[index];
        //文字列をセット
        window.setText(text);
        string[] t = text.Split('\n');
        float length = 0;
        float row = 0;
        for (int i = 0; i < t.Length; i++)
        {
            string s = t[i];
            length = (StringUtil.getStringLength(s) > length) ? StringUtil.getStringLength(s) : length;
            if (length > 0)
            {
                row++;
            }
        }

        //文字列幅が短いときは長さを広げる
        if (length < 3)
        {
            length = 3;
        }

        float labelFontSize = window.getLabel().getTextSize();

        // add.y is negative, so subtracting it adds 12 of padding on each side.
        var add = new Vector2(12, -12);
        var w = length * labelFontSize;
        var h = ((row * labelFontSize) + (row - 1) * 4);
        //サイズを再設定
        window.setSize(w + add.x * 2, h - add.y * 2);

        // Index 0 hides the message indicator; indexes 1 and 2 share one placement and show it.
        if (index == 0)
        {
            window.setPosition(320 - (w / 2 + add.x), 820 + (h / 2 - add.y) + addY);
            window.setMessageUpper(false);
            window.setMessageVisible(false);
        }
        else if (index == 1)
        {
            window.setPosition(320 - (w / 2 + add.x), 720 + (h - add.y * 2) + addY);
            window.setMessageUpper(false);
            window.setMessageVisible(true);
        }
        else if (index == 2)
        {
            window.setPosition(320 - (w / 2 + add.x), 720 + (h - add.y * 2) + addY);
            window.setMessageUpper(false);
            window.setMessageVisible(true);
        }
        window.updateAllForced();

    }

    public void setMessageVisible(int index, bool flag)
    {
        MessageWindow window = this.windowList[index];
        window.setVisible(flag);
    }

    /// <summary>
    /// btn is created by init, so init must run first.
    /// </summary>
    public bool update()
    {
        if (this.btn.isButtonAction())
        {
            SoundUtil.playSE("enter");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both fields are nulled so that init rebuilds the windows and the button.
    /// </summary>
    public void delete()
    {
        this.removeChildAll();
        if (this.windowList != null)
        {
            this.windowList.Clear();
            this.windowList = null;
        }

        this.btn = null;
    }
}
