/*
 * Builds one page of an in-game help screen as a Unity component: a framed window, a centred
 * title, a transparent button that covers the window, and page content picked by the integer type.
 * create makes a new GameObject, attaches this component, stores type and the event object, then
 * runs init. init builds only the window, the title label and the button. The caller must then
 * call drawInit, which reads type and adds icons, pictures and text labels as children of the
 * window, also keeping each one in spriteMap or labelMap under a string key. isButtonAction passes
 * on the button's state, so the owner can react to a tap anywhere on the page.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Reflection; //リフレクションを扱う
/// <summary>
/// Extends BaseSprite and relies on its addChild, setObjectType, baseStart and baseUpdate. Because
/// create attaches it with AddComponent, BaseSprite must itself be a Unity Component, so instances
/// come from create and not from new.
/// </summary>
public class TipsCell : BaseSprite {

    /// <summary>
    /// Window 620 by 660 placed at (10,-10,0). The title, the button and every piece of page
    /// content are added as its children, not as children of the cell, so their positions below are
    /// given against this window.
    /// </summary>
    private GameWindow back;
    /// <summary>
    /// Created with empty text in init. drawInit fills in the page heading, and types 2, 3 and 15
    /// overwrite the default heading of their shared branch a second time.
    /// </summary>
    private GameLabel titleLabel;

    /// <summary>
    /// Button sized to the whole window, so a tap anywhere on the page can register. isButtonAction
    /// reads its state.
    /// </summary>
    private GameButton btn;
    private EventExcute eventExecute;

    /// <summary>
    /// Page selector read only by drawInit. Values 0 to 24 each have a branch, and several share
    /// one: 1 to 3 and 14 to 15. Any other value makes drawInit add nothing, which leaves the
    /// window, an empty title and the button. create sets it before init, so a caller that changes
    /// it after create but before drawInit gets the page for the new value.
    /// </summary>
    public int type = 0;

    /// <summary>
    /// References to the sprites drawInit adds, keyed by role: "icon"+i, "icon_back"+i,
    /// "sprite_back", "sprite" and "sprite2". Dictionary.Add throws ArgumentException on a key
    /// already present, so drawInit can run at most once per cell. A second call would fail on its
    /// first Add.
    /// </summary>
    private Dictionary<string, GameSprite> spriteMap = new Dictionary<string, GameSprite>();
    /// <summary>
    /// References to the labels drawInit adds, keyed "name"+i for headings and "text"+i for
    /// descriptions. i is the position in the page's arrays, not the row number, so type 2 stores
    /// name5 to name9 and type 15 stores name4 to name15. The same at-most-once rule as spriteMap
    /// holds.
    /// </summary>
    private Dictionary<string, GameLabel> labelMap = new Dictionary<string, GameLabel>();


    /// <summary>
    /// Leaves back, titleLabel and btn null, so a cell that did not come through create makes
    /// drawInit and isButtonAction throw NullReferenceException.
    /// </summary>
    public TipsCell() { }

    /*
	 * 初期化
	 * 各配置
	 */
    public static TipsCell create(EventExcute eventExecute, int type) {
        // The new GameObject is named TipsCell, and the component added to it is what this method
        // returns. The caller owns both and decides where the cell is attached.
        GameObject work = new GameObject("TipsCell");
        TipsCell baseSprite = work.AddComponent<TipsCell>();
        // Hands BaseSprite the runtime type of this instance, which is TipsCell here.
        baseSprite.setObjectType(baseSprite.GetType());
        baseSprite.type = type;
        // Kept on the instance. No shown method of this class reads it after this point.
        baseSprite.eventExecute = eventExecute;
        // init reads neither type nor eventExecute, so the order of these assignments does not
        // matter to it. drawInit is the first code here to use type, and create does not call it.
        baseSprite.init();
        return baseSprite;
    }

    // Use this for initialization
    new void Start() {
        // Unity calls Start on the component by name. This one only forwards to BaseSprite's
        // shared start logic, and new hides the base member of the same name.
        baseStart();
    }

    // Update is called once per frame
    new void Update() {
        // Forwards each frame to BaseSprite's shared update logic, in the same way as Start.
        baseUpdate ();
    }

    //初期化
    void init()
    {
        // GameObject.Find returns null when no active object has this name, and calling
        // GetComponent on null throws. So a scene without an active object named Main Camera makes
        // create fail here. The camera found is passed only to GameButton.create.
        Camera talkCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();

        // The window's size, 620 by 660, is the source for the title's centre and the button's
        // size below, both read back through getSize.
        back = GameWindow.create(new Vector2(620,660), "system/window_set");
        back.setPosition(10,-10,0);
        addChild(back);

        //名前ラベル
        titleLabel = GameLabel.create("font/PixelMplus12-Regular",32,true,string.Empty);
        // x is half the window width, 620/2 = 310. With the UpperCenter anchor set below, the
        // title's top edge is centred across the window, 10 units down from its top.
        titleLabel.setPosition (back.getSize().x/2,-10,-10);
        titleLabel.setColor(ComColor.TEXT_DEFULT);
        titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        titleLabel.setAnchor(TextAnchor.UpperCenter);
        back.addChild(titleLabel);

        //選択ボタン
        btn = GameButton.create(talkCamera,new Vector2(back.getSize().x,back.getSize().y));
        btn.setPosition(0,0,-20);
        btn.setActionType(GameButton.ACTION_TYPE.UP);
        // Both colours have alpha 0, so the button draws nothing in either state while still
        // covering the window for input.
        btn.setNormalColor(ColorUtil.colorRGB255(0,0,0,0));
        btn.setTouchColor(ColorUtil.colorRGB255(0,0,0,0));
        back.addChild(btn);

    }

    /// <summary>
    /// Valid only after create has run init, because btn is null before that.
    /// </summary>
    public bool isButtonAction(){
        return btn.isButtonAction();
    }

    /// <summary>
    /// Fills the page for the current type. Every branch sets the title, starts rows at x 10 and y
    /// -60, and adds each element to back and to one of the maps. Pages with a picture first draw
    /// an opaque black backdrop from box_1 at (10,-60) scaled to 600 by a page-chosen height. The
    /// picture goes at the backdrop's centre, and the text starts 20 units below the backdrop's
    /// lower edge. Must be called once, after create.
    /// </summary>
    public void drawInit()
    {
        // Type 0 lists seven parameters, each as an icon, a name to its right and a one- or
        // two-line description underneath.
        if (type == 0) {
            titleLabel.setText("- パラメータについて -");
            float posx = 10;
            float posy = -60;

            // The three arrays are parallel: entry i of each describes row i. The loop runs over
            // iconArray.Length, so nameArray and textArray need at least as many entries, here 7
            // each. A shorter one would throw IndexOutOfRangeException. The numbers are pattern
            // indices into the system/icon sheet.
            int[] iconArray = new int[] { 20,21,22,23,24,25,26 };
            string[] nameArray = new string[] { "HP", "攻撃", "防御","命中","回避","回復","必殺" };
            string[] textArray = new string[] { "戦闘における耐久力   0になると戦闘不能となる" ,
											   "相手に与えるダメージ量に影響する" ,
											    "相手の攻撃によって受けるダメージ量に影響する" ,
											    "スキルの命中率に影響する" ,
											    "スキルの回避率に影響する" ,
											    "SPの回復スピードに影響する"  ,
											  "ｸﾘﾃｨｶﾙ発生率、ｸﾘﾃｨｶﾙ回避率、ｸﾘﾃｨｶﾙ発生時の\n威力に影響する"  };

            // posy falls by 80 per row. The rows sit at -60, -140, … , -540 for the seventh, and
            // its description is at -540-40 = -580, above the bottom of the 660-high window.
            for (int i = 0; i < iconArray.Length; i++) {

                GameSprite sprite = GameSprite.create("system/icon");
                sprite.setPattern(iconArray[i]);
                // The icon is scaled 1.5 times. The name starts 50 units right of the icon's x, at
                // 60, and the description starts back at x 10, 40 units under the name.
                sprite.setScale(1.5f,1.5f);
                sprite.setPosition(posx,posy,-10);
                sprite.setParentCopyColor(false);
                back.addChild(sprite);
                spriteMap.Add("icon" + i,sprite);

                // The heading font is size 32 and the description font size 24. Both are built
                // with the font name "defult" as it stands.
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx + 50,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                // The seventh description holds a line break, so its label has two lines. 80 units
                // per row still leaves room because the following row starts 40 below this label.
                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 80;
            }


        } else if (type == 1 || type == 2 || type == 3) {
            // Types 1, 2 and 3 share one 14-entry list of skill levels and show a slice of it
            // each. Type 1 keeps this title, and types 2 and 3 replace it below.
            titleLabel.setText("- スキルレベルについて 1 -");
            float posx = 10;
            float posy = -60;

            // Parallel with the two string arrays that follow, all 14 long. The loop indexes all
            // three with the same index, so adding an entry means adding it to every array and
            // possibly changing the slices below.
            int[] iconArray = new int[] { 1, 13, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 17 };
            string[] nameArray = new string[] { "防御レベル", "体格レベル", "剣レベル", "短剣レベル", "斧レベル", "ハンマーレベル", "弓レベル","槍レベル","素手レベル"
                                                , "蹴りレベル","炎レベル","氷レベル","雷レベル","獣レベル" };

            string[] textArray = new string[] { "GUARDｱｸｼｮﾝ成功時にﾉｰﾀﾞﾒｰｼﾞとなる確率に影響する\nGUARDアクションを成功させることでレベルが上昇する",
												"相手の攻撃によって受けるダメージに影響する\n攻撃を受けることでレベルが上昇する" ,
                                                "剣ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n剣ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する" ,
                                                "短剣ｽｷﾙの習得率および\n与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n短剣ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "斧ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n斧ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "ハンマーｽｷﾙの習得率および\n与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\nハンマーｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                
                                                "弓ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n弓ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "槍ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n槍ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "素手ｽｷﾙの習得率および\n与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n素手ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "蹴りｽｷﾙの習得率および\n与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n蹴りｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "炎ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n炎ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "氷ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n氷ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "雷ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n雷ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する",
                                                "獣ｽｷﾙの習得率および与えるﾀﾞﾒｰｼﾞ/受けるﾀﾞﾒｰｼﾞに影響する\n獣ｽｷﾙによる攻撃を行う、受けることでﾚﾍﾞﾙが上昇する" };

            // The slice per type: type 1 takes entries 0 to 4, type 2 entries 5 to 9, type 3
            // entries 10 to 13. The counts 5+5+4 = 14 cover every entry exactly once. A
            // start+count above 14 would throw on the array reads.
            int start = 0;
            int count = 5;
            if (type == 2) {
                start = 5;
                count = 5;
                titleLabel.setText("- スキルレベルについて 2 -");
            }
            if (type == 3) {
                start = 10;
                count = 4;
                titleLabel.setText("- スキルレベルについて 3 -");
            }

            // i runs over the global entry numbers of the slice, so the map keys for type 3 are
            // icon10 to icon13, not icon0 to icon3.
            for (int i = start; i < start+count; i++) {
                // A copy of i. Every read below uses it the same way i would be used.
                int index = i;

                GameSprite sprite = GameSprite.create("system/icon");
                sprite.setPattern(iconArray[index]);
                sprite.setScale(1.5f,1.5f);
                sprite.setPosition(posx,posy,-10);
                sprite.setParentCopyColor(false);
                back.addChild(sprite);
                spriteMap.Add("icon" + i,sprite);

                GameLabel label = GameLabel.create("defult",32,true,nameArray[index]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx + 50,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                // Size 22, smaller than the 24 used on most other pages. These descriptions run to
                // two or three lines; for example, entries 3, 5, 8 and 9 hold two line breaks
                // each.
                GameLabel label2 = GameLabel.create("defult",22,true,textArray[index]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                // The step of 120, against 80 on type 0, leaves room for the three-line
                // descriptions. Five rows fall at -60, -180, -300, -420 and -540.
                posy -= 120;
            }

        } else if (type == 4) {
            // Type 4 is text only: two headings with two-line descriptions. A step of 120 puts the
            // headings at -60 and -180 and their descriptions at -100 and -220.
            titleLabel.setText("- 適性について -");
            float posx = 10;
            float posy = -60;

            string[] nameArray = new string[] { "成長適性", "スキル適性"};
            string[] textArray = new string[] { "パラメータを成長させるために必要なEXP量に影響する\n星の数が多いほど適性があり必要EXPが少なくなる",
                                                "スキルレベルの上昇しやすさに影響する\n星の数が多いほど適性がある"};
            
            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 120;
            }
        } else if (type == 5) {
            // Type 5 is the first picture page. It has a 260-high backdrop, the skill picture
            // centred on it, and one heading with a multi-line description beneath.
            titleLabel.setText("- スキルについて -");
            float posx = 10;
            float posy = -60;


            string[] nameArray = new string[] { "スキル" };
            string[] textArray = new string[] { "スキルを装備すると戦闘中に\nSPを消費して使用することができる\n\nスキルは大きく分けて\n通常スキルとフェイントスキルの2種類が存在する"+
                                                "\n\n装備できる最大数は12個まで\n\nスキルを使用しているとまれに\n新しいスキルを覚える場合がある"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            // box_1 is stretched by scale to 600 by 260. setColor with alpha 1 makes it opaque
            // black, and it sits at z -10, behind the picture at -20.
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_skill");
            sprite.setScale(0.7f,0.7f);
            // The centre (310,-190) equals the backdrop's position plus half its scale: 10+600/2 =
            // 310 and -60-260/2 = -190. Every picture page repeats this arithmetic with its own
            // backdrop height.
            sprite.setPosition(310,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            // The backdrop's lower edge is -60-260 = -320, so the text starts 20 units below it.
            // The 40-unit step after the loop has no effect because there is only one row.
            posy = -340;


            for (int i = 0; i < nameArray.Length; i++) {

                GameLabel label2 = GameLabel.create("defult",32,true,nameArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("name" + i,label2);

                GameLabel label = GameLabel.create("defult",24,true,textArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy - 40,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("text" + i,label);

                posy -= 40;
            }
        }  else if (type == 6) {
            // Type 6 explains the fields on a skill icon: a picture on a 260-high backdrop, then
            // eight one-line rows.
            titleLabel.setText("- スキルアイコンの見方 -");
            float posx = 10;
            float posy = -60;
            
            // Eight headings paired one to one with the eight descriptions that follow. The loop
            // runs over nameArray.Length, so both arrays must stay the same length.
            string[] nameArray = new string[] { "消費SP", "威力","SPﾀﾞｳﾝ","速度","命中","ｸﾘﾃｨｶﾙ","追加効果","星の数" };

            string[] textArray = new string[] { ":ｽｷﾙを使用するために必要なSP量" ,
											   ":ｽｷﾙがﾋｯﾄした際のダメージの大きさ" ,
											    ":ｽｷﾙがﾋｯﾄした際に相手のSPを下げる大きさ" ,
											    ":ｽｷﾙが実行されるまでの待機時間" ,
											    ":ｽｷﾙがﾋｯﾄする確率" ,
											    ":ｽｷﾙがﾋｯﾄした際にｸﾘﾃｨｶﾙとなる確率"  ,
											  ":ｽｷﾙがﾋｯﾄした際に発生する追加効果"  , 
											  ":ｽｷﾙの強さ/習得難度の目安"  };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_skillicon");
            // Scaled 0.9, and centred on the backdrop by the same (310,-190) arithmetic as type 5.
            sprite.setScale(0.9f,0.9f);
            sprite.setPosition(310,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            // 20 units under the backdrop's lower edge at -320.
            posy = -340;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                // The description goes beside its heading, not under it: 140 to the right at x
                // 150, and 4 lower to line up with the larger heading font. Each row therefore
                // takes one line, and the 40-unit step puts eight rows from -340 down to -620.
                label2.setPosition(posx + 140,posy - 4,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }

        }  else if (type == 7) {
            // Type 7 shows two pictures side by side over the backdrop, followed by one heading
            // and a seven-line description.
            titleLabel.setText("- スキルについて(通常スキル) -");
            float posx = 10;
            float posy = -60;


            string[] nameArray = new string[] { "通常スキル"};



            // The single description is built from joined literals. Its explicit line breaks set
            // the line count, and the empty line comes from the double break.
            string[] textArray = new string[] { "戦闘中の通常スキルのHIT(命中率)CRI(ｸﾘﾃｨｶﾙ率)には\n"+
											   "スキルが本来持つ命中率、クリティカル率に\n" +
											    "パラメータやアビリティによる効果\n" +
											    "SP量によるSP補正値等が計算された最終結果\n" +
											    "が表示される\n\n" +
											    "通常スキルは受け側がGUARDアクションを\n" +
											    "成功させることでﾀﾞﾒｰｼﾞ/SPﾀﾞﾒｰｼﾞが軽減される" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_skillnormal");
            sprite.setScale(1.0f,1.0f);
            // x 170 and, below, x 450 sit 140 either side of the backdrop centre at 310, and both
            // are at the backdrop's vertical centre, -190.
            sprite.setPosition(170,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            GameSprite sprite2 = GameSprite.create("tips/tips_skillnormal2");
            sprite2.setScale(1.0f,1.0f);
            sprite2.setPosition(450,-190,-20);
            sprite2.setParentCopyColor(false);
            back.addChild(sprite2);
            spriteMap.Add("sprite2",sprite2);

            posy = -340;

            for (int i = 0; i < nameArray.Length; i++) {

                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 8) {
            // Type 8 has the same layout as type 7, with a different pair of pictures and text.
            titleLabel.setText("- スキルについて(フェイントスキル) -");
            float posx = 10;
            float posy = -60;
            
            string[] nameArray = new string[] { "フェイントスキル"};
            string[] textArray = new string[] { "通常スキルでは HIT(命中) と表示されている箇所が\n" +
                                                "FEINTと表示されている場合はフェイントスキルとなる\n" +
                                                "\n" +
											    "フェイントスキルはスキル発動時に\n" +
											    "受け側がGUARDアクションを\n" +
											    "使用したときのみヒットする" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_feint");
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(170,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            GameSprite sprite2 = GameSprite.create("tips/tips_feint2");
            sprite2.setScale(1.0f,1.0f);
            sprite2.setPosition(450,-190,-20);
            sprite2.setParentCopyColor(false);
            back.addChild(sprite2);
            spriteMap.Add("sprite2",sprite2);


            posy = -340;
            for (int i = 0; i < nameArray.Length; i++) {

                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 9) {
            // Type 9 has one picture centred on a 260-high backdrop, one heading and a multi-line
            // description at -340.
            titleLabel.setText("- アビリティについて -");
            float posx = 10;
            float posy = -60;

            string[] nameArray = new string[] { "アビリティ"};

            string[] textArray = new string[] { "アビリティを装備し\n戦闘中に条件を満たすと様々な効果を発揮する\n\n装備は"+
                                                "EQUIP→左右のボタンからリストを表示して\n変更することができる\n\n" +
											    "アビリティは最大4つまで装備できる\n\n" +
											    "アビリティは戦闘後にランダムで習得できる" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_ability");
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -340;

            for (int i = 0; i < nameArray.Length; i++) {

                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 10) {
            // Type 10 uses the same single-picture layout as type 9. The picture is scaled down to
            // 0.4.
            titleLabel.setText("- 酒場について -");
            float posx = 10;
            float posy = -60;

			string[] nameArray = new string[] { "酒場"};
            string[] textArray = new string[] { "所持金を使用して飲食することができる"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,260);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_bar");
            sprite.setScale(0.4f,0.4f);
            sprite.setPosition(310,-190,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            posy = -340;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 11) {
            // Type 11 is text only: four headings, each with a description that runs from one line
            // to four lines.
            titleLabel.setText("- 対戦の種類について -");
            float posx = 10;
            float posy = -60;
            
            // Four headings and four descriptions. The trailing comma in the second initializer
            // adds no entry, so both arrays hold 4.
            string[] nameArray = new string[] { "同ランク対戦","フリーランク対戦", "オンライン対戦" ,"昇格戦" };
            string[] textArray = new string[] { "同ランクのキャラクターと対戦できる","ﾌﾘｰ対戦ﾁｹｯﾄを使用して※()内の数字がﾁｹｯﾄ数\nランクが違うキャラクターと対戦できる\n自分より高いランクの相手に勝利すると\n多くのﾗﾝｸﾎﾟｲﾝﾄを得ることができる", 
                "ｵﾝﾗｲﾝ対戦ﾁｹｯﾄを使用して※()内の数字がﾁｹｯﾄ数\nオンライン対戦ができる\n※オンライン対戦では通信量が多くなります。\nwifi環境を強く推奨します。", 
                "ランク昇格をかけて対戦する\n勝利した場合はランクが上がり\n敗北した場合は通常より多くのﾗﾝｸﾎﾟｲﾝﾄを失う" , };



            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                // The step depends on the row because the description heights differ. The first
                // description is one line, so the step is 80; the others have three or four lines,
                // so the step is 160. The headings land at -60, -140, -300 and -460.
                if (i == 0) {
                    posy -= 80;
                } else {
                    posy -= 160;

                }
            }
        } else if (type == 12) {
            // Type 12 uses a taller, 380-high backdrop. The picture sits at y -60-380/2 = -250,
            // and the text starts 20 below the lower edge of -440, at -460.
            titleLabel.setText("- 目的 1 -");
            float posx = 10;
            float posy = -60;


            string[] nameArray = new string[] { "このゲームの目的"};

            string[] textArray = new string[] { "対戦でキャラクターを育成し\n100日後に行われる大会に参加する資格を得て\n優勝すること" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,380);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_mokuteki2");
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-250,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -460;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }   else if (type == 13) {
            // Type 13 uses the same 380-high layout as type 12, with a different picture scaled
            // 1.25.
            titleLabel.setText("- 目的 2 -");
            float posx = 10;
            float posy = -60;
            
            string[] nameArray = new string[] { "大会参加資格"};

            string[] textArray = new string[] { "Bランク以上で大会出場権が与えられる\nSランクまで上がるとシード権が与えられる\n\n" 
                                                              + "ランクはﾗﾝｸﾎﾟｲﾝﾄが100Pになったときに行われる\n昇格戦に勝つことで上昇する" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.setScale(600,380);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_mokuteki");
            sprite.setScale(1.25f,1.25f);
            sprite.setPosition(310,-250,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -460;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 14 || type == 15) {
            // Types 14 and 15 share a 16-entry list of states. Type 14 adds a picture and the
            // first four entries. Type 15 replaces the title and shows the remaining twelve in two
            // columns.
            titleLabel.setText("- 状態について 1 -");
            float posx = 10;
            float posy = -60;


            // Pattern indices into the system/status_set sheet, parallel with the 16 names and 16
            // descriptions that follow. All three are read with the same index.
            int[] iconArray = new int[] { 0, 6, 7,
                8 , 
                20, 21, 22, 23, 24, 25, 
                10, 11, 12, 13, 14, 15 };

            string[] nameArray = new string[] { "GUARDｱｸｼｮﾝ実行中(防御中)", "スタン","ガードブレイク","スキル固定", 
                "攻撃アップ", "防御アップ", "命中アップ","回避アップ","回復アップ","必殺アップ", 
                "攻撃ダウン", "防御ダウン", "命中ダウン","回避ダウン","回復ダウン","必殺ダウン"};

            string[] textArray = new string[] { "通常ｽｷﾙのダメージを減少させる  ﾌｪｲﾝﾄｽｷﾙがヒットする", "スキルの実行ができなくなり回避率がダウンする","GUARDｱｸｼｮﾝが実行できなくなる","使用できるスキルが直近で使ったスキルに限定される",
                "攻撃が上昇する", "防御が上昇する", "命中が上昇する","回避が上昇する","回復が上昇する","必殺が上昇する",
                "攻撃が減少する", "防御が減少する", "命中が減少する","回避が減少する","回復が減少する","必殺が減少する"};

            // Only type 14 draws the backdrop and picture, both placed as on the other 260-high
            // pages. It moves the first row down to -340, 20 under the backdrop. Type 15 keeps
            // posy at -60.
            if (type == 14) {
                GameSprite sprite0 = GameSprite.create("system/box_1");
                sprite0.setScale(600,260);
                sprite0.setColor(0,0,0,1);
                sprite0.setPosition(10,-60,-10);
                back.addChild(sprite0);
                spriteMap.Add("sprite_back",sprite0);

                GameSprite sprite = GameSprite.create("tips/tips_joutai");
                sprite.setScale(0.9f,0.9f);
                sprite.setPosition(310,-190,-20);
                sprite.setParentCopyColor(false);
                back.addChild(sprite);
                spriteMap.Add("sprite",sprite);


                posy = -340;
            }


            // The slice per type: type 14 takes entries 0 to 3 and type 15 entries 4 to 15. 4+12 =
            // 16 covers the list exactly.
            int start = 0;
            int count = 4;
            if (type == 15) {
                start = 4;
                count = 12;
                titleLabel.setText("- 状態について 2 -");
            }

            for (int i = start; i < start+count; i++) {
                int index = i;

                // The state icon is scaled 2.0 and placed at z -11. The dark square added next
                // shares its x and y but has z -10, one unit further along z.
                GameSprite sprite1 = GameSprite.create("system/status_set");
                sprite1.setPattern(iconArray[index]);
                sprite1.setScale(2.0f,2.0f);
                sprite1.setPosition(posx,posy,-11);
                sprite1.setParentCopyColor(false);
                back.addChild(sprite1);
                spriteMap.Add("icon" + i,sprite1);

                // A 32 by 32 box_1 square with alpha 0.5 gives each state icon a half-transparent
                // black tile. It is stored as icon_back plus the entry number.
                GameSprite sprite2 = GameSprite.create("system/box_1");
                sprite2.setScale(32,32);
                sprite2.setColor(0,0,0,0.5f);
                sprite2.setPosition(posx,posy,-10);
                back.addChild(sprite2);
                spriteMap.Add("icon_back" + i,sprite2);

                GameLabel label = GameLabel.create("defult",32,true,nameArray[index]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx + 50,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                // Size 22, as on the skill-level pages. Each description here is a single line.
                GameLabel label2 = GameLabel.create("defult",22,true,textArray[index]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                // For type 14, the four rows fall at -340, -420, -500 and -580.
                posy -= 80;

                // Column break for type 15. Entries 4 to 9 fill the first column at -60, -140, … ,
                // -460. After entry 9, posy resets to -60 and posx to 300, so entries 10 to 15
                // form a second column at x 300 with the same six heights. Their headings start at
                // 350.
                if (type == 15) {
                    if (i == 9) {
                        posy = -60;
                        posx = 300;
                    }
                }
            }

        }  else if (type == 16) {
            // Type 16 opens the battle pages. From here on, the backdrop and picture objects also
            // get fixed object names, which types 5 to 15 do not set.
            titleLabel.setText("- 対戦 1 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "対戦による日数経過"};
            string[] textArray = new string[] { "対戦1回につきゲーム内時間が1日消費される\n" +
                "対戦1回の経過日数は\nOPTION→日数経過スピードで変更することができる" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            // The same object names, tips_cell_spriteback, tips_cell_sprite and on type 19
            // tips_cell_sprite2, recur on every page from 16 to 24. On those pages the map keys
            // and the object names are set side by side.
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,380);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_main");
            sprite.name = "tips_cell_sprite";
            // Scaled 0.46 and placed at -250, the centre of the 380-high backdrop, with the text
            // at -460 below it.
            sprite.setScale(0.46f,0.46f);
            sprite.setPosition(310,-250,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -460;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 17) {
            // Type 17 uses a 360-high backdrop. The picture centre is -60-180 = -240, and the text
            // begins at -440, 20 under the lower edge of -420.
            titleLabel.setText("- 対戦 2 -");
            float posx = 10;
            float posy = -60;
            
            string[] nameArray = new string[] { "対戦の終了条件"};
            // The numbered conditions are written into one description string with line breaks.
            // The count of lines there decides how far the label reaches down the window.
            string[] textArray = new string[] {"以下のいずれかの条件が満たされた場合、\n対戦終了となる\n\n" +
                "1.相手のHPが0になる(画像上)\n"+
                "2.自分のHPが0になる(画像下)\n" +
                "3.残り時間が0になる(画像中央右)" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,360);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_end");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(0.68f,0.68f);
            sprite.setPosition(310,-240,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -440;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 18) {
            // Type 18 has a short 180-high backdrop. The picture is at -150, and the text starts
            // at -260, leaving room for its long description with a worked HP-ratio example.
            titleLabel.setText("- 対戦 3 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "対戦の勝利条件"};
            string[] textArray = new string[] { "対戦終了時に\n以下のいずれかの条件が満たされた場合、勝利となる\n\n" +
                "1.相手のHPを0にした\n" +
                "2.残り時間が0になった際に\n"+ 
                "   残りHPの割合が相手より高い\n"+
                "   (赤色のHPバーの長さが相手より長い)\n" + 
                "例:\n"+
                "相手 最大HP300 残りHP210 →残りHP割合 70%\n"+ 
                "自分 最大HP200 残りHP180 →残りHP割合 90%\n"+ 
                "→自分の勝利\n\n" +
                "※残りHP割合が同じだった場合、敗北となります。"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,180);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_win");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(0.5f,0.5f);
            sprite.setPosition(310,-150,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -260;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 19) {
            // Type 19 stacks two pictures on one 380-high backdrop. Both are at x 310, at y -120
            // and -300, and the text starts at -460.
            titleLabel.setText("- 対戦 4 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "スキル"};
            string[] textArray = new string[] { "消費SPが足りている かつ\n有効な状態でスキルアイコンを\nタッチするとスキル発動\nヒットすれば相手にダメージを与えたりできる" +
                "\n※効果はスキルによって違います。"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,380);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            // This same picture resource is shown again on type 22, alone and centred on a
            // 200-high backdrop.
            GameSprite sprite = GameSprite.create("tips/tips_battle_sp");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-120,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);

            GameSprite sprite2 = GameSprite.create("tips/tips_battle_skill");
            sprite2.name = "tips_cell_sprite2";
            sprite2.setScale(0.7f,0.7f);
            sprite2.setPosition(310,-300,-20);
            sprite2.setParentCopyColor(false);
            back.addChild(sprite2);
            spriteMap.Add("sprite2",sprite2);



            posy = -460;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 20) {
            // Type 20 uses a 200-high backdrop, a picture at -60-100 = -160, and the text from
            // -280.
            titleLabel.setText("- 対戦 5 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "GUARDアクション(防御)"};
            string[] textArray = new string[] { "GUARDボタンを押している間、\nGUARDアクション(防御)実行中状態となる。\n\n"+
											   "防御中はSPが徐々に消費されていくが\n" +
											   "相手から受ける通常スキルのダメージ、\n" +
											   "SPダメージを軽減することができる\n\n" +
                "ただし防御中にフェイントスキルを受けた場合\n必ずスキルはヒットする" +
                "\n※スキルの詳細については後述"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,200);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_guard");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-160,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -280;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 21) {
            // Type 21 uses the same 200-high layout as type 20, with a two-line description.
            titleLabel.setText("- 対戦 6 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "スキルリスト切替"};
            string[] textArray = new string[] { "左右のボタンをタップすると\nスキルリストを切り替えることができる" };

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,200);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_change");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-160,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -280;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }  else if (type == 22) {
            // Type 22 uses the 200-high layout and repeats the picture from type 19.
            titleLabel.setText("- 対戦 7 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "SP補正"};
            string[] textArray = new string[] { "相手よりSPの値が大きいほど\nスキルの威力、命中率、回避率、\nクリティカル率が上昇する"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,200);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_sp");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-160,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -280;


            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }   else if (type == 23) {
            // Type 23 uses the 200-high layout, followed by one long multi-line description.
            titleLabel.setText("- 対戦 8 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "アビリティの発動"};
            string[] textArray = new string[] { "アビリティを装備して\n条件を満たすとアビリティが発動する\n"+
                "画面左側が自分のアビリティ\n画面右側が相手のアビリティ を表す"+
                "\n\nアビリティが初めて有効になった際は\n横からアイコンとアビリティ名が伸びてくる\n"+ 
                "以降アビリティが有効な間は\nアイコンが色付きで表示される"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,200);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_battle_abilitty");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(1.0f,1.0f);
            sprite.setPosition(310,-160,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -280;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        } else if (type == 24) {
            // Type 24 has the shortest backdrop, 100 high, with its picture scaled 2.0 at -60-50 =
            // -110. The text starts at -180, 20 below the lower edge of -160. It is the last
            // handled type.
            titleLabel.setText("- 目的 3 -");
            float posx = 10;
            float posy = -60;

            
            string[] nameArray = new string[] { "さらなる目標"};
            string[] textArray = new string[] { "大会予選/本戦の成績が優秀な場合\n後世に名を残すべき者として\n"
											 + "大会殿堂入りを果たしているキャラと\n対戦することができる\n\n"
											 +"この戦いに勝てば\n自身も殿堂入りとなる\n\n"
											 +"殿堂入りしているキャラクターは\nMAIN画面にある\n殿堂入り選手名鑑から確認できる"};

            GameSprite sprite0 = GameSprite.create("system/box_1");
            sprite0.name = "tips_cell_spriteback";
            sprite0.setScale(600,100);
            sprite0.setColor(0,0,0,1);
            sprite0.setPosition(10,-60,-10);
            back.addChild(sprite0);
            spriteMap.Add("sprite_back",sprite0);

            GameSprite sprite = GameSprite.create("tips/tips_legend");
            sprite.name = "tips_cell_sprite";
            sprite.setScale(2.0f,2.0f);
            sprite.setPosition(310,-110,-20);
            sprite.setParentCopyColor(false);
            back.addChild(sprite);
            spriteMap.Add("sprite",sprite);


            posy = -180;

            for (int i = 0; i < nameArray.Length; i++) {
                GameLabel label = GameLabel.create("defult",32,true,nameArray[i]);
                label.setAnchor(TextAnchor.UpperLeft);
                label.setColor(ComColor.TEXT_DEFULT);
                label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label.setPosition(posx,posy,-10);
                label.setParentCopyColor(false);
                back.addChild(label);
                labelMap.Add("name" + i,label);

                GameLabel label2 = GameLabel.create("defult",24,true,textArray[i]);
                label2.setAnchor(TextAnchor.UpperLeft);
                label2.setColor(ComColor.TEXT_DEFULT);
                label2.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
                label2.setPosition(posx,posy - 40,-10);
                label2.setParentCopyColor(false);
                back.addChild(label2);
                labelMap.Add("text" + i,label2);

                posy -= 40;
            }
        }
    }
}
