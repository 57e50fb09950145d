/*
 * Lays a fixed 2 by 2 grid of equal rectangles over an integer cell map and picks random start and
 * end points in different rectangles. create sizes the row-major array. init then fills it with
 * -1, seeds Unity's Random with 10 and builds rectList in row order, so index = y * _split_x + x.
 * createMapInfo chains segments, and a child segment starts in the rectangle where its parent
 * ended. createMap only logs the grid through debug.
 */
using UnityEngine;
using System.Collections.Generic;


public class MapAutoCreator2 {

	/// <summary>
	/// One segment: its two endpoints, the rectangle indices they lie in, and links to the segment
	/// it continues and to the segments that continue it.
	/// </summary>
	public class MapInfo {
		public Vector2 start = new Vector2(0, 0);
		public Vector2 end = new Vector2(0, 0);
		public int startRectNum;
		public int endRectNum;
		public MapInfo parent;
		public List<MapInfo> children = new List<MapInfo>();
	}


	private int[] _vals;
	List<Rect> rectList = new List<Rect>();
	Vector2 _mapSize = new Vector2 (100, 100);
	int _split_x = 2;
	int _split_y = 2;
	int randomSeed = 10;

	public MapAutoCreator2 () {
	}

	public static MapAutoCreator2 create(Vector2 size){
		MapAutoCreator2 ins = new MapAutoCreator2 ();
		ins._mapSize = size;
		ins._vals = new int[(int)size.x * (int)size.y];
		ins.init ();
		return ins;
	}
	
	private void init(){
		//全ての配列を-1で初期化する
		for (int i = 0; i < _vals.Length; i++) {
			_vals [i] = -1;
		}
		Random.seed = this.randomSeed;

		// Integer cell size truncates. With a 101-wide map each rect is 50 wide, and the last
		// column lies outside every rect.
		int rectW = (int)(_mapSize.x / _split_x);
		int rectH = (int)(_mapSize.y / _split_y);

		for (int y = 0; y < _split_y; y++) {
			for (int x = 0; x < _split_x; x++) {
				Rect rect = new Rect (x * rectW, y * rectH, rectW, rectH);
				rectList.Add (rect);
			}
		}
	}


	public void createMap(){


		debug();
	}


	private MapInfo createMapInfo(MapInfo parent){
		MapInfo info = new MapInfo();
		// Without a parent, both rectangles are random. With a parent, the start rectangle is the
		// parent's end rectangle, which keeps consecutive segments joined.
		if (parent == null) {
			//開始地点を取得
			info.startRectNum = Random.Range( 0, _split_x * _split_y );
			//最終地点を取得
			info.endRectNum = 0;
			// Redraws until the end differs from the start. This needs at least two rectangles, or
			// the loop never exits.
			while (true) {
				info.endRectNum = Random.Range (0, _split_x * _split_y);
				if (info.startRectNum != info.endRectNum) {
					break;
				}
			}
			//スタート位置取得
			Rect srect = this.rectList [info.startRectNum];
			// The integer Random.Range excludes its max, so points fall on cells x to x+width-1 of
			// the rectangle and never on the next rectangle's first column.
			int startX = Random.Range((int)srect.x, (int)(srect.x+srect.width));
			int startY = Random.Range((int)srect.y, (int)(srect.y+srect.height));
			info.start = new Vector2 (startX, startY);

			Rect erect = this.rectList [info.endRectNum];
			int endX = Random.Range((int)erect.x, (int)(erect.x+erect.width));
			int endY = Random.Range((int)erect.y, (int)(erect.y+erect.height));
			info.end = new Vector2 (endX, endY);
		} else {
			info.startRectNum = parent.endRectNum;
			//最終地点を取得
			info.endRectNum = 0;
			while (true) {
				info.endRectNum = Random.Range (0, _split_x * _split_y);
				if (info.startRectNum != info.endRectNum) {
					break;
				}
			}
			//スタート位置取得
			Rect srect = this.rectList [info.startRectNum];
			int startX = Random.Range((int)srect.x, (int)(srect.x+srect.width));
			int startY = Random.Range((int)srect.y, (int)(srect.y+srect.height));
			info.start = new Vector2 (startX, startY);
			
			Rect erect = this.rectList [info.endRectNum];
			int endX = Random.Range((int)erect.x, (int)(erect.x+erect.width));
			int endY = Random.Range((int)erect.y, (int)(erect.y+erect.height));
			info.end = new Vector2 (endX, endY);

		}

		return info;
	}


	/// <summary>
	/// Edges are inclusive on both sides, so a point on a shared border goes to the lower index. A
	/// point in no rectangle also yields 0, the same as rectangle 0.
	/// </summary>
	private int getRectNum( Vector2 pos ){
		for (int i = 0; i < rectList.Count; i++) {
			Rect rect = rectList[i];
			if(rect.x <= pos.x && (rect.x + rect.width) >= pos.x &&
				rect.y <= pos.y && (rect.y + rect.height) >= pos.y){
				return i;
			}
		}
		return 0;
	}
		

	/// <summary>
	/// Fills cells [x, x+width) by [y, y+height) through setData, which skips cells off the map.
	/// </summary>
	private void drawFloor(int val, Rect rect){

		int xStart = (int)rect.x;
		int yStart = (int)rect.y;
		int width = (int)rect.width;
		int height = (int)rect.height;

		for(int x=xStart; x<xStart+width; x++){
			for(int y=yStart; y<yStart+height; y++){
				setData (x, y , val);
			}
		}

	}

	/// <summary>
	/// Row-major read that returns -1 for out-of-range coordinates, the same value as an empty
	/// cell.
	/// </summary>
	public int getData(int x, int y){
		if (x < 0 || x >= (int)_mapSize.x) {
			return -1;
		}
		if (y < 0 || y >= (int)_mapSize.y) {
			return -1;
		}
		return _vals[y * (int)_mapSize.x+ x];
	}

	/// <summary>
	/// Writes outside the map are ignored.
	/// </summary>
	public void setData(int x, int y, int val){
		if (x < 0 || x >= (int)_mapSize.x) {
			return;
		}
		if (y < 0 || y >= (int)_mapSize.y) {
			return;
		}
		_vals[y * (int)_mapSize.x+ x] = val;
	}



	public void debug(){
		string log = "createMapData = {\n";
		for (int y = 0; y < this._mapSize.y; y++) {
			for (int x = 0; x < this._mapSize.x; x++) {
				log += getData (x, y) + ",";
			}
			log += "\n";
		}
		// Drops the trailing newline before logging.
		log = log.Substring (0, log.Length - 1);
		Debug.Log (log);
	}
}
