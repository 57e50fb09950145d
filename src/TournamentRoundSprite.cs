/*
 * Shows a round banner in a 640×120 window. init picks the title from the round number, and
 * update, polled each frame, types the title out over 1.5 s, holds it for 2 s, then returns true.
 */
using UnityEngine;

public class TournamentRoundSprite : BaseSprite
{
	private GameWindow back;

	private GameLabel title;

	private EventExcute eventExecute;

	private int phase;

	private float time;

	private string titleText = string.Empty;

	public static TournamentRoundSprite create(EventExcute eventExecute, int round, int maxround)
	{
		GameObject gameObject = new GameObject("TournamentRoundSprite");
		TournamentRoundSprite tournamentRoundSprite = gameObject.AddComponent<TournamentRoundSprite>();
		tournamentRoundSprite.setObjectType(tournamentRoundSprite.GetType());
		tournamentRoundSprite.eventExecute = eventExecute;
		tournamentRoundSprite.init(round, maxround);
		return tournamentRoundSprite;
	}

	private void Start()
	{
		baseStart();
	}

	private void Update()
	{
		baseUpdate();
	}

	private void init(int round, int maxround)
	{
		phase = 0;
		Camera component = GameObject.Find("Main Camera").GetComponent<Camera>();
		back = GameWindow.create(new Vector2(640f, 120f), "system/window_set");
		back.setPosition(0f, 0f, 0f);
		back.setColor(0f, 0f, 0f, 0.8f);
		back.setVisible(true);
		addChild(back);
		// round -1 marks the results screen. Otherwise titles count back from maxround (final,
		// semi-final, quarter-final), and earlier rounds show round + 1, so round 0 reads as round
		// 1.
		if (round == -1)
		{
			titleText = "結 果 発 表";
		}
		else if (round == maxround)
		{
			titleText = "決 勝 戦";
		}
		else if (maxround - round == 1)
		{
			titleText = "準 決 勝";
		}
		else if (maxround - round == 2)
		{
			titleText = "準 々 決 勝";
		}
		else
		{
			titleText = string.Concat(round + 1, " 回 戦");
		}
		title = GameLabel.create("font/PixelMplus12-Regular", 64, false, string.Empty);
		title.setPosition(back.getSize().x / 2f, 0f - back.getSize().y / 2f, -10f);
		title.setColor(1f, 1f, 1f, 1f);
		title.setAnchor(TextAnchor.MiddleCenter);
		back.addChild(title);
	}

	public bool update()
	{
		if (phase == 0)
		{
			time += Time.deltaTime;
			float num = time / 1.5f;
			int length = titleText.Length;
			// The number of characters shown grows with time: a 5-character title at 0.9 s shows
			// (int)(5 × 0.6) = 3. Before 1.5 s this stays below the length, and at 1.5 s the count
			// is clamped so the title shows whole.
			int count = (int)((float)length * num);
			if (time >= 1.5f)
			{
				count = length;
				time = 0f;
				phase++;
			}
			string s = titleText.Substring(0, count);
			title.setText(s);
		}
		else if (phase == 1)
		{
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
}
