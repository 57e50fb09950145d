/*
 * Keeps the SpriteAnime components of one sprite's GameObject in m_animeList and decides which
 * ones play. useAnime enables one by name and disables the rest, and updateAnime steps the enabled
 * ones each frame. Names queued with addNextAnime are enabled in order as earlier animations
 * finish. updateAnime returns true when nothing enabled is still running and the queue is empty;
 * setEndAnime and isEndAnime only hold a flag supplied from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteAnimeManager {
    protected bool endAnime;
    protected bool m_isStayFlag;
    
    protected List<SpriteAnime> m_animeList = new List<SpriteAnime>();
    public Queue<string> nextAnimeQueue = new Queue<string>();

    public SpriteAnimeManager() {
    }

    /// <summary>
    /// An animation with that name is reused if tracked, otherwise a new component is added, and
    /// either way it is bound to the sprite and left disabled. The list is then rebuilt from all
    /// SpriteAnime components on the object, keyed by animeName, so two components sharing a name
    /// make Dictionary.Add throw.
    /// </summary>
    public SpriteAnime addAnime(string name, BaseSprite sprite) {
        var anime = this.getAnime(name);
		if (anime == null) {
        	anime = SpriteAnime.create(name, sprite.gameObject);
        }
        anime.setSprite( sprite );
		anime.setUseFlag( false );
        
		var animeAry = sprite.gameObject.GetComponents<SpriteAnime>();
		var animeMap = new Dictionary<string, SpriteAnime>();
		foreach (SpriteAnime a in animeAry) {
			animeMap.Add(a.animeName, a);
		}
		
		this.m_animeList.Clear();
        foreach (string n in animeMap.Keys) {
            this.m_animeList.Add(animeMap[n]);
		}
		return anime;
    }

    /// <summary>
    /// Matches components on the object itself, so untracked components with that name are
    /// destroyed too.
    /// </summary>
    public void removeAnime(string name, GameObject parent) {
		var animeAry = parent.GetComponents<SpriteAnime>();
		foreach (SpriteAnime anime in animeAry) {
			if (anime.animeName == name) {
				this.removeAnime(anime, parent);
			}
		}
    }

    public void removeAnime(SpriteAnime anime, GameObject parent) {
		// Destroy runs at end of frame, so GetComponents would still return the removed component
		// and any removed earlier this frame; the list is rebuilt from the tracked list instead.
		Object.Destroy(anime);
		var animeAry = this.m_animeList.ToArray();
		this.m_animeList.Clear();
		foreach (SpriteAnime a in animeAry) {
			if (a == anime) continue;
			this.m_animeList.Add(a);
		}
    }

    public SpriteAnime getAnime(string name) {
		foreach (SpriteAnime anime in this.m_animeList) {
            if (anime.animeName == name) {
				return anime;
			}
        }
        return null;
    }
    public List<SpriteAnime> getAnimeAll() {
        return this.m_animeList;
    }

    /// <summary>
    /// If no name matches, every animation is disabled and null is returned.
    /// </summary>
    public SpriteAnime useAnime(string name) {
        SpriteAnime rtn_anime = null;
		foreach (SpriteAnime anime in this.m_animeList) {
            if (anime.animeName == name) {
                rtn_anime = anime;
				anime.setUseFlag( true );
			}
			else {
				anime.setUseFlag( false );
			}
        }
        return rtn_anime;
    }
	
    public void allStopAnime() {
        foreach (SpriteAnime anime in this.m_animeList) {
            anime.setUseFlag( false );
        }
    }


    public bool isEndAnime() {
        return endAnime;
    }

    /// <summary>
    /// While the stay flag is set, nothing advances and false is returned, so the manager never
    /// reads as finished.
    /// </summary>
    public bool updateAnime() {
        if (this.m_isStayFlag) return false;
        bool endAnimeFlag = true;
        foreach (SpriteAnime anime in this.m_animeList) {
            if (anime.isUseFlag()) {
                if ( anime.updateAnime() ) {
                    anime.setUseFlag( false );
                    // A queued name must match a tracked animation, since getAnime's result is
                    // used without a null check.
                    if (this.nextAnimeQueue.Count > 0) {
                        this.getAnime(this.nextAnimeQueue.Dequeue()).setUseFlag( true );
                        endAnimeFlag = false;
                    }
                }
                else {
                    endAnimeFlag = false;
                }
            }
        }

        // When nothing was running at all, for example after allStopAnime, the first queued name
        // is started here.
        if (endAnimeFlag && this.nextAnimeQueue.Count > 0) {
            this.getAnime(this.nextAnimeQueue.Dequeue()).setUseFlag( true );
            endAnimeFlag = false;
        }

        return endAnimeFlag;
    }
    
    public void addNextAnime(string name) {
        this.nextAnimeQueue.Enqueue(name);
    }
    public void clearNextAnime() {
        this.nextAnimeQueue.Clear();
    }

	public void setEndAnime(bool flag) {
		endAnime = flag;
	}
    public void setStayAnime(bool flag) {
        this.m_isStayFlag = flag;
    }
    public bool isStayAnime() {
        return this.m_isStayFlag;
    }

}
