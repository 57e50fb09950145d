
/// <summary>
/// トーナメントの1試合（左右のノードIDと結果）
/// </summary>
public class TournamentBattleTable
{
	/// <summary>回戦内の試合番号</summary>
	public int Number;
	/// <summary>左のノードID</summary>
	public int leftId;
	/// <summary>右のノードID</summary>
	public int rightId;
	/// <summary>結果（0 = 左の勝ち、1 = 右の勝ち、-1 = 未決着）</summary>
	public int Result;

	public TournamentBattleTable(int round, int number, int leftId, int rightId)
	{
		this.Number = number;
		this.leftId = leftId;
		this.rightId = rightId;
		this.Result = -1;
	}
}
