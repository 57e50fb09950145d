/*
 * Shared palette of text, gauge, damage and window colors. They are static fields, not constants,
 * so assigning to one changes it for every reader.
 */
using UnityEngine;

public class ComColor {

    /// <summary>
    /// The three-argument Color constructor gives alpha 1. Channels are written as 0–255 values
    /// divided by 255.
    /// </summary>
    public static Color TEXT_DEFULT = new Color( 70f/255f , 			50f/255f , 	30f/255f );		//テキスト標準色
	public static Color TEXT_DEFULT_SHADOW = new Color( 120f/255f , 	90f/255f , 	70f/255f );		//テキスト標準色の影
	public static Color TEXT_WHITE = new Color( 220f/255f , 			220f/255f , 220f/255f );	//テキスト白
	/// <summary>
	/// The shadow is pure white, lighter than the 220-grey text it backs.
	/// </summary>
	public static Color TEXT_WHITE_SHADOW = new Color( 1f , 	1f , 1f );	            //テキスト白の影
	public static Color TEXT_GORLD = new Color( 218f/255f , 			165f/255f , 	32f/255f );		//テキスト金色
	public static Color TEXT_GORLD_SHADOW = new Color( 188f/255f , 			135f/255f, 	2f/255f );		//テキスト金色の影

	public static Color BAR_BACK = new Color(0f, 0f, 0f);							//ペラメータゲージ背景
    public static Color HP_NORMAL = new Color(1f, 0f, 0f, 1f);										//HPゲージ色
    public static Color SP_NORMAL = new Color(50f/255f,140f/255f, 195f/255f, 1.0f);	    //SPゲージ色
	public static Color TP_NORMAL = new Color(1, 1, 1, 1);							//TPゲージ色


    /// <summary>
    /// Player and enemy damage colors hold the same RGB values.
    /// </summary>
    public static Color DAMEGE_HP_PLAYER = new Color(1f, 40f/255f, 40f/255f, 1);		    //プレイヤーのダメージ色
	public static Color DAMEGE_HP_ENEMY = new Color(1f, 40f/255f, 40f/255f, 1);			    //敵のダメージ色
	public static Color KAIHUKU_HP_PLAYER = new Color(0, 180f/255f, 25f/255f, 1);			//プレイヤーのHP回復色
    public static Color KAIHUKU_HP_ENEMY = new Color(190f/255f, 75f/255f, 0, 1);		    //敵のHP回復色

	public static Color WINDOW_BLACK  = new Color(58f/255f,49f/255f,60f/255f, 1);		    //ウィンドウ黒色

	/// <summary>
	/// Plain blue marks raised values and plain red marks lowered ones, both fully opaque.
	/// </summary>
	public static Color VALUE_UP = new Color(0, 0, 1);										//アップステータス
	public static Color VALUE_DOWN = new Color(1, 0, 0);	//ダウンステータス

}
