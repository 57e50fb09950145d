/*
 * Extends GameBitLabel into a bitmap-font label with a fixed pixel atlas, a text size stored in
 * m_localTextScale, and an optional shadow copy. create builds the mesh the same way
 * GameBitLabel.create does, but always loads "fontbit/FontBitPixcel" and
 * "fontbit/FontBitPixcelData" whatever path it is given. With shadow on, a second label is created
 * with shadow off, offset, tinted black and added as a child. setText, setAnchor and setTextSize
 * forward to that shadow label so it keeps matching the main one.
 */
using UnityEngine;

/// <summary>
/// テキストラベルクラス
/// </summary>
public class GameLabel_old2 : GameBitLabel
{
	protected int m_textSize;
	/// <summary>
	/// Null unless create was called with shadow true; the shadow label's own shadowLabel is always
	/// null.
	/// </summary>
	protected GameLabel_old2 shadowLabel = null;

	//**********************************************************
	// unity
	//**********************************************************
	/// <summary>
	/// Start()
	/// </summary>
	private void Start()
	{
		baseStart();
	}

	/// <summary>
	/// Update()
	/// </summary>
	private void Update()
	{
		baseUpdate();

		// Only moves are advanced here; unlike GameBitLabel.Update, this method makes no animation
		// update.
		move_mger.setEndMove( updateMove() );

		if( m_isMeshUpdate )
		{
			updateMesh();
		}

		updateMaterialColor();
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameLabel_old2 create( string fontFliePath, int size, bool shadow, string text )
	{
		GameObject gobj = (GameObject)UnityEngine.Object.Instantiate(
			ComPrefab.prefab_Label,
			Vector3.zero,
			Quaternion.identity);

		GameLabel_old2 script = gobj.GetComponent<GameLabel_old2>();

		// Fixed glyph map path; fontFliePath does not choose it.
		script.fontDataInfo = GameFontDataMap.createFontDataMapInfo("fontbit/FontBitPixcelData");

		script.m_text = text;
		// Set before the first updateMesh so the initial mesh already uses upper-left offsets.
		script.setAnchor( TextAnchor.UpperLeft );

		script.m_spriteType = SPRITE_TYPE.Mash;

		script.setObjectType( script.GetType() );

		script.m_meshFilter		= gobj.GetComponent<MeshFilter>();
		script.m_mesh			= gobj.GetComponent<MeshFilter>().mesh;
		script.m_material		= (Material)Resources.Load<Material>( "fontbit/FontBitPixcel" );
		script.m_material		= UnityEngine.Object.Instantiate( script.m_material );
		script.m_meshRenderer	= gobj.GetComponent<MeshRenderer>();
		script.m_meshRenderer.material = script.m_material;

		// Builds the initial mesh; the setText call below then finds the same text and returns
		// early.
		script.updateMesh();

		script.setText( text );
		// Runs before the shadow exists; the shadow gets its size from its own create call.
		script.setTextSize( size );

		script.setFont( fontFliePath );

		if( shadow )
		{
			// Passing shadow false stops the recursion after one level.
			script.shadowLabel = create( fontFliePath, size, false, text );
			// Offset is size/12 clamped to 1..2: size 8 gives 1, 12 gives 1, 30 gives 2; the
			// shadow sits at (cnt, -cnt, 2).
			int cnt = ( size / 12 >= 1 ) ? ( size / 12 ) : ( 1 );
			cnt = ( cnt <= 2 ) ? ( cnt ) : ( 2 );
			script.shadowLabel.setPosition( 1 * cnt, -1 * cnt, 2 );
			script.shadowLabel.setColor( 0, 0, 0 );
			script.addChild( script.shadowLabel );
		}

		return script;
	}

	/// <summary>
	/// マテリアルの色
	/// </summary>
	protected override void updateMaterialColor()
	{
		m_material.SetColor( "_EmisColor", m_localColor );
	}

	//**********************************************************
	// function
	//**********************************************************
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
	public override void setText( string text )
	{
		// Returns early on unchanged text, so nothing is forwarded to the shadow either.
		if( m_text == null )
		{
			if( m_text == text ) return;
		}
		else if( m_text.Equals( text ) ) return;

		m_text = text;
		m_isMeshUpdate = true;
		if( shadowLabel != null )
		{
			// Keeps the shadow's text, and its rebuild flag, in step with this label.
			shadowLabel.setText( text );
		}
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <returns></returns>
	public override string getText()
	{
		return m_text;
	}

	/// <summary>
	/// テキスト長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextLength()
	{
		return m_text.Length;
	}

	/// <summary>
	/// テキスト改行を考慮した文字数長さ取得
	/// </summary>
	/// <returns></returns>
	public int getTextMaxLineLength()
	{
		// Counts characters on the longest line after treating "\r\n" as "\n".
		string[] lineArray = m_text.Replace( "\r\n", "\n" ).Split( '\n' );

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
	public override void setAnchor( TextAnchor anc )
	{
		m_textAnchor = anc;
		switch( m_textAnchor )
		{
		case TextAnchor.LowerCenter: m_anchor = new Vector2( 0.5f ,0		  ); break;
		case TextAnchor.LowerLeft  : m_anchor = new Vector2( 0   ,0		  ); break;
		case TextAnchor.LowerRight : m_anchor = new Vector2( 1	 ,0		  ); break;
		case TextAnchor.MiddleCenter:m_anchor = new Vector2( 0.5f,0.5f	  ); break;
		case TextAnchor.MiddleLeft : m_anchor = new Vector2( 0   ,0.5f	  ); break;
		case TextAnchor.MiddleRight: m_anchor = new Vector2( 1	 ,0.5f	  ); break;
		case TextAnchor.UpperCenter: m_anchor = new Vector2( 0.5f,1		  ); break;
		case TextAnchor.UpperLeft  : m_anchor = new Vector2( 0   ,1		  ); break;
		case TextAnchor.UpperRight : m_anchor = new Vector2( 1	 ,1		  ); break;
		}

		m_isMeshUpdate = true;

		if( shadowLabel != null )
		{
			// Keeps the shadow's offset anchored the same way.
			shadowLabel.setAnchor( anc );
		}
	}

	/// <summary>
	/// アンカー取得
	/// </summary>
	/// <returns></returns>
	public override TextAnchor getAnchor()
	{
		return m_textAnchor;
	}

	/// <summary>
	/// テキストサイズ設定
	/// </summary>
	/// <param name="size"></param>
	public void setTextSize( int size )
	{
		m_textSize = size;

		// Size 32 gives a scale of 1; size 16 gives 0.5.
		m_localTextScale = ( m_textSize ) / 32f;

		if( shadowLabel != null )
		{
			// The shadow gets the same size, so both scales match.
			shadowLabel.setTextSize( size );
		}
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
	public GameLabel_old2 getShadowLabel()
	{
		return shadowLabel;
	}

}
