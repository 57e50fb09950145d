/*
 * A rectangular touch area that turns InputGestureManager callbacks into per-frame button states.
 * Each gesture handler converts the screen position to world space through the given camera. It
 * then tests the point against the button's own rect and a wider enable rect, and on success sets
 * flags that callers poll through isButtonAction or the isTouch getters. LateUpdate clears the
 * one-shot flags and advances the double-tap timer every frame, and Update drops a press when the
 * button itself moves. The object receives gestures only between OnEnable and OnDisable.
 */
using UnityEngine;

// GameButton
public class GameButton : BaseSprite, InputGesture {

    //ボタンの動作判定
    public enum ACTION_TYPE {
        /// <summary>
        /// Selects which flag isButtonAction reports; NULL, and any value not listed in its switch,
        /// makes it report false.
        /// </summary>
        DOWN_START,
        DOWN,
        UP,
        DOUBLE_TAP,
        FLICK,
        NULL = -1
    }

    private Camera _camera;
    private float FlickDeltaTime {
        get;
        set;
    }
    private Vector3 AutoScrollDirection {
        get;
        set;
    }
    protected bool m_isTouch = false;
    protected bool m_isTouchDown = false;
    protected bool m_isTouchStart = false;
	/// <summary>
	/// Copy of the press-start flag that, unlike m_isTouchStart, survives LateUpdate; OnGestureUp
	/// needs it to know that the press began inside the button.
	/// </summary>
	protected bool m_isTouchStart_save = false;
    protected bool m_isTouchEnd = false;
    protected bool m_isDoubleTap = false;
    protected bool m_isFlick = false;

    private GameSprite m_debugSprite;
    protected ACTION_TYPE m_actionType;

    private Vector3 m_oldPosition = Vector3.zero;
    /// <summary>
    /// Movement per frame, in world units on each axis, that Update tolerates before it treats the
    /// button as moved and cancels a press.
    /// </summary>
    private Vector2 m_permissibleRange = new Vector2(10, 10);
    protected Vector2 m_size = Vector2.zero;
    /// <summary>
    /// Gestures outside this rect are ignored even when they are over the button. Like the button
    /// rect, it extends right and downward from (x, y), so the default covers x 0..640 and y
    /// 0..960.
    /// </summary>
    protected Rect m_enableRect = new Rect(0, 960, 640, 960);

    private float _focus_distance = 10.0f;

    protected Vector2 m_touchPos = new Vector2(0, 0);
    /// <summary>
    /// Seconds since the last completed tap, capped at 99999. The large start value keeps the very
    /// first tap from counting as a double tap against the doubleTapTime limit.
    /// </summary>
    protected float tapDiffTime = 99999.0f;
    protected float doubleTapTime = 0.3f;

    protected int m_flickWay = 0;

    /// <summary>
    /// Both default colours have zero alpha, so the debug box stays invisible until setNormalColor
    /// or setTouchColor supplies a visible colour.
    /// </summary>
    protected Color normalColor = new Color(1.0f, 1.0f, 1.0f, 0f);
    protected Color touchColor = new Color(1.0f, 1.0f, 1.0f, 0f);

    public static GameButton create(Camera camera, Vector2 size) {
        return create(camera, size, null);
    }

    /// <summary>
    /// Without a path no SpriteRenderer is added. With a path, every sprite under that Resources
    /// path is loaded into m_sprites and the first one is shown.
    /// </summary>
    static GameButton create(Camera camera, Vector2 size, string filePath) {
        GameObject obj = new GameObject("GameButton");
        GameButton instance = obj.AddComponent<GameButton>();
        if (filePath != null) {
            instance.m_sprites = Resources.LoadAll<Sprite>(filePath);
            instance.m_spriteRenderer = obj.AddComponent<SpriteRenderer>();
            instance.m_spriteRenderer.sprite = instance.m_sprites[0];
        }
        instance._camera = camera;
        instance.m_size = size;
        return instance;
    }

    public void setSize(float w, float h) {
        m_size = new Vector2(w, h);
    }

    public Vector2 getSize() {
        return m_size;
    }

    public void setActionType(ACTION_TYPE type) {
        m_actionType = type;
    }

    public ACTION_TYPE getActionType() {
        return m_actionType;
    }

    private void OnEnable() {
        // Subscribes to gesture callbacks. OnDisable removes the subscription but skips the call
        // when the manager singleton is already null.
        SingletonMonoBehaviour<InputGestureManager>.Instance.RegisterGesture(this);
    }

    private void OnDisable() {
        if (SingletonMonoBehaviour<InputGestureManager>.Instance != null)
            SingletonMonoBehaviour<InputGestureManager>.Instance.UnregisterGesture(this);
    }

    // Use this for initialization
    void Start() {
        // The box is scaled to m_size and starts in normalColor; it is the sprite whose colour the
        // handlers switch on drag and release.
        m_debugSprite = GameSprite.create("system/box_1");
        addChild(m_debugSprite);
        m_debugSprite.setScale(m_size);
        m_debugSprite.setColor(normalColor);
        m_oldPosition = base.gameObject.transform.position;
        baseStart();
    }

