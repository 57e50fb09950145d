/*
 * Central constants for users, Unity layers, screen sizes, battle modes, event numbers and online
 * character data. Most are const, so their values are fixed into every caller at compile time. The
 * few static fields can be reassigned at run time.
 */
using UnityEngine;

public class ComConst {

    //---
    public static string NOW_VERSION = "1.0";


    public const string MB_BATCH_USER_ID = "YOUR_MB_BATCH_USER_ID";
    //デモ版
    public const bool IS_DEMO = false;

    public static string BOX_FILE_PATH = "system/box";
    public static string BOX_1_FILE_PATH = "system/box_1";

    /// <summary>
    /// The words are held as one comma-separated string, so no entry can itself contain a comma.
    /// </summary>
    public const string USER_NG_LIST_STR = "moto5,sex,SEX,hoge,test,aaa,bbb,ccc,ddd,eee,fff,ggg,hhh,jjj,kkk,lll,mmm,nnn,ooo,ppp,qqq,rrr,sss,ttt,uuu,vvv,www,xxx,yyy,zzz,あああ,ああああ,あああああ,ああああああ,あああああああ,ああああああああ,あああああああああ,ああああああああああ,ちんこ,チンコ,ﾁﾝｺ,まんこ,マンコ,ﾏﾝｺ,セックス,せっくす,うんこ,ウンコ,ｳﾝｺ";


    /// <summary>
    /// About 1/60 of a second, which is one frame at 60 frames per second.
    /// </summary>
    public const float DELTA_TIME = 0.0166667f;

    //==================
    //ユーザー
    //===================
    public const int USER_PLAYER = 0;
    public const int USER_ENEMY = 1;

    //=================
    //レイヤー
    //=================
    public const int LAYER_UI = 5;
    /// <summary>
    /// Layer 5 is Unity's built-in UI layer, while 9 to 11 fall in the user-defined range that
    /// starts at 8.
    /// </summary>
    public const int LAYER_BATTLE = 9;
    public const int LAYER_MASK = 10;
    public const int LAYER_WORLD = 11;

    //=================
    //ウィンドウ
    //=================
    public const int WINDOW_SIZE_W = 640;       //ウィンドウサイズ 640*960 Retina
    public const int WINDOW_SIZE_H = 960;       //ウィンドウサイズ 640*960 Retina
    /// <summary>
    /// A taller height at the same 640 width, matching the 1136 that CameraSetting switches to for
    /// tall screens.
    /// </summary>
    public const int WINDOW_SIZE_LONG_H = 1136; //ウィンドウサイズ　640*1136 Retina

    public const int MESSAGE_POS_TOP_H = 820;   //メッセージ位置　上側
    /// <summary>
    /// The enemy and player message heights are both 720.
    /// </summary>
    public const int MESSAGE_POS_ENEMY_H = 720; //メッセージ位置　下側
    public const int MESSAGE_POS_PLAYER_H = 720;    //メッセージ位置　上側


    //==================
    //バトルセレクトメニュー
    //====================

    public const int BATTLE_SELECT_MODE_DEFAULT = 0;    //定番
    public const int BATTLE_SELECT_MODE_FREE = 1;       //フリー
    public const int BATTLE_SELECT_MODE_ONLINE = 2;     //オンライン
    public const int BATTLE_SELECT_MODE_LEGEND = 3;     //伝説
    public const int BATTLE_SELECT_MODE_LAST = 4;       //最終戦
    public const int BATTLE_SELECT_MODE_TUTORIAL = 5;   //チュートリアル
    public const int BATTLE_SELECT_MODE_UPGRADE = 6;    //ステータス向上
    public const int BATTLE_SELECT_MODE_EVENT = 7;      //イベント
    public const int BATTLE_SELECT_MODE_TOURNAMENT = 8; //トーナメント

    public const int BATTLE_SELECT_MODE_LEGEND_VIEW = 999;//データビューワ


    public const int PR_CHARA_DATA_ID = 2000;//PRキャラのキャラクターデータ番号


    //==============
    //イベント　番号
    //===============
    public const int EVENT_LEGEND_INIT = 0;         //伝説綺麗に始めたか
	public const int EVENT_LEGEND_BATTLE = 1;		//伝説を見る度にカウント
	public const int EVENT_LEGEND_FLAG = 2;			//伝説フラグ
	public const int EVENT_LASTBATTLE_FLAG = 3;		//最強フラグ
	public const int EVENT_TUTORIAL_END_CNT = 4;	//チュートリアル終わってるか
    public const int EVENT_TUTORIAL_BATTLE_FLAG = 5;//チュートリアルバトル済かどうか
    public const int EVENT_UPGRADE_BATTLE = 6;	    //ステータス向上剤
    public const int EVENT_EVENT_BATTLE = 7;        //イベントバトルが可能は1以上そうでない場合は0
    public const int EVENT_TOURNAMENT_BATTLE = 8;   //トーナメントを戦ったかどうか

    public const int EVENT_TOURNAMENT_START_FLAG = 9;   //トーナメントスタートフラグ
    public const int EVENT_TOURNAMENT_END_FLAG = 10;    //トーナメント終了フラグ
    public const int EVENT_TOURNAMENT_FINAL_FLAG = 11;  //トーナメント決勝戦フラグ
    public const int EVENT_TOURNAMENT_RECORD = 12;      //トーメントで最後に当ったID

    public const int EVENT_ENDING = 13;                 //エンディングかどうか

    public const int EVENT_TOURNAMENT_RESULTEVENT_FLAG = 14;    //リザルトイベント単独で開始したか

    public const int EVENT_BGM_STOP_LAST10 =15;//最後の敵戦の前の敵の戦闘ごとにBGMを止める
    public const int EVENT_BGM_STOP_TOURNAMENT =16;//トーナメントの戦闘ごとにBGMを止める



    public const int EVENT_LEGEND_BATTLE_END = 17;//伝説との戦いに否かを毎回チェックする

    public const int EVENT_LEGEND_AFTER_END = 18;//伝説との戦い後の処理

    public const int RANK_DEFAULT_POINT_UP = 12;//戦ってもらえるオンラインキャラのランク値UP値から+してポイントで指定
    public const int RANK_DEFAULT_POINT_DOWN = 88;//戦ってもらえるオンラインキャラのランク値DOWN値から-してポイントで指定



    /// <summary>
    /// Holds 27 column names in a fixed order, and a CSV row lines up with them only if it lists
    /// its values in this same order.
    /// </summary>
    public const string ONLINE_CHARA_DATA_CSV_HEADERS = "ID,MBObjectId,MBUpdateDate,Name,MAX_HP,MAX_SP,ATK,DEF,SP_KAIHUKU,KAIHI,HIT,CRITICAL,FilePath,FilePath_Chara,SpriteNum,AITYPE,SKILL_LIST_STRING,ITEM_LIST_STRING,LV_OF_SKILL_LIST_STRING,RankPoint,Rank,Date,CharaName,Legend,AI_ANALYSIS_STRING,UserId,Ver";

    /// <summary>
    /// -1 marks no online battle, outside the 0 and 1 used by the real modes.
    /// </summary>
    public const int ONLINE_BATTLE_MODE_NONE = -1;
    public const int ONLINE_BATTLE_MODE_NORMAL = 0;
    public const int ONLINE_BATTLE_MODE_FREE = 1;

    public const int ONLINE_BATTLE_ENEMY_PLAYER = 0;   		//対戦相手はプレイヤー
    public const int ONLINE_BATTLE_ENEMY_CPU = 1;		    //対戦相手はAI

}
