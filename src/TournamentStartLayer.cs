/*
 * Plays the opening tournament map sequence. A large back map, with a front overlay parented to
 * it, fades in from black over 2 s, then zooms from scale 32 down to 2 over 38 s. create builds
 * nothing, so init must run before update, which the caller polls each frame until it returns
 * true. The intro music starts once and switches to its loop when it ends, and the zoom waits for
 * that switch before finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentStartLayer : BaseLayer
{
	public enum Phase
	{
		MAIN,
		END
	}

	public EventExcute eventExecute;

	public Dictionary<string, GameSprite> spriteMap = new Dictionary<string, GameSprite>();

	public float time;

	/// <summary>
	/// Step within MAIN: 0 is the fade-in, 1 the zoom, 2 the fade-out.
	/// </summary>
	public int drawPhase;

	/// <summary>
	/// Set once the non-looping intro track has ended and updateLoopBGM has been called; the zoom
	/// cannot finish before this.
	/// </summary>
	private bool isInitBGMEnd;

	private Phase phase;

	public static TournamentStartLayer create(EventExcute eventexecute)
	{
		GameObject gameObject = new GameObject("TournamentStartLayer");
		TournamentStartLayer tournamentStartLayer = gameObject.AddComponent<TournamentStartLayer>();
		tournamentStartLayer.setObjectType(tournamentStartLayer.GetType());
		tournamentStartLayer.eventExecute = eventexecute;
		return tournamentStartLayer;
	}

	private void Start()
	{
		baseStart();
	}

	private void Update()
	{
		baseUpdate();
	}

	public void init()
	{
		phase = Phase.MAIN;
		drawPhase = 0;
		initSprite();
	}

	public bool update()
	{
		switch (phase)
		{
		case Phase.MAIN:
			updateMain();
			break;
		case Phase.END:
			return true;
		}
		return false;
	}

	private void updateMain()
	{
		switch (drawPhase)
		{
		case 0:
			updateFadeIn();
			break;
		case 1:
			updateTouranment();
			break;
		case 2:
			updateFadeOut();
			break;
		}
	}

	private void initSprite()
	{
		spriteMap.Clear();
		time = 0f;
		if (drawPhase == 0)
		{
			initTouranment();
		}
	}

	private void initTouranment()
	{
		isInitBGMEnd = false;
		Camera component = GameObject.Find("Main Camera").GetComponent<Camera>();
		GameSprite gameSprite = GameSprite.create("map/tournament_back");
		// The start position equals the zoom formula at scale 32: 320 - 290 × 32 = -8960 and 480 +
		// 240 × 32 = 8160.
		gameSprite.setPosition(-8960f, 8160f, 0f);
		gameSprite.setScale(32f, 32f);
		gameSprite.setColor(0f, 0f, 0f, 1f);
		gameSprite.setOpacity(1f);
		addChild(gameSprite);
		spriteMap.Add("tournament_back", gameSprite);
		GameSprite gameSprite2 = GameSprite.create("map/tournament_front");
		// The front overlay sits at (250, -212) times the back map's scale and copies that scale
		// on top of its own 0.1.
		gameSprite2.setPosition(250f * spriteMap["tournament_back"].getScaleX(), -212f * spriteMap["tournament_back"].getScaleY(), -1f);
		gameSprite2.setScale(0.1f, 0.1f);
		gameSprite2.setParentCopyScale(true);
		gameSprite2.setColor(0f, 0f, 0f, 1f);
		gameSprite2.setOpacity(1f);
		spriteMap["tournament_back"].addChild(gameSprite2);
		spriteMap.Add("tournament_front", gameSprite2);
		spriteMap["tournament_back"].updateAllForced();
	}

	private void updateFadeIn()
	{
		// time is 0 only on the first frame, so the intro track starts once.
		if (time == 0f)
		{
			SoundUtil.playBGM("online_in", false, 0f);
		}
		time += Time.deltaTime;
		if (!isInitBGMEnd && SoundUtil.isNowPlayBGMEnd())
		{
			SoundUtil.updateLoopBGM();
			isInitBGMEnd = true;
		}
		// Brightness rises as time / 2 and is capped at 1, so 1 s gives 0.5.
		float brightness = time * 1f / 2f;
		brightness = ((!(brightness > 1f)) ? brightness : 1f);
		spriteMap["tournament_back"].setColor(brightness, brightness, brightness, 1f);
		spriteMap["tournament_front"].setColor(brightness, brightness, brightness, 1f);
		if (time >= 2f)
		{
			time = 0f;
			drawPhase++;
		}
	}

	private void updateTouranment()
	{
		time += Time.deltaTime;
		if (!isInitBGMEnd && SoundUtil.isNowPlayBGMEnd())
		{
			SoundUtil.updateLoopBGM();
			isInitBGMEnd = true;
		}
		// Scale falls from 32 by 30 over 38 s and is floored at 2; at 19 s it is 17.
		float scale = time * 30f / 38f;
		scale = 32f - scale;
		scale = ((!(scale < 2f)) ? scale : 2f);
		float num2 = time * 70f / 38f;
		num2 = 240f + num2;
		num2 = ((!(num2 > 310f)) ? num2 : 310f);
		spriteMap["tournament_back"].setScale(scale, scale);
		// For any scale s, x + 290s = 320 and y - 240s = 480, so the map's local point (290, -240)
		// stays at (320, 480) while the map zooms.
		spriteMap["tournament_back"].setPosition(320f - 290f * scale, 480f + 240f * scale, 0f);
		spriteMap["tournament_front"].setPosition(250f * spriteMap["tournament_back"].getScaleX(), -212f * spriteMap["tournament_back"].getScaleY(), -1f);
		// Finishes at 38 s only once the intro music has ended, so a longer track delays the end.
		if (time >= 38f && isInitBGMEnd)
		{
			time = 0f;
			drawPhase++;
			phase = Phase.END;
		}
	}

	private void updateFadeOut()
	{
		time += Time.deltaTime;
		if (!isInitBGMEnd && SoundUtil.isNowPlayBGMEnd())
		{
			SoundUtil.updateLoopBGM();
			isInitBGMEnd = true;
		}
		// Darkens from 1 by time / 8 down to 0.5, which is reached at 4 s; at 2 s brightness is
		// 0.75.
		float brightness = time * 0.5f / 4f;
		brightness = 1f - brightness;
		brightness = ((!(brightness < 0.5f)) ? brightness : 0.5f);
		spriteMap["tournament_back"].setColor(brightness, brightness, brightness, 1f);
		spriteMap["tournament_front"].setColor(brightness, brightness, brightness, 1f);
		if (time >= 4f && isInitBGMEnd)
		{
			time = 0f;
			drawPhase++;
			phase = Phase.END;
		}
	}

	public void setBackColor(Color col)
	{
		spriteMap["tournament_back"].setColor(col);
		spriteMap["tournament_front"].setColor(col);
	}

	/// <summary>
	/// Jumps straight to the zoomed-out end state of updateTouranment at scale 2.
	/// </summary>
	public void fixScale()
	{
		float scale = 2f;
		spriteMap["tournament_back"].setScale(scale, scale);
		spriteMap["tournament_back"].setPosition(320f - 290f * scale, 480f + 240f * scale, 0f);
		spriteMap["tournament_front"].setPosition(250f * spriteMap["tournament_back"].getScaleX(), -212f * spriteMap["tournament_back"].getScaleY(), -1f);
	}

	public void delete()
	{
		spriteMap.Clear();
		removeChildAll();
	}
}
