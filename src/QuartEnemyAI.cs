/*
 * Picks an enemy's next step toward the player on a square grid of weights centered on the enemy.
 * init sizes the grid to 2 * life + 1 per side, marks every cell -1 and gives the enemy's center
 * cell the value life. The caller then fills weights with setWayParam and sets the player's grid
 * position. searchLittleWay walks from the player through neighbors of strictly rising weight
 * until it reaches the enemy, and returns the reverse of the last step as the enemy's move.
 */
using UnityEngine;


public class QuartEnemyAI {

	public int[] wayList;
	public int enemyID = 0;
	public Vector2 enemyPos = new Vector2(0, 0);
	public Vector2 playerPos = new Vector2(0, 0);
	public int life = 0;
	public int searchWidth = 0;
	public bool isPlayerWatch = false;
	private int saveWay = -1;


	public QuartEnemyAI () {
	}


	public static QuartEnemyAI create(int id, int life){
		QuartEnemyAI ai = new QuartEnemyAI ();
		ai.life = life;
		ai.enemyID = id;
		ai.init ();
		return ai;
	}


	private void init(){
		// Example: life 3 gives a 7 by 7 grid of 49 cells, with the enemy at (3, 3) holding 3.
		searchWidth = life * 2 + 1;
		this.wayList = new int[searchWidth * searchWidth];

		for(int y=0;y<this.searchWidth;y++){
			for(int x=0;x<this.searchWidth;x++){
				this.setWayParam(x, y, -1);
			}
		}


		this.setWayParam(life,life,life);
		this.enemyPos = new Vector2 (life, life);
	}

	/// <summary>
	/// 位置のセット
	/// </summary>
	public void setWayParam(int x, int y, int val){
		// Row-major with no bounds check, so x must lie in 0..searchWidth-1; a larger x lands in
		// the next row.
		wayList [x + y*this.searchWidth] = val;
	}


	/// <summary>
	/// パラメータの取得
	/// </summary>
	public int getWayParam(int x, int y){
		return wayList [x + y*this.searchWidth];
	}


	/// <summary>
	/// プレイヤーの位置をセットする
	/// </summary>
	public void setPlayerPosition(int x, int y){
		this.isPlayerWatch = true;
		this.playerPos = new Vector2 (x, y);
	}


	/// <summary>
	/// 到達点から移動出来る上下左右の中で、数値が最も小さい数値を選び
	/// その方向に、矢印を置き換える。
	/// これを敵の位置まで繰り返えす
	/// </summary>
	public int searchLittleWay(){
		// saveWay is reset on each call because search4 stores a direction only while it is still
		// -1.
		int returnParam = -1;
		this.saveWay = -1;

		//探索
		this.search4((int)this.playerPos.x, (int)this.playerPos.y, this.enemyPos,this.getWayParam((int)this.playerPos.x, (int)this.playerPos.y));
		//逆からに地点からリターンコードを0に調整する
		if(this.saveWay==0){
			// saveWay holds the direction of the step into the enemy's cell, so it is inverted to
			// give the enemy's move back along the path: left 0 swaps with right 3, and up 1 swaps
			// with down 2. If there is no path, the result stays -1.
			returnParam = 3;
		}else if(this.saveWay==1){
			returnParam = 2;
		}else if(this.saveWay==2){
			returnParam = 1;
		}else if(this.saveWay==3){
			returnParam = 0;
		}
		return returnParam;
	}

	private int search4(int x, int y, Vector2 searchPos, int life){
		//左,上,下,右をランダムで探索を行う
		int[] container = new int[]{0,1,2,3};
		
		//ランダムで配列をシャッフル
		int n = container.Length;
		// A Fisher-Yates shuffle, so the four directions are tried in random order and a path is
		// chosen at random among those that work.
		while (n > 1) {
			n--;
			int rndIndex = UnityEngine.Random.Range (0, n + 1);
			int v = container [rndIndex];
			container [rndIndex] = container [n];
			container [n] = v;
		}

		int xs = x;
		int ys = y;

		for(int i=0;i<4;i++){
			//シャッフルされた配列から向きを取得する
			int way = container[i];

			if(way==0){x--;} //⇒左
			if(way==1){y--;} //⇒上
			if(way==2){y++;} //⇒下
			if(way==3){x++;} //⇒右


			if(x>=0 && y>=0 && x<this.searchWidth && y<this.searchWidth){
				//探索が終わっていたら探索を終える
				if(this.search(x, y, searchPos, life)){
					// The deepest call succeeds first, so the stored way is the final step into
					// the enemy cell, and the outer frames keep it.
					this.saveWay = this.saveWay != -1 ? this.saveWay : way;
					return way;
				}
			}
			x = xs;
			y = ys;
		}
		return -1;
	}


	private bool search(int x, int y, Vector2 searchPos, int life){

		int getLife = this.getWayParam (x, y);
		// A neighbor is entered only if it is open and its weight is strictly greater than the
		// current one. Because weights must keep rising, this also bounds the recursion.
		if (getLife != -1 && life < getLife) {
			//探索が終わっていたら探索を終える
			if((int)searchPos.x == x && (int)searchPos.y == y){
				return true;
			}
			life = getLife;
		
			int way = this.search4 (x, y, searchPos, life);
			if (way != -1) {
				return true;
			}
			return false;
		}
		return false;
	}

	/**
	 * デバッグ用
	 */
	public void debug(){
		string log = this.enemyID + " : 探索結果 = \n";
		// Cells holding -1 print as 'z', and the dump ends with the player position and the watch
		// flag.
		for(int y=0;y<this.searchWidth;y++){
			for(int x=0;x<this.searchWidth;x++){
				int param = this.getWayParam (x, y);
				log += (param != -1 ? ""+param : "z") + ",";
			}
			log += "\n";
		}
		log += "player=" + this.playerPos + ":" + this.isPlayerWatch;
	}
}
