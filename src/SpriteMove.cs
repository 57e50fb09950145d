/*
 * Animates one BaseSprite in fixed steps of 0.0166667 s. updateMove turns accumulated
 * Time.deltaTime into whole steps, and each step adds per-step deltas to position, scale, rotation
 * and colour, then applies flips, a shake offset and gravity. Each set...Param method calls init
 * first and then fills the nested state objects, so a new param call replaces the previous move,
 * apart from shake and colour state. The move-to and colour-to variants derive per-step deltas
 * from the sprite's current values, so the sprite must be set before they are called. updateMove
 * returns true once the step counter reaches maxTime, after snapping to any move-to and colour
 * targets, or earlier when gravity ends the move.
 */
using UnityEngine;

/// <summary>
/// Sprite move.
/// </summary>
public class SpriteMove : MonoBehaviour {
		/// <summary>
		/// Whole-vector marker for "not set"; every component equals VALUE_NONE, so the per-axis
		/// checks treat it as unset on all three axes.
		/// </summary>
		public static Vector3 MOVE_NONE = new Vector3(99999f,99999f,99999f);
		/// <summary>
		/// Per-axis "not set" marker, compared by exact equality in the move-to, speed and gravity
		/// code.
		/// </summary>
		public static float VALUE_NONE = 99999f;

		/// <summary>
		/// Counts the steps consumed so far, delayed steps included, and is compared against
		/// maxTime in updateMove.
		/// </summary>
		public int time;
		/// <summary>
		/// Steps still to wait before any effect runs; each waited step also advances time.
		/// </summary>
		public int delaytime;

		/// <summary>
		/// Holds seconds received but not yet consumed as steps; an early return from updateMove
		/// can leave more than one step's worth here.
		/// </summary>
		private float realTime;//透过时间

		/// <summary>
		/// Step count at which updateMove reports completion; a value of 0 ends a move after its
		/// first effect step.
		/// </summary>
		public int maxTime;

		/// <summary>
		/// While this is false, updateMove does nothing and returns false.
		/// </summary>
		public bool useFlag;

		public bool loopFlag = true;
		public bool initFlag = true;
		/// <summary>
		/// Key that SpriteMoveManager uses to look moves up; create sets it.
		/// </summary>
		public string moveName = string.Empty;
		public BaseSprite sprite;

		/// <summary>
		/// Per-step deltas for position, scale and rotation; the position delta also serves as the
		/// velocity that gravity changes.
		/// </summary>
		private MoveStatus moveStatus = new MoveStatus();// 移動ステータス
		/// <summary>
		/// Absolute targets that are snapped to at the end when endMoveToFlag is set.
		/// </summary>
		private MoveTo moveTo = new MoveTo();// 移動ステータス
		private MoveGravity moveGravity = new MoveGravity();// 移動ステータス
		private MoveFlip moveFlip = new MoveFlip();// 移動ステータス
		private MoveShake moveShake = new MoveShake();// 移動ステータス
		private MoveColorTo moveColorTo = new MoveColorTo();// 移動ステータス
		private MoveColorStatus moveColorStatus = new MoveColorStatus();// 移動ステータス


		protected class MoveStatus{
			public Vector3 position = Vector3.zero;
			public Vector3 scale = Vector3.zero;
			public Vector3 rota = Vector3.zero;

			public void init(){
				position = Vector3.zero;
				scale = Vector3.zero;
				rota = Vector3.zero;
			}
		}
		/// <summary>
		/// A component equal to VALUE_NONE keeps the sprite's current value, and a whole vector
		/// equal to MOVE_NONE skips that channel.
		/// </summary>
		protected class MoveTo{
			public bool endMoveToFlag;
			public Vector3 position = Vector3.zero;
			public Vector3 scale = Vector3.zero;
			public Vector3 rota = Vector3.zero;

			public void init(){
				endMoveToFlag = false;
				position = Vector3.zero;
				scale = Vector3.zero;
				rota = Vector3.zero;
			}
		}

		/// <summary>
		/// bkValue holds the last shake multiplier, so the final step can undo the current offset.
		/// </summary>
		protected class MoveShake{
			public bool useFlag;
			public Vector3 position = Vector3.zero;

			public int bkValue;

			public void init(){
				useFlag = false;
				position = Vector3.zero;
				bkValue = 0;
			}
		}
		/// <summary>
		/// use_x and use_y choose which axes are written; flipX and flipY are the values written on
		/// every step.
		/// </summary>
		protected class MoveFlip{
			public bool useFlag;

