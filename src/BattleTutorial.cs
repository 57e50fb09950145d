/*
 * Runs the battle tutorial as a sequence of nine steps, each drawn by one shared TutorialWindow.
 * create must be used because init needs b_mger already set to attach the window to its layer. The
 * caller then calls update each frame: phase picks the step, and littlePhase is that step's own
 * progress counter, which the window method advances by reference.
 */
using UnityEngine;

/// <summary>
/// バトルチュートリアルクラス
/// </summary>
public class BattleTutorial {

	/// <summary>
	/// フェーズインデックス
	/// </summary>
	public int phase;

	/// <summary>
	/// フェーズ内フェーズインデックス
	/// </summary>
	public int littlePhase;

	/// <summary>
	/// チュートリアルアクティブフラグ
	/// </summary>
	public bool isActive;

	/// <summary>
	/// バトルマネージャーData
	/// </summary>
	public BattleManager b_mger;

	/// <summary>
	/// チュートリアルウィンドウdata
	/// </summary>
	public TutorialWindow tutorialWindow;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BattleTutorial() {}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns>生成したバトルチュートリアルクラス</returns>
	/// <param name="b_mger">バトルマネージャー</param>
	public static BattleTutorial create(BattleManager b_mger){
		BattleTutorial battleTutorial = new BattleTutorial ();

		battleTutorial.b_mger = b_mger;

		battleTutorial.init ();

		return battleTutorial;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init() {
		// Both counters start at zero, so the first update begins the first step at its first
		// sub-step.
		this.phase = 0;
		this.littlePhase = 0;

		this.tutorialWindow = TutorialWindow.create ();

		this.tutorialWindow.setPosition (0f, 960f, -1000f);
		this.tutorialWindow.init ();

		this.b_mger.layer.addChild (this.tutorialWindow);
	}

	/// <summary>
	/// アップデート
	/// </summary>
	public bool update () {
		// A branch returns true only on the frame its window step reports completion, after
		// resetting littlePhase to 0 and advancing phase; otherwise false. Any phase outside 0 to
		// 8, including every value after the last step, returns true and does nothing.
		if (phase == 0) {
			// はじめに
			if (this.tutorialWindow.tutorial_battle_Skill (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 1) {
			// ボタン解説
			if (this.tutorialWindow.tutorial_battle_Skill_Act (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 2) {
			if (this.tutorialWindow.tutorial_battle_Diffence (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 3) {
			if (this.tutorialWindow.tutorial_battle_Diffence_Act (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 4) {
			// フェイント可否
			if (this.tutorialWindow.tutorial_battle_Feint (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 5) {
			// フェイント解説
			if (this.tutorialWindow.tutorial_battle_Feint_Hit (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 6) {
			// フェイント解説
			if (this.tutorialWindow.tutorial_battle_Feint_Act (ref littlePhase)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else if (phase == 7) {
			// ひらめきマーク解説
			// 必要なひらめきのみ区別
			int skillIndex = b_mger.battleHirameki.tutorial_get_skillIndex;
			// The slot column is skillIndex modulo 4: skillIndex 6 gives column 2 and x = 20 +
			// 2*150 - 2 = 318, while y and z are fixed.
			int hiramekiThema = skillIndex % 4;

			Vector3 skillPos = new Vector3 (
				(float)(20 + hiramekiThema * 150 - 2),
				-618f,
				-10f
			);

			if (this.tutorialWindow.tutorial_battle_Hirameki (ref littlePhase, skillPos)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}

		} else if (phase == 8) {
			// 特殊能力解説

			// 自分と相手のHP割合を比較
			CharaData myData = b_mger.bcdList [1].charaData;
			CharaData enemyData = b_mger.bcdList [0].charaData;
			// HP is compared as whole-number percentages, so fractions are dropped: 30/100 for
			// bcdList[1] against 45/90 for bcdList[0] is 30 against 50, giving true. Equal
			// percentages give false.
			bool isEnemyWinner = !(myData.HP * 100 / myData.MAX_HP <= enemyData.HP * 100 / enemyData.MAX_HP);

			if (this.tutorialWindow.tutorial_battle_Ability (ref littlePhase, isEnemyWinner)) {
				littlePhase = 0;
				phase++;
				return true;
			} else {
				return false;
			}
		} else {
			return true;
		}
	}
}
