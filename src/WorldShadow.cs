/*
 * Shows a sprite shadow as a child of a world event object, loading its frames from a Resources
 * path and offering setters for transform, colour and a stored base scale. Build instances with
 * create, because it sets the parent and file path before init reads them.
 */
using UnityEngine;

public class WorldShadow : MonoBehaviour
{
	[SerializeField]
	private string m_filePath ;

	[SerializeField]
	private Transform m_parentTrans ;
	
	public SpriteRenderer m_spriteRenderer ;
	public Sprite[] m_sprites ;

    /// <summary>
    /// Kept apart from the transform: setScale does not read it, so callers have to combine the two
    /// themselves.
    /// </summary>
    float baseScale = 1f;

    public static WorldShadow create( WorldEventObject parent , string filePath )
    {
        // The shadow takes the parent's layer so that the same cameras render both the shadow and
        // its owner.
        GameObject gameObject = new GameObject( "WorldShadow" );
        var component = gameObject.AddComponent< WorldShadow >();
        component.m_parentTrans = parent.transform;
        component.transform.parent = parent.transform;
        component.m_filePath = filePath;
        component.gameObject.layer = parent.gameObject.layer;
        component.init();
        return component;
    }
	
	void init()
	{
        // Loads every sprite at the path and displays the first one; an empty result makes the
        // index throw.
        m_sprites = Resources.LoadAll<Sprite> ( m_filePath );
        m_spriteRenderer = gameObject.AddComponent<SpriteRenderer>( );
        m_spriteRenderer.sprite = m_sprites[0];
	}
	
	/// <summary>
	/// Position relative to the parent event object, whereas setWorldPosition works in world space.
	/// </summary>
	public void setPosition( Vector3 vec )
	{
        gameObject.transform.localPosition = vec ;
	}
	public void setPosition( float x , float y , float z )
	{
        setPosition( new Vector3( x , y , z ) );
	}
	
	public void setWorldPosition( Vector3 vec )
	{
        gameObject.transform.position = vec;
    }
	public void setWorldPosition( float x , float y , float z )
	{
        setWorldPosition( new Vector3( x , y , z ) );
	}
	public Vector3 getWorldPosition()
	{
        return gameObject.transform.position ;
	}



	public void setRotation( Vector3 vec )
	{
		transform.localEulerAngles = vec ;
	}
	public void setRotation( float x , float y , float z )
	{
        setRotation( new Vector3( x , y , z ) );
	}

	public void setBaseScale( float scale )
	{
        baseScale = scale;
	}
	public float getBaseScale( )
	{
        return baseScale ;
	}

	public void setScale( Vector3 vec )
	{
        gameObject.transform.localScale = vec;
	}
	public void setScale( float  scale )
	{
        setScale( new Vector3( scale , scale , scale ) );
	}
	public void setScale( float x , float y , float z )
	{
        setScale( new Vector3( x , y , z ) );
	}

    public void setColor( Color col )
    {
        m_spriteRenderer.color = col;
    }
    public void setColor( float r , float g , float b , float a )
    {
        setColor( new Color( r , g , b , a ) );
    }
}