			public bool use_x;
			public bool use_y;
			public bool flipX;
			public bool flipY;

			public void init(){
				useFlag = false;
				flipX = false;
				flipY = false;
				use_x = false;
				use_y = false;
			}
		}
		protected class MoveColorTo{
			public bool useFlag;
			public Color color = new Color(0f,0f,0f,0f);

			public void init(){
				useFlag = false;
			}
		}
		/// <summary>
		/// useFlag turns on both the per-step colour add and the final snap to MoveColorTo.color;
		/// color here is the per-step delta.
		/// </summary>
		protected class MoveColorStatus{
			public bool useFlag;
			public Color color = new Color(0f,0f,0f,0f);

			public void init(){
				useFlag = false;
			}
		}

		/// <summary>
		/// gravity is added to the position delta each step; limitPosition defaults to MOVE_NONE,
		/// which means no limit on any axis.
		/// </summary>
		protected class MoveGravity{
			public bool useFlag;
			public bool gravityEndFlag;
			public Vector3 gravity = Vector3.zero;
			public Vector3 limitPosition = MOVE_NONE;

			public void init(){
				useFlag = false;
				gravityEndFlag = false;
				gravity = Vector3.zero;
				limitPosition = MOVE_NONE;
			}
		}



		/// <summary>
		/// Adds a new component on every call, even when one with the same name already exists on
		/// obj.
		/// </summary>
		public static SpriteMove create(string name, GameObject obj) {
			SpriteMove SM = obj.AddComponent<SpriteMove>();
			SM.moveName = name;
			SM.init ();
			return SM;
		}
		/// <summary>
		/// Resets the counters and the move, move-to, gravity and flip state; shake and colour
		/// state keep their values, and maxTime is left unchanged.
		/// </summary>
		public void init() {
			time = 0;
			delaytime = 0;
			realTime = 0f;
			initFlag = true;
			setGravityUseFlag(false);
			moveTo.init ();
			moveStatus.init ();
			moveGravity.init ();
			moveFlip.init ();
		}

		/// <summary>
		/// 移動最新情報更新
		/// </summary>
		public bool updateMove() {
			if (useFlag == false) {
				return false;
			}

			if (sprite == null) {
				return false;
			}

			// Steps run only once at least one whole step of time has built up; otherwise the
			// frame just accumulates time.
			bool loopBreak = true;
			realTime += Time.deltaTime;
			if (realTime < 0.0166667f) {
				loopBreak = false;
			}

			while (loopBreak) {
				// While delaying, steps are consumed and counted, but no effect is applied and
				// maxTime is not checked.
				if (delaytime > 0) {
					delaytime--;
					realTime -= 0.0166667f;
					time ++;
					if (realTime < 0.0166667f) {
						break;
					}else{
						continue;
					}
				}

				// Each step applies the deltas, then colour, flips and shake, then gravity, which
				// changes the delta that the next step uses.
				addMove ();
				if (moveColorStatus.useFlag == true) {
					addColor ();
				}
				if(moveFlip.useFlag == true){
					if(moveFlip.use_x){
						sprite.setFlipX(moveFlip.flipX);
					}
					if(moveFlip.use_y){
						sprite.setFlipY(moveFlip.flipY);
					}
				}
				if (moveShake.useFlag == true) {
					addShake ();
				}
				if (moveGravity.useFlag == true) {
					// addGravity returns true only when every axis with gravity has reached its
					// limit; the second addMove then lands exactly on it and also adds the scale
					// and rotation deltas again.
					if (addGravity () == true) {
						addMove ();
						// With gravityEndFlag set, the move ends here without the move-to or
						// colour snaps below and without consuming this step's time.
						if (moveGravity.gravityEndFlag == true) {
							return true;
						}
					}
				}

				realTime -= 0.0166667f;
				time ++;

				if (realTime < 0.0166667f) {
					loopBreak = false;
				}

				// At completion the sprite is set exactly to any move-to and colour targets,
				// whatever the accumulated deltas produced.
				if(time >= maxTime){
					if (moveTo.endMoveToFlag == true) {
						setMoveTo ();
					}
					if (moveColorStatus.useFlag == true) {
						setColorTo ();
					}
					return true;
				}

			}
			return false;
		}

