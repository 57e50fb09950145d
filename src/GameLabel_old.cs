using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テキストラベルクラス
/// </summary>
public class GameLabel_old : BaseSprite
{
	protected new SpriteMoveManager move_mger = new SpriteMoveManager();

	protected const int FONT_SIZE_DEF = 128;

	protected int m_textSize;
	protected static Font DefultFont;
	protected GameLabel_old shadowLabel = null;

	private void Start()
	{
		baseStart();
	}

	private void Update()
	{
		baseUpdate();

		move_mger.setEndMove( updateMove() );
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameLabel_old create( string fontFliePath, int size, bool shadow, string text )
	{
		GameObject gobj = (GameObject)UnityEngine.Object.Instantiate(
			ComPrefab.prefab_Label,
			Vector3.zero,
			Quaternion.identity);

		GameLabel_old script = gobj.GetComponent<GameLabel_old>();
		
		script.setObjectType( script.GetType() );

		script.m_textMesh = gobj.GetComponent<TextMesh>();
		script.setText( text );
		script.setTextSize( size );

		if( DefultFont == null )
		{
			DefultFont = script.m_textMesh.font;
		}

		script.setFont( fontFliePath );

		if( shadow )
		{
			script.shadowLabel = create( fontFliePath, size, false, text );
			int cnt = ( size / 12 >= 1 ) ? ( size / 12 ) : ( 1 );
			cnt = ( cnt <= 2 ) ? ( cnt ) : ( 2 );
			script.shadowLabel.setPosition( 1 * cnt, -1 * cnt, 2 );
			script.shadowLabel.setColor( 0, 0, 0 );
			script.addChild( script.shadowLabel );
		}

		return script;
	}

	//**************************************************
	// function
	//**************************************************
	/// <summary>
	/// フォント設定
	/// </summary>
	/// <param name="fontFliePath"></param>
	public void setFont( string fontFliePath )
	{
		if( fontFliePath == FontConst.Defult )
		{
			m_textMesh.font = DefultFont;
		}
		else
		{
			m_textMesh.font = Resources.Load<Font>( fontFliePath );
		}
	}

	/// <summary>
	/// フォント取得
	/// </summary>
	/// <returns></returns>
	public Font getFont()
	{
		return m_textMesh.font;
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	/// <param name="text"></param>
	public void setText( string text )
	{
		m_textMesh.text = text;
		if( shadowLabel != null )
		{
			shadowLabel.m_textMesh.text = text;
		}
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <returns></returns>
	public string getText()
	{
		return m_textMesh.text;
	}

	/// <summary>
	/// テキスト長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextLength()
	{
		return m_textMesh.text.Length;
	}

	/// <summary>
	/// テキスト改行を考慮した文字数長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextMaxLineLength()
	{
		string[] lineArray = m_textMesh.text.Replace( "\r\n", "\n" ).Split( '\n' );

		int max = 0;
		foreach( string line in lineArray )
		{
			max = line.Length <= max ? max : line.Length;
		}

		return max;
	}

	/// <summary>
	/// アンカー設定
	/// </summary>
	/// <param name="anc"></param>
	public void setAnchor( TextAnchor anc )
	{
		m_textMesh.anchor = anc;
		if( shadowLabel != null )
		{
			shadowLabel.m_textMesh.anchor = anc;
		}
	}

	/// <summary>
	/// アンカー取得
	/// </summary>
	/// <returns></returns>
	public TextAnchor getAnchor()
	{
		return m_textMesh.anchor;
	}

	/// <summary>
	/// テキストサイズ設定
	/// </summary>
	/// <param name="size"></param>
	public void setTextSize( int size )
	{
		m_textSize = size;
#if UNITY_IOS
		m_textMesh.characterSize = 1;
		m_textMesh.fontSize = size * 10;

		if( shadowLabel != null )
		{
			shadowLabel.m_textSize = size;
			shadowLabel.m_textMesh.characterSize = 1;
			shadowLabel.m_textMesh.fontSize = size * 10;
		}
#else
		m_textMesh.characterSize = 1f;
		m_textMesh.fontSize = size * 10;

		if( shadowLabel != null )
		{
			shadowLabel.m_textSize = size;
			shadowLabel.m_textMesh.characterSize = 1f;
			shadowLabel.m_textMesh.fontSize = size * 10;
		}
#endif
	}

	/// <summary>
	/// テキストサイズ取得
	/// </summary>
	/// <returns></returns>
	public int getTextSize()
	{
		return m_textSize;
	}

	/// <summary>
	/// 影ラベル取得
	/// </summary>
	/// <returns></returns>
	public GameLabel_old getShadowLabel()
	{
		return shadowLabel;
	}

	//==================================================
	// move
	//==================================================
	/// <summary>
	/// 移動追加
	/// </summary>
	/// <param name="name"></param>
	public SpriteMove addMove( string name )
	{
		return move_mger.addMove( name, this );
	}

	/// <summary>
	/// 移動削除
	/// </summary>
	/// <param name="name"></param>
	public void removeMove( string name )
	{
		move_mger.removeMove( name, gameObject );
	}

	/// <summary>
	/// 移動削除
	/// </summary>
	/// <param name="move"></param>
	public void removeMove( SpriteMove move )
	{
		move_mger.removeMove( move, gameObject );
	}

	/// <summary>
	/// 移動取得
	/// </summary>
	/// <param name="name"></param>
	public SpriteMove getMove( string name )
	{
		return move_mger.getMove( name );
	}

	/// <summary>
	/// 全移動取得
	/// </summary>
	/// <returns></returns>
	public List<SpriteMove> getMoveAll()
	{
		return move_mger.getMoveAll();
	}

	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="name"></param>
	public SpriteMove useMove( string name )
	{
		return move_mger.useMove( name );
	}

	/// <summary>
	/// 全移動停止
	/// </summary>
	public void allStopMove()
	{
		move_mger.allStopMove();
	}

	/// <summary>
	/// 移動が終了しているか
	/// </summary>
	/// <returns></returns>
	public bool isEndMove()
	{
		return move_mger.isEndMove();
	}

	/// <summary>
	/// 移動実行
	/// </summary>
	protected bool updateMove()
	{
		return move_mger.updateMove();
	}

	/// <summary>
	/// 自分用の次の移動追加
	/// </summary>
	/// <param name="name"></param>
	public void addNextMove( string name )
	{
		move_mger.addNextMove( name );
	}

	/// <summary>
	/// 自分の移動リストをクリア
	/// </summary>
	public void clearNextMove()
	{
		move_mger.clearNextMove();
	}

	/// <summary>
	/// 移動消去停止フラグ設定
	/// </summary>
	/// <param name="flag"></param>
	public void setStayMove( bool flag )
	{
		move_mger.setStayMove( flag );
	}

	/// <summary>
	/// 移動消去停止フラグ取得
	/// </summary>
	public void isStayMove()
	{
		move_mger.isStayMove();
	}
}
