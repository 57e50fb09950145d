using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
using EventEngine;
using ScriptParser;

/// <summary>
/// シーンエンジン
/// The component of the scene "GameScene": builds what the scene holds, then reads the story
/// script (Resources "script/main") line by line into ScriptParse and plays the queued commands
/// through EventExcute each frame.
/// A line is one statement; the only blocks are "if (cond) {", "} else if (cond) {", "} else {",
/// "while (cond) {" and "}".
/// </summary>
public class SceneEngine : MonoBehaviour
{
	enum LineType { STATEMENT, IF, ELSE_IF, ELSE, WHILE, END }

	public EventExcute ee;
	public EventManager em;
	public ScriptParse sp;

	private string[] lines;
	private LineType[] lineTypes;
	private string[] conditions;
	private int[] nextBranch;	// if / else if / else / while -> the line that closes it
	private int[] chainEnd;		// if / else if / else -> the "}" that ends the whole chain
	private int[] loopStart;	// "}" of a while -> the while line
	private int pc = 0;

	void Awake()
	{
		new GameObject("InputGestureManager").AddComponent<InputGestureManager>();
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Canvas").AddComponent<Canvas>();
		new GameObject("UnityAds").AddComponent<UnityAdsScript>();
		new GameObject("MBSystem").AddComponent<MBSystem>();

		// The scene's prefab holder: its fields are set while it is inactive, as a scene loads it;
		// made active, its Awake hands them to ComPrefab.
		GameObject holder = new GameObject("ComPrefabDto");
		holder.SetActive(false);
		ComPrefabDto prefabs = holder.AddComponent<ComPrefabDto>();
		prefabs.prefab_GameSprite = createPrefab("prefab_GameSprite", typeof(GameSprite), typeof(SpriteRenderer));
		prefabs.prefab_Label = createPrefab("prefab_Label", typeof(GameLabel), typeof(TextMeshPro));
		prefabs.prefab_Window = createPrefab("prefab_Window", typeof(GameWindow));
		prefabs.prefab_MessageWindow = createPrefab("prefab_MessageWindow", typeof(MessageWindow));
		prefabs.prefab_Effect = createPrefab("prefab_Effect", typeof(GameEffect), typeof(SpriteRenderer), typeof(AudioSource));
		prefabs.prefab_GameBitLabel = createPrefab("prefab_GameBitLabel", typeof(GameBitLabel), typeof(MeshFilter), typeof(MeshRenderer));
		prefabs.prefab_QuartMapChip = createPrefab("prefab_QuartMapChip", typeof(QuartMapChip), typeof(SpriteRenderer));
		holder.SetActive(true);
	}