		/// <summary>
		/// Applies one step of moveStatus deltas by reading the sprite's current values and writing
		/// back the sums.
		/// </summary>
		protected void addMove(){
			Vector3 bkVec = sprite.getPositionVector3 ();
			Vector3 mVec = moveStatus.position;
			sprite.setPosition (bkVec.x + mVec.x, bkVec.y + mVec.y, bkVec.z + mVec.z);


			bkVec = sprite.getScaleVector3 ();
			mVec = moveStatus.scale;
			sprite.setScale (bkVec.x + mVec.x, bkVec.y + mVec.y, bkVec.z + mVec.z);

			bkVec = sprite.getRotation ();
			mVec = moveStatus.rota;
			sprite.setRotation (bkVec.x + mVec.x, bkVec.y + mVec.y, bkVec.z + mVec.z);
		}
		protected void setMoveTo(){
			Vector3 bkVec,mVec;
			Vector3 toVec;
			
			if (moveTo.position != MOVE_NONE) {
				bkVec = sprite.getPositionVector3 ();
				mVec = moveTo.position;
				// Example: a target of (5, VALUE_NONE, 0) applied to a sprite at (1, 2, 3) sets
				// (5, 2, 0).
				toVec = new Vector3((mVec.x != VALUE_NONE) ? mVec.x : bkVec.x,
				                   (mVec.y != VALUE_NONE) ? mVec.y : bkVec.y,
				                   (mVec.z != VALUE_NONE) ? mVec.z : bkVec.z);
				sprite.setPosition (toVec.x, toVec.y, toVec.z);
			}

			if (moveTo.scale != MOVE_NONE) {
				bkVec = sprite.getScaleVector3 ();
				mVec = moveTo.scale;
				toVec = new Vector3((mVec.x != VALUE_NONE) ? mVec.x : bkVec.x,
				                   (mVec.y != VALUE_NONE) ? mVec.y : bkVec.y,
				                   (mVec.z != VALUE_NONE) ? mVec.z : bkVec.z);
				sprite.setScale (toVec.x, toVec.y, toVec.z);
			}
			
			if (moveTo.rota != MOVE_NONE) {
				bkVec = sprite.getRotation ();
				mVec = moveTo.rota;
				toVec = new Vector3((mVec.x != VALUE_NONE) ? mVec.x : bkVec.x,
				                   (mVec.y != VALUE_NONE) ? mVec.y : bkVec.y,
				                   (mVec.z != VALUE_NONE) ? mVec.z : bkVec.z);
				sprite.setRotation (toVec.x, toVec.y, toVec.z);
			}
		}


		/// <summary>
		/// Treats the position delta as a velocity: it adds gravity per axis, and if the next move
		/// would reach or pass the limit, it sets that axis so the sprite lands exactly on the
		/// limit.
		/// </summary>
		protected bool addGravity(){
			bool flag = true;
			float mVec_x = moveStatus.position.x;
			float mVec_y = moveStatus.position.y;
			float mVec_z = moveStatus.position.z;
			Vector3 bkVec = sprite.getPositionVector3 ();

			if (moveGravity.gravity.x != VALUE_NONE) {
				mVec_x += moveGravity.gravity.x;
				bool limitFlag = false;
				if(moveGravity.gravity.x < 0){
					// Negative gravity checks for reaching the limit from above; positive or zero
					// gravity checks from below.
					if(mVec_x + bkVec.x <= moveGravity.limitPosition.x){
						limitFlag = true;
					}
				}else{
					if(mVec_x + bkVec.x >= moveGravity.limitPosition.x){
						limitFlag = true;
					}
				}
				if(limitFlag == true && moveGravity.limitPosition.x != VALUE_NONE){
					mVec_x = moveGravity.limitPosition.x - sprite.getPositionVector3().x;
				}else{
					flag = false;
				}
			}

			if (moveGravity.gravity.y != VALUE_NONE) {
				mVec_y += moveGravity.gravity.y;
				bool limitFlag = false;
				if(moveGravity.gravity.y < 0){
					if(mVec_y + bkVec.y <= moveGravity.limitPosition.y){
						limitFlag = true;
					}
				}else{
					if(mVec_y + bkVec.y >= moveGravity.limitPosition.y){
						limitFlag = true;
					}
				}
				// Example: y is 10 after this step's move, the delta is -3 and gravity is -1, with
				// a limit of 5. The new delta is -4, and 10-4 = 6 is still above 5, so the result
				// is false. On the next step, from 6 with a delta of -5, the check gives 1 <= 5,
				// so the delta becomes -1 and the sprite lands on 5.
				if(limitFlag == true && moveGravity.limitPosition.y != VALUE_NONE){
					mVec_y = moveGravity.limitPosition.y - sprite.getPositionVector3().y;
				}else{
					flag = false;
				}
			}
			
			if (moveGravity.gravity.z != VALUE_NONE) {
				mVec_z += moveGravity.gravity.z;
				bool limitFlag = false;
				if(moveGravity.gravity.z < 0){
					if(mVec_z + bkVec.z <= moveGravity.limitPosition.z){
						limitFlag = true;
					}
				}else{
					if(mVec_z + bkVec.z >= moveGravity.limitPosition.z){
						limitFlag = true;
					}
				}
				if(limitFlag == true && moveGravity.limitPosition.z != VALUE_NONE){
					mVec_z = moveGravity.limitPosition.z - sprite.getPositionVector3().z;
				}else{
					flag = false;
				}
			}
			
			// An axis whose gravity is VALUE_NONE keeps its old delta.
			moveStatus.position = new Vector3 (mVec_x, mVec_y, mVec_z);

			return flag;
		}

