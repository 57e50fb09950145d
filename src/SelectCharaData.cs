/*
 * A plain holder of one selectable character's settings. These are its id, name and description,
 * enabled, type and default flags, and base stats. It also holds battle and character image file
 * names, a sprite number, skill and item lists kept as single strings, and one growth value per
 * stat. It has no logic; nothing here parses the list strings.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class SelectCharaData : BaseData {

	#region property

	//ID
	public int ID { get; set;}

	//キャラ名
	public string Name { get; set;}

	//キャラ説明
	public string InfoText { get; set;}

	//有効/無効
	public int UseFlag { get; set;}

	//タイプ
	public int Type { get; set; }

	//マスターフラグ
	public int Default { get; set;}


    //ＨＰ
    public int MAX_HP { get; set; }

    //ＭＰ
    public int MAX_SP { get; set; }

    //物理攻撃力
    public int ATK { get; set; }

    //物理防御力
    public int DEF { get; set; }

	//素早さ
	public int SPEED { get; set; }

	//MP回復
	public int SP_KAIHUKU { get; set; }

	//回避率
	public int KAIHI { get; set; }

	//命中率
	public int HIT { get; set; }

	//クリティカル率
	public int CRITICAL { get; set; }


	//バトルキャラ画像のファイル名
	public string FilePath { get; set; }

	//キャラクター画像のファイル名
	public string FilePath_Chara { get; set; }

	//表示するスプライト
	public int SpriteNum { get; set; }

	//使用可能技リスト
	public string SKILL_LIST_STRING { get; set; }

	//アイテムリスト
	public string ITEM_LIST_STRING { get; set; }


	//ＨＰの成長曲線
	public int Growth_HP { get; set; }

	//物理攻撃力の成長曲線
	public int Growth_ATK { get; set; }

	//物理防御力の成長曲線
	public int Growth_DEF { get; set; }

	//MP回復力の成長曲線
	public int Growth_SP_KAIHUKU { get; set; }

	//回避率の成長曲線
	public int Growth_KAIHI { get; set; }

	//命中率の成長曲線
	public int Growth_HIT { get; set; }

	//クリティカル率の成長曲線
	public int Growth_CRITICAL { get; set; }

	//習得スキルリスト
	public string Growth_OF_SKILL_LIST_STRING { get; set; }


	#endregion

	/// <summary>
	/// Returns a new instance with every property at its type default, so ints are 0 and strings
	/// null until filled.
	/// </summary>
	public static SelectCharaData create(){
		SelectCharaData self = new SelectCharaData ();
		return self;
	}

}
