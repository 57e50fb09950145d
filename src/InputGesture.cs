/// <summary>
/// Receiver of the touches InputGestureManager hands out each frame.
/// </summary>
public interface InputGesture {

	int Order { get; }

	bool IsGestureProcess(GestureInfo info);

	void OnGestureDown(GestureInfo info);

	void OnGestureUp(GestureInfo info);

	void OnGestureDrag(GestureInfo info);

	void OnGestureFlick(GestureInfo info);
}