		/// <summary>
		/// Shakes about the start point by multiplying moveShake.position per step. Example with
		/// maxTime 6: the multipliers are 0, 1, -2, 2, -2, 1, which give offsets of 0, 1, -1, 1,
		/// -1, 0.
		/// </summary>
		public void addShake(){
			int bkFlag = 0;
			if (time + 1 >= maxTime) {
				// On the last step the previous multiplier's sign is reversed with size 1, which
				// returns the sprite to its start.
				bkFlag = (moveShake.bkValue > 0) ? -1 : (moveShake.bkValue < 0) ? 1 : 0;
			}else if (time == 1) {
				bkFlag = 1;
			} else {
				// At time 0, (0 - 1) % 4 is -1 in C#, so the default case leaves the multiplier at
				// 0; the other four cases simply alternate 2 and -2.
				int flag = (time - 1) % 4;
				switch (flag) {
				case 0:
					bkFlag = 2;
					break;
				case 1:
					bkFlag = -2;
					break;
				case 2:
					bkFlag = 2;
					break;
				case 3:
					bkFlag = -2;
					break;
				default:
					break;
				}
			}
			Vector3 bkVec = sprite.getPositionVector3 ();
			Vector3 mVec = moveShake.position;
			sprite.setPosition (bkVec.x + mVec.x*bkFlag, bkVec.y+ mVec.y*bkFlag, bkVec.z+ mVec.z*bkFlag);
			moveShake.bkValue = bkFlag;
		}

		/// <summary>
		/// Channels are added here without clamping; setColorTo later writes the exact target.
		/// </summary>
		protected void addColor(){
			Color bkCol = sprite.getColor ();
			Color col = moveColorStatus.color;
			sprite.setColor (bkCol.r + col.r, bkCol.g + col.g, bkCol.b + col.b, bkCol.a + col.a);
		}
		protected void setColorTo(){
			Color col = moveColorTo.color;
			sprite.setColor (col.r, col.g, col.b, col.a);
		}

		public void setSprite(BaseSprite s){
			this.sprite = s;
		}
		public void setLoopFlag(bool flag){
			this.loopFlag = flag;
		}
		public void setUseFlag(bool flag){
			this.useFlag = flag;
		}
		public bool isUseFlag(){
			return this.useFlag;
		}
		public void setMaxTime(int time){
			this.maxTime = time;
		}
		public int getMaxTime(){
			return this.maxTime;
		}
		/// <summary>
		/// MOVE_NONE means no per-step change and is stored as a zero delta.
		/// </summary>
		public void setMovePosition(Vector3 pos){
			if (pos == MOVE_NONE) {
				this.moveStatus.position = Vector3.zero;
			} else {
				this.moveStatus.position = pos;
			}
		}
		public void setMoveScale(Vector3 scale){
			if(scale == MOVE_NONE){
				this.moveStatus.scale = Vector3.zero;
			}else{
				this.moveStatus.scale = scale;
			}
		}
		public void setMoveRota(Vector3 rota){
			if(rota == MOVE_NONE){
				this.moveStatus.rota = Vector3.zero;
			}else{
				this.moveStatus.rota = rota;
			}
		}
		
