using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the touch once a frame and hands it to every registered gesture, since each GameButton
/// and GameScrollArea tests itself whether the touch is inside it. It must update before the
/// components that poll those gestures.
/// </summary>
[DefaultExecutionOrder(-100)]
public class InputGestureManager : SingletonMonoBehaviour<InputGestureManager> {

	/// <summary>
	/// A release this far (screen units) from the press is also a flick.
	/// </summary>
	private const float FLICK_DISTANCE = 20.0f;

	private List<InputGesture> gestureList = new List<InputGesture>();
	private Vector3 downPosition = Vector3.zero;
	private float downTime = 0.0f;

	/// <summary>
	/// Kept in Order; gestures of equal Order stay in the order they registered.
	/// </summary>
	public void RegisterGesture(InputGesture gesture) {
		int index = gestureList.FindIndex(g => g.Order > gesture.Order);
		if (index < 0) {
			gestureList.Add(gesture);
		} else {
			gestureList.Insert(index, gesture);
		}
	}

	public void UnregisterGesture(InputGesture gesture) {
		gestureList.Remove(gesture);
	}

	void Update() {
		GestureInfo info = new GestureInfo();
		info.ScreenPosition = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			downPosition = info.ScreenPosition;
			downTime = 0.0f;
		} else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
			downTime += Time.deltaTime;
		}
		info.DragDistance = info.ScreenPosition - downPosition;
		info.DeltaTime = downTime;

		// A copy, since a handler may create or destroy gestures.
		foreach (InputGesture gesture in new List<InputGesture>(gestureList)) {
			if (!gesture.IsGestureProcess(info)) {
				continue;
			}
			if (Input.GetMouseButtonDown(0)) {
				gesture.OnGestureDown(info);
			} else if (Input.GetMouseButton(0)) {
				gesture.OnGestureDrag(info);
			}
			if (Input.GetMouseButtonUp(0)) {
				gesture.OnGestureUp(info);
				if (info.DragDistance.magnitude >= FLICK_DISTANCE) {
					gesture.OnGestureFlick(info);
				}
			}
		}
	}
}
