/*
 * Draws a whole QuartMapData as one mesh. create instantiates the prefab, gives it its own copy of
 * the material loaded from Resources, and calls updateMesh. updateMesh emits one textured quad per
 * non-empty cell of every layer, using the same staggered rows and per-layer depth as
 * QuartMapSprite. Each frame Update drives the anime and move managers, rebuilds the mesh only
 * while m_isMeshUpdate is set, and pushes m_localColor into the material's _EmisColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuartMapSprite_old : GameSprite {
	
	protected MeshFilter m_meshFilter;
	protected Mesh m_mesh;
	protected MeshRenderer m_meshRenderer;
	protected Material m_material;
	
	protected QuartMapData mapData;
    
    protected bool m_isMeshUpdate = false;
    protected Vector2 mapScale = new Vector2(1, 1);
    protected Vector2 m_anchor = new Vector2(0, 1);

    void Start() {
		baseStart();
	}
	
	void Update() {
		baseUpdate();
		
		// The boolean returned by updateAnime and updateMove is stored each frame as the matching
		// manager's end flag.
		this.anime_mger.setEndAnime( this.updateAnime() );
		this.move_mger.setEndMove( this.updateMove() );

        if (m_isMeshUpdate) {
            updateMesh();
        }
        updateMaterialColor();
	}

	public static QuartMapSprite_old create(string filePath, QuartMapData mapData, Vector2 mapScale) {
        GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_QuartMapSprite, Vector3.zero, Quaternion.identity);
        QuartMapSprite_old sprite = obj.GetComponent<QuartMapSprite_old>();
        sprite.mapData = mapData;
        sprite.mapScale = mapScale;
		sprite.m_spriteType = SPRITE_TYPE.Mash;
        sprite.setObjectType(sprite.GetType());
        sprite.m_meshFilter = obj.GetComponent<MeshFilter>();
		sprite.m_mesh = obj.GetComponent<MeshFilter>().mesh;
        sprite.m_material = Resources.Load<Material>(filePath);
        // Cloning the loaded material keeps the SetColor calls in updateMaterialColor from
        // changing the shared asset.
        sprite.m_material = Instantiate<Material>(sprite.m_material);
        sprite.m_meshRenderer = obj.GetComponent<MeshRenderer>();
        sprite.m_meshRenderer.material = sprite.m_material;
        
        sprite.updateMesh();

		return sprite;
	}

    protected void updateMesh() {
        // Buffers are sized for every cell of every layer, since the loop fills cells of all layers.
        int layerCount = mapData.getLayerDataList().Count;
        // Each cell gets 4 vertices and 6 triangle indices (two triangles). Empty cells are
        // skipped without advancing index, so the unused tail of every buffer stays zero-filled.
        int vertLen = mapData.TileX * mapData.TileY * 4 * layerCount;
        int uvLen = vertLen;
        int triLen = 6 * mapData.TileX * mapData.TileY * layerCount;
        Vector3[] vertices = new Vector3[vertLen];
        Vector2[] uv = new Vector2[uvLen];
        int[] triangles = new int[triLen];
        
        Vector3[] normals = new Vector3[vertLen];
		Color[] vertexColor = new Color[vertLen];
        
        int index = 0;
        // The sheet is treated as 16 tiles wide and 21 tall, and w and h are its size in pixels,
        // used to normalize the UVs.
        float w = 16 * mapData.TileW;
        float h = 21 * mapData.TileH;
        List<QuartMapLayerData> layerList = mapData.getLayerDataList();
        for (int i=0; i<layerList.Count; i++) {
            QuartMapLayerData layerData = layerList[i];
            for (int x=0; x<mapData.TileX; x++) {
                for (int y=0; y<mapData.TileY; y++) {
                    int data = layerData.getData(x, y);
                    if (data < 0) continue;

                    // 頂点計算
                    float pos_x = (x*mapData.TileW) * mapScale.x + layerData.getOffset().x;
                    float pos_y = -y*(mapData.TileH/2f) * mapScale.y - layerData.getOffset().y;
                    float pos_z = (pos_y - (i*mapData.TileH*3) * mapScale.y) * 0.01f;
	                pos_z -= 100.0f;
                    // Odd rows shift right by half a scaled tile width, giving the staggered
                    // layout.
                    if (y != 0 && y%2 == 1) {
                        pos_x += (mapData.TileW/2f) * mapScale.x;
                    }

                    // uv計算
					float uv_x = mapData.TileW * (data % 16);
					float uv_y = mapData.TileH * (data / 16);
                    float uv_w = mapData.TileW;
                    float uv_h = mapData.TileH;

                    // Corners are 0 bottom-left, 1 top-left, 2 bottom-right and 3 top-right, and
                    // the quad rises from pos_y by one scaled tile height.
                    vertices[0 + index * 4] = new Vector3(pos_x, pos_y, pos_z);
                    vertices[1 + index * 4] = new Vector3(pos_x, pos_y + uv_h * mapScale.y, pos_z);
					vertices[2 + index * 4] = new Vector3(pos_x + uv_w * mapScale.x, pos_y, pos_z);
                    vertices[3 + index * 4] = new Vector3(pos_x + uv_w * mapScale.x, pos_y + uv_h * mapScale.y, pos_z);
                    
                    // V is flipped because sheet rows count down from the top while texture v
                    // counts up. With TileH 32, h is 672, and row 2 gives a bottom v of 576/672 ≈
                    // 0.857 and a top v of 608/672 ≈ 0.905.
                    uv[0 + index * 4] = new Vector2(uv_x / w, (h - uv_y - uv_h) / h);
                    uv[1 + index * 4] = new Vector2(uv_x / w, (h - uv_y) / h);
                    uv[2 + index * 4] = new Vector2((uv_x + uv_w) / w, (h - uv_y - uv_h) / h);
                    uv[3 + index * 4] = new Vector2((uv_x + uv_w) / w, (h - uv_y) / h);

                    // Triangles 0-1-2 and 1-3-2 wind clockwise when seen from -z, which Unity
                    // treats as the front face, matching the -forward normals.
                    triangles[0 + index * 6] = 0 + index * 4;
                    triangles[1 + index * 6] = 1 + index * 4;
                    triangles[2 + index * 6] = 2 + index * 4;
                    triangles[3 + index * 6] = 1 + index * 4;
                    triangles[4 + index * 6] = 3 + index * 4;
                    triangles[5 + index * 6] = 2 + index * 4;
                    
                    normals[0 + index * 4] = -Vector3.forward;
                    normals[1 + index * 4] = -Vector3.forward;
                    normals[2 + index * 4] = -Vector3.forward;
                    normals[3 + index * 4] = -Vector3.forward;
                    
                    vertexColor[0 + index * 4] = this.m_localColor;
                    vertexColor[1 + index * 4] = this.m_localColor;
                    vertexColor[2 + index * 4] = this.m_localColor;
                    vertexColor[3 + index * 4] = this.m_localColor;
                    index++;
                }
            }
        }

        // Clearing first drops the old triangle indices, so assigning a vertex array of a
        // different length does not clash with them.
        m_mesh.Clear();
		m_mesh.vertices = vertices;
		m_mesh.uv = uv;
		m_mesh.triangles = triangles;
		m_mesh.normals = normals;
		m_mesh.colors = vertexColor;
		m_mesh.RecalculateNormals();
		m_mesh.RecalculateBounds();
		m_mesh.Optimize();
		m_meshFilter.sharedMesh = m_mesh;
    }
    
    /// <summary>
    /// Called every frame from Update; subclasses may override it.
    /// </summary>
    protected virtual void updateMaterialColor() {
        this.m_material.SetColor("_EmisColor", this.m_localColor);
    }
}
