/// <summary>
/// Shared constants for battle code: side ids, result codes, statusList indices, presentation phase
/// codes, time limits, skill ids and item ids. Status values serve as indices into each character's
/// 30-slot statusList, and item ids are compared against CharaData.ITEM_LIST entries.
/// </summary>
public class BattleConst
{
    /// <summary>
    /// 0 and 1 match create, where user 0 targets 1 and any other user targets 0.
    /// </summary>
    public const int TARGET_USER = 0;
    public const int TARGET_ENEMY = 1;

    public const int RESULT_WIN = 1;
    public const int RESULT_LOSE = -1;
    public const int RESULT_NULL = 0;

    /// <summary>
    /// Each STATUS_ value indexes statusList. The largest, 0x19 (25), fits within the 30 slots
    /// initStatus creates.
    /// </summary>
    public const int STATUS_DEF = 0x00;
    public const int STATUS_MAHI = 0x05;
    public const int STATUS_STUN = 0x06;
    public const int STATUS_GUARD_BREAK = 0x07;
    public const int STATUS_SKILL_LOCK = 0x08;
    public const int STATUS_ATK_DOWN = 0x0a;
    public const int STATUS_DEF_DOWN = 0x0b;
    public const int STATUS_HIT_DOWN = 0x0c;
    public const int STATUS_KAIHI_DOWN = 0x0D;
    public const int STATUS_SP_KAIHUKU_DOWN = 0x0E;
    public const int STATUS_CRITICAL_DOWN = 0x0F;
    public const int STATUS_ATK_UP = 0x14;
    public const int STATUS_DEF_UP = 0x15;
    public const int STATUS_HIT_UP = 0x16;
    public const int STATUS_KAIHI_UP = 0x17;
    public const int STATUS_SP_KAIHUKU_UP = 0x18;
    public const int STATUS_CRITICAL_UP = 0x19;


    /// <summary>
    /// Fade-in and end codes reuse the same values (0 and 100), so each code only has meaning
    /// within its own group.
    /// </summary>
    public const int PRODUCTION_START_FADEIN = 0;       // 通常フェードイン開始時
    public const int PRODUCTION_START_BOSS_FADEIN = 10;     // 通常ボス戦フェードイン開始時
    public const int PRODUCTION_START_EVENT_BOSS_FADEIN = 11; // イベント敵戦フェードイン開始時
    public const int PRODUCTION_START_LAST = 100;       // ラスト戦フェードイン開始時
    public const int PRODUCTION_START_ = 1;

    public const int PRODUCTION_END_FADEOUT = 0;        // フェードアウト終了時
    public const int PRODUCTION_END_ = 1;               // 勝敗演出終了時
    public const int PRODUCTION_END_LAST = 100;             // ラスト戦勝敗演出終了時


    /// <summary>
    /// 99 matches the scale updateItemStatusEffect converts battle time to, where the end of any
    /// battle reads as 99·60 = 5940 units.
    /// </summary>
    public const float BATTLE_MAX_SEC = 99;         // バトルの制限時間
    public const float BATTLE_MAX_SEC_LAST = 300f;  // ラストバトルの制限時間

    public const int SKILL_IKANIMO_LEFT = 513;
    public const int SKILL_EMPEROR = 514;
    public const int SKILL_SHADOW_JAB = 607;
    public const int SKILL_ODD_VOICE = 2027;
    public const int SKILL_PROVOCATION = 2033;

    // アイテムのID
    public const int ITEM_KILL_SENSEI = 1000;
    /// <summary>
    /// Item ids share the 1000 range with ids that BattleCharaData tests as bare numbers, such as
    /// 1003 to 1006, 1024 and 1039, so a new constant must not reuse those numbers.
    /// </summary>
    public const int ITEM_SENTE_HISSYOU = 1001;
    public const int ITEM_GUTS = 1002;
    public const int ITEM_MIKIRI = 1007;
    public const int ITEM_TEKIOU = 1008;
    public const int ITEM_AUTO_GUARD = 1009;
    public const int ITEM_FEINT_COLOR = 1010;
    public const int ITEM_GIMEI = 1011;
    public const int ITEM_QUIQ = 1012;
    public const int ITEM_CAT_EYE = 1013;
    public const int ITEM_POLISY = 1015;
    public const int ITEM_GOUTATE = 1016;
    public const int ITEM_ROMAN = 1021;
    public const int ITEM_LAST_CHANCE = 1023;
    public const int ITEM_HONKI = 1025;
    public const int ITEM_NORMALIZE = 1026;
    public const int ITEM_DEGAWA = 1029;
    public const int ITEM_REISEI = 1030;
    public const int ITEM_SYOSHIN = 1031;
    public const int ITEM_LEARNIG = 1032;
    public const int ITEM_GROWTH = 1033;
    public const int ITEM_HELP_ME = 1034;
    public const int ITEM_SUIKEN = 1036;
    public const int ITEM_NIKUKABE = 1037;
    public const int ITEM_FIRST_MIKIRI = 1038;
}
