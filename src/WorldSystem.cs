/*
 * Fronts the WorldPlaneObject found by the name "World Plane", forwarding frame updates, movement,
 * camera moves and event-object registration to it. It also maps camera height types to fixed
 * height and pitch targets. create instantiates it from a prefab, and its own Update is empty, so
 * the owner must call update.
 */
using UnityEngine;

public class WorldSystem : MonoBehaviour
{
    public WorldPlaneObject worldPlain ;
    public int cameraHeightType ; 

    void Start()
    {
        worldPlain = GameObject.Find( "World Plane").GetComponent<WorldPlaneObject>() ;
    }

    void Update()
    {

    }

    public static WorldSystem create()
    {
        var systemObject = (GameObject)Instantiate(
            ComPrefab3D.prefab_WorldSystem,
            Vector3.zero, Quaternion.identity );

        var system = systemObject.GetComponent< WorldSystem >();
        return system ;
    }

    public void update()
    {
        worldPlain.update();
    }

    public void updateMove( Vector2 diff, float val )
    {
        worldPlain.updateMouse( diff , val ) ;
    }

	/// <summary>
	/// Types 0 to 3 map to height and pitch pairs, from 11/17 for type 0 up to 60/20 for type 3;
	/// any other value is recorded without moving the camera.
	/// </summary>
	public void updateCameraHeightType( int type , float time )
    {
        if( type == 0 )
        {
            worldPlain.updateCamera( 11f , 17f , time ) ;
        }
        if( type == 1 )
        {
            worldPlain.updateCamera( 20f , 26f , time  ) ; 
        }
        if( type == 2 )
        {
            worldPlain.updateCamera( 40f , 22f , time ) ; 
        }
        if( type == 3 )
        {
            worldPlain.updateCamera( 60f , 20f , time ) ; 
        }

        cameraHeightType = type ;
	}
    public bool isMoveCamera()
    {
        return worldPlain.isMoveCamera();
    }
    public void removeChildAll()
	{
		// GetComponentInChildren<Transform> returns this object's own transform, and enumerating
		// that transform yields its direct children; Destroy takes effect at the end of the frame.
		foreach ( Transform child in this.gameObject.GetComponentInChildren<Transform>() )
		{
			Destroy ( child.gameObject );
		}
        worldPlain = null;
	}
    /// <summary>
    /// Returns the next type in the cycle 0, 1, 2, 3, 0 without storing it.
    /// </summary>
    public int nextCameraHeightType()
    {
        int type = cameraHeightType;
        type++;
        type = ( type <= 3 ) ? type : 0 ;
        return type ;
    }
    public Vector3 getWorldCameraRota()
    {
        return worldPlain.getWorldCameraRota();
    }

    public void addEventObject( WorldEventObject obj )
    {
        worldPlain.addEventObject( obj );
    }

	public void setMaxSpeed( float speed )
    {
        worldPlain.setMaxSpeed( speed );
    }
}
