/*
 * Builds a resizable window frame from nine GameSprite children that all load the same sprite
 * sheet, child i showing pattern i. create instantiates the Window prefab and calls init. init
 * stores the asset path and has createSprites build, parent and list the nine sprites before
 * updateSize lays them out. The list order is a 3x3 grid read row by row: 0 to 2 top, 3 to 5
 * middle, 6 to 8 bottom. Corners are kept at scale 1, while edges and centre are stretched in
 * units of 4. The movement methods forward to a SpriteMoveManager that Update advances every frame
 * after baseUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 画面の縁のゲームオブジェ継承用のクラス
 * Spriteを9個使ってそれぞれで縁画像を作っている
 */
public class GameWindow : BaseSprite
{
    //素材フォルダの初期パス
    protected const string WINDOW_FILEPATH = "system/window_set";

    //素材フォルダのパス
    protected string m_filePath;

    //作成したスプライトのリスト
    protected List<GameSprite> m_objList = new List<GameSprite>();

    //サイズ
    protected Vector2 m_size = Vector2.zero;

    //移動の管理のマネージャー
    protected SpriteMoveManager move_mger = new SpriteMoveManager();

    // Use this for initialization
    void Start()
    {
        baseStart();
    }

    // Update is called once per frame
    void Update()
    {
        baseUpdate();
        // The manager's updateMove result is fed back to it through setEndMove each frame.
        move_mger.setEndMove(updateMove());
    }

    //強制アップデート.
    public void updateForced()
    {
        // Runs the same work as Unity's per-frame Update, for callers that drive the window
        // themselves.
        Update();
    }


    //クラスの初期化
    public static GameWindow create(Vector2 size)
    {
        // This overload uses the default sprite sheet path; the other takes a path and is
        // otherwise the same.
        GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_Window, Vector3.zero, Quaternion.identity);
        GameWindow obj_window = obj.GetComponent<GameWindow>();
        obj_window.setObjectType(obj_window.GetType());

        //スプライトの作成.
        obj_window.init(size, WINDOW_FILEPATH);

