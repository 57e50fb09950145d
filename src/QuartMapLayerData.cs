/*
 * Stores one map layer as a flat width-by-height grid of ints, together with a type string and a
 * 2D offset. create allocates the grid once, and nothing changes its size afterwards. Reads and
 * writes go through bounds checks, so callers can pass any coordinates without getting an
 * exception. debug logs the grid row by row.
 */
using UnityEngine;

public class QuartMapLayerData {

    private int width;
    private int height;
    private int[] _vals;
    private Vector2 offset = new Vector2(0.0f, 0.0f);
    private string layerType;
    
    public QuartMapLayerData() {
    }

    public static QuartMapLayerData create(string type,int width,int height ,Vector2 offset) {
        QuartMapLayerData sd = new QuartMapLayerData();
        sd.width = width;
        sd.height = height;
        sd.offset = offset;
        sd.setLayerType( type );
        sd._vals = new int[ width * height ];
        return sd;
    }
    
    /// <summary>
    /// Reads the grid in row-major order at y*width+x. For example, with width 4, cell (2,1) is
    /// index 6. Any x or y outside the grid returns -1.
    /// </summary>
    public int getData( int x, int y ) {
        if( x < 0 || x >= this.width ) {
            return -1;
        }
        if( y < 0 || y >= this.height ) {
            return -1;
        }
        return this._vals[ ( y * this.width ) + x ];
    }
    
    /// <summary>
    /// Writes to a coordinate outside the grid are silently dropped.
    /// </summary>
    public void setData( int x, int y, int val ) {
        if( x < 0 || x >= this.width ) {
            return;
        }
        if( y < 0 || y >= this.height ) {
            return;
        }
        this._vals[ ( y * this.width ) + x ] = val;
    }
    
    public Vector2 getOffset() {
        return this.offset;
    }
    
    public string getLayerType() {
        return layerType;
    }
    
    public void setLayerType( string type ) {
        this.layerType = type;
    }

    public void debug() {
        Debug.Log( "[LayerData] (w,h)=(" + this.width + "," + this.height + ")" );
        string disp = string.Empty;
        for( int y = 0; y < this.height; y++ ) {
            for( int x = 0; x < this.width; x++ ) {
                disp = disp + this.getData( x, y ) + ",";
            }
            disp += "\n";
        }
        Debug.Log( disp );
    }
}
