/*
 * Builds an options screen from a dark window, two masking strips and a flickable scroll area that
 * holds one OptionCell per option type. create sets eventExecute before calling init, which needs
 * it to build the data and the cells. The caller polls update; when a cell acts, the system is
 * saved, every cell is redrawn and that cell's type is returned, otherwise -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class OptionWindow : BaseSprite
{
	// ウインドウ
	public GameWindow back ;

	public GameSprite maskTop ;
	public GameSprite maskBottom ;

	// スクロールエリア
	protected int selectIndex ;
	public GameScrollArea scrollArea ;

	public EventExcute eventExecute ;
	public CharaData charaData ;
	
	// リスト
	public List<OptionCell> optionCellList = new List<OptionCell>() ;

	
	// 生成
	public static OptionWindow create( EventExcute eventExecute )
	{
		GameObject obj = new GameObject("OptionWindow") ;
		OptionWindow component = obj.AddComponent<OptionWindow>() ;
		component.setObjectType( component.GetType() ) ;
		component.eventExecute = eventExecute ;
	
		component.init() ;
		
		return component ;
	}

	// スタート
	void Start()
	{
		baseStart() ;
	}
	
	
	// 更新
	void Update()
	{
		baseUpdate() ;
	}
	
	// 初期化
	public void init()
	{
		charaData = eventExecute.createCharaData() ;
		charaData.GET_SKILL_LIST = StringUtil.toIntList( charaData.GET_SKILL_LIST_STRING , ':' ) ;
		
		
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>() ;


		back = GameWindow.create( new Vector2(640f, 730f), "system/window_set" ) ;
		back.setPosition(0f, -60f, 0f) ;
		back.setColor(0.2f , 0.2f , 0.2f , 1.0f ) ;
		addChild( back ) ;
		

		
		maskTop = GameSprite.create( "system/box_1" ) ;
		maskTop.name = "maskTop" ;
		maskTop.setScale(back.getSize().x, 61f) ;
		maskTop.setPosition(0, 61f, -90f) ;
		maskTop.setColor(ColorUtil.colorRGB255(90, 75 , 60 , 1.0f)) ;
		back.addChild( maskTop ) ;

		maskBottom = GameSprite.create( "system/box_1" ) ;
		maskBottom.name = "maskBottom" ;
		// The 960 is the screen height: the strip covers half the space left below the window,
		// less 1, so a 730-high window gives (960-730)/2-1 = 114.
		maskBottom.setScale(back.getSize().x, (960 - back.getSize().y)/2 - 1 ) ;
		maskBottom.setPosition(0, -back.getSize().y + 1, -90f) ;
		maskBottom.setColor(ColorUtil.colorRGB255(90, 75 , 60 , 1.0f)) ;
		back.addChild( maskBottom ) ;
		

		// スクロールエリアの作成
		scrollArea = GameScrollArea.create(mainCamera , new Vector2(0,0)) ;
		scrollArea.setColor( 0.0f , 0.0f , 0.0f , 0.0f ) ;
		scrollArea.setPosition( 10 , -10 , -10) ;
		scrollArea.setFlickFlag( true ) ;
		
		scrollArea.setMaxScroll(0, 0) ;
		back.addChild( scrollArea ) ;
		
		
		float x = 0f ;
		float y = -10f ;
		float height = 0 ;
		// Only types below 100 move the next cell down, so the five ordinary cells end at y = -570
		// with height 560, while types 100 to 102 share that last y and add no height.
		int[] optionTypeArray = { 0 , 1 , 4 , 3 , 5 , 100 , 101 , 102 } ;
		for( int i = 0 ; i < optionTypeArray.Length ; i ++ )
		{
			OptionCell optionCell = OptionCell.create( eventExecute , optionTypeArray[i] ) ;
			optionCell.setPosition( x , y , -10 ) ;
			optionCell.drawInit() ;
			
			// Each cell's message only takes touches inside the window's band on screen, from the
			// height of its top edge down through the window's height.
			optionCell.selectMessage.setEnableRect( 0 , 960 - (960 - back.getSize().y)/2 , 640 , back.getSize().y ) ;
			
			scrollArea.addChild( optionCell ) ;
			optionCellList.Add( optionCell ) ;
			
			if( optionTypeArray[i] < 100)
			{
				y -= 112f ;
				height += 112f ;
			}
        }
        
        height += 30 ;
		
		scrollArea.setSize(640, back.getSize().y + height ) ;
		
		
		// For the eight cells, height is 560 + 30 = 590, which fits in 730, so min scroll stays 0;
		// only taller content gets a negative minimum equal to the overflow.
		if( height <= back.getSize().y )
		{
			scrollArea.setMinScroll( 0 , 0 ) ;
		}
		else
		{
			scrollArea.setMinScroll( 0 , -(height - back.getSize().y )) ;
		}
	}
	
	// 更新
	public int update()
	{
		for( int i = 0 ; i < optionCellList.Count ; i ++ )
		{
			OptionCell sel = optionCellList[i] ;
			
			// 押されたか
			if( sel.isAction() )
			{
				eventExecute.saveSystem() ;
				reDraw() ;
				return sel.type ;
			}
		}
		
		return -1 ;
	}
	
	// 再描画
	public void reDraw()
	{
		for( int i = 0 ; i < optionCellList.Count ; i ++ )
		{
			OptionCell optionCell = optionCellList[i] ;
			optionCell.drawInit() ;
		}
		
		updateAllForced() ;
	}
	
	// スクロールフラグのセット
	public void setScrollFlag( bool flag )
	{
		scrollArea.setScrollFlag( flag ) ;
	}
	
	// 削除
	public void delete()
	{
		// The list is emptied before the children go, so no later update or reDraw reaches removed
		// cells.
		optionCellList.Clear() ;
		removeChildAll() ;
	}
}
