/*
 * Node of a tournament bracket tree. addChild links child and parent both ways, Rank starts at -1,
 * and getIconPosition adds the node sprite's position to that of its first line sprite.
 */
using System.Collections.Generic;

public class TournamentNode
{
	public int ID;

	public int Hierarchy;

	public int ThisHierarchyIndex;

	public int Rank;

	public TournamentNode parent;

	public List<TournamentNode> childList = new List<TournamentNode>();

	public int PosIndex;

	public bool isSeed;

	public bool isNull;

	public bool isBlock;

	public TournamentNodeSprite sprite;

	public TournamentNode(int id, int hierarchy, int hierarchyindex)
	{
		ID = id;
		Hierarchy = hierarchy;
		ThisHierarchyIndex = hierarchyindex;
		Rank = -1;
	}

	public void addChild(TournamentNode child)
	{
		childList.Add(child);
		child.setParent(this);
	}

	public void setParent(TournamentNode node)
	{
		parent = node;
	}

	/// <summary>
	/// Returns null for an index at or past the end; a negative index still throws from the list
	/// indexer.
	/// </summary>
	public TournamentNode getChild(int index)
	{
		if (index < childList.Count)
		{
			return childList[index];
		}
		return null;
	}

	public UnityEngine.Vector3 getIconPosition()
	{
		return sprite.getPositionVector3() + sprite.lines[0].getPositionVector3();
	}
}
