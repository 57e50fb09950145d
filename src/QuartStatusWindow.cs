/*
 * Builds a translucent status panel with the player's face, an HP bar and value, the remaining
 * days, and a time bar and value, all parented to one window. create sets the EventExcute before
 * init runs, because init reads character data, user data and the dao from it. init lays out every
 * child once and then calls update. update refreshes the texts and bar widths from game data and
 * the dao without rebuilding anything.
 */
using UnityEngine;

public class QuartStatusWindow : BaseSprite {

    public EventExcute eventExecute;

    public GameWindow back;

    public GameLabel hp_label;
    public GameLabel hp_label_val;
    public GameSprite hp_bar;

    public GameLabel date_label;
    public GameSprite time_sprite;
    public GameLabel time_label_val;
    public GameSprite time_bar;

    public GameSprite kao;

    /// <summary>
    /// Bonus added to max HP when the HP bar is scaled. It is read once in init from the character
    /// data, so update keeps using this value even if the bonus changes later.
    /// </summary>
    public int addHP;

    public static QuartStatusWindow create(EventExcute eventexecute) {

        GameObject parent = new GameObject("QuartStatusWindow");
        QuartStatusWindow s = parent.AddComponent<QuartStatusWindow>();
        s.setObjectType(s.GetType());

        s.eventExecute = eventexecute;

        s.init();
        return s;
    }

    private void init() {
        CharaData cd = eventExecute.createCharaData();
        cd.updateAddData(eventExecute.userData);
        addHP = cd.ADD_HP;

        GameWindow w = GameWindow.create(new Vector2(620f, 88f), "system/window_set_4");
        w.name = "status_back";
        w.setScale(1f, 1f);
        w.setColor(ColorUtil.colorRGB255(255, 255, 255, 0.5f));
        w.setPosition(0, 0, -10);
        addChild(w);
        back = w;

        GameSprite sp = GameSprite.create("chara/" + cd.FilePath);
        sp.name = "status_kao";
        sp.setPattern(cd.SpriteNum);
        sp.setPosition(8, -8, -10);
        sp.setScale(3f, 3f);
        w.addChild(sp);
        kao = sp;

        GameLabel l_hp = GameLabel.create("defult", 32, false, " H  P ");
        l_hp.name = "status_l_hp";
        l_hp.setAnchor(TextAnchor.UpperLeft);
        l_hp.setColor(ComColor.TEXT_WHITE);
        l_hp.setPosition(92, -8, -10);
        w.addChild(l_hp);
        hp_label = l_hp;

        GameSprite bar_hp = GameSprite.create("system/box_1");
        bar_hp.name = "status_bar_hp";
        bar_hp.setPosition(164, -18, -10);
        // Bar width is HP scaled into 368 units against max HP plus the bonus, in integer
        // arithmetic: HP 50, MAX_HP 80 and a bonus of 20 give 50*368/100 = 184. The divisor must
        // be nonzero.
        bar_hp.setScale(cd.HP * 368 / (cd.MAX_HP + addHP), 16);
        bar_hp.setColor(ColorUtil.colorRGB255(255, 0, 0, 1f));
        w.addChild(bar_hp);
        hp_bar = bar_hp;

        GameLabel hp_val = GameLabel.create("defult", 32, false, string.Empty + cd.HP);
        hp_val.name = "status_hp_val";
        hp_val.setAnchor(TextAnchor.UpperRight);
        hp_val.setColor(ComColor.TEXT_WHITE);
        hp_val.setPosition(w.getSize().x - 8, -8, -10);
        w.addChild(hp_val);
        hp_label_val = hp_val;

        int date = eventExecute.dao.getDate();
        GameLabel l_date = GameLabel.create("defult", 32, false, "残り");
        l_date.name = "status_l_date";
        l_date.setAnchor(TextAnchor.UpperLeft);
        l_date.setColor(ComColor.TEXT_WHITE);
        l_date.setPosition(92, -40, -10);
        // Pads the day count with leading spaces to three characters so the label width stays the
        // same: 7 gets two spaces, 42 gets one, and 120 gets none.
        l_date.setText("残り"+(date < 100 ? " " : string.Empty)+(date < 10 ? " " : string.Empty) + date + "日");
        w.addChild(l_date);
        date_label = l_date;

        GameSprite sp_time = GameSprite.create("system/time");
        sp_time.name = "status_s_time";
        sp_time.setPosition(260, -42, -10);
        sp_time.setColor(ComColor.TEXT_WHITE);
        w.addChild(sp_time);
        time_sprite = sp_time;

        GameSprite bar_time = GameSprite.create("system/box_1");
        bar_time.name = "status_bar_time";
        bar_time.setPosition(302, -50, -10);
        // This width is only a first value; the update call at the end of init replaces it with
        // the map time ratio from the dao.
        bar_time.setScale(cd.SP * 232 / cd.MAX_SP, 16);
        bar_time.setColor(ColorUtil.colorRGB255(0, 255, 128, 1f));
        w.addChild(bar_time);
        time_bar = bar_time;

        GameLabel l_time = GameLabel.create("defult", 32, false, string.Empty + cd.SP);
        l_time.name = "status_l_sp_val";
        l_time.setAnchor(TextAnchor.UpperRight);
        l_time.setColor(ComColor.TEXT_WHITE);
        l_time.setPosition(w.getSize().x - 8, -40, -10);
        w.addChild(l_time);
        time_label_val = l_time;

        update();
    }

    public void update() {
        // HP and its maximum come from game data, not from the CharaData built in init, so the
        // labels show the stored values. The bonus still comes from the addHP field.
        int max_HP = eventExecute.getGameData("user", "charadata", "MAX_HP", "int").getValueInt();
        int HP = eventExecute.getGameData("user", "charadata", "HP", "int").getValueInt();
        hp_label_val.setText(string.Empty + HP);
        hp_bar.setScale(HP * 368 / (max_HP + addHP), 16f);

        int time_max = eventExecute.dao.getQuartMapMaxTime();
        int time = eventExecute.dao.getQuartMapTime();
        time_label_val.setText(string.Empty + time);
        // The time bar has a full width of 232 units, and integer division truncates: time 5 of a
        // maximum of 12 gives 1160/12 = 96. time_max must be nonzero.
        time_bar.setScale(time * 232 / time_max, 16);

        int date = eventExecute.dao.getDate();
        date_label.setText("残り" + (date < 100 ? " " : string.Empty) + (date < 10 ? " " : string.Empty) + date + "日");
    }
}
