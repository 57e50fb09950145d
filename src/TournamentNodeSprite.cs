/*
 * Draws one bracket node as three line sprites, all hidden at creation. Callers position, show and
 * recolour them through lines and setLineColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentNodeSprite : BaseSprite
{
	public List<GameSprite> lines = new List<GameSprite>();

	private int cellExp;

	private int cellType;

	private string cellName = string.Empty;

	private string cellVal = string.Empty;

	private float drawTimeMax = 0.4f;

	private float drawTime;

	public static TournamentNodeSprite create()
	{
		GameObject gameObject = new GameObject("TournamentNodeSprite");
		TournamentNodeSprite tournamentNodeSprite = gameObject.AddComponent<TournamentNodeSprite>();
		tournamentNodeSprite.setObjectType(tournamentNodeSprite.GetType());
		tournamentNodeSprite.init();
		return tournamentNodeSprite;
	}

	private void Start()
	{
		baseStart();
	}

	private void Update()
	{
		baseUpdate();
	}

	private void init()
	{
		// Each line is set not to copy its parent's scale, so scaling the node does not stretch
		// the lines. TournamentNode.getIconPosition reads lines[0], so at least one line must
		// exist.
		for (int i = 0; i < 3; i++)
		{
			GameSprite gameSprite = GameSprite.create("system/box_1");
			gameSprite.setPosition(0f, 0f, -10f);
			gameSprite.setColor(1f, 1f, 1f, 1f);
			gameSprite.setScale(1f, 1f);
			gameSprite.setVisible(false);
			gameSprite.setParentCopyScale(false);
			addChild(gameSprite);
			lines.Add(gameSprite);
		}
	}

	public void setLineColor(Color col)
	{
		foreach (GameSprite line in lines)
		{
			line.setColor(col);
		}
	}
}
