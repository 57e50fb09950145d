/*
 * Builds an integer grid map by cutting the whole area into three rectangles and carving one
 * random room of floor cells into each. create allocates the row-major cell array and runs init,
 * which fills every cell with -1 and seeds Unity's Random with the fixed value 10, so the same map
 * size gives the same layout each run. createMap then splits the root rectangle across y and
 * splits one of the two pieces across x. It then fills each piece's room with the value 100
 * through drawFloor and setData.
 */
using UnityEngine;
using System.Collections.Generic;


public class MapAutoCreator {
	private const int MIN_ROOM = 5;
	private const int MAX_ROOM = 50;
	private const int OUTER_MERGIN = 4;
	private const int POS_MERGIN = 1;

	/// <summary>
	/// Pairs a region's outer bounds, which splitRect cuts, with the room that createRoom later
	/// places inside them.
	/// </summary>
	public class DgRect {
		public Rect outher = new Rect(0,0,0,0);
		public Rect room = new Rect(0,0,0,0);
	}

	private int[] _vals;
	List<DgRect> dgRectList = new List<DgRect>();
	Vector2 _mapSize = new Vector2 (100, 100);
	int randomSeed = 10;

	public MapAutoCreator () {
	}

	public static MapAutoCreator create(Vector2 size){
		MapAutoCreator ins = new MapAutoCreator ();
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

		dgRectList.Clear ();


		Random.seed = this.randomSeed;
	}


	public void createMap(){

		// The first entry covers the whole map; the two splits below need indices 0 and 1 to
		// exist.
		dgRectList.Add (createDgRect (0, 0, _mapSize.x, _mapSize.y));


		//分割
		splitRect (dgRectList [0], true);

		// The integer Random.Range excludes its max, so this picks entry 0 or 1, the upper or
		// lower piece from the first split.
		splitRect (dgRectList [Random.Range(0, 2)], false);


		foreach (DgRect itm in dgRectList) {
			createRoom (itm);
		}


		debug();
	}


	private void createRoad(Vector2 start, Vector2 end){

	}

	private DgRect createDgRect(float x, float y, float w, float h){
		DgRect rect= new DgRect ();
		rect.outher = new Rect (x, y, w, h);
		return rect;
	}


	private void splitRect(DgRect parent, bool tate){

		if (tate) {
			DgRect rect = new DgRect ();
			Rect outher = parent.outher;
			// Keeps the cut at least 9 cells, twice OUTER_MERGIN plus POS_MERGIN, from either
			// edge. For the 100-high root, hMin is 9 and hMax is 91, and the span of 82 is capped
			// to 50, so vSplit is 0..50 and the cut lands on y 9..59. The new rect takes the lower
			// part and the parent shrinks to the upper part.
			int hMin = (int)(outher.y + OUTER_MERGIN * 2 + POS_MERGIN);
			int hMax = (int)(outher.y + outher.height - OUTER_MERGIN * 2 - POS_MERGIN);
			int sa = hMax - hMin;
			sa = Mathf.Min (sa, MAX_ROOM);
			int vSplit = Random.Range (0, sa + 1);
			int hSplit = hMin + vSplit;
			rect.outher = new Rect (outher.x, hSplit, outher.width, outher.y + outher.height - hSplit);
			parent.outher = new Rect (outher.x, outher.y, outher.width, hSplit - outher.y);
			dgRectList.Add (rect);


		} else {
			DgRect rect = new DgRect ();
			Rect outher = parent.outher;
			// The same cut along x: the new rect takes the right part and the parent keeps the
			// left part.
			int hMin = (int)(outher.x + OUTER_MERGIN * 2 + POS_MERGIN);
			int hMax = (int)(outher.x + outher.width - OUTER_MERGIN * 2 - POS_MERGIN);
			int sa = hMax - hMin;
			sa = Mathf.Min (sa, MAX_ROOM);
			int vSplit = Random.Range (0, sa + 1);
			int hSplit = hMin + vSplit;

			rect.outher = new Rect (hSplit, outher.y, outher.x + outher.width - hSplit, outher.height);
			parent.outher = new Rect (outher.x, outher.y, hSplit - outher.x, outher.height);

			dgRectList.Add (rect);

		}




	}


	private void createRoom(DgRect target){
		int mergin = OUTER_MERGIN;
		// The usable size is the outer size less OUTER_MERGIN.
		int width = (int)target.outher.width - mergin;
		int height = (int)target.outher.height - mergin;

		//部屋のサイズ
		int roomW = Random.Range (MIN_ROOM, width);
		int roomH = Random.Range (MIN_ROOM, height);
		// The integer Random.Range excludes its max, so each side is 5 to width-1 before the cap
		// of 50.
		roomW = Mathf.Min (roomW, MAX_ROOM);
		roomH = Mathf.Min (roomH, MAX_ROOM);

		// This is the slack left beside the room, and it is at least 1 because roomW is below
		// width. Example: an outer width of 40 gives width 36; roomW 30 leaves wSa 6 and xPos
		// 1..6, so the room ends no further than outer.x + 36, 4 cells inside the outer edge.
		int wSa = width - roomW;
		int hSa = height - roomH;

		//部屋の位置
		int xPos = Random.Range (0, wSa) + POS_MERGIN;
		int yPos = Random.Range (0, hSa) + POS_MERGIN;


		target.room = new Rect(target.outher.x + xPos, target.outher.y + yPos, roomW, roomH);

		drawFloor (100, target.room);
	}
		

	/// <summary>
	/// Fills the half-open span [x, x+width) by [y, y+height). setData's bounds check drops any
	/// cells beyond the map.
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
	/// Row-major lookup. Out-of-range coordinates return -1, the same value init gives empty cells,
	/// so a caller can't tell the two apart.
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
	/// Writes outside the map are silently ignored.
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



	/// <summary>
	/// Builds a text dump of the grid, one row per line with comma-separated cells, then trims the
	/// final newline.
	/// </summary>
	public void debug(){
		string log = "createMapData = {\n";
		for (int y = 0; y < this._mapSize.y; y++) {
			for (int x = 0; x < this._mapSize.x; x++) {
				log += getData (x, y) + ",";
			}
			log += "\n";
		}
		log = log.Substring (0, log.Length - 1);
	}
}
