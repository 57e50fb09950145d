/*
 * Draws one save slot as a tappable window showing the slot number, name, HP, remaining days and a
 * character sprite borrowed from a shared cache. create stores the user data, cache, window type
 * and empty-slot text, then init builds the fixed labels and a transparent full-size button.
 * drawInit fills the labels from a SaveCellData and moves the cached sprite into this cell.
 * updateColor switches between the highlighted, dimmed and normal looks. The owner polls isAction
 * to learn whether the cell was tapped.
 */
using UnityEngine;

public class SaveCell : BaseSprite {
    public string noDataText = string.Empty;

    private UserData userData;
    public GameWindow back;
    private GameSprite charaSprite;

    private GameLabel l_No;
    private GameLabel l_name;
    private GameLabel l_hp;
    private GameLabel l_hp_val;
    private GameLabel l_day;
    private GameLabel l_map;

    public GameButton btn;

    /// <summary>
    /// Copied from the UseFlag of the last data drawn, so callers can tell an occupied slot from an
    /// empty one without holding the data.
    /// </summary>
    public bool isUseFlag;
    public SaveCellData scd;
    /// <summary>
    /// Last data drawn; drawInit compares against it by reference to skip redrawing the same data.
    /// </summary>
    public SaveCellData bk_scd;
    public CharaSpriteChash chash;
    private int windowType;

    public static SaveCell create(UserData ud, CharaSpriteChash chash, int windowType, string noDataText) {
        
        GameObject parent = new GameObject("SaveCell");
        SaveCell s = parent.AddComponent<SaveCell>();
        s.setObjectType(s.GetType());
        s.userData = ud;
        s.chash = chash;
        s.windowType = windowType;
        s.noDataText = noDataText;
        s.init();

        return s;
    }

    // Use this for initialization
    void Start () {
        baseStart();
    }
	
    // Update is called once per frame
    void Update () {
        baseUpdate();
    }

    private void init() {
        // The button is created with the camera found under the object name Main Camera, so init
        // requires such an object with a Camera component in the scene.
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        back = GameWindow.create(new Vector2(620f, 164f), "system/window_set");
        back.setPosition(0f, 0f, 0f);
        addChild(back);

        l_No = GameLabel.create("font/PixelMplus12-Regular", 32, true, "No");
        l_No.setPosition(10f, -10f, -12f);
        l_No.setColor(ComColor.TEXT_DEFULT);
        l_No.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_No);

