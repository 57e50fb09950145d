/*
 * Extends the window frame with a text label and a speech-bubble tail that points at a target.
 * init builds the frame, then the label, then two tail sprites: pattern 0 for below the window and
 * pattern 1 for above. Each Update runs the base and move updates and then updateMessage.
 * updateMessage shows at most one tail, chosen by m_isMessageUpper. It moves that tail's x to a
 * target sprite, a fixed target position or the window centre, in that order of preference. The
 * tails are created without addChild, so OnDestroy destroys them itself.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * メッセージウィンドウ用のゲームオブジェ継承用のクラス
 * このウィンドウを使ってユーザーにメッセージを見せる
 */
public class MessageWindow : GameWindow
{

    //文字の表示位置.
    public const float LABEL_START_X = 12;
    /// <summary>
    /// The label's inset from the window's top-left corner; y is negative because the window
    /// extends downward from its position.
    /// </summary>
    public const float LABEL_START_Y = -12;

    //テキストラベル
    protected GameLabel m_textLabel;

    //メッセージウィンドウの有効性
    protected bool m_isMessageVisible;
    //メッセージウィンドウの表示位置 (オブジェ位置)
    protected bool m_isTargetPosition;
    //メッセージウィンドウの表示対象 (オブジェが優先)
    protected BaseSprite m_targetSprite;
    //メッセージ画像のスプライトリスト . (0,下向き 1,上向き)
    protected List<GameSprite> m_messageSprites = new List<GameSprite>();

