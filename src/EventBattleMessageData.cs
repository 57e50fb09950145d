/*
 * Holds one node of an event conversation tree: a message line (Type 0), a choice prompt (Type 1),
 * a block that groups children under a condition, or an end marker (IsEnd). addChild links parent
 * and child both ways, and checkIsEnable decides whether the node may be visited for a given
 * event's stored values.
 */
using System;
using System.Collections.Generic;


public class EventBattleMessageData
{
	public int Type = -1;
	public string Id = string.Empty;
	public int Index;
    public string Text = string.Empty;
    public bool IsBlock;
    public int ifselectIndex = -1;
    public int ifselectValue;
    public bool IsWait;
    public bool IsEnd;
    
    public EventBattleMessageData parent;
    public List<EventBattleMessageData> childList = new List<EventBattleMessageData>();
    public EventBattleMessageData next;
	
	public EventBattleMessageData ()
	{
	}

    public static EventBattleMessageData create()
    {
        EventBattleMessageData data = new EventBattleMessageData();
        return data;
    }

    public bool checkIsEnable(EventBattleData battleData)
    {
        // End markers and non-block nodes are always enabled, and a block with ifselectIndex -1 is
        // unconditional; any other block is enabled only when the event value at ifselectIndex
        // equals ifselectValue.
        if (IsEnd)
            return true;

        if (IsBlock)
        {
            if (ifselectIndex == -1)
                return true;

            if (battleData.getEventValue(ifselectIndex) != ifselectValue)
                return false;
        }
        return true;
    }

    public void block(string id, int ifselectIndex, int ifselectValue)
    {
        IsBlock = true;
        this.Id = id;
        this.ifselectIndex = ifselectIndex;
        this.ifselectValue = ifselectValue;

    }

    public void message(string id, int index, string text)
    {
		this.Type = 0;
        this.Id = id;
        this.Index = index;
        this.Text = text;
    }
    public void select(string id, int selectValue, string text)
    {
        // -1 keeps the node as a choice prompt; any other value turns it into a message with Index
        // 0 carrying the same text.
        if (selectValue == -1)
        {
            this.Type = 1;
            this.Text = text;
            this.Id = id;
        }
        else
        {
            message(id, 0, text);
        }
    }

    public void end()
    {
		this.Type = -1;
        this.IsEnd = true;
    }

    public void addChild(EventBattleMessageData data)
    {
        childList.Add(data);
        data.setParent(this);
    }

    private  void setParent(EventBattleMessageData data)
    {
        parent = data;
    }
}
