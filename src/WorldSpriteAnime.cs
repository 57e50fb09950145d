/*
 * Steps a WorldSprite through frame lists, one list per direction number, at a fixed interval.
 * init parses each pattern string as comma-separated sprite indices, and the list's position
 * equals the sprite's way. The string list therefore needs entries up to the highest way used,
 * which is 9. update runs from WorldSprite.update and writes directly to that sprite's renderer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldSpriteAnime : MonoBehaviour
{
	[SerializeField]
	private Transform m_cameraTrans ;
	
	[SerializeField]
	private string m_animeName ;
	[SerializeField]
	private List<string> m_animePutternStrs ;
    public List< List< int > > m_animePutturns = new List<List<int>>();
	[SerializeField]
    private float m_animeTime = 0.15f ;
	[SerializeField]
    private bool m_isLoop = true ;
	[SerializeField]
    private bool m_isUse = true ;

    private WorldSprite m_gameSprite ;

    private float	time;
	
	/// <summary>
	/// Current position within the active direction's frame list; it is kept when the direction
	/// changes.
	/// </summary>
	private int		thisputtern;
	
	private int  way;

	private int oldway;

    private bool initFlag = true;

    public static WorldSpriteAnime create( string name , WorldSprite sprite , List<string> animePutternStrs )
    {
        var component = sprite.gameObject.AddComponent< WorldSpriteAnime >();

        component.m_animeName = name;
        component.m_animePutternStrs = animePutternStrs;
        
        component.m_gameSprite = sprite;

        component.init();
        
        return component;
    }

    public void init()
    {
        m_animePutturns.Clear();
        foreach( string str in m_animePutternStrs )
        {
            List<int> putterns = StringUtil.toIntList( str , ',' );
            m_animePutturns.Add( putterns );
        }
	
		oldway = way;
        initFlag = true;
    }

	public void update()
	{
        if( !m_isUse )
        {
            return;
        }

        way = m_gameSprite.way;
		
		// On a direction change the same frame position is shown from the new direction's list, so
		// the animation phase carries over.
		if( way != oldway )
		{
			m_gameSprite.m_spriteRenderer.sprite = m_gameSprite.m_sprites[ m_animePutturns[way][thisputtern] ];
		}
		oldway = way;
        // アニメ進める
        if( initFlag )
        {
	        // The first update shows frame 0 of the current direction without advancing time.
	        m_gameSprite.m_spriteRenderer.sprite = m_gameSprite.m_sprites[ m_animePutturns[ way ][ 0 ] ];
            initFlag = false;
	        time = 0;
        }
        else{
            time += Time.deltaTime;
            if( time >= m_animeTime )
            {
                // Leftover time is kept, so with 0.15 s frames a 0.16 s tick carries 0.01 s into
                // the next frame.
                time -= m_animeTime;
                thisputtern++;
                if( thisputtern >= m_animePutturns[way].Count )
                {
                    if( m_isLoop )
                    {
                        thisputtern = 0;
                        m_gameSprite.m_spriteRenderer.sprite = m_gameSprite.m_sprites[ m_animePutturns[way][ thisputtern ] ];
                    }
                    else
                    {
                        // A non-looping anime stops on its last frame and returns early from later
                        // updates.
                        m_isUse = false;
                    }
                }
                else
                {
	                m_gameSprite.m_spriteRenderer.sprite = m_gameSprite.m_sprites[ m_animePutturns[way][thisputtern] ];
                }
            }
        }
	}
}
