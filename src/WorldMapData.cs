/*
 * Holds a flat grid of int cells, width by height, read either by integer column and row or by a
 * 0–1 UV position.
 */
using UnityEngine;

//--------------------------
// マップの基本オブジェクト
// 座標系でのデータ管理を行う
//--------------------------
public class WorldMapData
{

    int[] data;

    int width;
    int height;
    int block_size;

    public WorldMapData()
    {
    }
    //------------------------------
    // 静的作成系
    //------------------------------
    public static WorldMapData create(int width, int height, int block_size, int[] data)
    {

        WorldMapData createObj = new WorldMapData();

        createObj.data = data;
        createObj.width = width;
        createObj.height = height;
        createObj.block_size = block_size;

        return createObj;
    }

    public int getDataByUV(float uvx, float uvy)
    {
        // block_size cancels out, so x is uvx times width; e.g. width 64 and uvx 0.5 give column
        // 32.
        float x = uvx * (width * block_size) / block_size;
        float y = uvy * (height * block_size) / block_size;

        return getData((int)x, (int)y);
    }
    
    public int getData(int x,int y)
    {
        // Row-major: cell (3, 2) in a width-10 grid is data[23].
        return data[x + y * width];
    }

    

}
