/*
 * Turns a sprite toward a camera and picks one of eight direction numbers from the resulting yaw;
 * the attached WorldSpriteAnime components use that number to choose frames. create builds the
 * GameObject under a parent, loads the sprite sheet and shows the first frame. The owner must then
 * call update every frame, which turns the sprite, sets way and the flip, and ticks every anime in
 * m_animes.
 */
using UnityEngine;
using System.Collections.Generic;
public class WorldSprite : MonoBehaviour
{
	[SerializeField]
	private Transform m_cameraTrans ;
	[SerializeField]
	private string m_filePath ;

	[SerializeField]
	private Transform m_parentTrans ;
	
	public SpriteRenderer m_spriteRenderer ;
	public Sprite[] m_sprites ;

    public List< WorldSpriteAnime > m_animes = new List<WorldSpriteAnime>();
    /// <summary>
    /// Direction number, 1 to 4 or 6 to 9, used as the row index into each anime's pattern lists;
    /// update sets it from the facing unless setAutoWayModeFlag(false) has been called, after which
    /// only setWay changes it.
    /// </summary>
    public int way = 8 ;
    private bool autoWayModeFlag = true;
	
    public static WorldSprite create ( Camera camera , GameObject parent , string filePath )
    {
        GameObject gameObject = new GameObject( "WorldSprite" );
        var component = gameObject.AddComponent< WorldSprite >();
        component.m_cameraTrans = camera.transform;
        component.m_parentTrans = parent.transform;
        component.transform.parent = parent.transform;
        component.m_filePath = filePath;
        // The layer is fixed at 11 rather than copied from the parent.
        component.gameObject.layer = 11 ;
        component.init();
        return component;
    }
	
	void init()
	{
        m_sprites = Resources.LoadAll<Sprite> ( m_filePath );
        m_spriteRenderer = gameObject.AddComponent<SpriteRenderer>( );
        m_spriteRenderer.sprite = m_sprites[0];
	}
	
	public void update()
	{
        // LookAt aims the local +Z axis at the camera, and the yaw that results decides the
        // direction before the final turn.
        transform.LookAt(m_cameraTrans);
        Vector3 rota = transform.localEulerAngles;
        Vector3 fixRota = rota;
        if( fixRota.y < 0 )
        {
            fixRota.y += 360 ;
        }
        // The yaw is truncated to whole degrees in 0 to 359: for example, 203.7 becomes 203, which
        // falls in 202.5 to 247.5 and gives way 1.
        fixRota.y = ( (int )fixRota.y ) % 360;
        bool xIvFlag = false;
        int fixway = way;
        if( autoWayModeFlag == true )
        {
        if( (fixRota.y >= 0 && fixRota.y < 22.5f ) || ( fixRota.y >= 360 - 24.5f && fixRota.y <= 360 ) )
        {
            fixway = 8 ;
        }
        else if( fixRota.y >= 22.5f && fixRota.y < 67.5f )
        {
            fixway = 9 ;
        }
        else if( fixRota.y >= 67.5f && fixRota.y < 112.5f )
        {
            fixway = 6 ;
        }
        else if( fixRota.y >= 112.5f && fixRota.y < 157.5f )
        {
            fixway = 3 ;
        }
        else if( fixRota.y >= 157.5f && fixRota.y < 202.5f )
        {
            fixway = 2 ;
        }
        else if( fixRota.y >= 202.5f && fixRota.y < 247.5f )
        {
            fixway = 1 ;
        }
        else if( fixRota.y >= 247.5f && fixRota.y < 292.5f )
        {
            fixway = 4 ;
        }
        else if( fixRota.y >= 292.5f && fixRota.y < 337.5f )
        {
            fixway = 7 ;
        }
        }
        way = fixway;
        // Directions 9, 6 and 3 reuse their opposite side's frames mirrored, so the renderer flips
        // X for them.
        if( way == 6 || way == 3 || way == 9 )
        {
            xIvFlag = true ;
        }
        m_spriteRenderer.flipX = xIvFlag;
        // Turns the sprite 180 degrees about Y after LookAt and zeroes pitch and roll, keeping it
        // upright.
        transform.localEulerAngles = new Vector3( 0f , transform.localEulerAngles.y - 180 , 0f );

        foreach( var anime in m_animes )
        {
            anime.update();
        }
	}

    public WorldSpriteAnime addAnime( string name , List<string> putterns )
    {
        WorldSpriteAnime newanime = WorldSpriteAnime.create( name , this , putterns );
        m_animes.Add( newanime );
        return newanime;
    }

    /// <summary>
    /// Gives each anime whose name matches one extra update, on top of the regular tick from
    /// update.
    /// </summary>
    public void useAnime( string name )
    {
        foreach( var anime in m_animes )
        {
            if( anime.name == name )
            {
                anime.update();
            }
        }
    }

	public void setPosition( Vector3 vec )
	{
        gameObject.transform.localPosition = vec ;
	}
	public void setPosition( float x , float y , float z )
	{
        setPosition( new Vector3( x , y , z ) );
	}

	public void setRota( Vector3 vec )
	{
        gameObject.transform.localEulerAngles = vec;
	}
	public void setRota( float x , float y , float z )
	{
        setRota( new Vector3( x , y , z ) );
	}

	public void setScale( Vector3 vec )
	{
        gameObject.transform.localScale = vec;
	}
	public void setScale( float x , float y , float z )
	{
        setScale( new Vector3( x , y , z ) );
	}

    /// <summary>
    /// index must fall within the loaded sprite array.
    /// </summary>
    public void setPuttern( int index )
    {
        m_spriteRenderer.sprite = m_sprites[ index ];
    }

    public void setWay( int way )
    {
        this.way = way ;
    }

    public void setAutoWayModeFlag( bool flag )
    {
        autoWayModeFlag = flag ;
    }
}
