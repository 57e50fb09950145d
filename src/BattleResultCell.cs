/*
 * Builds one row of a battle-result list: a 620x48 window holding an icon, a left-aligned name
 * label and a right-aligned value label, all hidden at first. The caller fills the row with
 * setParam and then calls update once per frame. Each update adds the frame time and slides the
 * window from x = 640 to x = 0 over drawTimeMax seconds, returning true once the row has arrived.
 * drawEndForced jumps straight to the final position. getExp returns the experience value stored
 * with the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleResultCell : BaseSprite
{
    // ウィンドウ
    public GameWindow back;

    public GameSprite icon;

    public GameLabel valLabel;
    public GameLabel nameLabel;

    private string cellName = string.Empty;
    private string cellVal = string.Empty;

    /// <summary>
    /// Experience value that travels with the row; the row never displays it, and callers read it
    /// through getExp.
    /// </summary>
    private int cellExp;
    private int cellType;

    /// <summary>
    /// Seconds elapsed in the slide-in animation. It is compared against drawTimeMax, which
    /// defaults to 0.4 seconds and can be replaced through setDrawTimeMax.
    /// </summary>
    private float drawTime = 0.0f;
    private float drawTimeMax = 0.4f;

    //
    // Unity組み込み関数
    //
    public static BattleResultCell create()
    {
        // オブジェクト生成
        GameObject gameObject = new GameObject("BattleResultCell");
        // create calls init before returning, so the child widgets exist before a caller can reach
        // setParam.
        BattleResultCell sprite = gameObject.AddComponent<BattleResultCell>();
        sprite.setObjectType(sprite.GetType());

        // 初期化
        sprite.init();

        return sprite;
    }

    void Start()
    {
        baseStart();
    }

    void Update()
    {
        baseUpdate();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void init()
    {

        // ウィンドウ
        back = GameWindow.create(new Vector2(620, 48), "system/window_set");
        back.setPosition(0, 0);
        addChild(back);

        int setpat = (int)ComImage.ICON.SW;
        icon = GameSprite.create("system/icon");
        icon.setScale(1.5f, 1.5f);
        icon.setPosition(6, -6, -10);
        icon.setPattern(setpat);
        icon.setParentCopyColor(true);
        back.addChild(icon);

        nameLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "瞬殺");
        nameLabel.setPosition(46, -10, -10);
        nameLabel.setColor(ComColor.TEXT_DEFULT);
        nameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(nameLabel);

        valLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "500");
        valLabel.setPosition(610, -10, -10);
        valLabel.setColor(ComColor.TEXT_DEFULT);
        valLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        valLabel.setAnchor(TextAnchor.UpperRight);
        back.addChild(valLabel);

        // Every part starts hidden, and the first update call makes them visible, so a row is not
        // shown before its animation begins.
        back.setVisible(false);
        icon.setVisible(false);
        nameLabel.setVisible(false);
        valLabel.setVisible(false);

    }

    /// <summary>
    /// A type equal to Item.Type.NG tints both labels red (200,30,30) and BLESSING tints them blue
    /// (30,80,200); other types keep the default colour from init. The colour is only ever set,
    /// never reset, so reusing a cell for a different type keeps the earlier tint.
    /// </summary>
    public void setParam(int iconIndex, string cname, string valstr, int exp, int type)
    {
        cellName = cname;
        cellVal = valstr;
        cellExp = exp;
        cellType = type;
        icon.setPattern(iconIndex);
        nameLabel.setText(cellName);
        valLabel.setText(cellVal);

        if (cellType == (int)Item.Type.NG)
        {
            nameLabel.setColor(ColorUtil.colorRGB255(200, 30, 30, 1));
            valLabel.setColor(ColorUtil.colorRGB255(200, 30, 30, 1));
        }

        if (cellType == (int)Item.Type.BLESSING)
        {
            nameLabel.setColor(ColorUtil.colorRGB255(30, 80, 200, 1));
            valLabel.setColor(ColorUtil.colorRGB255(30, 80, 200, 1));
        }

    }

    public bool update()
    {
        drawTime += Time.deltaTime;
        // Example with the default 0.4 seconds: after 0.1 seconds x = 640 - (int)(0.1*640/0.4) =
        // 640 - 160 = 480. The int cast drops fractional pixels.
        float x = 640 - (int)(drawTime * 640 / drawTimeMax);
        back.setVisible(true);
        icon.setVisible(true);
        nameLabel.setVisible(true);
        valLabel.setVisible(true);

        // At or past the end time the window is placed at exactly x = 0, because the formula above
        // would give a negative x there.
        if (drawTime >= drawTimeMax)
        {
            back.setPosition(0, back.getPosition().y,back.getPositionZ());
            return true;
        }

        back.setPosition(x, back.getPosition().y, back.getPositionZ());

        return false;
    }

    public void drawEndForced()
    {
        // Setting the elapsed time to the maximum makes the following update take the finish
        // branch and place the row at x = 0.
        drawTime = drawTimeMax;
        update();
    }

    public int getExp()
    {
        return cellExp;
    }

    public void setDrawTimeMax(float time)
    {
        drawTimeMax = time;
    }

}
