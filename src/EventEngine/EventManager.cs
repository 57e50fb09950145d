/*
 * Script-facing helpers fall into two groups. Most methods append EventData commands to
 * dao.eventList through addEvent, and each command has kind "method", a subsystem name such as
 * "message", "bgm" or "event", and string arguments. Most of these also set nextReadFlag to false,
 * while debug sets it back to true. The other group reads or writes stored game state through
 * eventExecute.dao, or edits character data taken from eventExecute.eventLayer when it exists and
 * from eventExecute.createCharaData otherwise. That edited data is written back with setCharaData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EventEngine
{
	public class EventManager {
		
		public EventExcute eventExecute;
		/// <summary>
		/// Starts true. Queuing methods that set it false are listed case by case below, and some
		/// chara and display commands leave it untouched.
		/// </summary>
		public bool nextReadFlag = true;
		
		public EventDataAccess dao = new EventDataAccess();
		
		public EventManager(){}
		
		public static EventManager create(EventExcute ee){
			EventManager em = new EventManager();
			em.eventExecute = ee;
			return em;
		}
		
		public void debug(string text){
			Debug.Log(text);
			nextReadFlag = true;
		}
		
		public bool CreatedMBUserId(){
			string mbUserId = eventExecute.sdao.getMBUserId();
			if (mbUserId == null || String.Empty.Equals(mbUserId)) {
				return false;
			} else {
				return true;
			}
		}
		
		public int add(int srcval,int addval){
			return srcval + addval;
		}
		
		/// <summary>
		/// Spreads point single increments at random over seven stat slots, then adds them to the
		/// stored values. Slot 0 gains 10 per hit and the rest gain 1. For example, point 3 with
		/// draws 0, 2, 2 adds 10 to slot 0 and 2 to slot 2. Point 0 or less adds nothing.
		/// </summary>
		public void setBattleParamUp(int point){
			
			int count = 0;
			List<int> upIdList = new List<int>{0,0,0,0,0,0,0};
			
			while(count < point){
				
				// The int overload excludes its max, so rand is 0 to 6 and matches the seven list
				// entries.
				int rand = UnityEngine.Random.Range(0, 7);
				count++;
				upIdList[rand] += 1;
			}
			for(var i = 0; i < 7; i++){
				
				int pt = eventExecute.dao.getParamUpListById(i);
				if(i == 0){
					pt += upIdList[i] * 10;
				}
				else{
					pt += upIdList[i];
				}
				eventExecute.dao.setParamUpListById(i, pt);
			}
		}

		public void itemGet(int itemID)
		{
			CharaData charaData = null;
			if(eventExecute.eventLayer != null)
			{
				charaData = eventExecute.eventLayer.charaData;
			}
			else
			{
				charaData = eventExecute.createCharaData();
			}

			// The list is always rebuilt from the colon-separated string first, so the string is
			// the stored source of truth.
			charaData.GET_ITEM_LIST = StringUtil.toIntList(charaData.GET_ITEM_LIST_STRING, ':');

			// Adding an owned id is a no-op, which keeps the list free of duplicates. For example,
			// [3,5] plus 5 stays [3,5], while plus 7 becomes [3,5,7].
			if(!charaData.GET_ITEM_LIST.Contains(itemID))
			{
				charaData.GET_ITEM_LIST.Add(itemID);
				charaData.GET_ITEM_LIST_STRING = StringUtil.toListString(charaData.GET_ITEM_LIST, ":");
			}
			// Runs even when nothing was added.
			eventExecute.setCharaData(charaData);
		}

		public bool isItemGet(int itemID)
		{
			CharaData charaData = null;
			if(eventExecute.eventLayer != null)
			{
				charaData = eventExecute.eventLayer.charaData;
			}
			else
			{
				charaData = eventExecute.createCharaData();
			}
			
			// Overwrites GET_ITEM_LIST on the object but never calls setCharaData, so nothing is
			// written back.
			charaData.GET_ITEM_LIST = StringUtil.toIntList(charaData.GET_ITEM_LIST_STRING, ':');

			return charaData.GET_ITEM_LIST.Contains(itemID);
		}

		public void skillGet(int skillID)
		{
			CharaData charaData = null;
			if(eventExecute.eventLayer != null)
			{
				charaData = eventExecute.eventLayer.charaData;
			}
			else
			{
				charaData = eventExecute.createCharaData();
			}
			
			// Same parse, add-if-missing and write-back steps as itemGet, applied to the skill
			// list.
			charaData.GET_SKILL_LIST = StringUtil.toIntList(charaData.GET_SKILL_LIST_STRING, ':');
			
			if(!charaData.GET_SKILL_LIST.Contains(skillID))
			{
				charaData.GET_SKILL_LIST.Add(skillID);
				charaData.GET_SKILL_LIST_STRING = StringUtil.toListString(charaData.GET_SKILL_LIST, ":");
			}
			eventExecute.setCharaData(charaData);
		}
		
		public bool isSkillGet(int skillID)
		{
			CharaData charaData = null;
			if(eventExecute.eventLayer != null)
			{
				charaData = eventExecute.eventLayer.charaData;
			}
			else
			{
				charaData = eventExecute.createCharaData();
			}
			
			charaData.GET_SKILL_LIST = StringUtil.toIntList(charaData.GET_SKILL_LIST_STRING, ':');
			
			return charaData.GET_SKILL_LIST.Contains(skillID);
		}

		/// <summary>
		/// The stored event is cleared before save, so a restart save holds an empty event string.
		/// </summary>
		public void dataSave(bool isRestartEvent)
		{
			if( isRestartEvent ){
				eventExecute.dao.setEvent(String.Empty);
			}
			
			eventExecute.save();
		}

		/// <summary>
		/// Uses the int overload, so max is exclusive and the result is a whole number widened to
		/// float. For example, rand(1,4) yields 1, 2 or 3.
		/// </summary>
		public float rand(int min, int max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		public int getBossDelete(int id)
		{
			return eventExecute.dao.getBossDeleteById(id);
		}
		public void setBossDelete(int id, int val)
		{
			eventExecute.dao.setBossDeleteById(id, val);
		}

		public int getMapEnable(int id)
		{
			return eventExecute.dao.getMapEnableById(id);
		}
		public void setMapEnable(int id, int val)
		{
			eventExecute.dao.setMapEnableById(id, val);
		}

		public int getEventStatus(int id)
		{
			return eventExecute.dao.getEventStatusById(id);
		}
		public void setEventStatus(int id, int val)
		{
			eventExecute.dao.setEventStatusById(id, val);
		}

		/// <summary>
		/// Always reads fresh data from createCharaData, even when eventLayer is set.
		/// </summary>
		public int getRank()
		{
			return eventExecute.createCharaData().Rank;
		}
		/// <summary>
		/// Valid ranks are 0 to 5, mapping 0 to "E" and 5 to "S". Any other value throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string getRankStr(int rank)
		{
			string [] arry = new string[]{
				"E", "D", "C", "B", "A", "S",
			};
			return arry[rank];
		}

		public void quartBattleWin()
		{
			int bossId = eventExecute.dao.getBossId();
			// A negative boss id means no boss is recorded, and then nothing is marked.
			if( bossId > -1 ){
				eventExecute.dao.setBossDeleteById(bossId, 1);
			}
		}

		public void quartBattleLose()
		{
			eventExecute.dao.setQuartUseFlag(true);
			eventExecute.dao.setQuartEventFlag(false);

			// The map name and start position are reset to the stored checkpoint values.
			eventExecute.dao.setQuartMapName(eventExecute.dao.getQuartCheckPointMapName());
			eventExecute.dao.setQuartMapStartPos(eventExecute.dao.getQuartCheckPoint());

			eventExecute.dao.setAdsEnableFlag(true);
		}

		public void battleWin()
		{
			eventExecute.dao.setBattleResult(1);
		}

		public void battleLose()
		{
			eventExecute.dao.setAdsEnableFlag(true);
		}

		public void setPlayMapBGM()
		{
			eventExecute.setPlayMapBGM(false);
		}

		public void setInitTournament()
		{
			eventExecute.dao.setEventStatusById(9, 0);
			eventExecute.dao.setEventStatusById(11, 0);
			eventExecute.dao.setEventStatusById(10, 0);
			eventExecute.dao.setEventStatusById(14, 0);
			eventExecute.dao.setEventStatusById(12, 0);
			eventExecute.dao.setEventStatusById(8, 0);
			eventExecute.dao.setEventStatusById(13, 0);
			eventExecute.dao.setEventStatusById(0, 0);

			eventExecute.dao.setBattleModeCntById(3, 0);
			eventExecute.dao.setEventStatusById(16, 0);

			eventExecute.dao.setTournamentStartEnd(false);
			eventExecute.dao.setTournamentDrawRound(-1);
			eventExecute.dao.setTournamentScrollRound(-1);
			eventExecute.dao.setTournamentScrollNumber(-1);
			eventExecute.dao.setTournamentPlayerBattleEXP(0);
			eventExecute.dao.setTournamentPlayerBattleCnt(0);
			eventExecute.dao.setTournamentPlayerBattleWinCnt(0);
			eventExecute.dao.setTournamentEnemyBattleResult(-1);
			eventExecute.dao.setTournamentBattleResult(0);

			// Range(0, Int32.MaxValue) excludes its max, so the seed is 0 to Int32.MaxValue - 1.
			eventExecute.dao.setTournamentRandomSeed(UnityEngine.Random.Range(0, Int32.MaxValue));

			eventExecute.dao.setMBCreateTournamentData(false);
            eventExecute.dao.setMBLocalDataChashTournament(false);

			eventExecute.dao.setTournamentNumber(0);
			eventExecute.dao.setTournamentRound(0);
			eventExecute.dao.setTournamentResult(String.Empty);
			eventExecute.dao.setTournamentMatchPhase(0);
		}

		/// <summary>
		/// paramId picks the stat: 0 MAX_HP clamped to 10 to 999, 1 to 5 clamped to 1 to 99, and 6
		/// CRITICAL clamped to 0 to 50. Any other id changes nothing but still writes the data
		/// back.
		/// </summary>
		public void addCharaDataParam(int paramId, int val)
		{
			CharaData charaData = null;
			if(eventExecute.eventLayer != null)
			{
				charaData = eventExecute.eventLayer.charaData;
			}
			else
			{
				charaData = eventExecute.createCharaData();
			}

			switch(paramId)
			{
				case 0:
					charaData.MAX_HP += val;
					// Upper clamp first, then lower. For example, 995 + 10 gives 1005, which
					// becomes 999.
					charaData.MAX_HP = (charaData.MAX_HP <= 999) ? charaData.MAX_HP : 999;
					charaData.MAX_HP = (charaData.MAX_HP >= 10) ? charaData.MAX_HP : 10;
					// A MAX_HP change also refills HP to the new maximum.
					charaData.HP = charaData.MAX_HP;
					break;
				case 1:
					charaData.ATK += val;
					charaData.ATK = (charaData.ATK <= 99) ? charaData.ATK : 99;
					charaData.ATK = (charaData.ATK >= 1) ? charaData.ATK : 1;
					break;
				case 2:
					charaData.DEF += val;
					charaData.DEF = (charaData.DEF <= 99) ? charaData.DEF : 99;
					charaData.DEF = (charaData.DEF >= 1) ? charaData.DEF : 1;
					break;
				case 3:
					charaData.HIT += val;
					charaData.HIT = (charaData.HIT <= 99) ? charaData.HIT : 99;
					charaData.HIT = (charaData.HIT >= 1) ? charaData.HIT : 1;
					break;
				case 4:
					charaData.KAIHI += val;
					charaData.KAIHI = (charaData.KAIHI <= 99) ? charaData.KAIHI : 99;
					charaData.KAIHI = (charaData.KAIHI >= 1) ? charaData.KAIHI : 1;
					break;
				case 5:
					charaData.SP_KAIHUKU += val;
					charaData.SP_KAIHUKU = (charaData.SP_KAIHUKU <= 99) ? charaData.SP_KAIHUKU : 99;
					charaData.SP_KAIHUKU = (charaData.SP_KAIHUKU >= 1) ? charaData.SP_KAIHUKU : 1;
					break;
				case 6:
					charaData.CRITICAL += val;
					charaData.CRITICAL = (charaData.CRITICAL <= 50) ? charaData.CRITICAL : 50;
					charaData.CRITICAL = (charaData.CRITICAL >= 0) ? charaData.CRITICAL : 0;
					break;
			}
			eventExecute.setCharaData(charaData);
		}
		public int getRouletteResult()
		{
			return eventExecute.dao.getRouletteNumber();
		}
		public string getRouletteResultText()
		{
			return eventExecute.dao.getRouletteText();
		}
		
		public int gold(){
			return eventExecute.getGameData("system","user","gold","int").getValueInt();
		}
		public int gold(int add){
			// The result is floored at 0 and stored as a string. For example, gold 30 with add -50
			// stores and returns 0.
			int value = this.gold() + add;
			value = value >= 0 ? value : 0;
			eventExecute.setGameData("system","user","gold","int",value.ToString());
			return value;
		}
		
		/// <summary>
		/// Uses message box 1 by default.
		/// </summary>
		public void message(string text){
			this.message(1, text);
			nextReadFlag = false;
		}

		/// <summary>
		/// Queues three commands for the box: init, text and update. The text command carries the
		/// text, the box index and a vertical offset of "0".
		/// </summary>
		public void message(int index, string text)
		{
		    addEvent("method","message","init", String.Empty, index.ToString());
			addEvent("method","message","text", text ,index.ToString(),"0");
			addEvent("method","message","update", String.Empty, index.ToString());
			nextReadFlag = false;
		}
		public void message(int index, string text ,float addY)
		{
			addEvent("method","message","init", String.Empty, index.ToString());
			addEvent("method","message","text", text ,index.ToString(),addY.ToString());
			addEvent("method","message","update", String.Empty, index.ToString());
			nextReadFlag = false;
		}
		/// <summary>
		/// Uses box 0 with no update command and leaves nextReadFlag unchanged.
		/// </summary>
		public void messageNonUpdate(string text){
			addEvent("method","message","init", String.Empty, "0");
			addEvent("method","message","text", text, "0","0");
		}
		
		/// <summary>
		/// Closes box 1 by default.
		/// </summary>
		public void messageEnd(){
			this.messageEnd(1);
		}
		
		public void messageEnd(int index){
			addEvent("method","message","delete", String.Empty, index.ToString());
			nextReadFlag = false;
		}
		
		public void select(string texts){
			// texts goes through as one argument, and any splitting into choices is left to the
			// consumer.
			addEvent("method","select","init", texts);
			addEvent("method","select","update", String.Empty);
			nextReadFlag = false;
		}
		
		public void selectEnd(){
			addEvent("method","select","delete", String.Empty);
			nextReadFlag = false;
		}
		
		public void se(string name){
			this.se(name, 0);
		}
		
		public void se(string name, int delay){
			// Queues args [name, delay] under the "se" name.
			addEvent("method","se",name,delay.ToString());
			nextReadFlag = false;
		}
		
		public void startBGM(string name, bool loop, float fadeTime){
			this.bgm("start",name,loop,fadeTime);
		}
		
		public void stopBGM(float fadeTime){
			this.bgm("stop",String.Empty,false,fadeTime);
		}
		
		public void bgm(string proc, string name, bool loop, float fadeTime){
			// Queues args [proc, name, loop, fadeTime], and bool.ToString gives "True" or "False"
			// for loop.
			addEvent("method","bgm",proc,name,loop.ToString(),fadeTime.ToString());
			nextReadFlag = false;
		}
		
		public void wait(int time){
			this.addEvent("method","wait",time.ToString());
			nextReadFlag = false;
		}
		
		public void keyWait(string key){
			this.addEvent("method","keyWait",key);
			nextReadFlag = false;
		}
		
		/// <summary>
		/// The params array is handed to addEvent as-is, so tabProc("a","b") queues args ["a","b"]
		/// under "tab".
		/// </summary>
		public void tabProc(params string[] args){
			this.addEvent("method", "tab", args);
			nextReadFlag = false;
		}
		
		public void mapProc(params string[] args){
			this.addEvent("method", "map", args);
			nextReadFlag = false;
		}
		
		public void eventProc(params string[] args)
        {
            this.addEvent("method", "event", args);
            nextReadFlag = false;
        }
		
		public void battleProc(params string[] args)
        {
	        addEvent ("method", "battle", args);
	        nextReadFlag = false;
        }
		
		public void titleProc(params string[] args)
        {
	        addEvent ("method", "title", args);
	        nextReadFlag = false;
        }
		
		public void rouletteInit(string texts)
		{
			// The args become ["roulette","init",texts] under "event".
			addEvent ("method", "event", "roulette", "init", texts);
			nextReadFlag = false;
		}
		
		public void rouletteUpdate()
		{
			addEvent ("method", "event", "roulette", "update");
			nextReadFlag = false;
		}
		
		public void rouletteDelete()
		{
			addEvent ("method", "event", "roulette", "delete");
			nextReadFlag = false;
		}

		public void firstEventInit(){
			addEvent("method","event","first","init");
			nextReadFlag = false; 
		}

		public void firstEventUpdate(){
			addEvent("method","event","first","update");
			nextReadFlag = false; 
		}

		public void firstEventDelete(){
			addEvent("method","event","first","delete");
			nextReadFlag = false; 
		}

		// オープニング
		public void openingInit()
		{
			addEvent ("method", "event", "opening", "init");

			nextReadFlag = false;
		}

		public void openingInitWait()
		{
			addEvent ("method", "event", "opening", "initwait");
			
			nextReadFlag = false;
		}

		public void openingUpdate()
		{
			addEvent ("method", "event", "opening", "update");
			
			nextReadFlag = false;
		}

		public void openingDelete()
		{
			addEvent ("method", "event", "opening", "delete");
			
			nextReadFlag = false;
		}
		// エンディング
		public void endingInit()
		{
			addEvent ("method", "event", "ending", "init");
			
			nextReadFlag = false;
		}
		
		public void endingUpdate()
		{
			addEvent ("method", "event", "ending", "update");
			
			nextReadFlag = false;
		}
		
		public void endingDelete()
		{
			addEvent ("method", "event", "ending", "delete");
			
			nextReadFlag = false;
		}

		// その他
		public void createChara(string spriteName)
        {
			addEvent("method", "event", "chara", "create", spriteName);
		}
		
		public void createEventChara(string spriteName)
        {
			addEvent("method", "event", "chara", "createEventChara", spriteName);
		}
		
		public void removeChara(int index)
        {
			addEvent("method", "event", "chara","remove", index.ToString());
		}
		
		public void setAnimeChara(int index, string anime)
        {
			addEvent("method", "event", "chara","anime", index.ToString(), anime.ToString());
		}
		
		public void setVisChara(int index, bool flag)
        {
			addEvent("method", "event", "chara", "vis", index.ToString(), flag.ToString());
		}
		
		public void setColorChara(int index, int r, int g, int b, float a, int time)
        {
			addEvent("method", "event", "chara", "col", index.ToString(), r.ToString(), g.ToString(), b.ToString(),a.ToString(), time.ToString());
		}
		
		public void startBackLoop()
        {
			addEvent("method", "event", "startBackLoop");
		}
		
		public void stopBackLoop()
        {
			addEvent("method", "event", "stopBackLoop");
		}
		
		public void updateStatusSprite()
        {
			this.addEvent("method", "event", "updateStatus");
		}
		
		public void frontColor(int r, int g, int b, float a, int time)
        {
			// r, g, b, a and time follow "frontColor" as strings, and nextReadFlag is left as it
			// is.
			addEvent("method", "disp", "frontColor", r.ToString(), g.ToString(), b.ToString(), a.ToString(), time.ToString());
		}

		public void startBattleEffect()
        {
			addEvent("method", "disp", "battleEffect","start");
			nextReadFlag = false;
		}
		
		public void waitBattleEffect()
        {
			addEvent("method", "disp", "battleEffect","wait");
			nextReadFlag = false;			
		}

		public void startEffect(string effect)
        {
			addEvent ("method", "event", "effect","start",effect);
			nextReadFlag = false;
		}

		public void deleteEffect()
        {
			addEvent ("method", "event", "effect","delete");
			nextReadFlag = false;
		}
		
		
		
		/// <summary>
		/// Builds a command from a fresh EventData and appends it to the end of dao.eventList, so
		/// commands are consumed in call order. A null or empty args gives an empty argument list.
		/// </summary>
		private void addEvent(string kind, string name, params string[] args)
        {
			EventData eventData = EventData.create();
			eventData.EVENT_KIND = kind;
			eventData.NAME = name;
			
			// The list from create is already empty, so Clear only guarantees that before copying.
			eventData.args.Clear();
			if(args != null && args.Length > 0)
            {
				foreach(string arg in args)
                {
					eventData.args.Add(arg);
				}
			}
			dao.eventList.Add(eventData);
		}

		public bool getNextReadFlag()
		{
			return nextReadFlag;
		}

		public void setNextReadFlag(bool flag)
		{
			nextReadFlag = flag;
		}
	}
}
