/*
 * Renders a textured quad from the Quad prefab that can show one cell of a sprite sheet and skew
 * its corners toward a perspective target. create loads the material from Resources and copies the
 * mesh's starting vertices into m_localVertices, which stay the reference shape. It then rebuilds
 * the mesh once. Each Update runs the inherited updateForced and then updateQuad. updateQuad first
 * rewrites the UVs for cell m_spritePattern. Only while the vertex-update flag is on does it
 * project each reference vertex toward m_targetPers and rebuild the mesh through reMakeMesh.
 */
using UnityEngine;

/*
 * クワッド用のゲームオブジェ継承用のクラス
 * Spriteを継承してるのでそのSpriteの機能が使える
 */
public class GameQuad : GameSprite
{
	//メッシュ管理のクラス
	protected MeshFilter m_meshFilter;
	//メッシュ管理のクラス
	protected Mesh m_mesh;
	//メッシュの表示管理のクラス
	protected MeshRenderer m_meshRenderer;
	//マテリアル
	protected Material m_material;

	//オブジェのローカル位置.
	protected Vector3[] m_localVertices;

	//メッシュの更新フラグ
	protected bool m_isVerticesUpdate;
	//ターゲットの遠近法のベクトル.
	protected Vector3 m_targetPers = Vector3.zero;

	//テクスチャのサイズ (単位.)
	protected Vector2 m_textureCut = new Vector2(1.0f, 1.0f);

