using UnityEngine;

/// <summary>
/// A touch-dragged area that moves its children: its drawn position is the position set on it
/// plus the scroll. x is kept between min.x and max.x, y between -max.y and -min.y, so a list that
/// sets min (0, -overflow) scrolls its content up with a positive scroll.y. Where the limits
/// cross, the lower one wins, so short content stays at the top.
/// </summary>
public class GameScrollArea : BaseSprite, InputGesture {

	private Camera _camera;
	protected Vector2 m_size = Vector2.zero;
	/// <summary>
	/// Top-left corner like GameButton's: y is the top edge and height extends downward.
	/// </summary>
	protected Rect m_enableRect = new Rect(0, ComConst.WINDOW_SIZE_H, ComConst.WINDOW_SIZE_W, ComConst.WINDOW_SIZE_H);

	protected Vector2 m_scroll = Vector2.zero;
	protected Vector2 m_minScroll = Vector2.zero;
	protected Vector2 m_maxScroll = Vector2.zero;
	protected bool m_isScroll = true;
	protected bool m_isFlick = false;

	// ドラッグ
	protected bool m_isDrag = false;
	protected Vector2 m_touchPos = Vector2.zero;
	protected Vector2 m_flickSpeed = Vector2.zero;

	// 自動スクロール
	protected bool m_isAutoScroll = false;
	protected int m_autoScrollTime = 0;
	protected int m_autoScrollCount = 0;
	protected Vector2 m_autoScrollStart = Vector2.zero;
	protected Vector2 m_autoScrollTarget = Vector2.zero;

	public static GameScrollArea create(Camera camera, Vector2 size) {
		GameObject obj = new GameObject("GameScrollArea");
		GameScrollArea instance = obj.AddComponent<GameScrollArea>();
		instance.setObjectType(instance.GetType());
		instance._camera = camera;
		instance.m_size = size;
		return instance;
	}

	private void OnEnable() {
		SingletonMonoBehaviour<InputGestureManager>.Instance.RegisterGesture(this);
	}

	private void OnDisable() {
		if (SingletonMonoBehaviour<InputGestureManager>.Instance != null)
			SingletonMonoBehaviour<InputGestureManager>.Instance.UnregisterGesture(this);
	}

	void Start() {
		baseStart();
	}

	void Update() {
		updateForced();
		baseUpdate();
	}

	/// <summary>
	/// One tick of the auto scroll, or of the flick's slowing glide.
	/// </summary>
	public void updateForced() {
		if (m_isAutoScroll) {
			m_autoScrollCount++;
			// A time of 0 jumps to the target on the first tick.
			if (m_autoScrollCount >= m_autoScrollTime) {
				m_isAutoScroll = false;
				setScroll(m_autoScrollTarget.x, m_autoScrollTarget.y);
			} else {
				float rate = (float)m_autoScrollCount / m_autoScrollTime;
				setScroll(m_autoScrollStart.x + (m_autoScrollTarget.x - m_autoScrollStart.x) * rate,
					m_autoScrollStart.y + (m_autoScrollTarget.y - m_autoScrollStart.y) * rate);
			}
		} else if (!m_isDrag && m_flickSpeed != Vector2.zero) {
			setScroll(m_scroll.x + m_flickSpeed.x, m_scroll.y + m_flickSpeed.y);
			m_flickSpeed = m_flickSpeed * 0.9f;
			if (m_flickSpeed.magnitude < 0.5f) {
				m_flickSpeed = Vector2.zero;
			}
		} else {
			// Limits may have changed since the last scroll.
			setScroll(m_scroll.x, m_scroll.y);
		}
	}

	public void setSize(float w, float h) {
		m_size = new Vector2(w, h);
	}

	public void setMinScroll(float x, float y) {
		m_minScroll = new Vector2(x, y);
	}

	public void setMinScroll(Vector2 scroll) {
		m_minScroll = scroll;
	}

