using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Story event scene, driven by EventProcData: a background that can scroll in a loop, the status
/// panel, characters addressed by the order they were made, a roulette, effects, and the intro,
/// opening and ending layers run as children.
/// </summary>
public class EventLayer : BaseLayer
{
	private const float BACK_LOOP_SPEED = 2f;
	private const float CHARA_BASE_Y = 400f;
	private const int ROULETTE_CHANGE_TIME = 4;

	public EventExcute eventExecute;

	/// <summary>
	/// Built from the save on every read, so script calls never see a stale or missing character
	/// (they write it back through EventExcute.setCharaData).
	/// </summary>
	public CharaData charaData
	{
		get { return eventExecute.createCharaData(); }
	}

	public StatusSprite statusSprite;

	/// <summary>
	/// Two copies of the background side by side; the loop moves both left and puts one back on
	/// the right once it has left the screen.
	/// </summary>
	public List<GameSprite> backList = new List<GameSprite>();
	private bool isBackLoop = false;

	/// <summary>
	/// A removed character leaves null in its slot, so later indexes do not shift.
	/// </summary>
	public List<GameSprite> charaList = new List<GameSprite>();

	private GameWindow rouletteWindow;
	private GameLabel rouletteLabel;
	private GameButton rouletteBtn;
	private string[] rouletteTexts;
	private int rouletteIndex;
	private int rouletteCnt;

	private GameEffect effect;

	private FirstLayer firstLayer;
	private OpeningLayer openingLayer;
	private EndingLayer endingLayer;

	/// <summary>
	/// EventExcute creates this layer before its save data exists, so nothing here may read the
	/// save.
	/// </summary>
	public static EventLayer create(EventExcute eventexecute)
	{
		GameObject obj = new GameObject("EventLayer");
		EventLayer layer = obj.AddComponent<EventLayer>();
		layer.setObjectType(layer.GetType());
		layer.eventExecute = eventexecute;
		return layer;
	}

	private void Start()
	{
		this.baseStart();
	}

	// Update is called once per frame
	private void Update()
	{
		if (isBackLoop)
		{
			updateBackLoop();
		}
		this.baseUpdate();
	}

	public void init()
	{
		backList.Clear();
		for (int i = 0; i < 2; i++)
		{
			GameSprite back = GameSprite.create("worldmap/world_image");
			back.setPosition(320 + 640 * i, 480, 100);
			this.addChild(back);
			backList.Add(back);
		}

		statusSprite = StatusSprite.create(eventExecute, charaData);
		statusSprite.setPosition(10, 310, -500);
		this.addChild(statusSprite);

		this.updateAllForced();
	}

	/// <summary>
	/// True once every character has finished its moves (colour fades).
	/// </summary>
	public bool update()
	{
		foreach (GameSprite chara in charaList)
		{
			if (chara != null && !chara.isEndMove())
			{
				return false;
			}
		}
		return true;
	}

	public void delete()
	{
		isBackLoop = false;
		backList.Clear();
		charaList.Clear();
		this.removeChildAll();
	}

	public void updateStatus()
	{
		statusSprite.charaData = charaData;
		statusSprite.update();
	}

	//--------------------
	// キャラ

	/// <summary>
	/// A SpriteData character standing at the centre; it plays "wait" and also has "nomove".
	/// </summary>
	public void createChara(string spriteName)
	{
		SpriteData spriteData = eventExecute.userData.getSpriteDataByName(spriteName);

		GameSprite sprite = GameSprite.create("chara/" + spriteData.FileName);
		sprite.setPosition(320, CHARA_BASE_Y + spriteData.SizeH * spriteData.ScaleY / 2f, -10);
		sprite.setScale(spriteData.ScaleX, spriteData.ScaleY);
		sprite.addAnime("nomove").setAnimeParam(true, 1, "0", new char[] { ':' });
		sprite.addAnime("wait").setAnimeParam(true, spriteData.PutternTime, spriteData.Puttern, new char[] { ':' });
		sprite.useAnime("wait");
		this.addChild(sprite);
		charaList.Add(sprite);

		this.updateAllForced();
	}

	/// <summary>
	/// An EventSpriteData row placed at its X, Y, Z, with the rows whose ParentID is its ID as
	/// parts that follow it and take its colour.
	/// </summary>
	public void createEventChara(string spriteName)
	{
		eventExecute.userData.loadData("EventSpriteData");
		EventSpriteData data = eventExecute.userData.getEventSpriteDataByName(spriteName);

		GameSprite sprite = createEventSprite(data);
		foreach (EventSpriteData childData in eventExecute.userData.getEventSpriteDataByParentId(data.ID))
		{
			GameSprite child = createEventSprite(childData);
			child.setParentCopyColor(true);
			sprite.addChild(child);
		}
		this.addChild(sprite);
		charaList.Add(sprite);

		this.updateAllForced();
	}

	private GameSprite createEventSprite(EventSpriteData data)
	{
		GameSprite sprite = GameSprite.create("event/" + data.FileName);
		sprite.setPosition(data.X, data.Y, data.Z);
		sprite.setScale(data.ScaleX, data.ScaleY);
		foreach (EventSpriteData.EventAnimeData anime in data.getAnimes())
		{
			sprite.addAnime(anime.name).setAnimeParam(true, anime.time, anime.puttern, new char[] { ':' });
		}
		return sprite;
	}

