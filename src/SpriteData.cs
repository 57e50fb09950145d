/*
 * A plain holder of one sprite's settings: image file name and size, scale, whether to draw a
 * shadow and its scale, head and leg coordinates, and an animation pattern string with its switch
 * time. It has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteData : BaseData {

    #region プロパティ

    //ID
    public int ID { get; set;}

    //名前
    public string Name { get; set;}

    //画像ファイル名
    public string FileName { get; set;}

    //性別
    public int SEX { get; set;}


    //画像サイズ横
    public int SizeW { get; set;}

    //画像サイズ縦
    public int SizeH { get; set;}


    //拡大縮小．横
    public int ScaleX { get; set;}

    //拡大縮小．縦
    public int ScaleY { get; set;}


    //影をつけるか
    public bool IsShadow { get; set; }

    //影の拡大縮小．横
    public float ShadowScaleX { get; set;}

    //影の拡大縮小．縦
    public float ShadowScaleY { get; set;}



    //頭の座標．X
    public int HeadX { get; set;}

    //頭の座標．Y
    public int HeadY { get; set;}


    //足の座標．X
    public int LegX { get; set;}

    //足の座標．Y
    public int LegY { get; set;}

    //切り替え時間
    public int PutternTime { get; set;}

    //パターン
    public string Puttern { get; set;}


    #endregion

    /// <summary>
    /// Every property starts at its type default.
    /// </summary>
    public static SpriteData create(){
        SpriteData self = new SpriteData ();
        return self;
    }

}
