/*
 * Builds a map from one QuartMapChip child per non-empty cell of every layer of a QuartMapData,
 * each showing a sprite sliced from a Resources sheet. Each frame it shows only the chips whose
 * world position lies inside a fixed rectangle. Chips are built once, by create or else by Start,
 * and kept in chipList for that visibility pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuartMapSprite : BaseSprite {
	
	protected QuartMapData mapData;

    protected Vector2 mapScale = new Vector2(1, 1);
    protected List<QuartMapChip> chipList = new List<QuartMapChip>();

	public static QuartMapSprite create(string filePath, QuartMapData mapData, Vector2 mapScale) {
        GameObject obj = new GameObject("QuartMapSprite");
        var sprite = obj.AddComponent<QuartMapSprite>();
        sprite.setObjectType(sprite.GetType());
        sprite.mapData = mapData;
        sprite.mapScale = mapScale;
        sprite.m_sprites = Resources.LoadAll<Sprite>(filePath);
        sprite.init();
        sprite.initflag = true;
        return sprite;
	}

    /// <summary>
    /// create already calls init and sets this flag, so Start does not build the chips a
    /// second time.
    /// </summary>
    private bool initflag;
    /// <summary>
    /// A cell value is an index into m_sprites, and a negative value means the cell is empty. Each
    /// row drops half a tile height, and odd rows shift right by half a tile, so the grid is
    /// staggered; with TileW 64 and scale 1, cell 0 of row 1 lands at x 32.
    /// </summary>
    private void init() {
        this.chipList.Clear();
        List<QuartMapLayerData> layerList = this.mapData.getLayerDataList();
        for (int i=0; i<layerList.Count; i++) {
            QuartMapLayerData layerData = layerList[i];
            for (int x=0; x<this.mapData.TileX; x++) {
                for (int y=0; y<this.mapData.TileY; y++) {
                    int data = layerData.getData(x, y);
                    if (data < 0) continue;
                    QuartMapChip c = null;
                    c = QuartMapChip.create(this.gameObject, this.m_sprites[data]);
                    c.setScale(this.mapScale.x, this.mapScale.y, 1.0f);
                    c.name = "mapchip_("+x+","+y+")";

                    float f_x = (x*this.mapData.TileW) * this.mapScale.x + layerData.getOffset().x * this.mapScale.x;
                    float f_y = -y*(this.mapData.TileH/2f) * this.mapScale.y - layerData.getOffset().y * this.mapScale.y;
                    // Z is y times 0.01, minus 100, and each later layer is pushed down by a
                    // further 3 tile heights, so lower rows and later layers get smaller z. With
                    // TileH 32, scale 1, no offset, layer 1 and y 2: f_y = -32 and f_z = (-32 -
                    // 96) * 0.01 - 100 = -101.28.
                    float f_z = (f_y - (i*this.mapData.TileH*3) * this.mapScale.y) * 0.01f;
                    f_z -= 100.0f;
                    if (y != 0 && y%2 == 1) {
                        f_x += (this.mapData.TileW/2f) * this.mapScale.x;
                    }
                    c.setPosition(f_x, f_y, f_z);
                    this.chipList.Add(c);
                }
            }
        }
    }

	void Start() {
        if (!this.initflag) {
            this.init();
            this.initflag = true;
        }
		baseStart();
	}
	
	void Update() {
		baseUpdate();
        this.updateMask();
	}
    
    /// <summary>
    /// The visible window in world units runs from x -320 to 960 and y -480 to 1440, bounds
    /// included. Chips outside it are deactivated every frame, not destroyed.
    /// </summary>
    private void updateMask() {
        foreach (QuartMapChip c in this.chipList) {
            Vector3 cpos = c.transform.position;
            if (cpos.x >= -320 && cpos.x <= 320*3
            &&  cpos.y >= -240*2 && cpos.y <= 240*6) {
                c.setActive(true);
            }
            else {
                c.setActive(false);
            }
        }
    }
}
