/*
 * Plays a timed match cut-in inside a 640×320 window. Each side gets a name label and a stack of
 * ten character boxes: entry 0 carries the live figure, and entries 1 to 9 are fading afterimages
 * that trail it. A caller polls update() once per frame, and drawupdate advances the shared phase
 * and time fields until it returns true. In a player match the window shows the running score, and
 * the dash, loser fade and winner reveal play only once a side reaches two wins. Otherwise that
 * finish always plays for the given winIndex. updateEnd reuses the same fields for a separate
 * champion display.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentMatchWindow : BaseSprite
{
	public CharaData leftCharaData;

	public CharaData rightCharaData;

	private GameWindow back;

	private GameLabel title;

	private GameLabel center;

	private GameLabel center_help;

	private EventExcute eventExecute;

	private UserData userData;

	private int phase;

	private int startPhase;

	private float time;

	/// <summary>
	/// 0 means the left fighter wins and 1 the right. It indexes namelabels and chooses which
	/// figure fades. In a player match phase 3 overwrites it from the win counts.
	/// </summary>
	private int winIndex;

	/// <summary>
	/// Chooses the branch of drawupdate and changes what phase 2 shows and hides.
	/// </summary>
	private bool isPlayer;

	/// <summary>
	/// Win counts shown as "left - right". Either count reaching 2 decides a player match.
	/// </summary>
	private int leftwin;

	private int rightwin;

	/// <summary>
	/// Index 0 is the box carrying the visible fighter, and indexes 1 to 9 are afterimage boxes
	/// that shadowUpdate drags along behind it.
	/// </summary>
	public List<GameSprite> leftBaseSpriteList = new List<GameSprite>();

	public List<GameSprite> rightBaseSpriteList = new List<GameSprite>();

	public List<GameLabel> namelabels = new List<GameLabel>();

	private Vector3 oldposition = Vector3.zero;

	/// <summary>
	/// startPhase lets the caller resume part way through: the first update() call fast-forwards
	/// every phase below it.
	/// </summary>
	public static TournamentMatchWindow create(EventExcute eventExecute, string titletext, CharaData left, CharaData right, int winIndex, bool isPlayer, int startPhase, int leftwin, int rightwin)
	{
		GameObject gameObject = new GameObject("TournamentMatchWindow");
		TournamentMatchWindow tournamentMatchWindow = gameObject.AddComponent<TournamentMatchWindow>();
		tournamentMatchWindow.setObjectType(tournamentMatchWindow.GetType());
		tournamentMatchWindow.eventExecute = eventExecute;
		tournamentMatchWindow.userData = eventExecute.userData;
		tournamentMatchWindow.leftCharaData = left;
		tournamentMatchWindow.rightCharaData = right;
		tournamentMatchWindow.winIndex = winIndex;
		tournamentMatchWindow.isPlayer = isPlayer;
		tournamentMatchWindow.leftwin = leftwin;
		tournamentMatchWindow.rightwin = rightwin;
		tournamentMatchWindow.startPhase = startPhase;
		tournamentMatchWindow.init(titletext);
		return tournamentMatchWindow;
	}

	private void Start()
	{
		baseStart();
	}

	private void Update()
	{
		baseUpdate();
	}

	private void init(string titletext)
	{
		phase = 0;
		Camera component = GameObject.Find("Main Camera").GetComponent<Camera>();
		back = GameWindow.create(new Vector2(640f, 320f), "system/window_set");
		back.setPosition(0f, 0f, 0f);
		back.setColor(0f, 0f, 0f, 0.8f);
		// The window stays hidden until phase 0 of drawupdate has waited 0.6 s.
		back.setVisible(false);
		addChild(back);
		title = GameLabel.create("font/PixelMplus12-Regular", 32, false, titletext);
		title.setPosition(back.getSize().x / 2f, -10f, -160f);
		title.setColor(1f, 1f, 1f, 1f);
		title.setAnchor(TextAnchor.UpperCenter);
		back.addChild(title);
		center = GameLabel.create("font/PixelMplus12-Regular", 28, false, string.Empty);
		center.setPosition(back.getSize().x / 2f, -60f, -160f);
		center.setColor(1f, 1f, 1f, 1f);
		center.setAnchor(TextAnchor.UpperCenter);
		center.setVisible(true);
		back.addChild(center);
		center_help = GameLabel.create("font/PixelMplus12-Regular", 22, false, string.Empty);
		center_help.setPosition(back.getSize().x / 2f, -92f, -160f);
		center_help.setColor(1f, 1f, 1f, 1f);
		center_help.setAnchor(TextAnchor.UpperCenter);
		center_help.setVisible(true);
		back.addChild(center_help);
		// Without a left character no figures or name labels are built, and drawupdate from phase
		// 1 on needs both lists filled. When left is set, rightCharaData must be non-null too,
		// because its Name is read.
		if (!(leftCharaData == null))
		{
			for (int i = 0; i < 2; i++)
			{
				CharaData charaData = null;
				charaData = ((i != 0) ? rightCharaData : leftCharaData);
				List<GameSprite> list = new List<GameSprite>();
				GameLabel gameLabel = GameLabel.create("font/PixelMplus12-Regular", 28, false, charaData.Name);
				gameLabel.setColor(1f, 1f, 1f, 1f);
				gameLabel.setVisible(false);
				back.addChild(gameLabel);
				// Names sit 60 units either side of the window centre and are anchored so the text
				// grows away from the middle.
				if (i == 0)
				{
					gameLabel.setPosition(back.getSize().x / 2f - 60f, -60f, -160f);
					gameLabel.setAnchor(TextAnchor.UpperRight);
				}
				else
				{
					gameLabel.setPosition(back.getSize().x / 2f + 60f, -60f, -160f);
					gameLabel.setAnchor(TextAnchor.UpperLeft);
				}
				namelabels.Add(gameLabel);
				// For j = 0..9 the figure gets z = -100 + j and opacity 1 - 0.1j. So j = 0 is
				// opaque and j = 9 is at 0.1.
				for (int j = 0; j < 10; j++)
				{
					GameSprite gameSprite = GameSprite.create("system/box_1");
					// The box itself is fully transparent; only its figure child is seen.
					gameSprite.setColor(0f, 0f, 0f, 0f);
					back.addChild(gameSprite);
					GameSprite gameSprite2 = createChara(charaData.FilePath_Chara, i);
					gameSprite2.setPositionZ(-100 + j);
					float opacity = 1f - 0.1f * (float)j;
					gameSprite2.setOpacity(opacity);
					gameSprite.addChild(gameSprite2);
					// Only the lead box starts visible and animated. The afterimages copy its
					// frame in shadowUpdate instead of running their own animation.
					if (j > 0)
					{
						gameSprite.setVisible(false);
					}
					else
					{
						gameSprite2.useAnime("wait");
					}
					list.Add(gameSprite);
					// Both sides start 600 units outside the window edges; phase 1 pulls them in
					// to 300 outside.
					if (i == 0)
					{
						gameSprite.setPosition(-600f, -300f, -20f);
					}
					else
					{
						gameSprite.setPosition(back.getSize().x + 600f, -300f, -20f);
					}
				}
				if (i == 0)
				{
					leftBaseSpriteList = list;
				}
				else
				{
					rightBaseSpriteList = list;
				}
			}
		}
	}

	public bool update()
	{
		bool finished = false;
		// Below startPhase, time is forced to 999 so each timed phase passes its end check and
		// advances in a single call (phase 1 ignores time). If the sequence finishes during this,
		// that result is returned. Otherwise one normal step runs, using the time the last phase
		// reset to 0.
		while (phase < startPhase)
		{
			time = 999f;
			finished = drawupdate(ref phase, ref time);
			if (finished)
			{
				break;
			}
		}
		if (!finished)
		{
			finished = drawupdate(ref phase, ref time);
		}
		return finished;
	}

	/// <summary>
	/// Both callers pass the phase and time fields themselves. The method returns true once nothing
	/// is left to play.
	/// </summary>
	private bool drawupdate(ref int phase, ref float time)
	{
		if (phase == 0)
		{
			time += Time.deltaTime;
			if (time >= 0.6f)
			{
				time = 0f;
				back.setVisible(true);
				phase++;
			}
		}
		else
		{
			if (phase == 1)
			{
				// The lead figures jump to 300 units outside each edge, and the afterimages are
				// shown.
				leftBaseSpriteList[0].setPosition(-300f, -300f, -20f);
				rightBaseSpriteList[0].setPosition((float)back.getSize().x + 300f, -300f, -20f);
				shadowVisible(leftBaseSpriteList, true);
				shadowVisible(rightBaseSpriteList, true);
				time = 0f;
				phase++;
			}
			else if (phase == 2)
			{
				time += Time.deltaTime;
				// Slides 600 units over 0.3 s. At 0.15 s progress is 0.5, which puts the left lead
				// at -300 + 300 = 0. At the end left is at 300 and right at width - 300.
				float slideProgress = time / 0.3f;
				Vector3 slideDistance = new Vector3(600f, 0f, 0f);
				Vector3 slideOffset = slideDistance * slideProgress;
				if (time >= 0.3f)
				{
					slideOffset = slideDistance;
					namelabels[0].setVisible(true);
					namelabels[1].setVisible(true);
					// The score text, such as "1 - 0", and the help line appear only in player
					// matches.
					if (isPlayer)
					{
						center.setText(string.Concat(leftwin, " - ", rightwin));
						center_help.setText("(2本先取で勝利)");
					}
				}
				// A player match moves on as soon as the slide ends; otherwise the figures stand
				// for 1.5 s. Player matches hide the afterimages here, while other matches hide
				// the names instead.
				if (time >= 1.5f || (time >= 0.3f && isPlayer))
				{
					slideOffset = slideDistance;
					time = 0f;
					if (isPlayer)
					{
						shadowVisible(leftBaseSpriteList, false);
						shadowVisible(rightBaseSpriteList, false);
					}
					else
					{
						namelabels[0].setVisible(false);
						namelabels[1].setVisible(false);
					}
					phase++;
				}
				// Positions are set every frame after the checks above, so the last frame lands
				// exactly on the clamped offset.
				leftBaseSpriteList[0].setPosition(-300f + slideOffset.x, -300f + slideOffset.y, -20f + slideOffset.z);
				rightBaseSpriteList[0].setPosition(back.getSize().x + 300f - slideOffset.x, -300f + slideOffset.y, -20f + slideOffset.z);
				// Must follow the lead moves so that afterimage 1 picks up this frame's lead
				// position.
				shadowUpdate(leftBaseSpriteList);
				shadowUpdate(rightBaseSpriteList);
			}
			else if (isPlayer)
			{
				if (phase == 3)
				{
					// Decides whether this was the deciding bout. Two wins on either side set
					// winIndex, clear the texts and go on to the finish. Otherwise the sequence
					// ends here with the score still shown.
					if (leftwin >= 2)
					{
						time = 0f;
						winIndex = 0;
						center.setText(string.Empty);
						center_help.setText(string.Empty);
						namelabels[0].setVisible(false);
						namelabels[1].setVisible(false);
						phase++;
					}
					else if (rightwin >= 2)
					{
						time = 0f;
						winIndex = 1;
						center.setText(string.Empty);
						center_help.setText(string.Empty);
						namelabels[0].setVisible(false);
						namelabels[1].setVisible(false);
						phase++;
					}
					else
					{
						return true;
					}
				}
				else if (phase == 4)
				{
					time += Time.deltaTime;
					// Dash: the figures cover 300 units in 0.1 s, then hold until 0.5 s. Left ends
					// at 600 and right at width - 600, so in the 640-wide window they pass each
					// other.
					float dashProgress = time / 0.1f;
					Vector3 dashDistance = new Vector3(300f, 0f, 0f);
					Vector3 dashOffset = dashDistance * dashProgress;
					if (time >= 0.1f)
					{
						dashOffset = dashDistance;
					}
					if (time >= 0.5f)
					{
						dashOffset = dashDistance;
						time = 0f;
						shadowVisible(leftBaseSpriteList, false);
						shadowVisible(rightBaseSpriteList, false);
						phase++;
					}
					leftBaseSpriteList[0].setPosition(300f + dashOffset.x, -300f + dashOffset.y, -20f + dashOffset.z);
					rightBaseSpriteList[0].setPosition(back.getSize().x - 300f - dashOffset.x, -300f + dashOffset.y, -20f + dashOffset.z);
					shadowUpdate(leftBaseSpriteList);
					shadowUpdate(rightBaseSpriteList);
				}
				else if (phase == 5)
				{
					time += Time.deltaTime;
					// Fades the loser over 0.5 s from opaque white to (1, 0, 0, 0). The delta is
					// (0, -1, -1, -1), so at 0.25 s the colour is (1, 0.5, 0.5, 0.5): it reddens
					// as it turns transparent.
					float fadeProgress = time / 0.5f;
					Color startColor = new Color(1f, 1f, 1f, 1f);
					Color endColor = new Color(1f, 0f, 0f, 0f);
					Color colorDelta = endColor - startColor;
					Color colorOffset = colorDelta * fadeProgress;
					if (time >= 0.5f)
					{
						colorOffset = colorDelta;
					}
					if (time >= 0.5f)
					{
						colorOffset = colorDelta;
						time = 0f;
						phase++;
					}
					// A winIndex other than 0 means the right side won, so the left figure is the
					// one faded.
					if (winIndex != 0)
					{
						leftBaseSpriteList[0].getChildList()[0].setColor(startColor + colorOffset);
					}
					else
					{
						rightBaseSpriteList[0].getChildList()[0].setColor(startColor + colorOffset);
					}
				}
				else if (phase == 6)
				{
					time += Time.deltaTime;
					float moveProgress = time / 0.8f;
					// innerOffset becomes half the winner's scaled width, read back from the child
					// offset createChara set: -width/2 on the left, +width/2 on the right.
					float innerOffset = 0f;
					if (winIndex == 0)
					{
						Vector3 innerPosition = leftBaseSpriteList[0].getChildList()[0].getPositionVector3();
						innerOffset = 0f - innerPosition.x;
					}
					else
					{
						Vector3 innerPosition = rightBaseSpriteList[0].getChildList()[0].getPositionVector3();
						innerOffset = innerPosition.x;
					}
					// The total move is -280 + width/2. The left box ends at 320 + width/2, and
					// the right box at 640 - 600 + 280 - width/2 = 320 - width/2. Either winner's
					// figure therefore ends at x = 320, the centre of the 640-wide window.
					Vector3 moveDistance = new Vector3(-280f + innerOffset, 0f, 0f);
					Vector3 moveOffset = moveDistance * moveProgress;
					if (time >= 0.8f)
					{
						moveOffset = moveDistance;
						// The winner text appears at 0.8 s and stays while the pose holds until 2
						// s.
						center.setText("勝者 " + namelabels[winIndex].getText());
					}
					if (time >= 2f)
					{
						moveOffset = moveDistance;
						time = 0f;
						phase++;
					}
					leftBaseSpriteList[0].setPosition(600f + moveOffset.x, -300f + moveOffset.y, -20f + moveOffset.z);
					rightBaseSpriteList[0].setPosition(back.getSize().x - 600f - moveOffset.x, -300f + moveOffset.y, -20f + moveOffset.z);
					shadowUpdate(leftBaseSpriteList);
					shadowUpdate(rightBaseSpriteList);
				}
				else
				{
					return true;
				}
			}
			else if (phase == 3)
			{
				time += Time.deltaTime;
				float dashProgress = time / 0.1f;
				Vector3 dashDistance = new Vector3(300f, 0f, 0f);
				Vector3 dashOffset = dashDistance * dashProgress;
				if (time >= 0.1f)
				{
					dashOffset = dashDistance;
				}
				if (time >= 0.5f)
				{
					dashOffset = dashDistance;
					time = 0f;
					shadowVisible(leftBaseSpriteList, false);
					shadowVisible(rightBaseSpriteList, false);
					phase++;
				}
				leftBaseSpriteList[0].setPosition(300f + dashOffset.x, -300f + dashOffset.y, -20f + dashOffset.z);
				rightBaseSpriteList[0].setPosition(back.getSize().x - 300f - dashOffset.x, -300f + dashOffset.y, -20f + dashOffset.z);
				shadowUpdate(leftBaseSpriteList);
				shadowUpdate(rightBaseSpriteList);
			}
			else if (phase == 4)
			{
				time += Time.deltaTime;
				float fadeProgress = time / 0.5f;
				Color startColor = new Color(1f, 1f, 1f, 1f);
				Color endColor = new Color(1f, 0f, 0f, 0f);
				Color colorDelta = endColor - startColor;
				Color colorOffset = colorDelta * fadeProgress;
				if (time >= 0.5f)
				{
					colorOffset = colorDelta;
				}
				if (time >= 0.5f)
				{
					colorOffset = colorDelta;
					time = 0f;
					phase++;
				}
				if (winIndex != 0)
				{
					leftBaseSpriteList[0].getChildList()[0].setColor(startColor + colorOffset);
				}
				else
				{
					rightBaseSpriteList[0].getChildList()[0].setColor(startColor + colorOffset);
				}
			}
			else if (phase == 5)
			{
				time += Time.deltaTime;
				float moveProgress = time / 0.8f;
				float innerOffset = 0f;
				if (winIndex == 0)
				{
					Vector3 innerPosition = leftBaseSpriteList[0].getChildList()[0].getPositionVector3();
					innerOffset = 0f - innerPosition.x;
				}
				else
				{
					Vector3 innerPosition = rightBaseSpriteList[0].getChildList()[0].getPositionVector3();
					innerOffset = innerPosition.x;
				}
				Vector3 moveDistance = new Vector3(-280f + innerOffset, 0f, 0f);
				Vector3 moveOffset = moveDistance * moveProgress;
				if (time >= 0.8f)
				{
					moveOffset = moveDistance;
					center.setText("勝者 " + namelabels[winIndex].getText());
				}
				if (time >= 1.5f)
				{
					moveOffset = moveDistance;
					time = 0f;
					phase++;
				}
				leftBaseSpriteList[0].setPosition(600f + moveOffset.x, -300f + moveOffset.y, -20f + moveOffset.z);
				rightBaseSpriteList[0].setPosition(back.getSize().x - 600f - moveOffset.x, -300f + moveOffset.y, -20f + moveOffset.z);
				shadowUpdate(leftBaseSpriteList);
				shadowUpdate(rightBaseSpriteList);
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Champion sequence that shares phase and time with drawupdate, so it plays from the start
	/// only while phase is still 0. After 0.2 s it retitles the window, puts a single centred
	/// figure of cd in the left list, then holds for 2 s before returning true.
	/// </summary>
	public bool updateEnd(CharaData cd)
	{
		if (phase == 0)
		{
			time += Time.deltaTime;
			if (time >= 0.2f)
			{
				title.setText("優勝");
				center.setText(string.Empty + cd.Name);
				// Clear only empties the list; the earlier boxes stay attached to back.
				leftBaseSpriteList.Clear();
				GameSprite gameSprite = GameSprite.create("system/box_1");
				gameSprite.setColor(0f, 0f, 0f, 0f);
				gameSprite.setVisible(true);
				back.addChild(gameSprite);
				// Index -1 centres the figure horizontally on its box.
				GameSprite gameSprite2 = createChara(cd.FilePath_Chara, -1);
				gameSprite2.useAnime("wait");
				gameSprite.addChild(gameSprite2);
				leftBaseSpriteList.Add(gameSprite);
				leftBaseSpriteList[0].setPosition((float)back.getSize().x / 2f, -300f, -20f);
				time = 0f;
				back.setVisible(true);
				phase++;
				updateAllForced();
			}
		}
		else if (phase == 1)
		{
			// time is exactly 0 only on the first frame of this phase, because phase 0 reset it,
			// so the sound plays once.
			if (time == 0f)
			{
				SoundUtil.playSE("people");
			}
			time += Time.deltaTime;
			if (time >= 2f)
			{
				time = 0f;
				phase++;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	public int getPhase()
	{
		return phase;
	}

	public bool isPlayerFlag()
	{
		return isPlayer;
	}

	private void shadowVisible(List<GameSprite> list, bool flag)
	{
		// Stops above index 0, so the lead figure's visibility is never touched.
		for (int num = list.Count - 1; num > 0; num--)
		{
			list[num].setVisible(flag);
		}
	}

	private void shadowUpdate(List<GameSprite> list)
	{
		// Walks from the tail toward the head, so each afterimage takes the value its predecessor
		// held before this pass. Index 1 copies the lead's new position, so entry k trails the
		// lead by k - 1 frames. The figure's pattern is copied as well, so afterimages repeat
		// earlier animation frames.
		for (int num = list.Count - 1; num > 0; num--)
		{
			Vector3 positionVector = list[num - 1].getPositionVector3();
			int pattern = list[num - 1].getChildList()[0].getPattern();
			list[num].setPosition(positionVector.x, positionVector.y);
			list[num].getChildList()[0].setPattern(pattern);
		}
	}

	private void charaColor(List<GameSprite> list, Color col)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].getChildList()[0].setColor(col);
		}
	}

	private GameSprite createChara(string spriteName, int index)
	{
		// An ID of 100 or more scales by 0.5 instead of 0.75. Example: SizeW 128 with ScaleX 1 at
		// 0.75 gives width 96, so a left figure (index 0) sits 48 left of its box and a right one
		// 48 right, each raised by half its height.
		SpriteData spriteDataByName = userData.getSpriteDataByName(spriteName);
		GameSprite gameSprite = GameSprite.create("chara/" + spriteDataByName.FileName);
		float scale = 0.75f;
		if (spriteDataByName.ID >= 100)
		{
			scale = 0.5f;
		}
		float width = (float)spriteDataByName.SizeW * spriteDataByName.ScaleX * scale;
		float height = (float)spriteDataByName.SizeH * spriteDataByName.ScaleY * scale;
		if (index == -1)
		{
			gameSprite.setPosition(0f, height / 2f, -20f);
		}
		else if (index == 0)
		{
			gameSprite.setPosition((0f - width) / 2f, height / 2f, -20f);
		}
		else
		{
			gameSprite.setPosition(width / 2f, height / 2f, -20f);
		}
		gameSprite.setScale(spriteDataByName.ScaleX * scale, spriteDataByName.ScaleY * scale);
		gameSprite.setColor(1f, 1f, 1f, 1f);
		// "nomove" loops the single frame "0", while "wait" loops the sprite data's own frame list
		// and timing. Both pass ':' as the separator characters.
		gameSprite.addAnime("nomove").setAnimeParam(true, 1, "0", new char[] { ':' });
		gameSprite.addAnime("wait").setAnimeParam(true, spriteDataByName.PutternTime, spriteDataByName.Puttern, new char[] { ':' });
		gameSprite.setVisible(true);
		return gameSprite;
	}
}
