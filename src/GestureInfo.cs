using UnityEngine;

/// <summary>
/// One frame of a touch, as InputGestureManager reads it.
/// </summary>
public class GestureInfo {

	// タッチ位置(スクリーン座標)
	public Vector3 ScreenPosition;
	// 押してから離すまでの距離(スクリーン座標)
	public Vector3 DragDistance;
	// 押してからの経過時間
	public float DeltaTime;
}
