/*
 * Builds a text mesh from a bitmap font atlas. create instantiates the prefab, loads the glyph map
 * stored at filePath + "Data" and a copy of the material at filePath, then builds the mesh once.
 * setText and setAnchor only raise m_isMeshUpdate; Update rebuilds the mesh in any frame where
 * that flag is set, and pushes m_localColor into the material every frame. updateMesh lays out one
 * quad per character, left to right, dropping down a line on "\n". It then shifts every vertex by
 * the anchor's fraction of the text block's width and height.
 */
using UnityEngine;

/// <summary>
/// BITフォント
/// </summary>
public class GameBitLabel : GameSprite
{
	protected MeshFilter m_meshFilter;
	protected Mesh m_mesh;
	protected MeshRenderer m_meshRenderer;
	protected Material m_material;

	/// <summary>
	/// Raised by setText and setAnchor; Update calls updateMesh whenever it is true.
	/// </summary>
	protected bool m_isMeshUpdate = false;

	/// <summary>
	/// Glyph rectangles keyed by one-character strings, plus a "CONFIG" entry whose W and H give
	/// the atlas image size.
	/// </summary>
	protected GameFontDataMap.FontDataMapInfo fontDataInfo;

	protected string m_text			= string.Empty;
	/// <summary>
	/// Fraction of the block's width and height subtracted from every vertex, so (0.5,0.5) centres
	/// the text; setAnchor keeps it in step with m_textAnchor.
	/// </summary>
	protected Vector2 m_anchor		= new Vector2(0.5f,0.5f);
	protected TextAnchor m_textAnchor	= TextAnchor.MiddleCenter;

	//**************************************************
	// unity関数
	//**************************************************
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

		// Each frame the animation and move managers are told whether their current run has
		// finished.
		anime_mger.setEndAnime( updateAnime() );
		move_mger.setEndMove( updateMove() );

		if( m_isMeshUpdate )
		{
			updateMesh();
		}

