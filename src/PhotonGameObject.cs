/*
 * Keeps one player's battle state in sync over Photon: the owning client counts frames, keeps a
 * rolling window of its last ten input records and writes flagged sections to the view stream, and
 * each remote copy reads the same sections back in the same order. Instances are spawned over the
 * network by create. In Start they register with the scene's PhotonSystem under their view ID, and
 * they unregister on destroy. Received input records are filed by frame in inputDataMap, where
 * callers fetch them with getNewInputData and prune them with clearOldInputData. A debug path
 * snapshots every written packet so it can be exported as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhotonGameObject : Photon.MonoBehaviour
{
    /// <summary>
    /// Length of the rolling input window, and so the number of input records every input section
    /// carries; the reader expects the same count and takes it from its own queue.
    /// </summary>
    private const int maxSendCnt = 10;
    private PhotonSystem system;

    /// <summary>
    /// Section switches for the next packet; the writer sends them first so the reader knows which
    /// sections follow. sendSystem is set back to true after every write.
    /// </summary>
    public bool sendSystem = true;
    /// <summary>
    /// Set this to send the character data once: the writer clears it again after the next write.
    /// </summary>
    public bool sendCharaALL;
    public bool sendInput;
    public bool sendMatching;

    /// <summary>
    /// Frame counter advanced only by the owner through update, addTime and setTime; on remote
    /// copies it is overwritten by each received system section.
    /// </summary>
    public int time;
    /// <summary>
    /// Number of packets written by this instance; remote copies take the sender's value instead.
    /// </summary>
    public int cnt;
    public int readTime;

    //送りたいデータ
    public CharaData cd = new CharaData();
    /// <summary>
    /// Rolling window of this client's own recent inputs, kept at maxSendCnt entries with the
    /// oldest first; the whole queue goes out in each input section, so every frame is resent until
    /// it drops off.
    /// </summary>
    public Queue<InputData> inputDataQueue = new Queue<InputData>();
    /// <summary>
    /// Inputs received from the remote owner, keyed by frame. Because the full window is resent in
    /// every packet, one frame's list grows by one record for each packet that still carried it.
    /// </summary>
    public Dictionary<int, List<InputData>> inputDataMap = new Dictionary<int, List<InputData>>();

    /// <summary>
    /// Raised once a character section has been written or read; nothing in this class lowers it.
    /// </summary>
    public bool sendCharaALLEnd;
    public bool startBattle;
    /// <summary>
    /// Mirrors startBattle whenever a matching section is written or read.
    /// </summary>
    public bool sendMatchingEnd;
    #region Debug
    /// <summary>
    /// One dictionary per written packet, appended by debugSendData and exported by outputDebugLog.
    /// </summary>
    List<Dictionary<string, string>> debugMapList = new List<Dictionary<string, string>>();
    #endregion Debug

    public PhotonGameObject()
    {
        // Seeding the window here fixes the length of the input section from the start, which the
        // reader relies on.
        createDummyData();
    }

    public static PhotonGameObject create()
    {
        // Spawns over the network so every client in the room gets a copy; only the creating
        // client's copy has photonView.isMine set.
        GameObject parts = PhotonNetwork.Instantiate("prefab_PhotonGameObject", new Vector3(0, 0, 0), Quaternion.identity, 0);
        PhotonGameObject obj = parts.GetComponent<PhotonGameObject>();
        return obj;
    }

    private void Start()
    {
        system = GameObject.Find("PhotonSystem").GetComponent<PhotonSystem>();
        // The view ID, turned into a string, is the registry key.
        system.addObject("" + photonView.viewID, this);
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // system is still null if Start never ran, so this guard skips deregistration in that
        // case.
        if (system != null)
        {
            system.removeObject(this);
        }
    }

    public void createDummyData()
    {
        // Builds maxSendCnt placeholder records with times 0 - 10 + 1 + i for i from 0 to 9, that
        // is -9 to 0, so real frames starting at 1 push them out one at a time.
        inputDataQueue.Clear();
        for (int i = 0; i < maxSendCnt; i++)
        {
            InputData data = new InputData();
            data.time = 0 - maxSendCnt + 1 + i;
            inputDataQueue.Enqueue(data);
        }
    }

    public void dummyCharaDataUpdate()
    {
        // Sets hp to the character's maximum HP and sp to its current SP on every queued record;
        // no other field is touched.
        foreach (InputData data in inputDataQueue)
        {
            data.hp = cd.MAX_HP;
            data.sp = cd.SP;
        }
    }

    public void update()
    {
        //自分の権限が有効ならカウントを進める
        if (this.photonView.isMine)
        {
            // Only the owner advances time; addTime checks ownership again.
            addTime(1);
        }
    }

    /// <summary>
    /// Called by Photon on each serialization tick: the owner writes and the other copies read. The
    /// stream carries values without names, so the write and read orders must match field by field,
    /// and a field added on one side must be added at the same spot on the other. Optional fields
    /// inside an input record always follow their flag.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        //書き込みだったら
        if (stream.isWriting)
        {
            //debug
            debugSendData();

            //送信数を加算
            cnt++;

            //システム系情報送る
            stream.SendNext(sendSystem);
            stream.SendNext(sendCharaALL);
            stream.SendNext(sendInput);
            stream.SendNext(sendMatching);

            // Runs whenever sendSystem is set, and sendSystem is true again after every write.
            if (sendSystem)
            {
                stream.SendNext(time);
                stream.SendNext(cnt);
                stream.SendNext(readTime);
            }

            //キャラデータ送る
            if (sendCharaALL)
            {
                stream.SendNext(cd.Name);
                stream.SendNext(cd.FilePath);
                stream.SendNext(cd.FilePath_Chara);
                stream.SendNext(cd.SpriteNum);
                stream.SendNext(cd.MAX_HP);
                stream.SendNext(cd.MAX_SP);
                stream.SendNext(cd.HP);
                stream.SendNext(cd.SP);
                stream.SendNext(cd.ATK);
                stream.SendNext(cd.DEF);
                stream.SendNext(cd.SP_KAIHUKU);
                stream.SendNext(cd.KAIHI);
                stream.SendNext(cd.HIT);
                stream.SendNext(cd.CRITICAL);
                stream.SendNext(cd.SKILL_LIST_STRING);
                stream.SendNext(cd.GET_SKILL_LIST_STRING);
                stream.SendNext(cd.ITEM_LIST_STRING);
                stream.SendNext(cd.GET_ITEM_LIST_STRING);
                stream.SendNext(cd.LV_OF_SKILL_LIST_STRING);
                stream.SendNext(cd.AI_ANALYSIS_STRING);
                stream.SendNext(cd.Rank);
                stream.SendNext(cd.UserId);
                sendCharaALLEnd = true;
            }

            // Writes every queued record, which is maxSendCnt records as long as the queue keeps
            // its size; damage and status fields are sent only after a true flag.
            if (sendInput)
            {
                //入力データおくる
                foreach (InputData data in inputDataQueue)
                {
                    stream.SendNext(data.time);
                    stream.SendNext(data.count);
                    stream.SendNext(data.phase);
                    stream.SendNext(data.actSkill);
                    stream.SendNext(data.actAbility);
                    stream.SendNext(data.actSkillID);
                    stream.SendNext(data.isHirameki);
                    stream.SendNext(data.hp);
                    stream.SendNext(data.sp);
                    stream.SendNext(data.damegeFlag);
                    if (data.damegeFlag)
                    {
                        stream.SendNext(data.dame_hp);
                        stream.SendNext(data.dame_sp);
                        stream.SendNext(data.dame_hit);
                        stream.SendNext(data.dame_cri);
                        stream.SendNext(data.dame_difense);
                        stream.SendNext(data.dame_feint);
                        stream.SendNext(data.dame_guts);
                    }
                    stream.SendNext(data.statusFlag);
                    if (data.statusFlag)
                    {
                        stream.SendNext(data.status);
                    }
                }
            }

            if (sendMatching)
            {
                stream.SendNext(startBattle);
                // sendMatchingEnd follows startBattle, so a false startBattle clears it again.
                sendMatchingEnd = ((startBattle) ? true : false);
            }

            // Prepares the next packet: the system section goes out again, and the character
            // section goes out only if a caller sets its flag.
            sendSystem = true;
            sendCharaALL = false;
        }
        else
        {

            // The flags arrive first and decide which sections are read, in the writer's order.
            sendSystem = (bool)stream.ReceiveNext();
            sendCharaALL = (bool)stream.ReceiveNext();
            sendInput = (bool)stream.ReceiveNext();
            sendMatching = (bool)stream.ReceiveNext();

            if (sendSystem)
            {
                time = (int)stream.ReceiveNext();
                cnt = (int)stream.ReceiveNext();
                readTime = (int)stream.ReceiveNext();
            }

            //受け取ったキャラデータをセットする
            if (sendCharaALL)
            {
                cd.Name = (string)stream.ReceiveNext();
                cd.FilePath = (string)stream.ReceiveNext();
                cd.FilePath_Chara = (string)stream.ReceiveNext();
                cd.SpriteNum = (int)stream.ReceiveNext();
                cd.MAX_HP = (int)stream.ReceiveNext();
                cd.MAX_SP = (int)stream.ReceiveNext();
                cd.HP = (int)stream.ReceiveNext();
                cd.SP = (int)stream.ReceiveNext();
                cd.ATK = (int)stream.ReceiveNext();
                cd.DEF = (int)stream.ReceiveNext();
                cd.SP_KAIHUKU = (int)stream.ReceiveNext();
                cd.KAIHI = (int)stream.ReceiveNext();
                cd.HIT = (int)stream.ReceiveNext();
                cd.CRITICAL = (int)stream.ReceiveNext();
                cd.SKILL_LIST_STRING = (string)stream.ReceiveNext();
                cd.GET_SKILL_LIST_STRING = (string)stream.ReceiveNext();
                cd.ITEM_LIST_STRING = (string)stream.ReceiveNext();
                cd.GET_ITEM_LIST_STRING = (string)stream.ReceiveNext();
                cd.LV_OF_SKILL_LIST_STRING = (string)stream.ReceiveNext();
                cd.AI_ANALYSIS_STRING = (string)stream.ReceiveNext();
                cd.Rank = (int)stream.ReceiveNext();
                cd.UserId = (string)stream.ReceiveNext();
                sendCharaALLEnd = true;
            }

            if (sendInput)
            {
                //受け取る
                for (int i = 0; i < inputDataQueue.Count; i++)
                {
                    InputData data = new InputData();
                    data.time = (int)stream.ReceiveNext();
                    data.count = (int)stream.ReceiveNext();
                    data.phase = (byte)stream.ReceiveNext();
                    data.actSkill = (bool)stream.ReceiveNext();
                    data.actAbility = (bool)stream.ReceiveNext();
                    data.actSkillID = (int)stream.ReceiveNext();
                    data.isHirameki = (bool)stream.ReceiveNext();
                    data.hp = (int)stream.ReceiveNext();
                    data.sp = (int)stream.ReceiveNext();
                    data.damegeFlag = (bool)stream.ReceiveNext();
                    if (data.damegeFlag)
                    {
                        data.dame_hp = (int)stream.ReceiveNext();
                        data.dame_sp = (int)stream.ReceiveNext();
                        data.dame_hit = (bool)stream.ReceiveNext();
                        data.dame_cri = (bool)stream.ReceiveNext();
                        data.dame_difense = (bool)stream.ReceiveNext();
                        data.dame_feint = (bool)stream.ReceiveNext();
                        data.dame_guts = (bool)stream.ReceiveNext();
                    }
                    data.statusFlag = (bool)stream.ReceiveNext();
                    if (data.statusFlag)
                    {
                        data.status = (int)stream.ReceiveNext();
                    }

                    //InputDataリストに追加
                    List<InputData> list = null;
                    // Files the record under its frame and creates the list the first time that
                    // frame is seen; duplicates from repeated packets are appended, not merged.
                    if (!inputDataMap.TryGetValue(data.time, out list))
                    {
                        list = new List<InputData>();
                        inputDataMap.Add(data.time, list);
                    }
                    list.Add(data);
                }
            }

            if (sendMatching)
            {
                startBattle = (bool)stream.ReceiveNext();
                sendMatchingEnd = ((startBattle) ? true : false);
            }
        }
    }

    /// <summary>
    /// Ignored on remote copies, whose time comes from the stream.
    /// </summary>
    public void addTime(int t)
    {
        if (this.photonView.isMine)
        {
            time += t;
        }
    }

    public void setTime(int t)
    {
        if (this.photonView.isMine)
        {
            time = t;
        }
    }

    /// <summary>
    /// Merges an input into the window. If a queued record has the same time, damage, skill and
    /// ability fields are copied only when their incoming flag is true, count keeps the larger
    /// value, phase is always replaced, and hp, sp and status stay as they were. Otherwise the
    /// oldest record is dropped and the new one appended: with times 1..10 queued, adding 11 leaves
    /// 2..11 and the length is unchanged.
    /// </summary>
    public void addInputData(InputData data)
    {
        //現在保持しているinputDataQueueの時間と一致するものがあるなら上書き
        foreach (InputData d in inputDataQueue)
        {
            if (d.time == data.time)
            {

                //Unityちゃんダメージ通知
                if (data.damegeFlag)
                {
                    d.damegeFlag = data.damegeFlag;
                    d.dame_hp = data.dame_hp;
                    d.dame_sp = data.dame_sp;
                    d.dame_hit = data.dame_hit;
                    d.dame_cri = data.dame_cri;
                    d.dame_difense = data.dame_difense;
                    d.dame_feint = data.dame_feint;
                    d.dame_guts = data.dame_guts;
                }
                //スキル使用
                if (data.actSkill)
                {
                    d.actSkill = data.actSkill;
                    d.actSkillID = data.actSkillID;
                    d.isHirameki = data.isHirameki;
                }
                //アビリティ使用
                if (data.actAbility)
                {
                    d.actAbility = data.actAbility;
                }

                //count
                if (d.count < data.count)
                {
                    d.count = data.count;
                }


                d.phase = data.phase;
                // Returning here stops at the first match, so at most one record per time is
                // changed.
                return;
            }
        }

        //一致するものがない場合
        //一番古い奴削除
        inputDataQueue.Dequeue();
        //最新のデータ保存
        inputDataQueue.Enqueue(data);
    }

    /// <summary>
    /// Searches the local window, not received data; an empty list means that frame is not queued.
    /// </summary>
    public List<InputData> getInputData(int targetTime)
    {
        List<InputData> list = new List<InputData>();

        foreach (InputData d in inputDataQueue)
        {
            if (d.time == targetTime)
            {
                list.Add(d);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns the received records for that frame, or null when none have arrived or they were
    /// cleared.
    /// </summary>
    public List<InputData> getNewInputData(int targetTime)
    {
        List<InputData> list = null;
        if (inputDataMap.TryGetValue(targetTime, out list))
        {
            return list;
        }
        return list;
    }

    /// <summary>
    /// Drops every received frame at or below targetTime. The keys are gathered first because
    /// removing entries while enumerating the dictionary's keys would throw.
    /// </summary>
    public void clearOldInputData(int targetTime)
    {
        List<int> removeTargetList = new List<int>();
        foreach (int key in inputDataMap.Keys)
        {
            if (key <= targetTime)
            {
                removeTargetList.Add(key);
            }
        }
        foreach (int key in removeTargetList)
        {
            inputDataMap.Remove(key);
        }
    }

    #region Debug

    /// <summary>
    /// Records the values the next write will send, keyed by field name. Input fields are prefixed
    /// with the record's position in the queue, such as 0_data.time, so the records' keys do not
    /// collide.
    /// </summary>
    public void debugSendData()
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        //systemは必ず送る
        map.Add("sendSystem", "" + sendSystem);
        map.Add("sendCharaALL", "" + sendCharaALL);
        map.Add("sendInput", "" + sendInput);
        map.Add("sendMatching", "" + sendMatching);

        if (sendSystem)
        {
            map.Add("time", "" + time);
            map.Add("cnt", "" + cnt);
            map.Add("readTime", "" + readTime);
        }
        if (sendCharaALL)
        {
            map.Add("cd.Name", "" + cd.Name);
            map.Add("cd.FilePath", "" + cd.FilePath);
            map.Add("cd.FilePath_Chara", "" + cd.FilePath_Chara);
            map.Add("cd.SpriteNum", "" + cd.SpriteNum);
            map.Add("cd.MAX_HP", "" + cd.MAX_HP);
            map.Add("cd.MAX_SP", "" + cd.MAX_SP);
            map.Add("cd.HP", "" + cd.HP);
            map.Add("cd.SP", "" + cd.SP);
            map.Add("cd.ATK", "" + cd.ATK);
            map.Add("cd.DEF", "" + cd.DEF);
            map.Add("cd.SP_KAIHUKU", "" + cd.SP_KAIHUKU);
            map.Add("cd.KAIHI", "" + cd.KAIHI);
            map.Add("cd.HIT", "" + cd.HIT);
            map.Add("cd.CRITICAL", "" + cd.CRITICAL);
            map.Add("cd.SKILL_LIST_STRING", "" + cd.SKILL_LIST_STRING);
            map.Add("cd.GET_SKILL_LIST_STRING", "" + cd.GET_SKILL_LIST_STRING);
            map.Add("cd.ITEM_LIST_STRING", "" + cd.ITEM_LIST_STRING);
            map.Add("cd.GET_ITEM_LIST_STRING", "" + cd.GET_ITEM_LIST_STRING);
            map.Add("cd.LV_OF_SKILL_LIST_STRING", "" + cd.LV_OF_SKILL_LIST_STRING);
            map.Add("cd.AI_ANALYSIS_STRING", "" + cd.AI_ANALYSIS_STRING);
            map.Add("cd.Rank", "" + cd.Rank);
            map.Add("cd.UserId", "" + cd.UserId);
        }
        if (sendInput)
        {
            int i = 0;
            //入力データおくる
            foreach (InputData data in inputDataQueue)
            {
                map.Add(i + "_data.time", "" + data.time);
                map.Add(i + "_data.count", "" + data.count);
                map.Add(i + "_data.phase", "" + data.phase);
                map.Add(i + "_data.actSkill", "" + data.actSkill);
                map.Add(i + "_data.actAbility", "" + data.actAbility);
                map.Add(i + "_data.actSkillID", "" + data.actSkillID);
                map.Add(i + "_data.isHirameki", "" + data.isHirameki);
                map.Add(i + "_data.hp", "" + data.hp);
                map.Add(i + "_data.sp", "" + data.sp);
                map.Add(i + "_data.damegeFlag", "" + data.damegeFlag);
                if (data.damegeFlag)
                {
                    map.Add(i + "_data.dame_hp", "" + data.dame_hp);
                    map.Add(i + "_data.dame_sp", "" + data.dame_sp);
                    map.Add(i + "_data.dame_hit", "" + data.dame_hit);
                    map.Add(i + "_data.dame_cri", "" + data.dame_cri);
                    map.Add(i + "_data.dame_difense", "" + data.dame_difense);
                    map.Add(i + "_data.dame_feint", "" + data.dame_feint);
                    map.Add(i + "_data.dame_guts", "" + data.dame_guts);
                }
                map.Add(i + "_data.statusFlag", "" + data.statusFlag);
                if (data.statusFlag)
                {
                    map.Add(i + "_data.status", "" + data.status);
                }
                i++;
            }
        }
        if (sendMatching)
        {
            map.Add("startBattle", "" + startBattle);
        }

        debugMapList.Add(map);
    }

    /// <summary>
    /// Writes every collected snapshot as one JSON array to a file under persistentDataPath, with
    /// '+', ':' and '.' stripped from the timestamp in its name; the list is not cleared
    /// afterwards.
    /// </summary>
    public void outputDebugLog()
    {
        //ファイル名
        string fileName = Application.persistentDataPath + "/" + "online_log_" + MBUtil.toMBFormatDateTime(DateTime.Now).Replace("+", string.Empty).Replace(":", string.Empty).Replace(".", string.Empty) + ".json";
        //書き込み
        FileUtil.writeText(fileName, LitJson.JsonMapper.ToJson(debugMapList));
    }
    #endregion Debug
    /// <summary>
    /// One frame's record. The damage fields are meaningful only when damegeFlag is set, and status
    /// only when statusFlag is set, because only then are they sent or read.
    /// </summary>
    public class InputData
    {
        public int time;
        public int count;
        /// <summary>
        /// Sent as a byte, so the reader casts it back to byte.
        /// </summary>
        public byte phase;
        public bool actSkill;
        public bool actAbility;
        public int actSkillID;
        public bool isHirameki;
        public int hp;
        public int sp;

        public bool damegeFlag;
        public int dame_hp;
        public int dame_sp;
        public bool dame_hit;
        public bool dame_cri;
        public bool dame_difense;
        public bool dame_feint;
        public bool dame_guts;
        public bool statusFlag;
        public int status;

    }

}