    // Update is called once per frame
    void Update () {
		baseUpdate();
        //---
        {
            //移動システムがない場合に親が動いたかどうかチェックする
            Vector3 nowOldPosition = gameObject.transform.position;
            // Compares this frame's position with last frame's. A jump beyond m_permissibleRange
            // on x or y, e.g. 15 units, cancels any press, zeroes the tap timer and restores the
            // normal colour.
            if (m_oldPosition.x - m_permissibleRange.x <= nowOldPosition.x &&
                m_oldPosition.x + m_permissibleRange.x >= nowOldPosition.x &&
                m_oldPosition.y - m_permissibleRange.y <= nowOldPosition.y &&
                m_oldPosition.y + m_permissibleRange.y >= nowOldPosition.y) {
                //許容値内
            } else {
                m_isTouch = false;
                m_isTouchDown = false;
				m_isTouchStart_save = false;
				m_isTouchStart = false;
                m_isTouchEnd = false;
                m_isDoubleTap = false;
                tapDiffTime = 0.0f;
                //色を戻す
                m_debugSprite.setColor(normalColor);
            }
        }
        m_oldPosition = gameObject.transform.position;
    }

    void LateUpdate() {
        // Clears the one-shot flags every frame, so isTouchStart, isTouchEnd, isDoubleTap and
        // isFlick read true only until the next LateUpdate after the callback that set them.
        // Meanwhile the tap timer accumulates for the double-tap test.
        tapDiffTime += Time.deltaTime;
        tapDiffTime = tapDiffTime <= 99999.0f ? tapDiffTime : 99999.0f;
        m_isTouchStart = false;
        m_isTouchEnd = false;
        m_isDoubleTap = false;
        m_isFlick = false;
        m_flickWay = 0;
    }

    void FixedUpdate() {
        draw();
    }

    public int Order {
        get
        {
            // Fixed priority value reported to InputGestureManager; IsGestureProcess below accepts
            // every gesture.
            return 9999;
        }
    }

    public bool IsGestureProcess(GestureInfo info) {
        return true;
    }

    public void OnGestureDown(GestureInfo info) {
		Vector2 touchPos = getTouchPosition (info);
        m_touchPos = touchPos;
		// A press counts only if it lands inside both the button rect and the enable rect; the
		// colour switches to touchColor only on a later drag.
		if(checkTouch(touchPos) && checkEnableRect(touchPos))
        {
            m_isTouch = true;
            m_isTouchDown = true;
            m_isTouchStart = true;
			m_isTouchStart_save = true;
        }
    }

    public void OnGestureUp(GestureInfo info) {
		Vector2 touchPos = getTouchPosition (info);
		m_touchPos = touchPos;
		if(checkTouch(touchPos) && checkEnableRect(touchPos))
        {
			// A release counts as a tap only when the press also began inside. Double-tap example:
			// a first tap resets the timer to 0, LateUpdate adds about 0.016 per frame, and a
			// second tap ending 0.25 s later passes the 0.3 s test.
			m_isTouchEnd = m_isTouchStart_save ? true : false;
            //ダブルタップ判定
            if (m_isTouchEnd && tapDiffTime <= doubleTapTime) {
                m_isDoubleTap = true;
            }
            //この操作で瞬発的な操作だと判断できればタップ時間をリセット
            if (m_isTouchEnd) {
                tapDiffTime = 0.0f;
            }
        }
        // The press state is cleared wherever the release lands.
        m_isTouch = false;
        m_isTouchDown = false;
		m_isTouchStart_save = false;

        m_debugSprite.setColor(normalColor);
    }

    public void OnGestureDrag(GestureInfo info) {
		Vector2 touchPos = getTouchPosition (info);
		m_touchPos = touchPos;
        // Only a press that started inside is tracked. Leaving the rect clears m_isTouchDown while
        // m_isTouch stays set, so dragging back in resumes the hold.
        if(isTouch()){
			if (checkTouch (touchPos) && checkEnableRect (touchPos)) {
                m_isTouchDown = true;
                m_debugSprite.setColor(touchColor);
            } else {
                //エリア外
                m_isTouchDown = false;
            }
        }
    }

    public void OnGestureFlick(GestureInfo info) {
		Vector2 touchPos = getTouchPosition (info);
        // The drag distance is kept for checkFlick. m_isFlick is set only for FLICK buttons, and
        // only when the point is inside the enable rect, which need not be over the button.
        FlickDeltaTime = (float)info.DeltaTime;
        AutoScrollDirection = info.DragDistance;
		if(m_actionType == ACTION_TYPE.FLICK && checkFlick() && checkEnableRect(touchPos)){
            m_isFlick = true;
        }
    }

    private Vector3 ScreenToWorld(Vector3 screenpos) {
        return _camera.ScreenToWorldPoint(screenpos);
    }

	/// <summary>
	/// タッチ座標取得(Worldベース)
	/// </summary>
	protected Vector2 getTouchPosition(GestureInfo info){
		Vector3 screenPos = ScreenToWorld(info.ScreenPosition);
		return new Vector2 (screenPos.x, screenPos.y);
	}

