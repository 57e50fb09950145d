/*
 * Keeps character sprites by ID, each with a use flag, so a scrolling list can reuse them. The
 * caller resets all flags, marks IDs with setUseFlag, and then calls updateChash, which detaches
 * and hides each sprite left unmarked. Sprites are built from SpriteData, scaled to at most 160
 * wide, and can be given two animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaSpriteChash{
	public Dictionary<int,ChashData> spriteMap = new Dictionary<int,ChashData>();
	private UserData userData;
	private bool isAnime=false;
	public class ChashData{
		public GameSprite sprite;
		public bool useFlag;
	}
	public static CharaSpriteChash create(UserData userData){
		return create(userData,false);
	}
	public static CharaSpriteChash create(UserData userData,bool isAnime){
		CharaSpriteChash ss =new  CharaSpriteChash();
		ss.userData=userData;
		ss.isAnime=isAnime;
		return ss;
	}
	/// <summary>
	/// Builds a new hidden, inactive sprite for id; if the id is already present, its entry is
	/// replaced.
	/// </summary>
	public void addSprite(int id,string spriteName){
		ChashData data=null;
		if(!spriteMap.TryGetValue(id, out data)){
			spriteMap.Add(id,null);
		}
		data=new ChashData();
		data.sprite=createChara(spriteName);
		data.sprite.name="chash:"+id;
		data.sprite.setVisible(false);
		data.sprite.setActive(false);
		data.useFlag=false;
		spriteMap[id]=data;
	}

	public GameSprite getSprite(int id){
		ChashData data=null;
		if(!spriteMap.TryGetValue(id, out data)){
			return null;
		}
		return data.sprite;
	}
	public void setUseFlag(int id,bool flag){
		ChashData data=null;
		if(!spriteMap.TryGetValue(id, out data)){
			return;
		}
		data.useFlag=flag;
	}
	/// <summary>
	/// Copies the values to a list first. Each sprite is removed through its parent if attached;
	/// otherwise its GameObject is destroyed.
	/// </summary>
	public void removeAll(){
		List<ChashData> tmpList=new List<ChashData>();
		foreach(int id in spriteMap.Keys){
			tmpList.Add( spriteMap[id]);
		}
		for(int i=0;i<tmpList.Count;i++){
			if(tmpList[i].sprite!=null){
				if(tmpList[i].sprite.getParent()!=null){
					tmpList[i].sprite.getParent().removeChild(tmpList[i].sprite);
				}else{
					GameObject.Destroy(tmpList[i].sprite.gameObject);
				}
			}

		}
		spriteMap.Clear();
	}
	public void remove(int id){
		if(!spriteMap.ContainsKey(id))return;
		ChashData data=spriteMap[id];
		if(data.sprite!=null){
			if(data.sprite.getParent()!=null){
				data.sprite.getParent().removeChild(data.sprite);
			}else{
				GameObject.Destroy(data.sprite.gameObject);
			}
		}
		spriteMap.Remove(id);
	}
	public void useFlagResetAll(){
		foreach(int id in spriteMap.Keys){
			spriteMap[id].useFlag=false;
		}
	}
	/// <summary>
	/// Unflagged sprites are detached without being destroyed and stay in the map for reuse.
	/// </summary>
	public void updateChash(){
		foreach(int id in spriteMap.Keys){
			if(spriteMap[id].useFlag!=true){
				BaseSprite parent=spriteMap[id].sprite.getParent();
				if(parent!=null){
					parent.removeChildNoDestroy(spriteMap[id].sprite);
				}
				spriteMap[id].sprite.setVisible(false);
				spriteMap[id].sprite.setActive(false);
			}
		}
	}


	/// <summary>
	/// Scale is 0.6, or 0.4 for SpriteData ID 100 and up, and is reduced so the width stays at 160
	/// or less. For example, SizeW 400 at ScaleX 1 gives 240, so the scale becomes 0.4 and the
	/// width 160.
	/// </summary>
	private GameSprite createChara(string spriteName){
		SpriteData spriteData=userData.getSpriteDataByName(spriteName);
		GameSprite sprite=GameSprite.create("chara/"+spriteData.FileName);
		float my_scale=0.6f;

		if(spriteData.ID>=100) my_scale=0.4f;

		float img_w=spriteData.SizeW*spriteData.ScaleX*my_scale;
		float img_h=spriteData.SizeH*spriteData.ScaleY*my_scale;
		if(img_w>=160){
			my_scale=160/(spriteData.SizeW*spriteData.ScaleX);
			img_w=spriteData.SizeW*spriteData.ScaleX*my_scale;
			img_h=spriteData.SizeH*spriteData.ScaleY*my_scale;
		}
		sprite.setPosition(80,-160+img_h/2,-10F);
		sprite.setScale(spriteData.ScaleX*my_scale,spriteData.ScaleY*my_scale);
		sprite.setColor(1f,1f,1f,1f);
		sprite.setVisible(true);
		// Animated sprites get nomove showing frame 0 and wait using the SpriteData pattern and
		// time, and they start on nomove.
		if(isAnime){
			sprite.addAnime("nomove").setAnimeParam(true,1,"0",':');
			sprite.addAnime("wait").setAnimeParam(true,spriteData.PutternTime,spriteData.Puttern,':');
			sprite.useAnime("nomove");
		}
		return sprite;
	}

}