	/// <summary>
	/// A prefab asset: kept inactive, so it stays out of the frame; Instantiate makes live copies.
	/// </summary>
	private static GameObject createPrefab(string name, params Type[] components)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		foreach (Type type in components) {
			obj.AddComponent(type);
		}
		return obj;
	}

	void Start()
	{
		ee = EventExcute.create();
		em = EventManager.create(ee);
		sp = new ScriptParse(em);
		load(FileUtil.readText("script/main"));
	}

	/// <summary>
	/// Splits the script into lines and pairs each block line with the line that closes it.
	/// </summary>
	public void load(string script)
	{
		lines = script.Replace("\r\n", "\n").Split('\n');
		int count = lines.Length;
		lineTypes = new LineType[count];
		conditions = new string[count];
		nextBranch = new int[count];
		chainEnd = new int[count];
		loopStart = new int[count];
		Stack<int> open = new Stack<int>();
		Stack<List<int>> chains = new Stack<List<int>>();
		for (int i = 0; i < count; i++) {
			string line = lines[i].Trim();
			loopStart[i] = -1;
			if (line.StartsWith("if ") || line.StartsWith("if(")) {
				lineTypes[i] = LineType.IF;
				chains.Push(new List<int>());
			} else if (line.StartsWith("} else if")) {
				lineTypes[i] = LineType.ELSE_IF;
			} else if (line.StartsWith("} else")) {
				lineTypes[i] = LineType.ELSE;
			} else if (line.StartsWith("while ") || line.StartsWith("while(")) {
				lineTypes[i] = LineType.WHILE;
			} else if (line == "}") {
				lineTypes[i] = LineType.END;
			} else {
				lineTypes[i] = LineType.STATEMENT;
				continue;
			}
			if (lineTypes[i] != LineType.IF && lineTypes[i] != LineType.WHILE) {
				int opener = open.Pop();
				nextBranch[opener] = i;
				if (lineTypes[opener] == LineType.WHILE) {
					loopStart[i] = opener;
				} else {
					chains.Peek().Add(opener);
					if (lineTypes[i] == LineType.END) {
						foreach (int member in chains.Pop()) {
							chainEnd[member] = i;
						}
					}
				}
			}
			if (lineTypes[i] != LineType.END) {
				open.Push(i);
				if (lineTypes[i] != LineType.ELSE) {
					int start = line.IndexOf('(');
					conditions[i] = line.Substring(start, line.LastIndexOf('{') - start);
				}
			}
		}
		pc = 0;
		sp.setValue("newGameEvent", string.Empty);
	}

	void Update()
	{
		while (em.getNextReadFlag() && pc < lines.Length) {
			step();
		}
		if (em.dao.getEventListCount() > 0) {
			ee.createExecuteEventData(em.dao.eventList);
			em.dao.eventList.Clear();
		}
		ee.updateEvent();
		if (ee.checkReadScript()) {
			em.setNextReadFlag(true);
		}
	}

	/// <summary>
	/// Runs one line: a statement, or a block line that moves to the next line to run.
	/// </summary>
	private void step()
	{
		switch (lineTypes[pc]) {
		case LineType.IF:
		case LineType.WHILE:
			pc = isTrue(conditions[pc]) ? pc + 1 : branchFrom(nextBranch[pc]);
			break;
		case LineType.ELSE_IF:
		case LineType.ELSE:
			// The branch before it has run: leave the chain.
			pc = chainEnd[pc] + 1;
			break;
		case LineType.END:
			pc = loopStart[pc] >= 0 ? loopStart[pc] : pc + 1;
			break;
		default:
			execute(lines[pc]);
			pc++;
			break;
		}
	}

	/// <summary>
	/// Where a false condition goes: the first else-if that holds, an else, or past the block.
	/// </summary>
	private int branchFrom(int line)
	{
		if (lineTypes[line] == LineType.ELSE_IF) {
			return isTrue(conditions[line]) ? line + 1 : branchFrom(nextBranch[line]);
		}
		return line + 1;
	}

	private bool isTrue(string condition)
	{
		ScriptToken token = execute(condition);
		if ("IDENTIFER".Equals(token.type)) {
			token = sp.getValueToToken(token.value);
		}
		return bool.Parse(token.value);
	}

	private ScriptToken execute(string statement)
	{
		string text = statement.Trim();
		if (text.Length == 0 || text.StartsWith("#")) {
			return null;
		}
		setValues();
		return sp.executeRPN(sp.toRPN(sp.parseToken(statement)));
	}

	/// <summary>
	/// The values the story branches on, read fresh before each line.
	/// </summary>
	private void setValues()
	{
		sp.setValue("event", ee.dao.getEvent());
		// The new game's intro event is handed to the story once: the save forgets it.
		if (ee.titleLayer.getEvent() != string.Empty) {
			sp.setValue("newGameEvent", ee.titleLayer.getEvent());
			ee.titleLayer.setEvent(string.Empty);
		}
		sp.setValue("onlineEvent", ee.titleLayer.getOnlineEvent());
		sp.setValue("selectID", ee.selectLayer.getSelectID());
		sp.setValue("battleBGM", ee.dao.getBattleBGM());
		sp.setValue("battleOnline", ee.dao.getBattleOnline());
		sp.setValue("battleResult", ee.dao.getBattleResult());
	}
}
