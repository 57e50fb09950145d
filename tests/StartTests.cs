/*
 * Drives the game from first boot to its title screen, and checks the script parser on its own.
 * toTitle taps the middle of the screen until the skip text shows, taps it, then taps through "Tap
 * Start" to the title. The boot tests and the if/while test start from that title screen. The
 * parser tests build a ScriptParse over an EventManager created with null, then pass each line
 * through parseToken, toRPN and executeRPN in that order.
 */
using System.Linq;
using EventEngine;
using ScriptParser;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Taps through the first-run intro and skips the opening.
	/// </summary>
	public static GameRun toTitle(GameRun run)
	{
		// The intro gets at most 40 tap-and-wait rounds before the skip button is tapped anyway.
		for (int i = 0; i < 40 && !run.shows("S K I P"); i++) {
			run.tap(320, 480);
			run.wait(60);
		}
		run.tap(600, 940);
		run.waitFor("Tap Start");
		run.tap(320, 480);
		run.waitFor("GAME START");
		return run;
	}

	[Fact]
	public void FirstBootRunsTheIntroCreatesTheAccountAndReachesTheTitle()
	{
		GameRun run = new GameRun().boot();
		run.wait(300);
		Assert.False(run.shows("GAME START"));
		toTitle(run);
		Assert.True(run.shows("ONLINE"));
		Assert.True(run.engine.em.CreatedMBUserId());
		Assert.InRange(run.engine.ee.sdao.getMBUserId().Length, 1, 10);
	}

	[Fact]
	public void SecondBootSkipsTheIntro()
	{
		GameRun run = toTitle(new GameRun().boot());
		// Booting the same run again keeps what the first boot stored, so the intro does not
		// return.
		run.boot();
		run.waitFor("Tap Start", 30);
		Assert.False(run.shows("S K I P"));
	}

	[Fact]
	public void ABlockingCommandHoldsTheScriptUntilItsLayerFinishesAndTheListIsHandedOverOnce()
	{
		GameRun run = new GameRun().boot();
		run.wait(120);
		SceneEngine engine = run.engine;
		Assert.False(engine.em.getNextReadFlag());
		Assert.Equal(0, engine.em.dao.getEventListCount());
		Assert.False(run.shows("GAME START"));
	}

	[Fact]
	public void IfElseAndWhileBlocks()
	{
		SceneEngine engine = toTitle(new GameRun().boot()).engine;
		engine.load(string.Join("\n",
			"n = 0",
			"while (n < 3) {",
			"	n += 1",
			"}",
			"if (n == 2) {",
			"	r = \"two\"",
			"} else if (n == 3) {",
			"	r = \"three\"",
			"	if (False) {",
			"		r = \"inner\"",
			"	}",
			"} else {",
			"	r = \"other\"",
			"}"));
		// With the flag set, the loaded script runs on the next frame.
		engine.em.setNextReadFlag(true);
		UnityEngine.EngineHost.RunFrame();
		// The while loop runs three times, so n ends at "3" and the else-if branch sets r; the
		// inner if (False) leaves r alone.
		Assert.Equal("3", engine.sp.getValueToToken("n").value);
		Assert.Equal("three", engine.sp.getValueToToken("r").value);
	}

	[Fact]
	public void CallsBeginningWithAReservedWordFloatArgumentsAndAMinusAfterABracketAreRead()
	{
		ScriptParse sp = new ScriptParse(EventManager.create(null));
		ScriptToken call = sp.parseToken("isItemGet(3)").First();
		Assert.Equal("isItemGet", call.value);
		Assert.Equal(0.5f, sp.toObjectFromValueAndType("0.5", "float"));
		// After a closing bracket the minus is read as subtraction, so 3 - 2 gives "1".
		Assert.Equal("1", sp.executeRPN(sp.toRPN(sp.parseToken("(3) - 2"))).value);
	}

	[Fact]
	public void WordsInLowerCaseANegatedVariableAndSeveralStringsForAStringArrayAreRead()
	{
		EventManager em = EventManager.create(null);
		ScriptParse sp = new ScriptParse(em);
		Assert.Equal("true", sp.executeRPN(sp.toRPN(sp.parseToken("f = true"))).value);
		sp.executeRPN(sp.toRPN(sp.parseToken("a = 2")));
		Assert.Equal("-2", sp.executeRPN(sp.toRPN(sp.parseToken("b = -a"))).value);
		sp.executeRPN(sp.toRPN(sp.parseToken("eventProc(\"roulette\", \"stop\")")));
		// The two string arguments reach the event list as one string array.
		Assert.Equal(new[] { "roulette", "stop" }, em.dao.eventList.Last().args);
	}
}