	public Vector2 getMinScroll() {
		return m_minScroll;
	}

	public void setMaxScroll(float x, float y) {
		m_maxScroll = new Vector2(x, y);
	}

	public void setMaxScroll(Vector2 scroll) {
		m_maxScroll = scroll;
	}

	/// <summary>
	/// Moves the area by the change of scroll, after clamping it to the limits.
	/// </summary>
	public void setScroll(float x, float y) {
		x = x <= m_maxScroll.x ? x : m_maxScroll.x;
		x = x >= m_minScroll.x ? x : m_minScroll.x;
		y = y <= -m_minScroll.y ? y : -m_minScroll.y;
		y = y >= -m_maxScroll.y ? y : -m_maxScroll.y;
		m_localPosition = new Vector3(m_localPosition.x + x - m_scroll.x, m_localPosition.y + y - m_scroll.y, m_localPosition.z);
		m_scroll = new Vector2(x, y);
	}

	public Vector2 getScroll() {
		return m_scroll;
	}

	/// <summary>
	/// Scrolls evenly to target over time updates (one a frame).
	/// </summary>
	public void setAutoScroll(int time, Vector2 target) {
		m_isAutoScroll = true;
		m_autoScrollTime = time;
		m_autoScrollCount = 0;
		m_autoScrollStart = m_scroll;
		m_autoScrollTarget = target;
		m_flickSpeed = Vector2.zero;
	}

	public bool isAutoScrollFlag() {
		return m_isAutoScroll;
	}

	public void stopAutoScroll() {
		m_isAutoScroll = false;
	}

	public void setScrollFlag(bool flag) {
		m_isScroll = flag;
		m_isDrag = false;
		m_flickSpeed = Vector2.zero;
	}

	public void setFlickFlag(bool flag) {
		m_isFlick = flag;
	}

	public void setEnableRect(float x, float y, float w, float h) {
		m_enableRect = new Rect(x, y, w, h);
	}

	public int Order {
		get {
			return 0;
		}
	}

	public bool IsGestureProcess(GestureInfo info) {
		return true;
	}

	public void OnGestureDown(GestureInfo info) {
		Vector2 touchPos = getTouchPosition(info);
		if (m_isScroll && checkTouch(touchPos)) {
			m_isDrag = true;
			m_touchPos = touchPos;
			m_flickSpeed = Vector2.zero;
		}
	}

	public void OnGestureDrag(GestureInfo info) {
		if (!m_isDrag) {
			return;
		}
		// The finger's move in world units moves the content with it.
		Vector2 touchPos = getTouchPosition(info);
		Vector2 move = touchPos - m_touchPos;
		m_touchPos = touchPos;
		setScroll(m_scroll.x + move.x, m_scroll.y + move.y);
		// The last move goes on as a glide after release.
		m_flickSpeed = m_isFlick ? move : Vector2.zero;
	}

	public void OnGestureUp(GestureInfo info) {
		m_isDrag = false;
	}

	public void OnGestureFlick(GestureInfo info) {
		// The glide comes from the last drag move (OnGestureDrag).
	}

	private Vector2 getTouchPosition(GestureInfo info) {
		Vector3 worldPos = _camera.ScreenToWorldPoint(info.ScreenPosition);
		return new Vector2(worldPos.x, worldPos.y);
	}

	/// <summary>
	/// Inside the area (drawn position, size extending right and down) and inside the enable rect.
	/// </summary>
	private bool checkTouch(Vector2 touchPos) {
		Vector3 pos = getPositionWorld();
		return touchPos.x >= pos.x && touchPos.x <= pos.x + m_size.x &&
			touchPos.y <= pos.y && touchPos.y >= pos.y - m_size.y &&
			touchPos.x >= m_enableRect.x && touchPos.x <= m_enableRect.x + m_enableRect.width &&
			touchPos.y <= m_enableRect.y && touchPos.y >= m_enableRect.y - m_enableRect.height;
	}
}
