/*
 * Keeps the SpriteMove components of one sprite's GameObject in a list and looks them up by name.
 * updateMove runs each active move, and when one finishes it activates the next name from
 * nextMoveQueue. It returns true only when no active move is still running and the queue is empty;
 * setStayMove(true) pauses all updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スプライト移動マネージャー
/// </summary>
public class SpriteMoveManager {
		/// <summary>
		/// Only stored and returned, through setEndMove and isEndMove.
		/// </summary>
		protected bool endMove;
		protected bool m_isStayFlag;
		protected List<SpriteMove> m_moveList = new List<SpriteMove>();

		public Queue<string> nextMoveQueue = new Queue<string>();

		/// <summary>
		/// Reuses a tracked move with this name or adds a new component, leaving it inactive. It
		/// then rebuilds the list from the SpriteMove components on this sprite's GameObject, which
		/// drops moves from other objects; duplicate moveNames make Dictionary.Add throw.
		/// </summary>
		public SpriteMove addMove(string name, BaseSprite sprite) {
			SpriteMove move = getMove (name);
			if (move == null) {
				move = SpriteMove.create (name, sprite.gameObject);
			}
			move.setSprite (sprite);
			move.setUseFlag (false);

			// spriteのSpriteMoveを全て取得する

			SpriteMove[] moveAllList = sprite.gameObject.GetComponents<SpriteMove>();
			Dictionary<string, SpriteMove> dicList = new Dictionary<string, SpriteMove>();
			foreach (SpriteMove m in moveAllList) {
				dicList.Add(m.moveName, m);
			}
			m_moveList.Clear ();
			foreach (string moveName in dicList.Keys) {
				m_moveList.Add (dicList[moveName]);
			}

			return move;
		}



		public void removeMove(string name, GameObject parent) {
			SpriteMove[] moves = parent.GetComponents<SpriteMove> ();
			foreach(SpriteMove move in moves) {
				if(move.moveName == name) {
					removeMove (move, parent);
				}
			}
		}
		/// <summary>
		/// Destroy is deferred to frame end, so GetComponents would still return the destroyed move
		/// and any removed earlier this frame; the list is rebuilt from the tracked list instead.
		/// </summary>
		public void removeMove(SpriteMove move, GameObject parent) {
			GameObject.Destroy (move);
			SpriteMove[] moves = m_moveList.ToArray ();
			m_moveList.Clear ();
			foreach(SpriteMove m in moves) {
				if (m != move) {
					m_moveList.Add (m);
				}
			}
		}



		public SpriteMove getMove(string name) {
			foreach(SpriteMove move in m_moveList) {
				if(move.moveName == name) {
					return move;
				}
			}
			return null;
		}
		public List<SpriteMove> getMoveAll() {
			return m_moveList;
		}



		/// <summary>
		/// Activates every move with this name and returns the last match, or null if there is
		/// none.
		/// </summary>
		public SpriteMove useMove(string name) {
			SpriteMove retMove = null;
			foreach(SpriteMove move in m_moveList) {
				if(move.moveName == name) {
					retMove = move;
					move.setUseFlag(true);
				}
			}
			return retMove;
		}

		public void allStopMove()
		{
		foreach (SpriteMove move in m_moveList) {
			move.setUseFlag (false);
		}
		}

		public bool isEndMove(){
			return this.endMove;
		}

	public bool updateMove() {
		if (m_isStayFlag) {
			return false;
		}
		
		bool retFlag = true;
		// A move started from the queue runs within this same call if it sits later in the list;
		// otherwise it runs from the next call.
		foreach (SpriteMove move in m_moveList) {
			if (move.isUseFlag ()) {
				if (move.updateMove ()) {
					move.setUseFlag (false);
					if (nextMoveQueue.Count > 0) {
						// A queued name with no tracked move makes getMove return null, and this
						// call then throws NullReferenceException.
						getMove (nextMoveQueue.Dequeue ()).setUseFlag (true);
						retFlag = false;
					}
				}else{
					retFlag = false;
				}
			}
		}
		
		// When nothing was running, the next queued move starts here and this call still returns
		// false.
		if (retFlag && nextMoveQueue.Count > 0) {
			getMove (nextMoveQueue.Dequeue ()).setUseFlag (true);
			retFlag = false;
		}
		return retFlag;
	}

	public void addNextMove(string name){
		this.nextMoveQueue.Enqueue (name);
	}
		public void clearNextMove(){
			this.nextMoveQueue.Clear ();
		}

		public void setEndMove(bool flag){
			this.endMove = flag;
		}

		public void setStayMove(bool flag) {
			m_isStayFlag = flag;
		}
		public bool isStayMove() {
			return m_isStayFlag;
		}
		
}