		/// <summary>
		/// Stored as given; MOVE_NONE or VALUE_NONE components mean "leave as is" both when
		/// snapping and when deriving speeds.
		/// </summary>
		public void setMoveToPosition(Vector3 pos){
			this.moveTo.position = pos;
		}
		public void setMoveToScale(Vector3 scale){
			this.moveTo.scale = scale;
		}
		public void setMoveToRota(Vector3 rota){
			this.moveTo.rota = rota;
		}
		public void setMoveToColor(Color col){
			this.moveColorTo.color = col;
		}

		public void setMoveColor(Color col){
			this.moveColorStatus.color = col;
		}

		/// <summary>
		/// Derives per-step deltas that reach the move-to targets from the sprite's current values
		/// in time steps; a MOVE_NONE target gives a zero delta.
		/// </summary>
		public void setStatusMoveToTime(int time){
			if (moveTo.position != MOVE_NONE) {
				moveStatus.position = getMovePerSec(sprite.getPositionVector3(),moveTo.position,time);
			}else {
				moveStatus.position = Vector3.zero;
			}

			if (moveTo.scale != MOVE_NONE) {
				moveStatus.scale = getMovePerSec(sprite.getScaleVector3(),moveTo.scale,time);
			}else {
				moveStatus.scale = Vector3.zero;
			}

			if (moveTo.rota != MOVE_NONE) {
				moveStatus.rota = getMovePerSec(sprite.getRotation(),moveTo.rota,time);
			}else {
				moveStatus.rota = Vector3.zero;
			}
		}
		/// <summary>
		/// Example: moving x from 0 to 120 with time 60 gives 2 per step. A VALUE_NONE component
		/// gives 0, and a time of 0 makes the float division yield infinity or NaN.
		/// </summary>
		protected Vector3 getMovePerSec(Vector3 spriteVec,Vector3 toVec,int time){
			float x = ((toVec.x != VALUE_NONE) ? (toVec.x - spriteVec.x)/time : 0);
			float y = ((toVec.y != VALUE_NONE) ? (toVec.y - spriteVec.y)/time : 0);
			float z = ((toVec.z != VALUE_NONE) ? (toVec.z - spriteVec.z)/time : 0);
			return new Vector3(x,y,z);
		}

		/// <summary>
		/// Sets maxTime to the largest step count among position, scale and rotation, so the
		/// slowest channel decides when the snap happens; the local maxTime hides the field until
		/// setMaxTime runs.
		/// </summary>
		protected void setMoveTime(){
			int maxTime = 0;
			int tmpTime;
			tmpTime = getMoveTime(sprite.getPositionVector3(),moveTo.position,moveStatus.position);
			maxTime = (tmpTime > maxTime) ? tmpTime : maxTime;
			tmpTime = getMoveTime(sprite.getScaleVector3(),moveTo.scale,moveStatus.scale);
			maxTime = (tmpTime > maxTime) ? tmpTime : maxTime;
			tmpTime = getMoveTime(sprite.getRotation(),moveTo.rota,moveStatus.rota);
			maxTime = (tmpTime > maxTime) ? tmpTime : maxTime;

			setMaxTime(maxTime);
		}
		/// <summary>
		/// Works out distance divided by speed on each axis, keeps only the largest positive value
		/// and rounds it up. Example: a distance of 10 at speed 3 gives 3.33, so 4 steps; a
		/// VALUE_NONE target component or a move away from the target contributes 0.
		/// </summary>
		protected int getMoveTime(Vector3 spriteVec,Vector3 toVec,Vector3 speedVec){
			float x = ((toVec.x != VALUE_NONE) ? (toVec.x - spriteVec.x)/speedVec.x : 0);
			float y = ((toVec.y != VALUE_NONE) ? (toVec.y - spriteVec.y)/speedVec.y : 0);
			float z = ((toVec.z != VALUE_NONE) ? (toVec.z - spriteVec.z)/speedVec.z : 0);
			float time = 0;
			time = (x > time) ? x : time;
			time = (y > time) ? y : time;
			time = (z > time) ? z : time;
			
			return Mathf.CeilToInt(time);
		}

