/*
 * Filters event battles into an active set and walks the XML-defined conversation tree of one
 * event. updateEventBattleData recomputes which events are active for a date and rank and saves
 * the status map through the dao, and selectEventBattleDatabyActive reads that map back.
 * initMessageData must run before getNextEventMessageData or getMessageDataById, since both
 * traverse the messageDataList it builds. Both traversals go depth-first in document order and
 * skip nodes whose checkIsEnable is false.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class EventCheckObject
{
    private EventExcute eventExecute;
    private List<EventBattleMessageData> messageDataList;

    public EventCheckObject()
    {
    }
    public static EventCheckObject create(EventExcute eventExecute)
    {
        EventCheckObject eventCheck = new EventCheckObject();
        eventCheck.eventExecute = eventExecute;
        return eventCheck;
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void init()
    {
        eventExecute.userData.loadData("EventBattleData");
    }
    /// <summary>
    /// 破棄
    /// </summary>
    public void delete()
    {
        eventExecute.userData.removeData("EventBattleData");
    }

    public void updateEventBattleData(int targetDate,int nowRank)
    {
        Dictionary<int, EventBattleDataStatus> statusMap = eventExecute.dao.getEventBattleStatusMap();

        for (int i = 0; i < eventExecute.userData.EventBattleDataList.Count; i++)
        {
            EventBattleData battleData = eventExecute.userData.EventBattleDataList[i];


            EventBattleDataStatus status = null;

            // Every event that already has a status is first marked inactive, so an event that
            // fails any check below ends up inactive in the saved map.
            if (statusMap.TryGetValue(battleData.ID,out status))
            {
                status.IsActive = 0;
            }

            // A limit of -1 means no limit. With a limit set, an event is kept only when StartDate
            // >= targetDate, EndDate <= targetDate, StartRank <= nowRank and EndRank >= nowRank;
            // for example StartRank 3 and EndRank 5 pass at rank 4 and fail at rank 6.
            if (battleData.StartDate != -1)
            {
                if (battleData.StartDate == -1 || battleData.StartDate < targetDate)
                {
                    Debug.Log("日数チェック1 out");
                    continue;
                }
            }

            if (battleData.EndDate != -1)
            {
                if (battleData.EndDate == -1 || battleData.EndDate > targetDate)
                {
                    Debug.Log("日数チェック2 out");
                    continue;
                }
            }

            if (battleData.StartRank != -1)
            {
                if (battleData.StartRank == -1 || battleData.StartRank > nowRank)
                {
                    Debug.Log("ランクチェック1 out");
                    continue;
                }
            }

            if (battleData.EndRank != -1)
            {
                if (battleData.EndRank == -1 || battleData.EndRank < nowRank)
                {
                    Debug.Log("ランクチェック2 out");
                    continue;
                }
            }

            if (!checkOtherConditions(battleData.ID))
            {
                Debug.Log("その他条件チェック out");
                continue;
            }

            // An event counts as finished once its play count reaches ChallengeCnt or its win
            // count reaches WinCnt, and it stays inactive.
            if (status != null)
            {
                if(status.Cnt >= battleData.ChallengeCnt || status.WinCnt >= battleData.WinCnt)
                {
                    Debug.Log("終了済み");
                    continue;
                }                
            }

            // A first-time event gets a new status with no start date, no stored event values and
            // no script position, and is added to the map so it is saved.
            if (status == null)
            {
                status = EventBattleDataStatus.create();
                status.ID = battleData.ID;
                status.StartDate = -1;
                status.EventValueString = string.Empty;
                status.ScriptId = string.Empty;
                statusMap.Add(status.ID, status);
            }

            // StartDate only moves forward: it is set when unset or older than targetDate and kept
            // otherwise.
            if (status.StartDate == -1 || status.StartDate < targetDate)
            {
                status.StartDate = targetDate;
            }
            status.IsActive = 1;
        }

        // The whole map, including entries reset to inactive, is serialised and written back in
        // one call.
        eventExecute.dao.setEventBattleStatus(eventExecute.dao.getEventBattleStatusStringbyMap(statusMap));
    }

    public List<EventBattleData> selectEventBattleDatabyActive()
    {
        List<EventBattleData> list = new List<EventBattleData>();

        Dictionary<int, EventBattleDataStatus> statusMap = eventExecute.dao.getEventBattleStatusMap();
        int dateCnt = eventExecute.dao.getDate();

        foreach (int key in statusMap.Keys)
        {
            EventBattleDataStatus status = statusMap[key];
            // Only statuses marked 1 by updateEventBattleData are returned; the day count is read
            // once for all of them.
            if (status.IsActive != 1)
                continue;

            EventBattleData battleData = updateEventData(key, status);

            // With dateCnt 10 and EndDate 7 the day value is 10 - 7 + 1 = 4, and without an
            // EndDate it is dateCnt. Remaining challenges: ChallengeCnt 3 and Cnt 1 give 2.
            battleData.AnotherDateCnt = battleData.EndDate != -1 ? dateCnt - battleData.EndDate + 1 : dateCnt;
            battleData.AnotherCallengeCnt = battleData.ChallengeCnt - status.Cnt;

            list.Add(battleData);
        }
        return list;
    }



    private bool checkOtherConditions(int id)
    {
        return true;
    }

    public EventBattleData updateEventData(int id, EventBattleDataStatus status)
    {
        // Copies the saved progress onto the event data: the event value string parsed by
        // StringUtil.toIntListBySize with size 2, and the script id where the conversation last
        // stopped.
        EventBattleData data = eventExecute.userData.getEventBattleDataById(id);

        data.EventValueList = StringUtil.toIntListBySize(status.EventValueString, 2);

        data.NowScriptId = status.ScriptId;

        return data;
    }

    public EventBattleMessageData getNextEventMessageData(int dataid,string nowid)
    {
        EventBattleData battleData = eventExecute.userData.getEventBattleDataById(dataid);

        EventBattleMessageData mdata = getNextMessageData(battleData, nowid);


        return mdata;
    }
    private EventBattleMessageData getNextMessageData(EventBattleData battleData,string nowid)
    {

        // The result starts as an end marker, so when nothing follows nowid, or nowid is never
        // found, the caller receives an end node.
        EventBattleMessageData md = EventBattleMessageData.create();
        md.end();
        // An empty nowid means no position yet, so the first enabled root node is returned.
        bool istarget = string.Empty.Equals(nowid);

        foreach (EventBattleMessageData parent in messageDataList)
        {
            if(getNextMessageData(battleData,nowid,parent,ref md,ref istarget))
                break;
        }

        return md;
    }
    /// <summary>
    /// Pre-order search. When istarget is already set, the node being visited is the answer;
    /// otherwise a node whose Id equals nowid sets istarget, so the next enabled node visited wins:
    /// its first enabled child, else its next sibling, else a node further on. For roots A
    /// (children m1, m2) and B, nowid "m1" yields m2 and nowid "m2" yields B. A disabled block is
    /// skipped along with its whole subtree.
    /// </summary>
    private bool getNextMessageData(EventBattleData battleData, string nowid,EventBattleMessageData parent,ref EventBattleMessageData md,ref bool istarget)
    {
        if (!parent.checkIsEnable(battleData))
            return false;

        if (istarget)
        {
            md = parent;
            return true;
        }

        if (nowid.Equals(parent.Id))
            istarget = true;

        foreach (EventBattleMessageData child in parent.childList)
        {
            if (!child.checkIsEnable(battleData))
                continue;


            if (getNextMessageData(battleData, nowid,child, ref md, ref istarget))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Collects the visited nodes up to and including the node whose Id is nextid, so the caller
    /// can replay the conversation up to a saved point. With no roots at all, a single end marker
    /// is returned.
    /// </summary>
    public List<EventBattleMessageData> getMessageDataById(EventBattleData battleData, string nextid)
    {
        List<EventBattleMessageData> list = new List<EventBattleMessageData>();
        foreach (EventBattleMessageData parent in messageDataList)
        {
            if (getMessageDataById(battleData, nextid, parent, ref list))
                break;
        }

        if (list.Count < 1)
        {
            EventBattleMessageData end = EventBattleMessageData.create();
            end.end();
            list.Add(end);
        }

        return list;
    }
    private bool getMessageDataById(EventBattleData battleData, string nextid, EventBattleMessageData parent,ref List<EventBattleMessageData> mdlist)
    {
        // The node is added before the enabled check, so a disabled root is listed while its
        // children are not visited. Nodes from subtrees searched before the target stay in the
        // list as well, since it is never trimmed on the way back.
        mdlist.Add(parent);

        if (!parent.checkIsEnable(battleData))
            return false;

        if (nextid.Equals(parent.Id))
            return true;


        foreach (EventBattleMessageData child in parent.childList)
        {
            if (!child.checkIsEnable(battleData))
                continue;

            if (getMessageDataById(battleData, nextid, child,ref mdlist))
                return true;
        }

        return false;
    }

    public void initMessageData(int dataid)
    {
        EventBattleData battleData = eventExecute.userData.getEventBattleDataById(dataid);
        messageDataList = createEventMessageDataList(battleData);        
    }

    private List<EventBattleMessageData> createEventMessageDataList(EventBattleData battleData)
    {

		// The first "event" element whose id attribute equals the event's ID supplies the roots;
		// int.Parse throws FormatException on a non-numeric id.
		XmlDocument xml = FileUtil.loadXmlFile("eventbattle/eventbattle");
        XmlNode root = xml.FirstChild;

        XmlNodeList xlist = xml.GetElementsByTagName("event");
        XmlNode eventRoot = null;

        foreach (XmlNode node in xlist)
        {
			if (battleData.ID == int.Parse (node.Attributes ["id"].Value)) {
				eventRoot = node;
				break;
			}
        }
        
        
        List<EventBattleMessageData> mdlist = new List<EventBattleMessageData>();
        foreach (XmlNode node in eventRoot.ChildNodes)
        {
            EventBattleMessageData parent = createMessageDataAll(node,battleData);
            if (parent == null)
                continue;

            mdlist.Add(parent);
        }

        foreach (EventBattleMessageData p in mdlist)
        {
            Debug.Log("id:" + p.Id + " type:" + p.Type + " isEnd:" + p.IsEnd + " isBlock:" + p.IsBlock+ " text:" + p.Text);

            foreach (EventBattleMessageData c in p.childList)
            {
                Debug.Log("parent:" + p.Id + "id:" + c.Id + " type:" + c.Type + " isEnd:" + c.IsEnd + " isBlock:" + c.IsBlock + " text:" + c.Text);                
            }
        }

        return mdlist;
    }
    /// <summary>
    /// Builds a node, then its children recursively. An element that is not block, message or
    /// select, as well as text and comment nodes, yields null and is dropped together with
    /// everything under it.
    /// </summary>
    private EventBattleMessageData createMessageDataAll(XmlNode node, EventBattleData battleData)
    {
        EventBattleMessageData data = createMessageData(node, battleData);

        if (data == null)
            return data;

        foreach (XmlNode n in node.ChildNodes)
        {
            EventBattleMessageData child = createMessageDataAll(n, battleData);
            if (child == null)
                continue;

            data.addChild(child);
        }

        return data;
    }
    private EventBattleMessageData createMessageData(XmlNode node, EventBattleData battleData)
    {
        EventBattleMessageData md = EventBattleMessageData.create();

        string type = node.Name;

        if ("block".Equals(type))
        {
            string id = string.Empty;
            int selectIndex = -1;
            // selectIndex defaults to -1, so a block without that attribute is unconditional.
            int selectValue = 0;
            
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if ("selectIndex".Equals(attribute.Name))
                    selectIndex = int.Parse(attribute.Value);

                if ("selectValue".Equals(attribute.Name))
                    selectValue = int.Parse(attribute.Value);

                if ("id".Equals(attribute.Name))
                    id = attribute.Value;
            }
            md.block(id,selectIndex, selectValue);
        }
        else if ("message".Equals(type))
        {
            string id = string.Empty ;
            int index = 0;
            string text = string.Empty;

            foreach (XmlAttribute attribute in node.Attributes)
            {
                if ("index".Equals(attribute.Name))
                    index = int.Parse(attribute.Value);

                if ("text".Equals(attribute.Name))
                    text = attribute.Value;

                if ("id".Equals(attribute.Name))
                    id = attribute.Value;
            }
            md.message(id,index, text);
        }
        else if ("select".Equals(type))
        {
            string id = string.Empty;
            int index = 0;
            string text = string.Empty;

            foreach (XmlAttribute attribute in node.Attributes)
            {
                if ("index".Equals(attribute.Name))
                    index = int.Parse(attribute.Value);

                if ("text".Equals(attribute.Name))
                    text = attribute.Value;

                if ("id".Equals(attribute.Name))
                    id = attribute.Value;
            }

            // The choice is resolved against the event value at index when the tree is built, so a
            // choice that already has a stored value becomes a plain message.
            md.select(id, battleData.getEventValue(index), text);
        }
        else
        {
            return null;
        }

        return md;
    }


}