        l_name = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
        l_name.setPosition(172f, -10f, -12f);
        l_name.setColor(ComColor.TEXT_DEFULT);
        l_name.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_name);

        l_day = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
        l_day.setPosition(610f, -50f, -12f);
        l_day.setAnchor(TextAnchor.UpperRight);
        l_day.setColor(ComColor.TEXT_DEFULT);
        l_day.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_day);

        l_hp = GameLabel.create("font/PixelMplus12-Regular", 32, true, "HP");
        l_hp.setPosition(172f, -50f, -12f);
        l_hp.setAnchor(TextAnchor.UpperLeft);
        l_hp.setColor(ComColor.TEXT_DEFULT);
        l_hp.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_hp);

        l_hp_val = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
        l_hp_val.setPosition(320f, -50f, -12f);
        l_hp_val.setAnchor(TextAnchor.UpperRight);
        l_hp_val.setColor(ComColor.TEXT_DEFULT);
        l_hp_val.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_hp_val);

        l_map = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
        l_map.setPosition(172f, -90f, -12f);
        l_map.setColor(ComColor.TEXT_DEFULT);
        l_map.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        back.addChild(l_map);

        // Covers the whole window with a button at z -20, in front of the labels at -12. Its
        // normal and touch colors are both fully transparent, so it adds no visible tint.
        btn = GameButton.create(cam, new Vector2(back.getSize().x, back.getSize().y));
        btn.setPosition(0f, 0f, -20f);
        btn.setActionType(GameButton.ACTION_TYPE.UP);
        btn.setNormalColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
        btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
        back.addChild(btn);

        // Starts in the normal look. charaSprite is still null here, so only the colors change.
        updateColor(0);
    }

    public bool isAction() {
        return btn.isButtonAction();
    }

    /// <summary>
    /// Type 1 gives a dark background, white text with no shadow and the sprite's wait animation.
    /// Type -1 gives a grey background, and any other value gives the plain white look; both of
    /// these use the nomove animation.
    /// </summary>
    public void updateColor(int type) {

        Color back_c = Color.white;
        Color main_c = Color.white;
        Color main_s_c = Color.white;
        
        string charaPatt = string.Empty;
        
        if (type == 1) {
            charaPatt = "wait";
            back_c = new Color(0.2f, 0.2f, 0.2f, 1f);
            main_c = ComColor.TEXT_WHITE;
            main_s_c = Color.clear;
        }
        else if(type == -1){
            charaPatt = "nomove";
            back_c = new Color(0.7f, 0.7f, 0.7f, 1f);
            main_c = ComColor.TEXT_DEFULT;
            main_s_c = ComColor.TEXT_DEFULT_SHADOW;
        }
        else {
            charaPatt = "nomove";
            back_c = new Color(1f, 1f, 1f, 1f);
            main_c = ComColor.TEXT_DEFULT;
            main_s_c = ComColor.TEXT_DEFULT_SHADOW;
        }

        if (charaSprite != null) {
            charaSprite.useAnime(charaPatt);
        }

        back.setColor(back_c);

        l_No.setColor(main_c);
        l_No.setShadowColor(main_s_c);
        l_name.setColor(main_c);
        l_name.setShadowColor(main_s_c);
        l_map.setColor(main_c);
        l_map.setShadowColor(main_s_c);
        l_hp.setColor(main_c);
        l_hp.setShadowColor(main_s_c);
        l_hp_val.setColor(main_c);
        l_hp_val.setShadowColor(main_s_c);
        l_day.setColor(main_c);
        l_day.setShadowColor(main_s_c);
    }

    /// <summary>
    /// Shrinks the sprite to 0.6 of its size, or 0.4 when its ID is 100 or more, then caps the
    /// width at 160. For example, SizeW 200 and ScaleX 2 give 240 at 0.6, so the factor becomes
    /// 160/400 = 0.4. The y position is -160 plus half the scaled height.
    /// </summary>
    private GameSprite createChara(string spriteName) {
        SpriteData sd = userData.getSpriteDataByName(spriteName);

        GameSprite sprite = GameSprite.create("chara/" + sd.FileName);
        float acc = 0.6f;
        if (sd.ID >= 100) {
            acc = 0.4f;
        }
        float WWW = (float)sd.SizeW * (float)sd.ScaleX * acc;
        float WWH = (float)sd.SizeH * (float)sd.ScaleY * acc;
        if (WWW >= 160f) {
            acc = 160f / ((float)sd.SizeW * (float)sd.ScaleX);
            WWW = (float)sd.SizeW * (float)sd.ScaleX * acc;
            WWH = (float)sd.SizeH * (float)sd.ScaleY * acc;
        }

        sprite.setPosition(80f, -160f + WWH/2f, -10f);
        sprite.setScale(sd.ScaleX * acc, sd.ScaleY * acc);
        sprite.setColor(1f, 1f, 1f, 1f);
        // nomove loops the single frame "0", while wait uses the sprite's own frame list and
        // timing; both lists are split on colons.
        sprite.addAnime("nomove").setAnimeParam(true, 1, "0", new char[] { ':' });
        sprite.addAnime("wait").setAnimeParam(true, sd.PutternTime, sd.Puttern, new char[] { ':' });

        sprite.useAnime("nomove");
        sprite.setVisible(true);

        return sprite;

    }

    public void drawInit(SaveCellData data, bool isRedraw) {
        // The same object with no forced redraw means nothing changed, so the labels are left as
        // they are. Passing null sets scd but leaves bk_scd and the labels untouched.
        if (bk_scd == data && isRedraw == false) {
            return;
        }
        scd = data;

        if (scd == null) {
            return;
        }

        // IDs are zero-based and the label shows them one-based, so ID 0 reads No:1.
        l_No.setText("No:" + (scd.ID + 1));


        // The sprite cache is keyed by slot ID and filled on first use. scd.cd must be set even
        // for an empty slot, because its file path is read here.
        if (chash.getSprite(scd.ID) == null) {
            chash.addSprite(scd.ID, scd.cd.FilePath_Chara);
        }
        charaSprite = chash.getSprite(scd.ID);

        // A cached sprite may still sit in another cell, so it is detached without being destroyed
        // before this cell adopts it.
        if (charaSprite.getParent() != null) {
            charaSprite.getParent().removeChildNoDestroy(charaSprite);
        }
        
        charaSprite.setVisible(true);
        charaSprite.setActive(true);
        chash.setUseFlag(scd.ID,true);
        back.addChild(charaSprite);

        isUseFlag = scd.UseFlag;
        if (scd.UseFlag == false) {
            l_name.setText(noDataText);
            l_map.setText(string.Empty);
            l_hp.setText(string.Empty);
            l_hp_val.setText(string.Empty);
            l_day.setText(string.Empty);
        }
        else {
            string cell_chara = scd.cd.FilePath_Chara;
            string cell_name = scd.cd.Name;
            // The HP shown is MAX_HP, not the current HP.
            int cell_hp = scd.cd.MAX_HP;


            int date = scd.Date;

            l_name.setText(cell_name);
            l_map.setText(string.Empty);
            l_hp.setText("HP");
            l_hp_val.setText(string.Empty + cell_hp);
            l_day.setText("残り" + (date < 100 ? " " : string.Empty) + (date < 10 ? " " : string.Empty) + date + "日");
        }

        // In window type 2 the name text moves into the number label, so that label shows the
        // character name or the no-data text instead of No:n.
        if (windowType == 2) {
            string nnn = l_name.getText();
            l_No.setText(nnn);
            l_name.setText(string.Empty);
        }
        bk_scd = scd;
    }

    /// <summary>
    /// Returns an empty string when no map has the given ID.
    /// </summary>
    private string getMapName(int posId) {
        MapData mapdata = userData.getMapDataById(posId);
        if (mapdata == null) return string.Empty;

        return mapdata.Name;
    }
}