	// Use this for initialization
	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		updateForced();
		updateQuad();
	}

	//クラスの初期化
	public static GameQuad create(string filepath)
	{
		GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_Quad, Vector3.zero, Quaternion.identity);
		GameQuad obj_gq = obj.GetComponent<GameQuad>();

		//オブジェクトのタイプ
		obj_gq.m_spriteType = SPRITE_TYPE.Mash;

		//メッシュの取得
		obj_gq.m_meshFilter = obj.GetComponent<MeshFilter>();
		// Reading MeshFilter.mesh gives this object its own mesh instance, so the edits below do
		// not change the prefab's shared mesh.
		obj_gq.m_mesh = obj.GetComponent<MeshFilter>().mesh;

		//マテリアルの取得
		obj_gq.m_material = Resources.Load(filepath, typeof(Material)) as Material;

		//マテリアルの割り当てと表示のメッシュの作成
		obj_gq.m_meshRenderer = obj.GetComponent<MeshRenderer>();
		obj_gq.m_meshRenderer.material = obj_gq.m_material;

		//オブジェ座標の頂点.
		obj_gq.m_localVertices = new Vector3[obj_gq.m_mesh.vertices.Length];
		for (int i = 0; i < obj_gq.m_mesh.vertices.Length; i++)
		{
			//初期化用のVector3. (方法として直接入れると速度が落ちる)
			Vector3 v = obj_gq.m_mesh.vertices[i];
			Vector3 nv = new Vector3 (v.x, v.y, v.z);
			obj_gq.m_localVertices[i] = nv;
		}

		//メッシュの更新
		obj_gq.initMesh();
		return obj_gq;
	}

	//クラスのクローン
	public GameQuad clone()
	{
		GameObject obj = UnityEngine.Object.Instantiate(base.gameObject);
		GameQuad obj_gq = obj.GetComponent<GameQuad>();
		// The clone gets its own mesh filter, mesh instance, renderer and vertex array, so edits
		// on one object do not reach the other.
		obj_gq.m_meshFilter = obj.GetComponent<MeshFilter>();
		obj_gq.m_mesh = obj_gq.m_meshFilter.mesh;
		// The Material object itself is shared with the original, not copied.
		obj_gq.m_material = this.m_material;
		obj_gq.m_meshRenderer = obj.GetComponent<MeshRenderer>();
		// Vector3 is a struct, so Clone gives the copy independent vertex values.
		obj_gq.m_localVertices = (Vector3[])this.m_localVertices.Clone();
		return obj_gq;
	}

	//メッシュの初期化. (Mesh Rendererではメッシュの更新がされないので独自に作る)
	protected void initMesh()
	{
		reMakeMesh(m_localVertices, m_mesh.uv, m_mesh.triangles);
	}

	//////////////////////////////////////////////////
	//頂点座標の変更
	public void setVertices(int index, float x, float y, float z)
	{
		Vector3[] vs = m_localVertices;
		// This writes into the m_localVertices array in place.
		vs[index] = new Vector3(x, y, z);
		m_localVertices = vs;
	}
	//頂点座標の変更 (配列)
	public void setVertices(Vector3[] v)
	{
		// The array is stored by reference, so later edits by the caller change the reference
		// shape; getVertices likewise returns this same array, not a copy.
		m_localVertices = v;
	}

	//頂点座標の取得.
	public Vector3[] getVertices()
	{
		return m_localVertices;
	}

	//////////////////////////////////////////////////

	//UV座標の変更
	public void setUV(int index, float u, float v)
	{
		Vector2[] uvs = m_mesh.uv;
		uvs[index] = new Vector2(u, v);
		// Mesh.uv returns a copy, so the edited array must be assigned back for the change to
		// reach the mesh; index must lie inside the mesh's UV array.
		m_mesh.uv = uvs;
	}

	//UV座標の取得
	public Vector2[] getUV()
	{
		return m_mesh.uv;
	}

	//////////////////////////////////////////////////

	//テクスチャチップのサイズを変更.
	public void setTextureSize(int cutX, int cutY)
	{
		m_textureCut = new Vector2(cutX, cutY);
	}

	//UVのクワッドのパターンを更新.
	public void updatePatternUV()
	{
		//1個の絵のサイズを計算.
		float patternSizeX = 1f / m_textureCut.x;
		float patternSizeY = 1f / m_textureCut.y;

		//テクスチャのクリッピング位置を指定.
		float x = (m_spritePattern % m_textureCut.x) * patternSizeX;
		float y = (int)(m_spritePattern / m_textureCut.x) * patternSizeY;

		//UV座標を更新.
		setUV(0, x, y); //左下.
		setUV(1, x + patternSizeX, y + patternSizeY); //右上.
		setUV(2, x + patternSizeX, y); //右下.
		setUV(3, x, y + patternSizeY); //左上.
	}

	//////////////////////////////////////////////////

	//クワッド・アップデートのフラグ
	public void setVerticesUpdate(bool flag)
	{
		m_isVerticesUpdate = flag;
	}

	//クワッド・アップデートのフラグの呼び出し.
	public bool isVerticesUpdate()
	{
		return m_isVerticesUpdate;
	}

	//////////////////////////////////////////////////

	//ターゲットの遠近法のベクトルセット.
	public void setTargetPers(float x, float y, float z)
	{
		m_targetPers = new Vector3(x, y, z);
	}

	//ターゲットの遠近法のベクトル呼び出し.
	public Vector3 getTargetPers()
	{
		return m_targetPers;
	}


	//////////////////////////////////////////////////

	//クワッド・アップデート[メッシュの再作成]
	public void updateQuad()
	{
		//テクスチャのパターンを変更.
		updatePatternUV();

		//頂点の変更を使用していない場合はメッシュ作成をしない.
		if (m_isVerticesUpdate == false)
		{
			return;
		}

		// Projection always starts from the reference vertices, so repeated frames do not compound
		// the shift; the array read from Mesh.vertices is a copy that is overwritten element by
		// element.
		Vector3[] ori = m_localVertices;
		Vector3[] vertices = m_mesh.vertices;

		Vector2 size = getScale();
		Vector2 pos = getPosition();

		for (int i = 0; i < ori.Length; i++)
		{
			Vector3 v = ori[i];

			// The shift depends on each vertex's z relative to the target's z: z 0 leaves the
			// vertex in place, and z at or beyond the target's z collapses it onto the target.
			// With target (0, 0, 10), a vertex at z 5 gets ratio 0.5 and moves halfway toward the
			// target's x and y.
			float ratioScale = 1f - v.z / m_targetPers.z;
			if (ratioScale < 0f)
			{
				ratioScale = 0f;
			}
			//ターゲットの遠近座標へもっていく.
			//LERP  StartValue = (EndValue - StartValue) * Time + StartValue;
			//対象座標の取得.
			float cPosX = pos.x + v.x * size.x;
			float cPosY = pos.y + v.y * size.y;
			cPosX = m_targetPers.x - (m_targetPers.x - cPosX) * ratioScale;
			cPosY = m_targetPers.y - (m_targetPers.y - cPosY) * ratioScale;
			//対象座標からローカルの専念座標に戻す.
			float cLocalPosX = cPosX - pos.x;
			float cLocalPosY = cPosY - pos.y;
			float cNPosX = cLocalPosX / size.x;
			float cNPosY = cLocalPosY / size.y;
			//座標に代入.
			vertices[i] = new Vector3(cNPosX, cNPosY, v.z);
		}

		//メッシュの作成
		reMakeMesh(vertices, m_mesh.uv, m_mesh.triangles);
	}

	//メッシュを再度作成
	private void reMakeMesh(Vector3[] vertices ,Vector2[] uv, int[] triangles)
	{

		//他に調べれるのが浅いコピー(インスタンスのクローンが無いので.)

		//引数のデータを入れなおし.  (配列)
		Vector3[] customVertices = vertices;
		Vector2[] customUV = uv;
		int[] customTriangle = triangles;

		// customUV and customTriangle refer to the same arrays as the arguments, so these loops
		// write each element back in place.
		for (int i = 0; i < uv.Length; i++)
		{
			Vector2 uv2 = uv[i];
			customUV[i] = new Vector2(uv2.x, uv2.y);
		}

		for (int i = 0; i < triangles.Length; i++)
		{
			int triangle = triangles[i];
			customTriangle[i] = triangle;
		}

		Vector3[] customNormals = new Vector3[4];
		customNormals[0] = -Vector3.forward;
		customNormals[1] = -Vector3.forward;
		customNormals[2] = -Vector3.forward;
		customNormals[3] = -Vector3.forward;

		// Clear comes before the new vertex array so that old triangle indices are never checked
		// against a vertex array of a different length.
		m_mesh.Clear();
		m_mesh.vertices = customVertices;
		m_mesh.uv = customUV;
		m_mesh.triangles = customTriangle;
		m_mesh.normals = customNormals;

		// RecalculateNormals replaces the four fixed normals set just above with ones computed
		// from the triangles.
		m_mesh.RecalculateNormals();
		m_mesh.Optimize();
		m_meshFilter.sharedMesh = m_mesh;
	}
}
