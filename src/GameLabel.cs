/*
 * Wraps a TextMeshPro object as a movable label placed under a UI Canvas. create instantiates the
 * label prefab, sets anchor, text and size, and parents the object to the given canvas. The
 * overloads without a canvas use the scene object named "Canvas", looked up once and cached. When
 * shadow is requested, create also turns on the font material's underlay. Each Update runs the
 * base update and then this class's own move manager, which all the move methods forward to. Text
 * size is stored in TextMeshPro at ten times the given value.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class GameLabel : BaseSprite
{
	/// <summary>
	/// The new modifier hides the base class's move_mger; Update and every move method here use
	/// this instance, while base-class code referring to move_mger sees a different object.
	/// </summary>
	protected new SpriteMoveManager move_mger = new SpriteMoveManager();

	/// <summary>
	/// Shared by all labels and filled on the first create call without a canvas.
	/// </summary>
	private static Canvas _mainCanvas = null;

	/// <summary>
	/// Parent canvas, set by create before init reads it.
	/// </summary>
	private Canvas _canvas = null;
	protected TextAnchor m_textAnchor;
	/// <summary>
	/// Records whether the underlay shadow was enabled.
	/// </summary>
	protected bool m_isShadow = false;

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
	public static GameLabel create( string fontFliePath, int size, bool shadow, string text )
	{
		if ( _mainCanvas == null )
		{
			// GameObject.Find returns null when no object has that name, and the GetComponent call
			// then throws.
			_mainCanvas = GameObject.Find( "Canvas" ).GetComponent<Canvas>();
		}

		return create( _mainCanvas, fontFliePath, size, shadow, text );
	}

	/// <summary>
	/// 生成（テキストなし）
	/// </summary>
	/// <returns></returns>
	public static GameLabel create( string fontFliePath, int size, bool shadow )
	{
		return create( fontFliePath, size, shadow, string.Empty );
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameLabel create( Canvas canvas, string fontFliePath, int size, bool shadow, string text )
	{
		GameObject gobj = (GameObject)UnityEngine.Object.Instantiate(
			ComPrefab.prefab_Label,
			Vector3.zero,
			Quaternion.identity );

		gobj.name = "GameLabel";

		GameLabel script = gobj.GetComponent<GameLabel>();

		// Must be assigned before setAnchor, setText and setTextSize, which all go through
		// m_textMeshPro.
		script.m_textMeshPro = gobj.GetComponent<TextMeshPro>();

		script.setObjectType( script.GetType() );
		// Labels start upper-left: pivot (0,1) with top-left alignment.
		script.setAnchor( TextAnchor.UpperLeft );
		script.setObjectType( script.GetType() );

		script.setText( text );
		script.setTextSize( size );
		script.setFont( fontFliePath );

		// init parents the object to _canvas, so _canvas must be assigned first.
		script._canvas = canvas;
		script.init();

		script.m_isShadow = shadow;
		if ( shadow )
		{
			// Assigns a copy of the font material before enabling the underlay keyword, so the
			// keyword change lands on a separate material from the one used until now.
			script.m_textMeshPro.fontMaterial = UnityEngine.Object.Instantiate( script.m_textMeshPro.fontMaterial );
			script.m_textMeshPro.fontMaterial.EnableKeyword( "UNDERLAY_ON" );
			// The shadow starts white, with its alpha taken from the label's opacity.
			script.setShadowColor( new Color( 1, 1, 1, 1 ) );
		}
		else
		{
			script.m_textMeshPro.fontMaterial.DisableKeyword( "UNDERLAY_ON" );
		}

		return script;
	}

	private void init()
	{
		// SetParent keeps the world transform by default, which can alter localScale, so the scale
		// is reset to 1 afterwards.
		gameObject.transform.SetParent( _canvas.transform );
		gameObject.transform.localScale = new Vector3( 1, 1, 1 );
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
	}

	/// <summary>
	/// フォント取得
	/// </summary>
	/// <returns></returns>
	public Font getFont()
	{
		return null;
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	/// <param name="text"></param>
	public void setText( string text )
	{
		// Skips the assignment when the text is unchanged.
		if ( m_textMeshPro.text == null )
		{
			if ( m_textMeshPro.text == text ) return;
		}
		else if ( m_textMeshPro.text.Equals( text ) ) return;

		m_textMeshPro.text = text;
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <returns></returns>
	public string getText()
	{
		return m_textMeshPro.text;
	}

	/// <summary>
	/// テキスト長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextLength()
	{
		return m_textMeshPro.text.Length;
	}

	/// <summary>
	/// テキスト改行を考慮した文字数長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextMaxLineLength()
	{
		// Converts "\r\n" to "\n" so both line endings split the same way: "ab\r\ncde" gives lines
		// "ab" and "cde", so the result is 3; empty text gives 0.
		string[] lineArray = m_textMeshPro.text.Replace( "\r\n", "\n" ).Split( '\n' );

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
		m_textAnchor = anc;
		// Pivot and alignment are set to the same corner, so the rect is positioned and the text
		// is laid out from one point.
		switch( m_textAnchor )
		{
		case TextAnchor.LowerCenter:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0.5f, 0f );
			m_textMeshPro.alignment = TextAlignmentOptions.Bottom;
			break;
		case TextAnchor.LowerLeft:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0f, 0f );
			m_textMeshPro.alignment = TextAlignmentOptions.BottomLeft;
			break;
		case TextAnchor.LowerRight:
			m_textMeshPro.rectTransform.pivot = new Vector2( 1f, 0f );
			m_textMeshPro.alignment = TextAlignmentOptions.BottomRight;
			break;
		case TextAnchor.MiddleCenter:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0.5f, 0.5f );
			m_textMeshPro.alignment = TextAlignmentOptions.Center;
			break;
		case TextAnchor.MiddleLeft:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0f, 0.5f );
			m_textMeshPro.alignment = TextAlignmentOptions.MidlineLeft;
			break;
		case TextAnchor.MiddleRight:
			m_textMeshPro.rectTransform.pivot = new Vector2( 1f, 0.5f );
			m_textMeshPro.alignment = TextAlignmentOptions.MidlineRight;
			break;
		case TextAnchor.UpperCenter:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0.5f, 1f );
			m_textMeshPro.alignment = TextAlignmentOptions.Top;
			break;
		case TextAnchor.UpperLeft:
			m_textMeshPro.rectTransform.pivot = new Vector2( 0f, 1f );
			m_textMeshPro.alignment = TextAlignmentOptions.TopLeft;
			break;
		case TextAnchor.UpperRight:
			m_textMeshPro.rectTransform.pivot = new Vector2( 1f, 1f );
			m_textMeshPro.alignment = TextAlignmentOptions.TopRight;
			break;
		}
	}

	/// <summary>
	/// アンカー取得
	/// </summary>
	/// <returns></returns>
	public TextAnchor getAnchor()
	{
		return m_textAnchor;
	}

	/// <summary>
	/// テキストサイズ設定
	/// </summary>
	/// <param name="size"></param>
	public void setTextSize( int size )
	{
		// Example: size 3 becomes fontSize 30.
		m_textMeshPro.fontSize = size * 10f;
	}

	/// <summary>
	/// テキストサイズ取得
	/// </summary>
	/// <returns></returns>
	public int getTextSize()
	{
		// Divides by ten and truncates, so a fontSize of 35 set elsewhere reads back as 3.
		return (int)( m_textMeshPro.fontSize * 0.1f );
	}

	/// <summary>
	/// シャドウパラメータ設定
	/// </summary>
	/// <param name="col"></param>
	private void setShadowParam( Color col )
	{
		m_textMeshPro.fontSharedMaterial.SetColor( "_UnderlayColor", new Color( col.r, col.g, col.b, getOpacity() ) );
	}

	/// <summary>
	/// シャドウ色設定
	/// </summary>
	/// <param name="col"></param>
	public void setShadowColor( Color col )
	{
		// col.a is ignored; the alpha comes from getOpacity() at the time of the call.
		m_textMeshPro.fontSharedMaterial.SetColor( "_UnderlayColor", new Color( col.r, col.g, col.b, getOpacity() ) );
	}

	/// <summary>
	/// シャドウ不透明度設定
	/// </summary>
	/// <param name="opa"></param>
	public void setShadowOpacity( float opa )
	{
		Color col = m_textMeshPro.fontSharedMaterial.GetColor( "_UnderlayColor" );
		// Keeps the current underlay RGB and replaces only the alpha.
		m_textMeshPro.fontSharedMaterial.SetColor( "_UnderlayColor", new Color( col.r, col.g, col.b, opa ) );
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
		// The move is registered against this label; Update advances it through updateMove.
		return move_mger.addMove( name, this );
	}

	/// <summary>
	/// 移動削除
	/// </summary>
	/// <param name="name"></param>
	public void removeMove( string name )
	{
		// The manager is given the GameObject for removal.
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
		// Update passes this result to setEndMove every frame.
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
		// Forwards the flag to this label's own manager.
		move_mger.setStayMove( flag );
	}

	/// <summary>
	/// 移動消去停止フラグ取得
	/// </summary>
	public void isStayMove()
	{
		// The manager's result is not returned; this method returns nothing.
		move_mger.isStayMove();
	}

}