        return obj_window;
    }
    //クラスの初期化 (filePath指定)
    public static GameWindow create(Vector2 size, string filePath)
    {
        GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_Window, Vector3.zero, Quaternion.identity);
        GameWindow obj_window = obj.GetComponent<GameWindow>();
        obj_window.setObjectType(obj_window.GetType());

        //スプライトの作成.
        obj_window.init(size, filePath);

        return obj_window;
    }

    //初期化
    public void init(Vector2 size, string filePath)
    {
        //素材フォルダの登録
        m_filePath = filePath;

        //スプライト素材の登録.
        createSprites(size, m_filePath);
    }


    //////////////////////////////////////////////////
    //ウィンドウのスプライト生成
    protected void createSprites(Vector2 size, string filePath)
    {
        m_size = size;
        // Pattern and list index are the same number, which updateSize relies on to pick each
        // piece's role.
        for (int i = 0; i < 9; i++)
        {
            GameSprite window = GameSprite.create(filePath);
            window.setPattern(i);
            window.setParentCopyColor(true);
            addChild(window);
            m_objList.Add(window);
        }

        // Layout reads m_size, which is set above before the sprites are made.
        updateSize();
    }

    //ウィンドウサイズの変更
    protected void updateSize()
    {
        Vector2 size = m_size;

        float cPosX = 0;
        float cPosY = 0;
        float cPosZ = 0;
        float cScaleX = 1;
        float cScaleY = 1;

        float px = 1;
        float py = 1;

        //素材が4で割ってあまりがでるような画像に関しての対策.
        //横のプラスの幅を計るために余りを計算してそのぶんプラスしてやる.
        if ((int)size.x % 4 != 0)
        {
            // px and py are the size divided by 4, rounded up on the integer part. Width 50 gives
            // 50 % 4 = 2, so px = 12 + 1 = 13, while width 48 gives 12. A fractional size is
            // truncated first, so 48.5 also gives 12.
            px = (int)size.x / (int)4 + 1;
        }
        else
        {
            px = (int)(size.x / 4);
        }

        //縦のプラス分の幅を計るために余りを計算してそのぶんプラスしてやる.
        if ((int)size.y % 4 != 0)
        {
            py = (int)size.y / (int)4 + 1;
        }
        else
        {
            py = (int)(size.y / 4);
        }

        // Each index matches exactly one branch, which sets all five values, so nothing carries
        // over from the previous sprite.
        for (int i = 0; i < 9; i++)
        {
            GameSprite obj = m_objList[i];

            if (i == 4)
            {
                cPosX = 0;
                cPosY = 0;
                cPosZ = 0;
                cScaleX = (int)px;
                cScaleY = (int)py;
            }
            //左上
            if (i == 0)
            {
                cPosX = 0;
                cPosY = 0;
                // Corners get z -2, edges -1 and the centre 0, so where stretched pieces overlap
                // the corners they sit at different depths.
                cPosZ = -2;
                cScaleX = 1;
                cScaleY = 1;
            }
            //右上
            if (i == 2)
            {
                // Right-hand and bottom pieces sit 4 units in from the far edge, the same unit the
                // scales use; y grows upward, so the bottom row is at -size.y + 4.
                cPosX = size.x - 4;
                cPosY = 0;
                cPosZ = -2;
                cScaleX = 1;
                cScaleY = 1;
            }

            //左下
            if (i == 6)
            {
                cPosX =0;
                cPosY = -size.y + 4;
                cPosZ = -2;
                cScaleX = 1;
                cScaleY = 1;
            }
            //右下
            if (i == 8)
            {
                cPosX = size.x - 4;
                cPosY = -size.y + 4;
                cPosZ = -2;
                cScaleX = 1;
                cScaleY = 1;
            }

            //左
            if (i == 3)
            {
                cPosX = 0;
                cPosY = 0;
                cPosZ =-1;
                cScaleX = 1;
                cScaleY = (int)py;
            }
            //上
            if (i == 1)
            {
                cPosX = 0;
                cPosY = 0;
                cPosZ = -1;
                cScaleX = (int)px;
                cScaleY = 1;
            }
            //右
            if (i == 5)
            {
                cPosX = size.x - 4;
                cPosY = 0;
                cPosZ =  -1;
                cScaleX = 1;
                cScaleY = (int)py;
            }
            //下
            if (i == 7)
            {
                cPosX = 0;
                cPosY = -size.y + 4;
                cPosZ =  -1;
                cScaleX = (int)px;
                cScaleY = 1;
            }


            //ウィンドウのサイズや位置の決定
            obj.setPosition(cPosX, cPosY, cPosZ);
            obj.setScale(cScaleX, cScaleY);
        }
    }

    //ウィンドウ・サイズの変更.
    public void setSize(Vector2 size)
    {
        // Only re-lays out the existing nine sprites; none are recreated.
        m_size = size;
        updateSize();
    }
    //ウィンドウ・サイズの変更.
    public void setSize(float w, float h)
    {
        setSize(new Vector2(w, h));
    }

    //ウィンドウのサイズの呼び出し.
    public Vector2 getSize()
    {
        return m_size;
    }

    ////////////////////////////////////////////////////
    //////////////////
    //BASE [MOVE]

    //移動の追加
    public SpriteMove addMove(string name)
    {
        // Moves are registered by name on this window's manager, with this window as their
        // subject.
        return move_mger.addMove(name, this);
    }
    //移動の削除
    public void removeMove(string name)
    {
        move_mger.removeMove(name, gameObject);
    }
    public void removeMove(SpriteMove move)
    {
        move_mger.removeMove(move, gameObject);
    }
    //移動の取得
    public SpriteMove getMove(string name)
    {
        return move_mger.getMove(name);
    }
    //セットされている移動全て取得.
    public List<SpriteMove> getMoveAll()
    {
        return move_mger.getMoveAll();
    }

    //移動の開始
    public SpriteMove useMove(string name)
    {
        return move_mger.useMove(name);
    }

    //実行中の移動の全て停止
    public void allStopMove()
    {
        move_mger.allStopMove();
    }

    //移動が全て終了していたらtrue
    public bool isEndMove()
    {
        return move_mger.isEndMove();
    }

    //移動の更新
    protected bool updateMove()
    {
        return move_mger.updateMove();
    }
    //次に開始する.
    public void addNextMove(string name)
    {
        move_mger.addNextMove(name);
    }
    //開始待ちの削除.
    public void clearNextMove()
    {
        move_mger.clearNextMove();
    }

    //その時点の移動を維持. (ないなら実行)
    public void setStayMove(bool flag)
    {
        move_mger.setStayMove(flag);
    }

    //////////////////////

    public void isStayMove()
    {
        move_mger.isStayMove();
    }

    ////////////////////////////////////////////////////
    //////////////////
}
