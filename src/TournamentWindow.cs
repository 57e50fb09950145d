/*
 * Runs a 28-entrant single-elimination tournament screen as a per-frame state machine driven by
 * update(). create() builds the static frame and sets INIT_DRAW. The first update() then calls
 * initTournament, which draws the entrants (createbdList), builds the node tree and round-by-round
 * match table (createNode), lays out bracket sprites and replays saved results from
 * eventExecute.dao. After that, control cycles through scrolling to the current match, an optional
 * round banner, the match window and applying the result, and each step writes round, match
 * number, scroll position or per-match state to dao followed by save(), so a reload resumes at the
 * same point. Matches between computer entrants are settled by a weighted roll, while a match that
 * involves the player makes update() hand the opponent's ID to the caller. Entrants are tied to
 * the tree only through nowNodeID, which moves to the parent node each time they win.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TournamentWindow : BaseSprite
{
	/// <summary>
	/// Step states for update(). The normal cycle is INIT_SCROLL, SCROLL, INIT_ROUND_DRAW,
	/// optionally ROUND_DRAW and another scroll, then initBattleWait, BATTLE_MATCH, and either
	/// BATTLE_WAIT or PLAYER_BATTLE_WAIT.
	/// </summary>
	public enum Phase
	{
		MAIN = 0,
		INIT_DRAW,
		INIT_MOVIE,
		UPDATE_MOVIE,
		INIT_START,
		UPDATE_START,
		INIT_SCROLL,
		SCROLL,
		INIT_ROUND_DRAW,
		ROUND_DRAW,
		BATTLE_MATCH,
		INIT_BATTLE_WAIT,
		BATTLE_WAIT,
		PLAYER_BATTLE_WAIT,
		PLAYER_BATTLE_END,
		INIT_END,
		UPDATE_END,
		END
	}

	/// <summary>
	/// Help-bar texts for loading, the running tournament, the wait before a player's first game,
	/// the wait between games, and the final confirmation.
	/// </summary>
	private const string HELP_LOAD_WAIT = "大会データをロード中...";
	private const string HELP_MAIN = "大会進行中...";
	private const string HELP_PLAYER_WAIT = "戻る:メイン画面に戻ります。 試合へ:試合開始画面に移動します。";
	private const string HELP_PLAYER_WAIT_2 = "戻る:メイン画面に戻ります。 試合続行:試合を続けます。";
	private const string HELP_END_WAIT = "戻る:メイン画面に戻ります。 大会終了:大会を終了します。";

	public EventExcute eventExecute;
	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;

	public GameScrollArea scrollArea;
	public WaitSprite waitSprite;
	public GameButton btn;

	/// <summary>
	/// All bracket nodes in breadth-first order, so a node's ID equals its index here; hierarchy h,
	/// index i gets ID 2^h - 1 + i.
	/// </summary>
	public List<TournamentNode> nodeList = new List<TournamentNode>();
	/// <summary>
	/// Nodes grouped by hierarchy, with 0 as the root and _maxHierarchy as the leaves.
	/// </summary>
	public Dictionary<int, List<TournamentNode>> nodeListMap = new Dictionary<int, List<TournamentNode>>();
	/// <summary>
	/// Entrants indexed by seeding rank: the entry at index r goes to the leaf whose Rank is r.
	/// </summary>
	public List<TournamentBattleCharaData> tournamentBattleDataList = new List<TournamentBattleCharaData>();
	/// <summary>
	/// Matches keyed by round, where 0 is the first round and Count - 1 the final; each entry names
	/// the two child node IDs whose current holders meet.
	/// </summary>
	public Dictionary<int, List<TournamentBattleTable>> battleTable = new Dictionary<int, List<TournamentBattleTable>>();
	public GameSprite trophyIcon;

	private CharaData charaData;
	private TournamentMatchWindow tournamentMatchWindow;
	public TournamentRoundSprite tournamentRoundSprite;

	/// <summary>
	/// Leaf hierarchy index; 5 for 28 entrants, since the tree has levels 0 to 5.
	/// </summary>
	private int _maxHierarchy;
	/// <summary>
	/// Leaf count rounded up to a power of two, which is 32 for 28 entrants.
	/// </summary>
	private int _nodeMaxSize;
	/// <summary>
	/// Selects the mirrored-half layout branches in initTournament; createNode always sets it to
	/// false.
	/// </summary>
	private bool _isNodeHerf;

	/// <summary>
	/// Round and match number of the current match in battleTable, loaded from and written back to
	/// dao. A round equal to battleTable.Count means every match has been played.
	/// </summary>
	private int _battleRound;
	private int _battleNumber;
	private bool _isEnd;
	/// <summary>
	/// Set only after the player confirms the end of the tournament; read through isTrueEnd.
	/// </summary>
	private bool _isTournamentTrueEnd;

	private SelectMessage selectMessage;
	private HelpWindow helpWindow;

	/// <summary>
	/// Opponent character ID that update() returns while the player's match is waiting; -1 until a
	/// player match is reached.
	/// </summary>
	private int _enemyId = -1;

	/// <summary>
	/// Timer pair used by the intro animation: elapsed seconds and the length of the current step.
	/// </summary>
	private float timeCnt;
	private float timeMaxCnt;
	private float saveTargetScrollY;

	/// <summary>
	/// Sub-step counter shared by the intro (0 to 3) and the ending sequence (0 to 2).
	/// </summary>
	private int startPhase = 0;
	private TournamentStartLayer startLayer;

	private TournamentWindow.Phase phase;


	/// <summary>
	/// Factory that attaches the component to a new GameObject, stores the shared helpers and runs
	/// init(). The bracket itself is built later, by the first update() call in INIT_DRAW.
	/// </summary>
	public static TournamentWindow create(EventExcute eventExecute, SelectMessage selectmessage, HelpWindow helpwindow)
	{
		GameObject obj = new GameObject("TournamentWindow");
		TournamentWindow script = obj.AddComponent<TournamentWindow>();
		script.setObjectType(script.GetType());
		script.eventExecute = eventExecute;
		script.selectMessage = selectmessage;
		script.helpWindow = helpwindow;

		script.init();

		return script;
	}

	// Use this for initialization
	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
	}

	/// <summary>
	/// Builds the frame, the masks, the scroll area, the loading indicator and a tap button over
	/// the whole window, then sets INIT_DRAW so the heavier tournament build happens on the next
	/// update().
	/// </summary>
	public void init()
	{
		// The player's character. Entrants are compared to this object by reference to find the
		// player's matches.
		charaData = eventExecute.createCharaData();
		_isEnd = false;
		_isTournamentTrueEnd = false;


		Camera fmainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		back = GameWindow.create(new Vector2(640, 680), "system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0.2f, 0.2f, 0.2f, 1.0f);
		addChild(back);

		// Mask strips over the areas just above and below the window, colored like the frame.
		maskTop = GameSprite.create("system/box_1");
		maskTop.name = "maskTop";
		maskTop.setScale(back.getSize().x, 111);
		maskTop.setPosition(0, 111, -90);
		maskTop.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskTop);

		maskBottom = GameSprite.create("system/box_1");
		maskBottom.name = "maskBottom";
		// The height is (960 - window height) / 2 - 1, which is 139 for the 680 window.
		maskBottom.setScale(back.getSize().x, ((960 - back.getSize().y) / 2) - 1);
		maskBottom.setPosition(0, -back.getSize().y + 1, -90);
		maskBottom.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskBottom);

		scrollArea = GameScrollArea.create(fmainCamera, new Vector2(0, 0));

		scrollArea.setColor(0, 0, 0, 0);
		scrollArea.setPosition(10, -10, -10);
		scrollArea.setFlickFlag(true);
		// The scroll range starts empty; initTournament sets the real lower bound once the bracket
		// size is known.
		scrollArea.setMaxScroll(0, 0);

		back.addChild(scrollArea);

		waitSprite = WaitSprite.create();
		waitSprite.setPosition(0, -320, -4000);
		waitSprite.setText("LOADING TOURNAMENT");
		addChild(waitSprite);
		waitSprite.setActive(true);

		// Invisible button over the whole window; a tap is read as a skip during the intro and the
		// auto scroll.
		btn = GameButton.create(fmainCamera, new Vector2(back.getSize().x, back.getSize().y));
		btn.setPosition(0, 0, -20);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		back.addChild(btn);

		helpWindow.setText(HELP_LOAD_WAIT);

		phase = TournamentWindow.Phase.INIT_DRAW;
	}

	/// <summary>
	/// Builds the bracket display, restores saved progress and chooses the starting phase. Order
	/// matters here: the nodes and the match table must exist before icons are placed, results are
	/// replayed before drawUpdateBattleCharaDataSprite positions the icons, and the phase chosen at
	/// the end overrides INIT_SCROLL.
	/// </summary>
	private void initTournament()
	{
		// Entrant count; createNode pads it to 32 leaves, which leaves 32 - 28 = 4 seeds.
		int size = 28;
		tournamentBattleDataList = createbdList(size);

		// tournament
		createNode(size);

		// Layout units: bw is the horizontal step per hierarchy, bh the vertical spacing of leaf
		// lines, and sw the x of the leaf column, while sh is used only by the mirrored-half
		// positions. miny is the bracket height, (32 / 2) * 2 * 60 = 1920 for 32 leaves.
		float bw = 50;
		float bh = 60;
		float sw = 260 + 50;
		float sh = 480 + 140;
		float ix = 0;
		float iy = 0;
		float miny = (_nodeMaxSize / 2) * 2 * bh;

		float lineScale = 2;

		for (int i = 0; i < nodeList.Count; i++)
		{
			TournamentNode node = nodeList[i];

			int rank = node.Hierarchy;
			int id = node.ThisHierarchyIndex;

			// Nodes per half at this hierarchy, which is 32 / 2 = 16 for leaves; only the
			// mirrored-half branches use it.
			int hfc = (int)_nodeMaxSize / (int)Mathf.Pow(2, _maxHierarchy - rank + 1);

			node.sprite = TournamentNodeSprite.create();

			bool isHerf = _isNodeHerf && (id >= hfc);

			// Leaves: x is (_maxHierarchy - hierarchy) * bw + sw, so 310. Each pair of siblings
			// shares the y -(index / 2) * 120; for example, indices 2 and 3 both use -120.
			if (node.isBlock)
			{
				if (isHerf)
				{
					id -= hfc;
					ix = sh - (((_maxHierarchy - rank)) * bw + sw);
				}
				else
				{
					ix = (((_maxHierarchy - rank)) * bw + sw);
				}
				iy = -(id / 2) * 2 * bh;

				node.sprite.setPosition(ix, iy, -10);

				// Line offset within the pair: the first sibling sits at 0 and the second at -bh
				// (-60). A seed sits halfway, at -30, which is the y of its parent joint.
				float lposy = 0;
				if(node.isSeed)
				{
					lposy = -bh/2;
				}
				else if (node.PosIndex == 0)
				{
					lposy = 0;
				}
				else
				{
					lposy = -bh;
				}

				node.sprite.lines[0].setPosition(0, lposy);
				node.sprite.lines[0].setScale(bw, lineScale);
				node.sprite.lines[0].setVisible(true);
				node.sprite.lines[1].setVisible(false);
				node.sprite.lines[2].setVisible(false);
				if (isHerf)
				{
					node.sprite.lines[0].setFlipX(true);
				}
			}
			else
			{			
				if (isHerf)
				{
					id -= hfc;
					ix = sh - (((_maxHierarchy - rank)) * bw + sw);
				}
				else
				{
					ix = (((_maxHierarchy - rank)) * bw + sw);
				}

				iy = 0;
				float test = 0;
				for (int j = 0; j < _maxHierarchy - rank; j++)
				{
					test += Mathf.Pow(2, j) * 0.5f;
				}

				iy = -(test + Mathf.Pow(2, _maxHierarchy - rank) * id) * bh;

				// In the mirrored layout the root is positioned as if it were one level lower.
				if (_isNodeHerf && rank == 0)
				{
					ix = sh - (((_maxHierarchy - rank)) * bw + sw);

					test = 0;
					for (int j = 0; j < _maxHierarchy - (rank + 1); j++)
					{
						test += Mathf.Pow(2, j) * 0.5f;
					}
					iy = -(test + Mathf.Pow(2, _maxHierarchy - (rank + 1) ) * id) * bh;
				}

				node.sprite.setPosition(ix, iy, -10);
				node.sprite.lines[0].setPosition(0, 0);
				node.sprite.lines[0].setScale(bw, lineScale);
				node.sprite.lines[0].setVisible(true);

				// lines[1] and lines[2] are the two vertical arms toward the children. Each is
				// half the child spacing plus half the line width, so for hierarchy 4 it is (2^0 /
				// 2) * 60 + 1 = 31. updateResultParam colors lines[1] for a left winner and
				// lines[2] for a right one.
				float ly = (Mathf.Pow(2, _maxHierarchy - rank - 1) / 2) * bh + lineScale / 2;
				node.sprite.lines[1].setPosition(0, ly - lineScale/2);
				node.sprite.lines[1].setScale(lineScale, ly);
				node.sprite.lines[1].setVisible(true);

				ly = (Mathf.Pow(2, _maxHierarchy - rank - 1) / 2) * bh + lineScale / 2;
				node.sprite.lines[2].setPosition(0, -lineScale/2);
				node.sprite.lines[2].setScale(lineScale, ly);
				node.sprite.lines[2].setVisible(true);

				// A joint with a seeded child gets no arms, because the seed's line already sits
				// at the joint's height.
				foreach(TournamentNode t in node.childList)
				{
					if(t.isSeed)
					{
						node.sprite.lines[1].setVisible(false);
						node.sprite.lines[2].setVisible(false);
						break;
					}
				}

				//余りノードの端末
				if(_isNodeHerf && rank == 0)
				{
					ly = bh + lineScale / 2;
					node.sprite.lines[0].setPosition(0, 0);
					node.sprite.lines[0].setScale(lineScale, ly);
					node.sprite.lines[0].setVisible(true);
					node.sprite.lines[0].setFlipY(true);
					node.sprite.lines[1].setVisible(false);
					node.sprite.lines[2].setVisible(false);
				}

				if (isHerf)
				{
					node.sprite.lines[0].setFlipX(true);
				}
			}

			scrollArea.addChild(node.sprite);

			if (node.isNull)
			{
				node.sprite.setVisible(false);
			}
		}

		// Adds a bottom margin: 1920 + 330 = 2250. With the 680 window, the lower scroll bound
		// becomes -(2250 - 680) = -1570.
		miny += 330;
		scrollArea.setSize(640, back.getSize().y + miny);
		if (miny <= back.getSize().y)
		{
			scrollArea.setMinScroll(0, 0);
		}
		else
		{
			scrollArea.setMinScroll(0, -(miny - back.getSize().y));
		}

		// Creates the icon, name window and rank icon for each real leaf. The entrant is
		// tournamentBattleDataList[node.Rank], so list order decides bracket position.
		List <TournamentNode> leftNodeList = nodeListMap[_maxHierarchy];
		for (int i = 0; i < leftNodeList.Count; i++)
		{
			TournamentNode node = leftNodeList[i];

			if (node.isNull) { continue; }

			TournamentBattleCharaData bdata = tournamentBattleDataList[node.Rank];
			Vector3 miniconPos = node.getIconPosition();
			GameSprite icon = GameSprite.create("chara/" + bdata.charaData.FilePath);
			icon.name = "toutnament_icon";
			icon.setPattern(bdata.charaData.SpriteNum);
			icon.setPosition(miniconPos.x - 24, miniconPos.y + 24, miniconPos.z - 50);
			icon.setScale(2, 2);

			scrollArea.addChild(icon);

			GameWindow win = null;
			// The reference comparison gives the player a highlighted window and an unshadowed
			// white label.
			if(bdata.charaData == charaData)
			{
				win = GameWindow.create(new Vector2(280, 48), "system/window_set_2");
			}
			else
			{
				win = GameWindow.create(new Vector2(280, 48));
			}
			win.setPosition(0, miniconPos.y + win.getSize().y / 2, -3);
			scrollArea.addChild(win);

			GameSprite rankIcon = GameSprite.create("system/rankicon");
			rankIcon.name = "toutnament_rankicon";
			rankIcon.setScale(1.5f, 1.5f);
			rankIcon.setPosition(4, -6, -10);
			rankIcon.setPattern(bdata.charaData.Rank);
			win.addChild(rankIcon);

			GameLabel winLabel = null;
			if(bdata.charaData == charaData)
			{
				winLabel = GameLabel.create("font/PixelMplus12-Regular", 28, false, string.Empty + bdata.charaData.Name);
				winLabel.setColor(1,1,1,1);
			}
			else
			{
				winLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, string.Empty + bdata.charaData.Name);
				winLabel.setColor(ComColor.TEXT_DEFULT);
				winLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			}
			winLabel.setAnchor(TextAnchor.MiddleLeft);
			winLabel.setPosition(50, -win.getSize().y / 2, -13);
			win.addChild(winLabel);

			// firstNodeID and nowNodeID both start at the leaf; nowNodeID later moves up as the
			// entrant wins.
			bdata.icon = icon;
			bdata.firstNodeID = node.ID;
			bdata.nowNodeID = node.ID;
			bdata.window = win;
			bdata.rankIcon = rankIcon;
			bdata.nameLabel = winLabel;
		}

		// Saved match pointer. A round at or past the table size means the tournament has already
		// finished.
		_battleRound = eventExecute.dao.getTournamentRound();
		_battleNumber = eventExecute.dao.getTournamentNumber();

		if (_battleRound >= battleTable.Count)
		{
			_isEnd = true;
		}


		// The trophy sits beside the root node's icon position.
		Vector3 firstPos = nodeListMap[0][0].getIconPosition();
		trophyIcon = GameSprite.create("system/icon");
		trophyIcon.name = "trophyIcon";
		trophyIcon.setScale(2, 2);
		trophyIcon.setPosition(firstPos.x + 50 - 24, firstPos.y + 24, -22);
		trophyIcon.setPattern(30);
		scrollArea.addChild(trophyIcon);

		startLayer = TournamentStartLayer.create(eventExecute);
		startLayer.setPosition(0, -960, -1);
		addChild(startLayer);
		startLayer.init();
		startLayer.setBackColor(new Color(0.3f, 0.3f, 0.3f, 1.0f));

		// If the intro has already run, the start layer is set to its final state instead of being
		// replayed.
		if (eventExecute.dao.isTournamentStartEnd())
		{
			startLayer.fixScale();
		}
		waitSprite.setVisible(false);
		// Saved results are replayed before drawing, so icons appear at their current nodes and
		// losers are greyed out.
		dataUpdateResult();
		drawUpdateBattleCharaDataSprite();

		phase = TournamentWindow.Phase.INIT_SCROLL;

		helpWindow.setText(HELP_MAIN);

		// Restores the last saved scroll; a negative round scrolls to the top.
		updateForcedScroll(eventExecute.dao.getTournamentScrollRound(), eventExecute.dao.getTournamentScrollNumber());

		// Phase precedence: a finished tournament shows the ending, a first visit plays the intro,
		// and a player match flagged as ended in dao goes to PLAYER_BATTLE_END, which rebuilds the
		// match window. Otherwise INIT_SCROLL stays.
		if (_isEnd)
		{
			phase = TournamentWindow.Phase.INIT_END;
		}
		else if (!eventExecute.dao.isTournamentStartEnd())
		{
			setScrollFlag(false);
			initStartTournamentScroll();
			phase = TournamentWindow.Phase.UPDATE_MOVIE;
		}
		else if(eventExecute.dao.isTournamentBattlePlayerEnd())
		{
			drawMatchNodeLine(true);
			phase = Phase.PLAYER_BATTLE_END;
		}

		updateAllForced();
	}

	/// <summary>
	/// Runs one step per call. It normally returns -1, returns the opponent's ID while a player
	/// match is waiting so the caller can start that battle, and returns 0 once the player confirms
	/// the end of the tournament. MAIN and END do nothing.
	/// </summary>
	public int update()
	{
		if(phase == Phase.MAIN)
		{
		}
		else if(phase == Phase.INIT_DRAW)
		{
			initTournament();
		}
		else if (phase == Phase.INIT_MOVIE)
		{
			initMovie();
		}
		else if(phase == Phase.UPDATE_MOVIE)
		{
			updateMovie();
		}
		else if (phase == Phase.INIT_START)
		{
			initStartTournamentScroll();
		}
		else if (phase == Phase.UPDATE_START)
		{
			updateStartTournamentRoundScroll();
		}
		else if (phase == Phase.INIT_SCROLL)
		{
			initAutoScroll();
		}
		else if (phase == Phase.SCROLL)
		{
			updateAutoScroll();
		}
		else if (phase == Phase.INIT_ROUND_DRAW)
		{
			initRoundSprite();
		}
		else if (phase == Phase.ROUND_DRAW)
		{
			updateRoundSprite();
		}
		else if (phase == Phase.INIT_BATTLE_WAIT)
		{
			initBattleWait();
		}
		else if(phase == Phase.BATTLE_MATCH)
		{
			updateBattleMatch();
		}
		else if(phase == Phase.BATTLE_WAIT)
		{
			updateBattleWait(false, -1);
		}
		else if(phase == Phase.PLAYER_BATTLE_WAIT)
		{
			updateBattleWaitPlayer();

			// This value is returned on every frame spent in this phase, not just once.
			return _enemyId;
		}
		else if (phase == Phase.PLAYER_BATTLE_END)
		{
			updateBattleEndPlayer();
		}
		else if (phase == Phase.INIT_END)
		{
			initEnd();
		}
		else if (phase == Phase.UPDATE_END)
		{
			if(updateEnd())
			{
				return 0;
			}
		}

		if (phase == Phase.END)
		{
		}

		return -1;
	}

	/// <summary>
	/// Prepares for a full-screen presentation: it blackens the start layer, removes the option
	/// buttons, hides help and blocks tab switching. updateRoundSprite restores these afterwards.
	/// </summary>
	private void initMovie()
	{
		startLayer.setBackColor(new Color(0, 0, 0, 1.0f));
		selectMessage.delete();
		helpWindow.setActive(false);
		eventExecute.tabLayer.setTabChange(false);
	}

	private void updateMovie()
	{
		if(startLayer.update())
		{
			phase = TournamentWindow.Phase.UPDATE_START;
		}
	}

	/// <summary>
	/// Sets up the intro. It records each entrant's final window and icon positions, shifts them
	/// 360 to the left and makes the lines transparent, so updateStartTournamentRoundScroll can
	/// slide and fade them in. It hands off to UPDATE_MOVIE: the start movie plays first, and
	/// UPDATE_START follows.
	/// </summary>
	private void initStartTournamentScroll()
	{
		foreach (TournamentBattleCharaData item in tournamentBattleDataList)
		{
			item.windowFirstPos = item.window.getPositionVector3();
			item.iconFirstPos = item.icon.getPositionVector3();
		}
		foreach (TournamentBattleCharaData item in tournamentBattleDataList)
		{
			item.window.setPosition(item.windowFirstPos.x - 360, item.windowFirstPos.y, item.windowFirstPos.z);
			item.icon.setPosition(item.iconFirstPos.x - 360, item.iconFirstPos.y, item.iconFirstPos.z);
		}
		foreach (TournamentNode item in nodeList)
		{
			if (item.sprite == null) { continue; }
			if (item.isNull) { continue; }
			item.sprite.setLineColor(new Color(1,1,1,0));
		}
		scrollArea.setScroll(0, 0);
		startPhase = 0;
		timeCnt = 0;
		// About four seconds for the slide-and-fade step.
		timeMaxCnt = 4.0000076f;

		initMovie();
		phase = TournamentWindow.Phase.UPDATE_MOVIE;
	}

	/// <summary>
	/// Intro animation driven by startPhase. Step 0 slides entries in and fades lines in over
	/// timeMaxCnt; step 1 keeps sliding while auto-scrolling to the last first-round match; step 2
	/// holds for one second; step 3 snaps everything to final positions and marks the intro as
	/// done. A tap jumps straight to step 3.
	/// </summary>
	private void updateStartTournamentRoundScroll()
	{
		if (btn.isButtonAction())
		{
			scrollArea.setScroll(0, 0);
			startPhase = 3;
		}
		if (startPhase == 0)
		{
			timeCnt += Time.deltaTime;
			// pre is the progress from 0 to 1.
			float pre = timeCnt / timeMaxCnt;
			pre = (pre >= 1) ? 1 : pre;
			if (timeCnt >= timeMaxCnt)
			{
				// Scroll speed is about 2 units per frame: a distance of 400 gives 201 frames, and
				// timeMaxCnt becomes that count at 1/60 s per frame.
				float scrollY = getScrollYByTable(0, battleTable[0].Count - 1);
				float sy = scrollArea.getScroll().y;
				int moveCnt = (int)(Mathf.Abs(scrollY - sy) / 2f) + 1;
				scrollArea.setAutoScroll(moveCnt, new Vector2(0, scrollY));
				setScrollFlag(false);
				saveTargetScrollY = scrollY;
				timeCnt = 0;
				timeMaxCnt = moveCnt * 0.0166667f;
				startPhase++;
			}

			foreach (TournamentBattleCharaData item in tournamentBattleDataList)
			{
				Vector3 pos = item.window.getPositionWorld();
				float py = pos.y;
				// The slide offset grows with world height and progress. An entry at world y 240
				// with pre 0.5 is at 90 of 360, i.e. 270 short of its end; at pre 1, entries at
				// 480 or higher reach the full 360.
				float v = (py / 480) * 360 * pre;
				v = (v >= 360) ? 360 : v;
				v = (v >= 360) ? 360 : v;
				item.window.setPosition(item.windowFirstPos.x - 360 + v, item.windowFirstPos.y, item.windowFirstPos.z);
				item.icon.setPosition(item.iconFirstPos.x - 360 + v, item.iconFirstPos.y, item.iconFirstPos.z);
			}
			foreach (TournamentNode item in nodeList)
			{
				if (item.sprite != null && !item.isNull)
				{
					item.sprite.setLineColor(new Color(1, 1, 1, pre));
				}
			}
			// The background darkens from 1.0 to 0.3 grey as pre goes from 0 to 1.
			float cc2 = (1 - pre * 0.7f);
			startLayer.setBackColor(new Color(cc2, cc2, cc2, 1.0f));
		}
		else if (startPhase == 1)
		{
			foreach (TournamentBattleCharaData item in tournamentBattleDataList)
			{
				float py = item.window.getPositionWorld().y;
				// Same slide without the progress factor, so entries move in as the scroll brings
				// them higher.
				float v = (py / 480) * 360;
				v = (py >= 480) ? 360 : v;
				v = (v >= 360) ? 360 : v;
				item.window.setPosition(item.windowFirstPos.x - 360 + v, item.windowFirstPos.y, item.windowFirstPos.z);
				item.icon.setPosition(item.iconFirstPos.x - 360 + v, item.iconFirstPos.y, item.iconFirstPos.z);
			}
			// Once the auto scroll has finished, everything snaps to its final position.
			if (!scrollArea.isAutoScrollFlag())
			{
				foreach (TournamentBattleCharaData item in tournamentBattleDataList)
				{
					item.window.setPosition(item.windowFirstPos.x, item.windowFirstPos.y, item.windowFirstPos.z);
					item.icon.setPosition(item.iconFirstPos.x, item.iconFirstPos.y, item.iconFirstPos.z);
				}
				updateAllForced();
				timeCnt = 0;
				timeMaxCnt = 1;
				startPhase++;
			}
		}
		else if(startPhase == 2)
		{
			timeCnt += Time.deltaTime;
			if (timeCnt >= timeMaxCnt)
			{
				timeCnt = 0;
				startPhase++;
			}
		}
		else 
		{
			foreach (TournamentBattleCharaData item in tournamentBattleDataList)
			{
				item.window.setPosition(item.windowFirstPos.x, item.windowFirstPos.y, item.windowFirstPos.z);
				item.icon.setPosition(item.iconFirstPos.x, item.iconFirstPos.y, item.iconFirstPos.z);
			}
			updateAllForced();
			// Persists that the intro is done, so initTournament skips it next time.
			eventExecute.dao.setTournamentStartEnd(true);
			eventExecute.dao.setEventStatusById(16, 1);
			eventExecute.save();
			timeCnt = 0;
			phase = TournamentWindow.Phase.INIT_SCROLL;

		}
	}

	/// <summary>
	/// Shows a round banner only when this round is newer than the last round whose banner was
	/// shown (saved in dao); otherwise it starts the match directly.
	/// </summary>
	private void initRoundSprite()
	{
		int round = _battleRound;
		int number = _battleNumber;
		// Last round index, e.g. 4 for a 5-round table.
		int maxRound = battleTable.Keys.Count() -1;

		if (round > eventExecute.dao.getTournamentDrawRound())
		{
			tournamentRoundSprite = TournamentRoundSprite.create(eventExecute, round, maxRound);
			tournamentRoundSprite.setPosition(0, -480 + 60, -400);
			addChild(tournamentRoundSprite);

			updateAllForced();

			phase = TournamentWindow.Phase.ROUND_DRAW;
		}
		else
		{
			initBattleWait();
		}
	}

	/// <summary>
	/// When the banner finishes, this re-enables the controls that initMovie disabled if tabs are
	/// still blocked, which happens on the first banner after the intro. It then saves the round as
	/// shown and returns to INIT_SCROLL, so the next pass through initRoundSprite goes straight to
	/// initBattleWait.
	/// </summary>
	private void updateRoundSprite()
	{
		if (tournamentRoundSprite.update())
		{
			if(!eventExecute.tabLayer.isTabChange())
			{
				setScrollFlag(true);

				selectMessage.init(new string[] { "戻る" });
				helpWindow.setActive(true);
				eventExecute.tabLayer.setTabChange(true);
			}

			removeChild(tournamentRoundSprite);
			updateAllForced();
			eventExecute.dao.setTournamentDrawRound(_battleRound);
			eventExecute.save();
			phase = TournamentWindow.Phase.INIT_SCROLL;
		}
	}

	/// <summary>
	/// Starts scrolling to the current match. moveCnt is distance / 4 + 1 frames with a minimum of
	/// 30: a distance of 200 gives 51, and a distance of 40 gives 30. If the saved scroll pointer
	/// is already at or past this match, 0 is passed instead.
	/// </summary>
	private void initAutoScroll()
	{
		float scrollY = getScrollYByTable(_battleRound, _battleNumber);
		float sy = scrollArea.getScroll().y;
		int moveCnt = (int)(Mathf.Abs(scrollY - sy) / 4f) + 1;
		if(sy <= scrollY && scrollY <= 0)
		{
			moveCnt = 0;
		}
		moveCnt = (moveCnt >= 30) ? moveCnt : 30;
		if(eventExecute.dao.getTournamentScrollRound() > _battleRound || (eventExecute.dao.getTournamentScrollRound() == _battleRound && eventExecute.dao.getTournamentScrollNumber() >= _battleNumber))
		{
			moveCnt = 0;
		}
		scrollArea.setAutoScroll(moveCnt, new Vector2(0, scrollY));
		setScrollFlag(false);
		phase = TournamentWindow.Phase.SCROLL;
	}

	/// <summary>
	/// A tap ends the scroll and jumps to the target. Once scrolling stops, the pointer is saved so
	/// a reload scrolls straight here.
	/// </summary>
	private void updateAutoScroll()
	{
		if(btn.isButtonAction())
		{
			scrollArea.stopAutoScroll();
			updateForcedScroll(_battleRound, _battleNumber);
		}

		if(!scrollArea.isAutoScrollFlag())
		{
			eventExecute.dao.setTournamentScrollRound(_battleRound);
			eventExecute.dao.setTournamentScrollNumber(_battleNumber);
			eventExecute.save();

			phase = TournamentWindow.Phase.INIT_ROUND_DRAW;
		}
	}

	/// <summary>
	/// Jumps without animation to a match, or to the top for a negative round.
	/// </summary>
	private void updateForcedScroll(int round, int number)
	{
		if(round < 0)
		{
			scrollArea.stopAutoScroll();
			scrollArea.setScroll(0, 0);
		}
		else
		{
			scrollArea.stopAutoScroll();
			scrollArea.setScroll(0, getScrollYByTable(round, number));
		}
	}

	/// <summary>
	/// Returns the scroll y that places the midpoint of the two contestants' icons at a fixed spot:
	/// ty = -300 - midpoint y, so icon y values -100 and -160 give -300 + 130 = -170.
	/// </summary>
	private float getScrollYByTable(int round, int number)
	{
		TournamentBattleTable table = battleTable[round][number];
		TournamentNode n0 = nodeList[table.leftId];
		TournamentNode n1 = nodeList[table.rightId];
		Vector3 pos = (n0.getIconPosition() + (n1.getIconPosition() - n0.getIconPosition()) / 2);
		float ty = -300-pos.y;
		return ty;
	}


	/// <summary>
	/// Sets up the current match. It finds both contestants by the node IDs in the table, builds
	/// the round label, rolls a result for computer-only matches, and opens TournamentMatchWindow
	/// with that result, the saved match phase and the game score.
	/// </summary>
	private void initBattleWait()
	{
		int round = _battleRound;
		int number = _battleNumber;
		TournamentBattleTable table = battleTable[round][number];
		TournamentBattleCharaData data0 = serachTournamentBattleCharaData(table.leftId);
		TournamentBattleCharaData data1 = serachTournamentBattleCharaData(table.rightId);

		UnityEngine.Debug.Log("table round:" + round + " number:" + table.Number + "left right :" + table.leftId + "," + table.rightId);

		bool isPlayer = (data0.charaData == charaData || data1.charaData == charaData);

		// The player's side; this is also 1 when the player is not in the match.
		int leftORRight = (data0.charaData == charaData) ? 0 : 1;//0->left,1->right

		// Labels the final, semi-final and quarter-final by their distance from the last round,
		// and earlier rounds with 1-based round and match numbers; for example, round 0 match 2
		// reads as the first round, third match.
		string roundText = string.Empty;
		if (round == battleTable.Count - 1)
		{
			roundText = "決勝";
		}
		else if (round == battleTable.Count - 2)
		{
			roundText = "準決勝 第" + (number + 1) + "試合";
		}
		else if (round == battleTable.Count - 3)
		{
			roundText = "準々決勝 第" + (number + 1) + "試合";
		}
		else
		{
			roundText = (round + 1) + "回戦 第" + (number + 1) + "試合";
		}

		// winPer is the left entrant's chance in percent. The rank gap decides it first: left
		// higher by 1 gives 80, by 2 or more 90; lower by 1 gives 20, by 2 or more 10. At equal
		// rank, the rank-point gap adds up to ±20 in bands of 20 and a level gap of 15 or more
		// adds ±10; for example, dp 45 and dlv -20 give 50 + 15 - 10 = 55.
		if (!isPlayer)
		{
			int winPer = 50;
			int dr = data0.charaData.Rank - data1.charaData.Rank;
			if (dr == 0)
			{
				winPer = 50;

				int dp = data0.charaData.RankPoint - data1.charaData.RankPoint;
				int dlv = data0.charaData.LV - data1.charaData.LV;


				if (dp >= 60)
				{
					winPer += 20;
				}
				else if (dp >= 40)
				{
					winPer += 15;
				}
				else if (dp >= 20)
				{
					winPer += 10;
				}
				else if (dp > 0)
				{
					winPer += 5;
				}
				else if (dp == 0)
				{
					winPer += 0;
				}
				else if (dp > -20)
				{
					winPer += -5;
				}
				else if (dp > -40)
				{
					winPer += -10;
				}
				else if (dp > -60)
				{
					winPer += -15;
				}
				else
				{
					winPer += -20;
				}

				if (dlv >= 15)
				{
					winPer += 10;
				}
				else if (dlv <= -15)
				{
					winPer += -10;
				}
			}
			else if (dr == -1)
			{
				winPer = 20;
			}
			else if (dr <= -2)
			{
				winPer = 10;
			}
			else if (dr == 1)
			{
				winPer = 80;
			}
			else if (dr >= 2)
			{
				winPer = 90;
			}

			// Rolls 1 to 100; a roll at or below winPer means the left entrant wins (Result 0).
			int p = UnityEngine.Random.Range(1, 101);
			if (p <= winPer)
			{
				table.Result = 0;
			}
			else
			{
				table.Result = 1;
			}

			// A stored result takes precedence over the new roll, so a reload during the match
			// keeps the first outcome; a fresh result is saved immediately.
			if (eventExecute.dao.getTournamentEnemyBattleResult() != -1)
			{
				table.Result = eventExecute.dao.getTournamentEnemyBattleResult();
			}
			else
			{
				eventExecute.dao.setTournamentEnemyBattleResult(table.Result);
				eventExecute.save();
			}
		}

		// Despite the names, both branches end with playerWinCnt holding the left side's wins and
		// enemyWinCnt the right side's: with the player on the right, the battle count minus the
		// player's wins is the left's wins. Two wins decide the match, so these counts override
		// Result. For computer matches they are normally 0, because updateBattleWait resets them.
		int playerWinCnt = 0;
		int enemyWinCnt = 0;
		if (isPlayer && leftORRight == 0)
		{
			playerWinCnt = eventExecute.dao.getTournamentPlayerBattleWinCnt();
			enemyWinCnt = eventExecute.dao.getTournamentPlayerBattleCnt() - eventExecute.dao.getTournamentPlayerBattleWinCnt();
		}
		else
		{
			enemyWinCnt = eventExecute.dao.getTournamentPlayerBattleWinCnt();
			playerWinCnt = eventExecute.dao.getTournamentPlayerBattleCnt() - eventExecute.dao.getTournamentPlayerBattleWinCnt();
		}
		if(playerWinCnt >= 2)
		{
			table.Result = 0;
		}
		else if (enemyWinCnt >= 2)
		{
			table.Result = 1;
		}

		tournamentMatchWindow  = TournamentMatchWindow.create(eventExecute, roundText, data0.charaData, data1.charaData, table.Result, isPlayer, eventExecute.dao.getTournamentMatchPhase(), playerWinCnt, enemyWinCnt);
		
		tournamentMatchWindow.setPosition(0, -480, -400);
		addChild(tournamentMatchWindow);

		drawMatchNodeLine(true);

		updateAllForced();
		phase = TournamentWindow.Phase.BATTLE_MATCH;
	}

	/// <summary>
	/// Highlights the current match in blue (the parent's three lines and both contestants'
	/// horizontal lines) or resets those lines to white. The parent is taken from the left node;
	/// both children share it.
	/// </summary>
	private void drawMatchNodeLine(bool isStart)
	{
		int round = _battleRound;
		int number = _battleNumber;
		TournamentBattleTable table = battleTable[round][number];
		TournamentNode left = nodeList[table.leftId];
		TournamentNode right = nodeList[table.rightId];
		TournamentNode parent = nodeList[table.leftId].parent;

		if(isStart)
		{
			parent.sprite.lines[0].setColor(0, 0.2f, 1, 1);
			parent.sprite.lines[1].setColor(0, 0.2f, 1, 1);
			parent.sprite.lines[2].setColor(0, 0.2f, 1, 1);

			left.sprite.lines[0].setColor(0, 0.2f, 1, 1);
			right.sprite.lines[0].setColor(0, 0.2f, 1, 1);
		}
		else
		{
			parent.sprite.lines[0].setColor(1, 1, 1, 1);
			parent.sprite.lines[1].setColor(1, 1, 1, 1);
			parent.sprite.lines[2].setColor(1, 1, 1, 1);

			left.sprite.lines[0].setColor(1, 1, 1, 1);
			right.sprite.lines[0].setColor(1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Waits for the match window to finish. A computer match, or a player match that one side has
	/// already won twice, then goes to BATTLE_WAIT to apply its result. An undecided player match
	/// keeps the window open and goes to PLAYER_BATTLE_WAIT, where update() returns the opponent's
	/// ID. While the window runs, its phase is saved whenever it changes.
	/// </summary>
	private void updateBattleMatch()
	{
		if(tournamentMatchWindow.update())
		{
			int round = _battleRound;
			int number = _battleNumber;
			TournamentBattleTable table = battleTable[round][number];
			TournamentBattleCharaData data0 = serachTournamentBattleCharaData(table.leftId);
			TournamentBattleCharaData data1 = serachTournamentBattleCharaData(table.rightId);

			bool isPlayer = (data0.charaData == charaData || data1.charaData == charaData);

			bool isEndPlayerMatch = eventExecute.dao.getTournamentPlayerBattleWinCnt() >= 2 || (eventExecute.dao.getTournamentPlayerBattleCnt() - eventExecute.dao.getTournamentPlayerBattleWinCnt()) >= 2;

			if (!tournamentMatchWindow.isPlayerFlag() || isEndPlayerMatch)
			{
				removeChild(tournamentMatchWindow);
				updateAllForced();
			}

			if (isPlayer && !isEndPlayerMatch)
			{
				if (data0.charaData == charaData)
				{
					_enemyId = data1.charaData.ID;
					eventExecute.dao.setTournamentPlayerLeftORRight(0);
				}
				else
				{
					_enemyId = data0.charaData.ID;
					eventExecute.dao.setTournamentPlayerLeftORRight(1);
				}
				selectMessage.delete();
				// The wording of the second option depends on whether any game of this match has
				// been played yet.
				if(eventExecute.dao.getTournamentPlayerBattleCnt() == 0)
				{
					selectMessage.init(new string[] { "戻る", "試合へ" });
					helpWindow.setText(HELP_PLAYER_WAIT);
				}
				else
				{
					selectMessage.init(new string[] { "戻る", "試合続行" });
					helpWindow.setText(HELP_PLAYER_WAIT_2);
				}

				if (round == battleTable.Count - 1)
				{
					eventExecute.dao.setEventStatusById(11, 1);
				}
				else
				{
					eventExecute.dao.setEventStatusById(11, 0);
				}

				phase = TournamentWindow.Phase.PLAYER_BATTLE_WAIT;
				setScrollFlag(true);
			}
			else
			{
				phase = TournamentWindow.Phase.BATTLE_WAIT;
			}
		}
		else
		{

			// Saving the window's phase lets initBattleWait reopen the match at the same point
			// after a reload.
			if(eventExecute.dao.getTournamentMatchPhase() != tournamentMatchWindow.getPhase())
			{
				eventExecute.dao.setTournamentMatchPhase(tournamentMatchWindow.getPhase());
				eventExecute.save();
			}
		}
	}

	private void updateBattleWaitPlayer()
	{

	}

	/// <summary>
	/// Rebuilding the match window picks up the current win counts from dao; if either side has two
	/// wins, those counts fix the window's result.
	/// </summary>
	private void updateBattleEndPlayer()
	{
		initBattleWait();
	}

	private void createMatchWindow()
	{

	}

	/// <summary>
	/// Applies the current match's result and advances. Lines are reset to white before
	/// updateResultParam colors the winner's path red, since the reverse order would erase the red.
	/// The pointer moves to the next match in the round, else to match 0 of the next round, else
	/// past the last round with _isEnd set. For example, after a final at (4, 0) it becomes (5, 0),
	/// which initTournament later reads as finished.
	/// </summary>
	private void updateBattleWait(bool isResult, int result)
	{
		TournamentBattleTable table = battleTable[_battleRound][_battleNumber];
		if(isResult)
		{
			table.Result = result;
		}

		drawMatchNodeLine(false);
		updateResultParam(table);

		if (checkNextBattle(_battleRound, _battleNumber + 1))
		{
			_battleNumber++;
		}
		else if (checkNextBattle(_battleRound + 1, 0))
		{
			_battleRound++;
			_battleNumber = 0;
		}
		else
		{
			_battleRound++;
			_battleNumber = 0;
			_isEnd = true;
		}

		// At (1, 0), i.e. right after the first round completes, the seeds move up to their parent
		// nodes.
		seedCharaDataUpdate(_battleRound, _battleNumber);

		// Per-match state is cleared, and the result is appended to the stored result list in play
		// order, which dataUpdateResult relies on.
		eventExecute.dao.setTournamentPlayerBattleCnt(0);
		eventExecute.dao.setTournamentPlayerBattleWinCnt(0);
		eventExecute.dao.setTournamentMatchPhase(0);
		eventExecute.dao.setTournamentEnemyBattleResult(-1);

		eventExecute.dao.addTournamentResult(table.Result);
		eventExecute.dao.setTournamentRound(_battleRound);
		eventExecute.dao.setTournamentNumber(_battleNumber);
		eventExecute.dao.setTournamentBattlePlayerEnd(false);
		eventExecute.save();

		drawUpdateBattleCharaDataSprite();

		if (_isEnd)
		{
			phase = TournamentWindow.Phase.INIT_END;
		}
		else
		{
			phase = TournamentWindow.Phase.INIT_SCROLL;
		}
	}


	/// <summary>
	/// Starts the ending: a round banner created with round and max round -1, followed by the
	/// champion sequence in updateEnd.
	/// </summary>
	private void initEnd()
	{
		int round = -1;
		int maxRound = -1;
		tournamentRoundSprite = TournamentRoundSprite.create(eventExecute, round, maxRound);
		tournamentRoundSprite.setPosition(0, -480 + 60, -400);
		addChild(tournamentRoundSprite);

		updateAllForced();

		startPhase = 0;
		phase = TournamentWindow.Phase.UPDATE_END;
	}

	/// <summary>
	/// Ending steps: 0 waits for the banner and opens the champion window; 1 shows the holder of
	/// root node 0, who is the final's winner, and offers back or finish; 2 waits for the finish
	/// choice, stores event flags, picks the closing event and returns true.
	/// </summary>
	private bool updateEnd()
	{
		if(startPhase == 0)
		{
			if (tournamentRoundSprite.update())
			{
				removeChild(tournamentRoundSprite);
				updateAllForced();

				tournamentMatchWindow = TournamentMatchWindow.create(eventExecute, "優勝", null, null, -1, false, 0, 0, 0);

				tournamentMatchWindow.setPosition(0, -480 + 160, -400);
				addChild(tournamentMatchWindow);

				startPhase++;
			}
		}
		else if (startPhase == 1)
		{
			TournamentBattleCharaData data0 = serachTournamentBattleCharaData(0);
			if (tournamentMatchWindow.updateEnd(data0.charaData))
			{
				selectMessage.delete();
				selectMessage.init(new string[] { "戻る", "大会終了" });

				eventExecute.dao.setTournamentWinnerName(data0.charaData.Name);

				helpWindow.setText(HELP_END_WAIT);

				startPhase++;
			}
		}
		else if (startPhase == 2)
		{

			// Only the second button (index 1) finishes the tournament here.
			if (1 == selectMessage.updateSelectBtn())
			{
				eventExecute.dao.setEventStatusById(10, 1);
				eventExecute.dao.setEventStatusById(11, 0);
				eventExecute.save();

				//パーフェクトゲーム条件達成かどうか
				if(eventExecute.dao.getEventStatusById(12) >= 5)
				{
					eventExecute.dao.setEvent("event_tournament_end_win");
				}
				else
				{
					eventExecute.dao.setEvent("event_tournament_end");
				}
				_isTournamentTrueEnd = true;

				removeChild(tournamentMatchWindow);
				updateAllForced();
				return true;

			}
		}
		return false;
	}

	/// <summary>
	/// Moves each seed's entrant from its leaf to the parent node, but only for (1, 0), when round
	/// 0 is complete. Seeds have no first-round match, so this puts them where their second-round
	/// match looks them up.
	/// </summary>
	private void seedCharaDataUpdate(int round, int number)
	{
		UnityEngine.Debug.Log("seedCharaDataUpdate:" + round + "," + number);
		if (round == 1 && number == 0)
		{
			foreach (TournamentNode item in nodeList)
			{
				if (!item.isSeed) { continue; }
				if (item.isNull) { continue; }
				TournamentBattleCharaData charaData = serachTournamentBattleCharaData(item.ID);
				UnityEngine.Debug.Log("" + item.ID + "," + item.isSeed);
				if (charaData != null)
				{
					charaData.nowNodeID = item.parent.ID;

				}
			}
		}
	}

	/// <summary>
	/// Replays the stored results in order, filling round 0's matches first and then each following
	/// round. Each one goes through updateResultParam, so nowNodeID, isLose and line colors match
	/// the saved state. For instance, if round 0 has 12 matches and 15 results are stored, all 12
	/// are applied, the seeds move up, and then the first 3 of round 1 follow. As in
	/// updateBattleWait, only the completion of the first round triggers the seed move.
	/// </summary>
	private void dataUpdateResult()
	{
		List<int> list = eventExecute.dao.getTournamentResultToList();

		int round = 0;
		for (int i = 0; i < list.Count; )
		{
			int count = 0;
			for (int j = 0; j < battleTable[round].Count; j++)
			{
				TournamentBattleTable table = battleTable[round][j];
				if (i >= list.Count) { break; }
				table.Result = list[i];
				updateResultParam(table);
				i++;
				count++;
				UnityEngine.Debug.Log("" + count + "/" + battleTable[round].Count);
			}

			if(round == 0 && count >= battleTable[round].Count)
			{
				seedCharaDataUpdate(round + 1, 0);
			}
			round++;
		}
	}

	/// <summary>
	/// Moves a match winner one node up. It colors red the parent's arm on the winner's side
	/// (lines[1] for left, lines[2] for right), the winner's horizontal line, and any seeded
	/// child's line so a seed's path from its leaf is marked. It then sets the winner's nowNodeID
	/// to the parent and flags the loser. Both entrants must be looked up before nowNodeID changes.
	/// </summary>
	private void updateResultParam(TournamentBattleTable table)
	{
		List<TournamentBattleCharaData> datas = new List<TournamentBattleCharaData>();
		datas.Add(serachTournamentBattleCharaData(table.leftId));
		datas.Add(serachTournamentBattleCharaData(table.rightId));
		int winnerIndex = table.Result;//0 is left, 1 is right
		int loserIndex = (winnerIndex + 1) % 2;

		TournamentNode winNode = nodeList[datas[winnerIndex].nowNodeID];
		TournamentNode parentNode = winNode.parent;
		parentNode.sprite.lines[1+winnerIndex].setColor(1, 0, 0, 1);
		winNode.sprite.lines[0].setColor(1, 0, 0, 1);

		foreach (TournamentNode item in winNode.childList)
		{
			if (item.isSeed)
			{
				item.sprite.lines[0].setColor(1, 0, 0, 1);
			}
		}

		datas[winnerIndex].nowNodeID = parentNode.ID;
		datas[loserIndex].isLose = true;


	}

	/// <summary>
	/// Places every icon at its entrant's current node and greys out the losers. A seed that lost
	/// its first match still has a nowNodeID one level above its leaf, so its icon is put back at
	/// the leaf.
	/// </summary>
	private void drawUpdateBattleCharaDataSprite()
	{
		foreach (TournamentBattleCharaData item in tournamentBattleDataList)
		{
			TournamentNode firstNode = nodeList[item.firstNodeID];
			TournamentNode node = nodeList[item.nowNodeID];
			Vector3 miniconPos = node.getIconPosition();
			if (item.isLose)
			{
				if(firstNode.isSeed && (firstNode.Hierarchy - node.Hierarchy) == 1)
				{
					miniconPos = firstNode.getIconPosition();
				}
				item.icon.setPosition(miniconPos.x - 24, miniconPos.y + 24, miniconPos.z - 50);
				item.icon.setColor(0.5f, 0.5f, 0.5f, 1);
				item.window.setColor(0.5f, 0.5f, 0.5f, 1);
				item.rankIcon.setColor(0.5f, 0.5f, 0.5f, 1);
			}
			else
			{
				item.icon.setPosition(miniconPos.x - 24, miniconPos.y + 24, miniconPos.z - 50);
				item.icon.setColor(1, 1, 1, 1);
				item.window.setColor(1, 1, 1, 1);
				item.rankIcon.setColor(1, 1, 1, 1);
			}
		}
	}

	/// <summary>
	/// True when (round, number) exists in battleTable.
	/// </summary>
	private bool checkNextBattle(int round, int number)
	{
		if (round >= battleTable.Count)
		{
			return false;
		}
		if (number >= battleTable[round].Count)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the first entrant in list order whose current node is the given ID, or null when
	/// none matches. A winner's nowNodeID moves up, while a loser's stays at the node where the
	/// loss happened.
	/// </summary>
	private TournamentBattleCharaData serachTournamentBattleCharaData(int nowNodeId)
	{
		foreach (TournamentBattleCharaData item in tournamentBattleDataList)
		{
			if (item.nowNodeID == nowNodeId)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds the bracket tree, the leaf seeding ranks, the seeds and the per-round match table.
	/// For 28 entrants it rounds up to 32 leaves, giving hierarchies 0 to 5, 63 nodes and 4 seeds.
	/// </summary>
	private void createNode(int size)
	{
		int maxSize = 0;
		int seedSize = 0;
		int power = 0;
		while (true)
		{
			int pow = (int)Mathf.Pow(2, power);
			if (size <= pow)
			{
				maxSize = pow;
				_nodeMaxSize = maxSize;
				_isNodeHerf = false;
				break;
			}
			power++;
		}
		seedSize = maxSize - size;

		// build the node tree hierarchy by hierarchy
		int hierarchySize = 1;
		int hierarchy = 0;
		int nodeId = 0;
		nodeList.Clear();
		while (hierarchySize <= maxSize)
		{
			List<TournamentNode> hierarchyList = new List<TournamentNode>();
			for (int i = 0; i < hierarchySize; i++)
			{
				// The parent of index i at this hierarchy is index i / 2 of the previous one,
				// whose ID is 2^(h-1) - 1 + i / 2; for example, hierarchy 2 index 3 gets node 2.
				TournamentNode parent = (nodeList.Count >= 1) ? nodeList[(int)Mathf.Pow(2, hierarchy - 1) + i / 2 - 1] : null;
				TournamentNode node = new TournamentNode(nodeId, hierarchy, i);
				if (parent != null)
				{
					parent.addChild(node);
				}
				nodeList.Add(node);
				hierarchyList.Add(node);
				nodeId++;
			}
			nodeListMap.Add(hierarchy, hierarchyList);
			hierarchySize *= 2;
			hierarchy++;
		}
		_maxHierarchy = hierarchy - 1;

		// assign seeding ranks to the leaf nodes
		int rankCount = 1;
		int nextRank = 0;
		int lastRank = 0;
		// Leaves start at 63 - 32 = 31, and rank 0 takes the first leaf. Each pass halves the
		// block size and places the new ranks a block width away from earlier ones: leftward from
		// odd ranks, rightward from even ranks. So rank 1 lands at 31 + 31 = 62, rank 2 at 62 - 15
		// = 47 and rank 3 at 31 + 15 = 46, which puts ranks 0 and 1 in opposite halves where they
		// can meet only in the final. The last pass pairs each rank with a neighbouring leaf.
		int index = nodeList.Count - maxSize;
		int cntMaxSize = maxSize;
		int rankId = 0;
		int posIndex = 0;
		nodeList[index].Rank = 0;
		nodeList[index].PosIndex = 0;
		nodeList[index].isBlock = true;
		Dictionary<int, int> rankIndexMap = new Dictionary<int, int>();
		rankIndexMap.Add(0, index);
		for (; cntMaxSize > 1; cntMaxSize /= 2)
		{
			for (int i = 0; i < rankCount; i++)
			{
				nextRank = rankCount + i;
				rankId = lastRank - i;
				if (rankId == 0 || rankId % 2 == 0)
				{
					index = rankIndexMap[rankId] + (cntMaxSize - 1);
					posIndex = 1;
				}
				else
				{
					index = rankIndexMap[rankId] - (cntMaxSize - 1);
					posIndex = 0;
				}
				UnityEngine.Debug.Log("rankid:" + rankId + " nextrank:" + nextRank + " index:" + index + " cntMaxSize:" + cntMaxSize);
				nodeList[index].Rank = nextRank;
				nodeList[index].PosIndex = posIndex;
				nodeList[index].isBlock = true;
				rankIndexMap.Add(nextRank, index);
			}
			lastRank = nextRank;
			rankCount *= 2;
		}

		// the top ranks get a seed, their opponents become empty
		for (int i = 0; i < seedSize; i++)
		{
			// For each rank below seedSize, the first node in nodeList with that Rank becomes a
			// seed, and its sibling becomes empty: the right sibling when PosIndex is 0, the left
			// one otherwise.
			int searchRank = i;
			for (int j = 0; j < nodeList.Count; j++)
			{
				TournamentNode node = nodeList[j];
				if (node.Rank == searchRank)
				{
					UnityEngine.Debug.Log("searchRank:" + searchRank + " index:" + j + " seedsize:" + seedSize);
					TournamentNode nullNode = (node.PosIndex == 0) ? nodeList[j + 1] : nodeList[j - 1];
					node.isSeed = true;
					nullNode.isNull = true;
					break;
				}
			}
		}

		// battle table per round
		battleTable.Clear();
		// Rounds run from the level above the leaves up to the root. A joint with an empty child
		// has no match and is skipped. Each entry stores the two child IDs, and the entrant is
		// resolved later through nowNodeID.
		int number = 0;
		int round = 0;
		for (int h = _maxHierarchy - 1; h >= 0; h--)
		{
			List<TournamentNode> hierarchyList = nodeListMap[h];
			battleTable.Add(round, new List<TournamentBattleTable>());
			foreach (TournamentNode node in hierarchyList)
			{
				bool hasNull = false;
				foreach (TournamentNode child in node.childList)
				{
					if (child.isNull)
					{
						hasNull = true;
						break;
					}
				}
				if (hasNull)
				{
					continue;
				}
				battleTable[round].Add(new TournamentBattleTable(round, number, node.childList[0].ID, node.childList[1].ID));
				UnityEngine.Debug.Log("table:" + round + "," + number + "," + node.childList[0].ID + "," + node.childList[1].ID);
				number++;
			}
			round++;
			number = 0;
		}

		for (int i = 0; i < nodeList.Count; i++)
		{
			TournamentNode node = nodeList[i];
			UnityEngine.Debug.Log("index:" + i + " Hierarchy:" + node.Hierarchy + "-" + node.ThisHierarchyIndex + " Rank:" + node.Rank + " isSeed:" + node.isSeed);
		}
	}

	/// <summary>
	/// Draws 27 opponents and inserts the player, returning the entrants ordered by seeding rank.
	/// Only rank 3 to 5, non-Legend characters are eligible: local ones (ID below 100000, whose
	/// Name is overwritten with CharaName) and other users' ones, except the one matching
	/// dao.getMBCharaId(). Random is seeded from the saved tournament seed, so every load rebuilds
	/// the same draw, and it is reseeded from the clock before returning so later rolls differ.
	/// </summary>
	private List<TournamentBattleCharaData> createbdList(int size)
	{
		List<BattleData> sourceList = new List<BattleData>();

		Dictionary<int, List<BattleData>> localCharaRankLists = new Dictionary<int, List<BattleData>>();

		// Candidate lists keyed by rank 3, 4 and 5.
		for (int i = 0; i < 3; i++)
		{
			List<BattleData> rankList = new List<BattleData>();
			localCharaRankLists.Add(i + 3, rankList);
		}

		// LocalData
		foreach (CharaData data in eventExecute.userData.CharaDataList)
		{
			if(data.ID >= 100000){continue;}
			if(data.Rank < 3 || data.Rank > 5){continue;}
			if(data.Legend){continue;}

			data.Name = data.CharaName;

			BattleData bd = BattleData.create();
			bd.CharaDataID = data.ID;
			bd.Name = "LocalData";
			bd.EventBattleDataID = -1;
			bd.RANK = data.Rank;
			bd.updateLv(data, eventExecute.userData);

			sourceList.Add(bd);

			localCharaRankLists[bd.RANK].Add(bd);
		}




		foreach (CharaData data in eventExecute.userData.CharaDataList)
		{
			if (data.ID < 100000) { continue; }

			if (eventExecute.dao.getMBCharaId() == data.MBObjectId)
			{
				continue;
			}
			if (data.Rank < 3 || data.Rank > 5)
			{
				continue;
			}
			if (data.Legend)
			{
				continue;
			}

			BattleData bd = BattleData.create();
			bd.CharaDataID = data.ID;
			bd.Name = "USER: " + data.UserId;
			bd.EventBattleDataID = -1;
			bd.RANK = data.Rank;
			bd.updateLv(data, eventExecute.userData);
			UnityEngine.Debug.Log("battleData Lv=" + bd.LV);

			sourceList.Add(bd);

			localCharaRankLists[bd.RANK].Add(bd);
		}

		List<BattleData> resultList = new List<BattleData>();

		//ランダムシードを指定
		UnityEngine.Random.InitState(eventExecute.dao.getTournamentRandomSeed());

		// randList[i] counts the picks from rank i + 3. Each pass deals one pick per rank, rank 5
		// first, skipping ranks whose list is used up, until 27 are dealt; for example, with 5
		// rank-5 candidates and plenty at ranks 4 and 3, the counts are 5, 11 and 11.
		List<int> randList = new List<int>() { 0, 0, 0 };

		int count = 0;

		while (count < size - 1)
		{
			for (int i = 2; i >= 0; i--)
			{
				if (localCharaRankLists[i + 3].Count > randList[i])
				{
					randList[i]++;
					count++;
					if (count >= size - 1)
					{
						break;
					}
				}
			}
		}
		//sourceListとは別に使用する、ランクごとの取得ユーザーリストを作成
		for (int i = 0; i < 3; i++)
		{
			int rank = i + 3;
			//ランダムで取得したキャラクタ数分、各RankListから取得してresultListに追加

			for (int j = 0; j < randList[i]; j++)
			{
				//ランダムで取得したランクリスト調べて、ユーザーがいない場合は処理を抜ける。
				List<BattleData> testRankList = localCharaRankLists[rank];
				if (testRankList.Count < 1)
				{
					break;
				}
				// Random picks without replacement.
				int rd = UnityEngine.Random.Range(0, testRankList.Count);
				BattleData getData = testRankList[rd];

				resultList.Add(getData);
				testRankList.RemoveAt(rd);
			}
		}

		// Final order is rank descending, and within a rank, level descending; OrderByDescending
		// is stable, so it keeps the level order from Sort.
		sourceList = resultList;
		sourceList.Sort((a, b) => b.LV - a.LV);
		sourceList = sourceList.OrderByDescending(a => a.RANK).ToList();

		//主人公挿入

		BattleData bd_c = BattleData.create();
		bd_c.CharaDataID = -1;
		bd_c.Name = "USER: " + charaData.UserId;
		bd_c.EventBattleDataID = -1;
		bd_c.RANK = charaData.Rank;
		bd_c.updateLv(charaData, eventExecute.userData);
		// The player's insertion index, which becomes the seeding rank. Rank 5 maps by rank points
		// to 0 to 3. Rank 4 gives 4 + (100 - RP) * 15 / 100, so RP 40 gives 4 + 9 = 13. Other
		// cases give 20 + (100 - RP) * 7 / 100, which is 27 at RP 0, and an index of 27 or more is
		// appended at the end.
		int tarid = 0;
		if (charaData.Rank == 5 && charaData.RankPoint >= 60)
		{
			tarid = 0;
		}
		else if (charaData.Rank == 5 && charaData.RankPoint >= 40)
		{
			tarid = 1;
		}
		else if (charaData.Rank == 5 && charaData.RankPoint >= 20)
		{
			tarid = 2;
		}
		else if (charaData.Rank == 5 && charaData.RankPoint >= 0)
		{
			tarid = 3;
		}
		//Aランクの時
		else if (charaData.Rank == 4)
		{
			int ofx = ((100 - charaData.RankPoint) * 15) / 100;
			tarid = 4 + ofx;
		}
		else
		{
			int ofx = ((100 - charaData.RankPoint) * 7) / 100;
			tarid = 20 + ofx;
		}

		if(tarid < 27)
		{
			sourceList.Insert(tarid, bd_c);
		}
		else
		{
			sourceList.Add(bd_c);
		}


		// CharaDataID -1 marks the player's entry, which is bound to the player's own CharaData
		// object so later reference comparisons find it.
		List < TournamentBattleCharaData > outputBdList = new List<TournamentBattleCharaData>();
		foreach(BattleData data in sourceList)
		{
			TournamentBattleCharaData chb = new TournamentBattleCharaData(data);
			if(data.CharaDataID == -1)
			{
				chb.charaData = charaData;
			}
			else
			{
				chb.charaData = eventExecute.userData.getCharaDataById(data.CharaDataID);
			}

			outputBdList.Add(chb);
		}

		int time = (int)(Time.time * 100000);
		UnityEngine.Random.InitState(time);

		return outputBdList;
	}//createbdList

	public void setScrollFlag(bool flag)
	{
		scrollArea.setScrollFlag(flag);
	}

	public bool isTrueEnd()
	{
		return _isTournamentTrueEnd;
	}

	/// <summary>
	/// Tears down the screen: deletes the start layer, drops the match window reference, clears the
	/// bracket data and removes all children.
	/// </summary>
	public void delete()
	{
		if(startLayer != null)
		{
			startLayer.delete();
			startLayer = null;
		}
		tournamentMatchWindow = null;
		nodeList.Clear();
		nodeListMap.Clear();
		tournamentBattleDataList.Clear();
		battleTable.Clear();
		removeChildAll();
	}

}