	public void removeChara(int index)
	{
		this.removeChild(charaList[index]);
		charaList[index] = null;
	}

	public void setAnime(int index, string anime)
	{
		charaList[index].useAnime(anime);
	}

	public void setVisChara(int index, bool flag)
	{
		charaList[index].setVisible(flag);
	}

	/// <summary>
	/// RGB are 0 to 255 and alpha 0 to 1; the colour is reached over time frames.
	/// </summary>
	public void setColorChara(int index, int r, int g, int b, float a, int time)
	{
		charaList[index].addMove("color").setMoveColorToParam(time, ColorUtil.colorRGB255(r, g, b, a));
		charaList[index].useMove("color");
	}

	//--------------------
	// 背景ループ

	public void startBackLoop()
	{
		isBackLoop = true;
	}

	public void stopBackLoop()
	{
		isBackLoop = false;
	}

	private void updateBackLoop()
	{
		foreach (GameSprite back in backList)
		{
			Vector3 pos = back.getPositionVector3();
			pos.x -= BACK_LOOP_SPEED;
			if (pos.x <= -320)
			{
				pos.x += 640 * 2;
			}
			back.setPosition(pos);
		}
	}

	//--------------------
	// ルーレット

	/// <summary>
	/// The texts turn over in a window until a tap anywhere stops them.
	/// </summary>
	public void initRoulette(string[] texts)
	{
		rouletteTexts = texts;
		rouletteIndex = 0;
		rouletteCnt = 0;

		rouletteWindow = GameWindow.create(new Vector2(480, 120), "system/window_set");
		rouletteWindow.setPosition(80, 600, -100);
		this.addChild(rouletteWindow);

		rouletteLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, texts[0]);
		rouletteLabel.setPosition(240, -60, -10);
		rouletteLabel.setAnchor(TextAnchor.MiddleCenter);
		rouletteLabel.setColor(ComColor.TEXT_DEFULT);
		rouletteLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		rouletteWindow.addChild(rouletteLabel);

		rouletteBtn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(640, 960));
		rouletteBtn.setPosition(0, 960, -110);
		rouletteBtn.setActionType(GameButton.ACTION_TYPE.UP);
		rouletteBtn.setVisible(false);
		this.addChild(rouletteBtn);

		this.updateAllForced();
	}

	/// <summary>
	/// True on the tap that stops it; the number and text shown are then stored for
	/// getRouletteResult and getRouletteResultText.
	/// </summary>
	public bool updateRoulette()
	{
		if (rouletteBtn.isButtonAction())
		{
			SoundUtil.playSE("enter");
			eventExecute.dao.setRouletteNumber(rouletteIndex);
			eventExecute.dao.setRouletteText(rouletteTexts[rouletteIndex]);
			return true;
		}
		rouletteCnt++;
		if (rouletteCnt >= ROULETTE_CHANGE_TIME)
		{
			rouletteCnt = 0;
			rouletteIndex = (rouletteIndex + 1) % rouletteTexts.Length;
			rouletteLabel.setText(rouletteTexts[rouletteIndex]);
		}
		return false;
	}

	public void deleteRolette()
	{
		this.removeChild(rouletteBtn);
		this.removeChild(rouletteWindow);
	}

	//--------------------
	// 初回イベント・オープニング・エンディング

	public void initFirstEvent()
	{
		firstLayer = FirstLayer.create(eventExecute);
		this.addChild(firstLayer);
		firstLayer.init();
	}

	public bool updateFirstEvent()
	{
		return firstLayer.update();
	}

	public void deleteFirstEvent()
	{
		firstLayer.delete();
		this.removeChild(firstLayer);
	}

	public void initOpening()
	{
		openingLayer = OpeningLayer.create(eventExecute);
		this.addChild(openingLayer);
		openingLayer.init();
	}

	public bool initWaitOpening()
	{
		return openingLayer.initWait();
	}

	public bool updateOpening()
	{
		return openingLayer.update();
	}

	public void deleteOpening()
	{
		openingLayer.delete();
		this.removeChild(openingLayer);
	}

	public void initEnding()
	{
		endingLayer = EndingLayer.create(eventExecute);
		this.addChild(endingLayer);
		endingLayer.init();
	}

	public bool updateEnding()
	{
		return endingLayer.update();
	}

	public void deleteEnding()
	{
		endingLayer.delete();
		this.removeChild(endingLayer);
	}

	//--------------------
	// エフェクト

	/// <summary>
	/// Plays an EffectData effect at the centre of the screen. A non-looping one removes itself
	/// when it ends; deleteEffect stops one that is still there.
	/// </summary>
	public void startEffect(string name)
	{
		eventExecute.userData.loadData("EffectData");
		effect = GameEffect.createByEffectData(eventExecute.userData.getEffectDataByName(name));
		effect.setPosition(320, 480, -200);
		this.addChild(effect);
		effect.startEffect();
	}

	public void deleteEffect()
	{
		// A finished effect has destroyed itself and compares equal to null.
		if (effect != null)
		{
			this.removeChild(effect);
		}
	}
}