		public void setColorStatusMoveToTime(int time){
			moveColorStatus.color = getMoveColorPerSec (sprite.getColor (), moveColorTo.color, time);
		}
		/// <summary>
		/// Per-step delta on all four channels; unlike the vector version, there is no VALUE_NONE
		/// check here.
		/// </summary>
		protected Color getMoveColorPerSec(Color spriteCol, Color toCol, int time) {
			float r = (toCol.r - spriteCol.r) / time;
			float g = (toCol.g - spriteCol.g) / time;
			float b = (toCol.b - spriteCol.b) / time;
			float a = (toCol.a - spriteCol.a) / time;
			return new Color (r, g, b, a);
		}



		protected void setGravityUseFlag(bool flag){
			this.moveGravity.useFlag = flag;
		}
		
		protected void setGravityEndFlag(bool flag){
			this.moveGravity.gravityEndFlag = flag;
		}

		protected void setGravity(Vector3 gravity){
			this.moveGravity.gravity = gravity;
		}
		protected void setGravityLimit(Vector3 limit){
			this.moveGravity.limitPosition = limit;
		}

		protected void setColorUseFlag(bool flag){
			this.moveColorStatus.useFlag = flag;
		}


		public void setDelay(int delay){
			delaytime = delay;
		}

		
		
		/// <summary>
		/// Does not call init, so it adds gravity on top of a move set up beforehand; call it after
		/// setMoveParam, whose init would clear it. The position delta given to setMoveParam
		/// becomes the starting velocity.
		/// </summary>
		public void setGravityParam(bool gravityEndFlag, Vector3 gravity, Vector3 limit) {
			setGravityUseFlag (true);
			setGravityEndFlag (gravityEndFlag);
			setGravity (gravity);
			setGravityLimit (limit);
		}
		public void setMoveParam(int maxTime, Vector3 pos, Vector3 scale, Vector3 rota) {
			init ();
			setMaxTime (maxTime);
			setMovePosition (pos);
			setMoveScale (scale);
			setMoveRota (rota);
			setLoopFlag (false);
		}
		/// <summary>
		/// A maxTime of 0 makes updateMove apply the flip on its first step and report completion.
		/// </summary>
		public void setMoveFlipXParam(bool flip) {
			init ();
			setMaxTime (0);
			moveFlip.use_x = true;
			moveFlip.flipX = flip;
			moveFlip.useFlag = true;
			setLoopFlag (false);
		}
		public void setMoveFlipYParam(bool flip) {
			init ();
			setMaxTime (0);
			moveFlip.use_y = true;
			moveFlip.flipY = flip;
			moveFlip.useFlag = true;
			setLoopFlag (false);
		}
		/// <summary>
		/// Only position is shaken; the moveStatus deltas stay zero after init.
		/// </summary>
		public void setMoveShakeParam(int maxTime, Vector3 shakePos) {
			init ();
			setMaxTime (maxTime);
			moveShake.useFlag = true;
			moveShake.position = shakePos;
			setLoopFlag (false);
		}
		/// <summary>
		/// Speeds are given here and setMoveTime derives the step count, so it must run last, after
		/// the targets and speeds above are stored.
		/// </summary>
		public void setMoveToParam(Vector3 toPos, Vector3 toScale, Vector3 toRota, Vector3 pos, Vector3 scale, Vector3 rota) {
			init ();
			setMoveToPosition (toPos);
			setMoveToScale (toScale);
			setMoveToRota (toRota);
			moveTo.endMoveToFlag = true;
			setMovePosition (pos);
			setMoveScale (scale);
			setMoveRota (rota);
			setLoopFlag (false);
			setMoveTime ();
		}
		/// <summary>
		/// The step count is given here, and setStatusMoveToTime derives the speeds from the
		/// sprite's current values once the targets are set.
		/// </summary>
		public void setMoveToParam(int maxTime, Vector3 toPos, Vector3 toScale, Vector3 toRota) {
			init ();
			setMaxTime (maxTime);
			moveTo.endMoveToFlag = true;
			setMoveToPosition (toPos);
			setMoveToScale (toScale);
			setMoveToRota (toRota);
			setStatusMoveToTime (maxTime);
			setLoopFlag (false);
		}
		/// <summary>
		/// The colour delta is taken from the sprite's colour at call time.
		/// </summary>
		public void setMoveColorToParam(int maxTime, Color toCol) {
			init ();
			setMaxTime (maxTime);
			setColorUseFlag (true);
			setMoveToColor (toCol);
			setColorStatusMoveToTime (maxTime);
			setLoopFlag (false);
		}


}
