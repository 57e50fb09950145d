/*
 * Scrolls this plane's ground texture to fake travel across a large world, steering by yawing a
 * camera base and optionally easing the camera's height and pitch. Input arrives through
 * updateMouse or setMoveParam as a one-frame speed change and turn rate. update folds that input
 * into a decaying, clamped scrollSpeed, turns the camera base, slides the material offset along
 * the base's forward direction and then ticks every registered event object. Update calls update
 * only when isAutoUpdate is set; otherwise the owner must call it. Start must run first, since it
 * finds the camera, base, player marker, sky scroller and front renderers by scene object name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldPlaneObject : MonoBehaviour
{
	/// <summary>
	/// Speed change per frame for a held arrow key, or per unit of val for a drag.
	/// </summary>
	private const float MOVE_SPEED = 0.01f;
	/// <summary>
	/// Turn rate in degrees per second, applied to the camera base through Time.deltaTime.
	/// </summary>
	private const float MOVE_ROTA = 90f;

	public Vector2 worldSize = new Vector2( 250f , 250f ) ;
    public bool isAutoUpdate;
    /// <summary>
    /// Speed that movement restarts from once scrollSpeed has come to rest at zero; set by
    /// setInitScrollSpeed.
    /// </summary>
    float initscrollSpeed ;
    /// <summary>
    /// Current texture scroll speed, decayed by 5% on each update and clamped to plus or minus
    /// m_maxSpeed.
    /// </summary>
    float scrollSpeed ;
    private float m_maxSpeed = 30f ;
    /// <summary>
    /// Texture offset in UV units, with each axis kept in [0,1) by Mathf.Repeat; y carries the
    /// world z motion.
    /// </summary>
    [SerializeField]
    private Vector2 offset = new Vector2( 0f , 0f ) ;
    /// <summary>
    /// Per-frame input that updateMoveParam consumes and resets to zero, so callers must send it
    /// again every frame to keep turning or accelerating.
    /// </summary>
    private float m_moveSpeed ;
    private float m_moveRota ;
    private float m_targetCameraPosY ;
    private float m_targetCameraRotaX ;
    private float m_moveStartCameraPosY ;
    private float m_moveStartCameraRotaX ;
    /// <summary>
    /// True while an updateCamera transition is running; cleared once its duration has elapsed.
    /// </summary>
    private bool m_isMoveCamera ;
    private float m_moveCameraTimeCnt ;
    private float m_moveCamereTime ;
	private Vector3 m_startTouchPos = new Vector3( 0f , 0f , 0f ) ;
    private bool m_isTouch ;
    private bool m_isTouchStart ;
    private List<WorldEventObject> m_eventObects = new List<WorldEventObject>();

    private bool m_isLookAtMode ;
    private Transform lookAtTargetTrans ;

	[SerializeField]
	private Camera worldCamera ;
	private Transform worldCameraBaseTrans ;
	private Transform worldEndTrans ;
	private Transform playerPositionTrans ;
	private UVScroll skyUVScroll ;
	private SpriteRenderer skyFrontRenderer ;
	private SpriteRenderer groundFrontRenderer ;

	void Start()
	{
		// sharedMaterial changes the material asset used by every renderer that shares it, so the
		// offset is reset to zero at start instead of carrying over from earlier runs.
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero );

		worldCamera = GameObject.Find("World Camera").GetComponent<Camera>();
		worldEndTrans = GameObject.Find("World End").GetComponent<Transform>();
		worldCameraBaseTrans = GameObject.Find("World Camera Base").GetComponent<Transform>();
		playerPositionTrans = GameObject.Find("Player Position").GetComponent<Transform>();
		skyUVScroll = GameObject.Find("worldendsky_0").GetComponent<UVScroll>();
		skyFrontRenderer = GameObject.Find("worldskyfront").GetComponent<SpriteRenderer>();
		groundFrontRenderer = GameObject.Find("worldgroundfront").GetComponent<SpriteRenderer>();
	
	}

    public void Update()
    {
        if( isAutoUpdate )
        {
            update();
        }
    }

	public void update()
	{
        // In look-at mode input and camera easing stop, but the plane keeps scrolling at the last
        // scrollSpeed, with no decay.
        if( !m_isLookAtMode )
        {
		    updateMoveParam();
		    updateMoveCamera();
        }
		Vector3 speedDir;
		float  speedx;
		float  speedz;

		// Scrolling follows the camera base's world-space forward direction, so yawing the base
		// changes which way the ground slides.
		speedDir = worldCameraBaseTrans.TransformDirection( Vector3.forward );

        speedx = speedDir.x * scrollSpeed ;
        speedz = worldCameraBaseTrans.TransformDirection( Vector3.forward ).z * scrollSpeed;

		float x; 
		float z; 
		// Repeat wraps the value into [0,1): for example, an offset of 0.98 plus a step of 0.05
		// gives 0.03, which keeps the texture tiling seamless.
		x = Mathf.Repeat( offset.x + speedx * Time.deltaTime , 1f );
		z = Mathf.Repeat( offset.y + speedz * Time.deltaTime , 1f );

		offset = new Vector2( x , z );
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset );


        // Event objects are ticked in the order they were registered, after the scroll has been
        // applied.
        foreach( var obj in m_eventObects )
        {
            obj.update();
        }

	}
    public void updateMouse( Vector2 vec , float val )
    {
        float dSpeed = 0f;
        float rota = 0f;
        // The drag vector is normalized, so only its direction counts and val sets the size: vec
        // (0,2) with val 1 gives dSpeed -0.01 and no turn.
        Vector2 dir = vec.normalized;
        rota = dir.x * MOVE_ROTA * val;
        dSpeed = dir.y * -MOVE_SPEED * val;

        if( Input.GetKey( "up" ) )
        {
            dSpeed -= MOVE_SPEED ;
        }
        if( Input.GetKey( "down" ) )
        {
            dSpeed += MOVE_SPEED ;
        }
        // Arrow keys add to the speed change, but left and right replace any turn from the drag
        // outright.
        if( Input.GetKey( "left" ) )
        {
            rota = -MOVE_ROTA ;
        }
        if( Input.GetKey( "right" ) )
        {
            rota = MOVE_ROTA ;
        }
        setMoveParam( dSpeed , rota );
    }
    public void setMoveParam( float dSpeed , float moveRota )
    {
        m_moveSpeed = dSpeed;
        m_moveRota = moveRota;
    }

    private void updateMoveParam()
    {
        // Decay is applied once per call and is not scaled by deltaTime, so how fast the plane
        // slows depends on frame rate; for example, 10 becomes 9.5 before this frame's input is
        // added.
        scrollSpeed*= 0.95f;
        float dRota = m_moveRota * Time.deltaTime;
		Vector3 curRota = worldCameraBaseTrans.localEulerAngles ;
		worldCameraBaseTrans.localEulerAngles = new Vector3( curRota.x , curRota.y + dRota , curRota.z );
        skyUVScroll.addScrollSpeed( m_moveRota / 360 , 0 );
        // Motion restarts from initscrollSpeed only when fully stopped and input is present; speed
        // reaches exactly zero only through the snap below.
        if( scrollSpeed == 0 && m_moveSpeed != 0 )
        {
            scrollSpeed = initscrollSpeed ;
        }
        scrollSpeed += m_moveSpeed;

        // Tiny speeds are snapped to zero so decay ends instead of creeping toward zero forever,
        // which lets the restart check fire.
        if( Mathf.Abs( scrollSpeed ) <= 0.0001f )
        {
            scrollSpeed = 0f ;
        }

        if( scrollSpeed >= m_maxSpeed )
        {
            scrollSpeed = m_maxSpeed ;
        }
        if( scrollSpeed <= -m_maxSpeed )
        {
            scrollSpeed = -m_maxSpeed ;
        }

        m_moveSpeed = 0f;
        m_moveRota = 0f;
    }

    private void updateMoveCamera()
    {
        if( !m_isMoveCamera )
        {
            return;
        }
        Vector3 curTrans = worldCamera.transform.localPosition ;
        Vector3 curRota = worldCamera.transform.localEulerAngles ;
        m_moveCameraTimeCnt += Time.deltaTime ;
        // A duration of zero or less snaps the camera to the target on the first tick.
        if( m_moveCameraTimeCnt >= m_moveCamereTime )
        {
            worldCamera.transform.localPosition = new Vector3( curTrans.x , m_targetCameraPosY , curTrans.z ); 
            worldCamera.transform.localEulerAngles = new Vector3( m_targetCameraRotaX , curRota.y , curRota.z ); 
            m_isMoveCamera = false;
        }
        else
        {
            // Elapsed time as a whole-number percent: a duration of 0.5 with 0.2 elapsed gives
            // 2000/50 = 40.
            Int32 cntTime = ( int )( m_moveCameraTimeCnt * 10000 ) / (int)( m_moveCamereTime * 100 );
            // Both ends are rounded up to tenths before taking the distance: start 11 and target
            // 20 give 9, which at 40% becomes 3.6, placing the camera at 14.6.
            float subCameraPosY = ( Mathf.Ceil( m_targetCameraPosY * 10 ) - Mathf.Ceil(m_moveStartCameraPosY * 10) ) / 10;
            subCameraPosY = subCameraPosY * cntTime / 100;
            float subCameraRotaX = (Mathf.Ceil( m_targetCameraRotaX * 10) -Mathf.Ceil(m_moveStartCameraRotaX * 10 )  ) / 10;
            subCameraRotaX = subCameraRotaX * cntTime / 100;
            worldCamera.transform.localPosition = new Vector3( curTrans.x , m_moveStartCameraPosY + subCameraPosY , curTrans.z ); 
            worldCamera.transform.localEulerAngles = new Vector3( m_moveStartCameraRotaX + subCameraRotaX , curRota.y , curRota.z ); 
        }
    }

    /// <summary>
    /// Entering look-at mode suspends input handling and camera easing in update; the target
    /// transform is stored here.
    /// </summary>
    public void setLookAtObject( Transform targetTrans )
    {
        lookAtTargetTrans = targetTrans;
        m_isLookAtMode = true;
    }

    public void updateArena()
    {
        
    }

	/// <summary>
	/// Starts an eased move from the camera's current local height and pitch to the targets over
	/// time seconds; update advances the move and isMoveCamera reports when it has finished.
	/// </summary>
	public void updateCamera( float targetPosY , float targetRotaX , float time )
	{
        Vector3 curTrans = worldCamera.transform.localPosition ;
        Vector3 curRota = worldCamera.transform.localEulerAngles ;
        m_isMoveCamera = true;
        m_moveCameraTimeCnt = 0f;
        m_moveCamereTime = time ;
        setTargetCameraParam( targetPosY , targetRotaX );
        m_moveStartCameraPosY = curTrans.y;
        m_moveStartCameraRotaX = curRota.x;
	}
    private void setTargetCameraParam( float posY , float rotaX )
    {
        m_targetCameraPosY = posY;
        m_targetCameraRotaX = rotaX;
    }
    public bool isMoveCamera()
    {
        return m_isMoveCamera ;
    }
    public Vector2 getOffset()
    {
        return offset;
    }
    public void setOffset( Vector2 vec )
    {
        offset = vec;
    }
	public void setMaxSpeed( float speed )
    {
        m_maxSpeed = speed ;
    }
    public Vector2 getWorldSize()
    {
        return worldSize;
    }
    public Vector3 getWorldCameraRota()
    {
        return worldCamera.transform.localEulerAngles ;
    }

    public Vector3 getPlayerWorldPosition()
    {
        return playerPositionTrans.position;
    }

    public void addEventObject( WorldEventObject obj )
    {
        m_eventObects.Add( obj );
    }

    public void setGroundColor( Color col )
    {
        groundFrontRenderer.color = col; 
    }
    public void setSkyColor( Color col )
    {
        skyFrontRenderer.color = col; 
    }

    public void setInitScrollSpeed( float speed )
    {
        initscrollSpeed = speed;
    }

    /// <summary>
    /// Sets the base's yaw to an absolute value, unlike updateMoveParam, which adds to it; pitch
    /// and roll are kept.
    /// </summary>
    public void setWorldCameraBaseRota( float rota )
    {
        Vector3 curRota = worldCameraBaseTrans.localEulerAngles ;
		worldCameraBaseTrans.localEulerAngles = new Vector3( curRota.x , rota , curRota.z );
    }
 }