    //吹き出しの向き
    protected bool m_isMessageUpper = true;
    //ターゲットオブジェクトが無い場合の指定 (固定位置の指定マップの右上なら (15,9)など)
    protected Vector3 m_targetPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        baseStart();
    }

    // Update is called once per frame
    void Update()
    {
        baseUpdate();
        move_mger.setEndMove(updateMove());
        updateMessage();
    }

    //終わった時
    void OnDestroy()
    {
        // Reading gameObject on a sprite already destroyed throws MissingReferenceException; it is
        // logged so the loop still reaches the other tail.
        for (int i = 0; i < m_messageSprites.Count; i++)
        {
            try
            {
                Destroy(m_messageSprites[i].gameObject);
            }
            catch (MissingReferenceException e)
            {
                Debug.Log(string.Empty + e);
            }
        }
    }

    //クラスの初期化
    public static new MessageWindow create(Vector2 size)
    {
        // create and init hide, rather than override, the GameWindow versions, so which runs
        // depends on the declared type at the call; through a GameWindow reference no label or
        // tails are built. The object starts at (-10000, -10000, 0), as do the label and tails
        // below.
        GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_MessageWindow, new Vector3(-10000, -10000, 0), Quaternion.identity);
        MessageWindow gwd = obj.GetComponent<MessageWindow>();
        gwd.setObjectType(gwd.GetType());

        //スプライトの作成.
        gwd.init(size, WINDOW_FILEPATH);

        return gwd;
    }
    //クラスの初期化 filePath指定
    public static new MessageWindow create(Vector2 size, string filePath)
    {
        GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_MessageWindow, new Vector3(-10000, -10000, 0), Quaternion.identity);
        MessageWindow gwd = obj.GetComponent<MessageWindow>();
        gwd.setObjectType(gwd.GetType());

        //スプライトの作成.
        gwd.init(size, filePath);

        return gwd;
    }

    //初期化
    public new void init(Vector2 size, string filePath)
    {
        //素材フォルダの登録
        m_filePath = filePath;

        //スプライト素材の登録.
        createSprites(size, m_filePath);

        //テキストラベルの作成
        createLabel();

        //メッセージウィンドウ部品の作成
        createMessageSprite();
    }


    //ラベルUIの作成.
    protected void createLabel()
    {
        // The label is a child placed 12 right and 12 down from the window's origin at z -10 and
        // anchored upper-left; setLabelAnchor can move it later.
        GameLabel text = GameLabel.create("font/PixelMplus12-Regular", 32, true, "test1\ntest2");
        text.gameObject.transform.position = new Vector3(-10000, -10000, 0);
        text.setPosition(LABEL_START_X, LABEL_START_Y, -10);
        text.setAnchor(TextAnchor.UpperLeft);

        text.setColor(ComColor.TEXT_DEFULT);
        text.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        addChild(text);

        m_textLabel = text;
    }

    //メッセージウィンドウパーツの作成
    protected void createMessageSprite()
    {
        GameSprite messageUnder = GameSprite.create("system/window_message");
        messageUnder.gameObject.transform.position = new Vector3(-10000, -10000, 0);
        messageUnder.name = "message";
        messageUnder.setVisible(false);
        messageUnder.setPattern(0);
        // Index 7 is the bottom edge and index 1 the top edge in the frame's layout, so
        // createSprites must have run first. These starting positions are replaced every frame
        // while a tail is shown.
        Vector3 panelMessageUnderPos = (Vector3)(m_objList[7].getPositionVector3());
        messageUnder.setPosition(0, panelMessageUnderPos.y - 16, getPositionZ() - 10);
        m_messageSprites.Add(messageUnder);

        GameSprite messageUpper = GameSprite.create("system/window_message");
        messageUpper.gameObject.transform.position = new Vector3(-10000, -10000, 0);
        messageUpper.name = "message";
        messageUpper.setVisible(false);
        messageUpper.setPattern(1);
        Vector3 panelMessageUpperPos = (Vector3)(m_objList[1].getPositionVector3());
        messageUpper.setPosition(0, panelMessageUpperPos.y, getPositionZ() - 10);
        m_messageSprites.Add(messageUpper);
    }

    //メッセージの表示のアップデートする.
    protected void updateMessage()
    {
        // m_localVisible comes from the base class; both it and the message flag must be on,
        // otherwise both tails are hidden.
        if (m_isMessageVisible && m_localVisible)
        {
            Vector3 messagePos;
            if (m_targetSprite != null)
            {
                messagePos = m_targetSprite.gameObject.transform.localPosition;
            }
            //ターゲットポジションでターゲットする場合
            else if (m_isTargetPosition)
            {
                messagePos = m_targetPosition;
            }
            else
            {
                // With no target, the tail points at the window centre: the window extends right
                // and down from its position, so size (200, 100) at (10, 20) gives (110, -30).
                messagePos = gameObject.transform.localPosition;
                messagePos += new Vector3(getSize().x / 2.0f, -getSize().y / 2.0f, 0);
            }

            // Only x follows the target. y is pinned 2 units outside the bottom edge (index 7) or
            // the top edge (index 1), and z is 10 less than the window's z.
            GameSprite messageUnder = m_messageSprites[0];
            if (m_isMessageUpper == false)
            {
                messageUnder.setVisible(true);
                Vector3 messageUnderWindowPos = (Vector3)(m_objList[7].gameObject.transform.localPosition);
                messageUnder.setPosition(messagePos.x, messageUnderWindowPos.y - 2, gameObject.transform.localPosition.z - 10);
            }
            else
            {
                messageUnder.setVisible(false);
            }

            GameSprite messageUpper = m_messageSprites[1];
            if (m_isMessageUpper)
            {
                messageUpper.setVisible(true);
                // Pattern 1 is reapplied every frame for the upper tail.
                messageUpper.setPattern(1);
                Vector3 messageUpperWindowPos = (Vector3)(m_objList[1].gameObject.transform.localPosition);
                messageUpper.setPosition(messagePos.x, messageUpperWindowPos.y + 2, gameObject.transform.localPosition.z - 10);
            }
            else
            {
                messageUpper.setVisible(false);
            }
        }
        else
        {
            foreach (GameSprite gs in m_messageSprites)
            {
                gs.setVisible(false);
            }
        }
    }

    //テキスト・ボックスの吹き出しの有効
    public void setMessageVisible(bool flag)
    {
        m_isMessageVisible = flag;
    }
    //テキスト・ボックスの吹き出しの有効性
    public bool isMessageVisible()
    {
        return m_isMessageVisible;
    }

    //テキスト・ボックスの吹き出しの方向
    public void setMessageUpper(bool flag)
    {
        m_isMessageUpper = flag;
    }
    //テキスト・ボックスの吹き出しの方向.
    public bool isMessageUpper()
    {
        return m_isMessageUpper;
    }

    //吹き出しのターゲットのスプライトの変更
    public void setTargetSprite(BaseSprite sprite)
    {
        // A target sprite takes precedence over the target-position flag; null falls back to the
        // flag or the window centre.
        m_targetSprite = sprite;
    }

    //吹き出しのターゲットのスプライトの呼び出し
    public BaseSprite getTargetSprite()
    {
        return m_targetSprite;
    }

    //吹き出しのターゲット位置の指定.
    public void setTargetPosition(Vector3 pos)
    {
        m_targetPosition = pos;
    }
    //吹き出しのターゲット位置の呼び出し.
    public Vector3 getTargetPosition()
    {
        return m_targetPosition;
    }
    //吹き出しのターゲットがポジションを向くか
    public void setTargetPositionFlag(bool flag)
    {
        // This flag is used only when no target sprite is set.
        m_isTargetPosition = flag;
    }
    //吹き出しのターゲットがポジションを向くかの呼び出し.
    public bool isTargetPositionFlag()
    {
        return m_isTargetPosition;
    }

    //テキスト・ボックスのテキストの変更
    public void setText(string text)
    {
        m_textLabel.setText(text);
    }
    //テキスト・ボックスのテキストの取得.
    public string getText()
    {
        return m_textLabel.getText();
    }
    //テキスト・のラベルの取得
    public GameLabel getLabel()
    {
        return m_textLabel;
    }
    //テキスト・ボックスのピボットの変更
    public void setLabelAnchor(TextAnchor anc)
    {
        // The label is re-anchored and then placed at the matching point inside the window, 12
        // units in from the sides, top and bottom. x is 12, width / 2 or width - 12, and y is -12,
        // -height / 2 or -height + 12. For size (200, 100), LowerRight gives (188, -88). It reads
        // the current size, so a later setSize does not move the label until this is called again.
        Vector2 res = new Vector2(0.0f, 0.0f);
        m_textLabel.setAnchor(anc);

        switch (anc)
        {
            case TextAnchor.LowerCenter:
                {
                    res = new Vector2(getSize().x / 2.0f, -getSize().y - LABEL_START_Y);
                    break;
                }
            case TextAnchor.LowerLeft:
                {
                    res = new Vector2(LABEL_START_X, -getSize().y - LABEL_START_Y);
                    break;
                }
            case TextAnchor.LowerRight:
                {
                    res = new Vector2(getSize().x - LABEL_START_X, -getSize().y - LABEL_START_Y);
                    break;
                }
            case TextAnchor.MiddleCenter:
                {
                    res = new Vector2(getSize().x / 2.0f, -getSize().y / 2.0f);
                    break;
                }
            case TextAnchor.MiddleLeft:
                {
                    res = new Vector2(LABEL_START_X, -getSize().y / 2.0f);
                    break;
                }
            case TextAnchor.MiddleRight:
                {
                    res = new Vector2(getSize().x - LABEL_START_X, -getSize().y / 2.0f);
                    break;
                }
            case TextAnchor.UpperCenter:
                {
                    res = new Vector2(getSize().x / 2.0f, LABEL_START_Y);
                    break;
                }
            case TextAnchor.UpperLeft:
                {
                    res = new Vector2(LABEL_START_X, LABEL_START_Y);
                    break;
                }
            case TextAnchor.UpperRight:
                {
                    res = new Vector2(getSize().x - LABEL_START_X, LABEL_START_Y);
                    break;
                }
        }
        m_textLabel.setPosition(res);
    }
}
