/*
 * One tournament entrant's state: its character, the sprite, window and label objects that display
 * it, its first and current node, and whether it has lost.
 */
using UnityEngine;

/// <summary>
/// トーナメント出場者（キャラクタと表示物、現在のノード）
/// </summary>
public class TournamentBattleCharaData
{
	public CharaData charaData;
	public GameSprite icon;
	public GameWindow window;
	public GameSprite rankIcon;
	public GameLabel nameLabel;
	/// <summary>最初のノードID</summary>
	public int firstNodeID;
	/// <summary>現在のノードID</summary>
	public int nowNodeID;
	/// <summary>敗退したかどうか</summary>
	public bool isLose;
	public Vector3 windowFirstPos;
	public Vector3 iconFirstPos;

	public TournamentBattleCharaData(BattleData bd)
	{
	}
}
