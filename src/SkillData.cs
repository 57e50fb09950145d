using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Record for one skill: effect files, sounds, cost, power, hit and extra effects, filled by the
/// data loader.
/// </summary>
public class SkillData : BaseData {

    #region プロパティ

    //ID
    public int ID { get; set;}

    //名前
    public string Name { get; set;}

    //アイコン
    public int Icon { get; set;}

    //エフェクトのプレハブ
    public string ParticleFile { get; set;}

    //敵エフェクトのプレハブ
    public string EnemyParticleFile { get; set;}


    //ゲージ上のパーティクルの位置補正
    public int ParticlePosY { get; set;}


    //開始SE
    public string SE_START { get; set;}

    //エフェクトSE
    public string SE_EFFECT { get; set;}

    //命中時SE
    public string SE_HIT { get; set;}

    //回避時SE
    public string SE_MISS { get; set;}


    //消費ＳＰ
    public int SP { get; set;}


    //生物の威力
    public int IRYOKU { get; set; }


    //精神の威力
    public int SPDOWN { get; set; }


    //命中率
    public int HIT { get; set; }


    //クリティカル率
    public int CRITICAL { get; set; }


    //生物の威力 : 威力
    public float SEINOU { get; set; }


    //生物の威力 : SPUPに対する補正値
    public float SEINO_SP { get; set; }


    //スキルのタイプ 物理，魔法，呪文
    public int TYPE { get; set; }

    //フェイントのスキルのタイプ 物理，魔法，呪文
    public int FEINT { get; set; }


    //追加効果
    public int ADDEFFECT { get; set; }

    //追加効果の発動率 
    public int ADDEFFECT_HIT { get; set; }

    //全体攻撃の場合，エフェクトの演出待ち時間
    public int WAIT_TIME { get; set; }



    //習得スキルレベル
    public int GET_SKILL_LV { get; set; }

    //スキルレベル
    public int LV { get; set; }

    //習得スキルリスト
    public string GET_SKILL_LIST_STR { get; set; }


    //説明文
    public string TEXT { get; set;}		


    #endregion

    public static SkillData create(){
        SkillData self = new SkillData ();
        return self;
    }

}