    void AutoScroll(float delta_time) {
        if (AutoScrollDirection.magnitude <= 0.001) {
            return;
        }
        Vector3 done_value = ScreenToWorld(AutoScrollDirection);
		Debug.Log (done_value.x+":"+done_value.y);
        done_value.x = done_value.x * delta_time / FlickDeltaTime * 1.0f;
        done_value.y = done_value.y * delta_time / FlickDeltaTime * 1.0f;
        done_value.z = done_value.z * delta_time / FlickDeltaTime * 1.0f;

        //魔法の数字
        Vector3 tmp_val = AutoScrollDirection;
        tmp_val.x *= 0.8f;
        tmp_val.y *= 0.8f;
        tmp_val.z *= 0.8f;
        AutoScrollDirection = tmp_val;
    }

    protected bool checkTouch(Vector2 touchPos) {
        //---
        Rect rect;
        // The button's world position is its top-left corner. With position (100, 500) and size
        // (200, 80), the hit area is x 100..300 and y 420..500, edges included.
        Vector3 done_value = getPositionWorld();
        rect = new Rect(done_value.x, getPositionWorld().y, m_size.x, m_size.y);
        //タップの座標チェック
        if (touchPos.x >=  rect.x && touchPos.x <= rect.x+rect.width &&
            touchPos.y <= rect.y && touchPos.y >= rect.y-rect.height) {
            return true;
        }
        return false;
    }

    //--
    protected bool checkEnableRect(Vector2 touchPos) {
        //---
        Rect rect = getEnableRect();
        //タップの座標チェック
        if (touchPos.x >= rect.x && touchPos.x <= rect.x + rect.width &&
            touchPos.y <= rect.y && touchPos.y >= rect.y - rect.height) {
            return true;
        }
        return false;
    }

    protected bool checkFlick() {
        // Maps the flick vector to a direction code. The screen origin, projected at depth
        // _focus_distance, is subtracted so only the drag direction remains; after the 90-degree
        // shift, adding 720 and taking the remainder brings the angle into 0..360.
        Vector3 zero_point = ScreenToWorld(new Vector3(0, 0, _focus_distance));
        Vector2 stick_point = ScreenToWorld(AutoScrollDirection) - zero_point;
        float radian = MathUtil.getDegree(new Vector2(), new Vector2(stick_point.x, stick_point.y))-90;
        radian += 360*2;
        radian %= 360;
        int way = 0;
        // Each 45-degree sector centred on a multiple of 45 picks one code. The lines run in
        // order, so a value exactly on a boundary takes the later sector: 67.5 gives 2 rather than
        // 3. An angle of 100 gives 2, and 200 gives 4. The method stores the code in m_flickWay
        // and returns true.
        way = (radian >= 22.5f && radian <= 67.5f) ? 3 : way;
        way = (radian >= 67.5f && radian <= 112.5f) ? 2 : way;
        way = (radian >= 112.5f && radian <= 157.5f) ? 1 : way;
        way = (radian >= 157.5f && radian <= 202.5f) ? 4 : way;
        way = (radian >= 202.5f && radian <= 247.5f) ? 7 : way;
        way = (radian >= 247.5f && radian <= 292.5f) ? 8 : way;
        way = (radian >= 292.5f && radian <= 337.5f) ? 9 : way;
        way = (radian >= 337.5f && radian <= 360.0f) ? 6 : way;
        way = (radian >= 0.0f && radian <= 22.5f) ? 6 : way;
        m_flickWay = way;
        return true;
    }

    protected bool isTouch() {
        return m_isTouch;
    }

    public bool isTouchDown() {
        return m_isTouchDown;
    }

    public bool isTouchStart() {
        return m_isTouchStart;
    }

    public bool isTouchEnd() {
        return m_isTouchEnd;
    }

    public bool isDoubleTap() {
        return m_isDoubleTap;
    }

    public bool isFlick() {
        return m_isFlick;
    }

    public int getFlickWay() {
        return m_flickWay;
    }

    /// <summary>
    /// ActionTypeにあわせてアクションの判定を行う
    /// </summary>
    public bool isButtonAction() {
        switch (m_actionType) {
            //押した瞬間
            case ACTION_TYPE.DOWN_START:
                return isTouchStart();
            //押している間
            case ACTION_TYPE.DOWN:
                return isTouchDown();
            //離した時
            case ACTION_TYPE.UP:
                return isTouchEnd();
            //ダブルタップ
            case ACTION_TYPE.DOUBLE_TAP:
                return isDoubleTap();
            //フリック
            case ACTION_TYPE.FLICK:
                return isFlick();
            default:
                return false;
        }
    }

    public Vector2 getTouchPos() {
        return m_touchPos;
    }

    public void setNormalColor(Color col) {
        normalColor = col;
    }

    public void setTouchColor(Color col) {
        touchColor = col;
    }

    public void setEnableRect(float x, float y, float w, float h) {
        setEnableRect(new Rect(x, y, w, h));
    }

    public void setEnableRect(Rect rect) {
        m_enableRect = rect;
    }

    public Rect getEnableRect() {
        return m_enableRect;
    }
}