		updateMaterialColor();
	}

	//**************************************************
	// function
	//**************************************************

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameBitLabel create( string filePath, string text )
	{
		GameObject gobj = (GameObject)UnityEngine.Object.Instantiate(
			ComPrefab.prefab_GameBitLabel,
			Vector3.zero,
			Quaternion.identity);

		GameBitLabel script = gobj.GetComponent<GameBitLabel>();

		// The glyph data resource lives at the material's path with "Data" appended.
		script.fontDataInfo = GameFontDataMap.createFontDataMapInfo( filePath + "Data" );

		script.m_text = text;

		script.m_spriteType = SPRITE_TYPE.Mash;

		script.setObjectType( script.GetType() );

		script.m_meshFilter		= gobj.GetComponent<MeshFilter>();
		script.m_mesh			= gobj.GetComponent<MeshFilter>().mesh;
		script.m_material		= (Material)Resources.Load<Material>( filePath );
		// Works on a copy of the loaded material, so changing "_EmisColor" on one label leaves
		// other labels that load the same asset untouched.
		script.m_material		= UnityEngine.Object.Instantiate( script.m_material );
		script.m_meshRenderer	= gobj.GetComponent<MeshRenderer>();
		script.m_meshRenderer.material = script.m_material;

		// Builds the mesh now so the text shows before the first Update.
		script.updateMesh();

		return script;
	}

	/// <summary>
	/// メッシュ更新
	/// </summary>
	protected void updateMesh()
	{
		// UVマップ

		int max		= m_text.Length;

		// Counts lines so that totalColSt records only the first line's height.
		int lineCnt	= 1;

		float maxHeight = 0;

		// Four vertices and six indices per character; newline slots are left at zero and form
		// zero-area triangles on vertex 0.
		int verticesNum	= max * 4;
		int uvNum		= verticesNum;
		int tricksNum	= 6 * max;

		Vector3[] vertices	= new Vector3[verticesNum];
		Vector2[] uvs		= new Vector2[uvNum];
		int[] tricks		= new int[tricksNum];

		Vector3[] normals	= new Vector3[verticesNum];
		Color[] colors		= new Color[verticesNum];

		// The atlas size from "CONFIG" turns pixel glyph rectangles into 0..1 UVs.
		FontBitData fdrA = fontDataInfo.fontDataMap[ "CONFIG" ];
		float imgSizeW = fdrA.W;
		float imgSizeH = fdrA.H;

		float maxWidth	= 0;
		float totalColSt= 0;
		float pos_x		= 0;
		float pos_y		= 0;
		float maxRowHt	= 0;

		for( int i = 0; i < max; i++ )
		{
			// Each character becomes a one-character key for the glyph map.
			string ch			= string.Empty + m_text[i];

			// 改行コード
			if( "\n".Equals( ch ) || "\r\n".Equals( ch ) )
			{
				// A newline moves the pen down by the tallest glyph of the line just finished and
				// back to the left edge.
				pos_y		-= maxRowHt;
				pos_x		= 0;
				maxRowHt	= 0;
				lineCnt++;
				continue;
			}

			FontBitData fd;
			if( !fontDataInfo.fontDataMap.TryGetValue( ch, out fd ) )
			{
				// Characters missing from the map fall back to FontBitData.create().
				fd = FontBitData.create();
			}

			// Quad corners in order bottom-left, top-left, bottom-right, top-right, growing right
			// and up from the pen position.
			vertices[ 0 + i * 4 ] = new Vector3( pos_x      , pos_y        , 0 );
			vertices[ 1 + i * 4 ] = new Vector3( pos_x      , pos_y + fd.H , 0 );
			vertices[ 2 + i * 4 ] = new Vector3( pos_x + fd.W, pos_y       , 0 );
			vertices[ 3 + i * 4 ] = new Vector3( pos_x + fd.W, pos_y + fd.H, 0 );

			// Atlas Y runs from the top, so V is flipped: in a 256-high atlas, a glyph with Y=0
			// and H=16 spans V from 240/256 to 1.
			uvs     [ 0 + i * 4 ] = new Vector2( ( fd.X        ) / imgSizeW, ( imgSizeH -   fd.Y - fd.H ) / imgSizeH );
			uvs     [ 1 + i * 4 ] = new Vector2( ( fd.X        ) / imgSizeW, ( imgSizeH -   fd.Y ) / imgSizeH );
			uvs     [ 2 + i * 4 ] = new Vector2( ( fd.X + fd.W ) / imgSizeW, ( imgSizeH -   fd.Y - fd.H ) / imgSizeH );
			uvs     [ 3 + i * 4 ] = new Vector2( ( fd.X + fd.W ) / imgSizeW, ( imgSizeH -   fd.Y ) / imgSizeH );

			// Triangles (0,1,2) and (1,3,2) cover the quad.
			tricks  [ 0 + i * 6 ] = 0 + i * 4;
			tricks  [ 1 + i * 6 ] = 1 + i * 4;
			tricks  [ 2 + i * 6 ] = 2 + i * 4;
			tricks  [ 3 + i * 6 ] = 1 + i * 4;
			tricks  [ 4 + i * 6 ] = 3 + i * 4;
			tricks  [ 5 + i * 6 ] = 2 + i * 4;

			normals [ 0 + i * 4 ] = -Vector3.forward;
			normals [ 1 + i * 4 ] = -Vector3.forward;
			normals [ 2 + i * 4 ] = -Vector3.forward;
			normals [ 3 + i * 4 ] = -Vector3.forward;

			// Colour is baked in when the mesh is built; later colour changes reach the glyphs
			// through updateMaterialColor.
			colors  [ 0 + i * 4 ] = m_localColor;
			colors  [ 1 + i * 4 ] = m_localColor;
			colors  [ 2 + i * 4 ] = m_localColor;
			colors  [ 3 + i * 4 ] = m_localColor;

			pos_x += fd.W;
			// Tallest glyph on the current line so far.
			maxRowHt = ( maxRowHt < fd.H ) ? fd.H : maxRowHt;

			maxWidth	= ( maxWidth   < pos_x  ) ? pos_x   : maxWidth;
			// Height from the top of the first line down to the bottom of the current line; for a
			// single line whose tallest glyph is 16, this is 16.
			maxHeight	= ( pos_y - maxRowHt ) * -1;

			// 最初にheightを入れておく
			if( lineCnt == 1 )
			{
				// Ends the loop holding the first line's height.
				totalColSt = maxRowHt;
			}
		}

		// アンカー補正
		Vector2 anchor = m_anchor;
		float anchorW = anchor.x * maxWidth;
		float anchorH = anchor.y * maxHeight;

		for( int i = 0; i < vertices.Length; i++ )
		{
			// The (maxHeight - totalColSt) term raises the block so its first line sits at its
			// top; for a single line the term is zero.
			vertices[ i ] = new Vector3( 
				vertices[ i ].x - anchorW                  ,
				vertices[ i ].y - anchorH + ( maxHeight - totalColSt ),
				vertices[ i ].z
			);
		}

		// Clears first so the new, possibly shorter, vertex array is not checked against the old
		// triangle indices.
		m_mesh.Clear();

		m_mesh.vertices		= vertices;
		m_mesh.uv			= uvs;
		m_mesh.triangles	= tricks;
		m_mesh.normals		= normals;
		m_mesh.colors		= colors;

		// RecalculateNormals replaces the normals assigned above; RecalculateBounds fits culling
		// to the new text size.
		m_mesh.RecalculateNormals();
		m_mesh.RecalculateBounds();
		m_mesh.Optimize();

		m_meshFilter.sharedMesh = m_mesh;
	}

	/// <summary>
	/// マテリアルの色
	/// </summary>
	protected virtual void updateMaterialColor()
	{
		// Called every frame from Update, so colour changes take effect without a mesh rebuild.
		m_material.SetColor( "_EmisColor", m_localColor );
	}

	//==================================================
	// アクセス
	//==================================================
	/// <summary>
	/// テキスト設定
	/// </summary>
	/// <param name="text"></param>
	public virtual void setText( string text )
	{
		// Returns without scheduling a rebuild when the text is unchanged, including null to null.
		if( m_text == null )
		{
			if( m_text == text ) return;
		}
		else if( m_text.Equals( text ) ) return;

		m_text = text;
		m_isMeshUpdate = true;
	}

	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <returns></returns>
	public virtual string getText()
	{
		return m_text;
	}

	/// <summary>
	/// アンカー
	/// </summary>
	public virtual void setAnchor( TextAnchor anc )
	{
		m_textAnchor = anc;
		// x is 0 for left, 0.5 for centre, 1 for right; y is 0 for lower, 0.5 for middle, 1 for
		// upper.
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

		// The next Update rebuilds the mesh with the new offset.
		m_isMeshUpdate = true;
	}

	/// <summary>
	/// アンカー取得
	/// </summary>
	public virtual TextAnchor getAnchor()
	{
		return m_textAnchor;
	}

}
