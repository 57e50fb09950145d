using UnityEngine;

/// <summary>
/// インスペクタで指定したPrefabを保持するためのクラス.
/// </summary>
public class ComPrefabDto : MonoBehaviour {

	/// <summary>
	/// ゲーム用スプライトプレハブ.
	/// </summary>
	public GameObject prefab_GameSprite;

	/// <summary>
	/// ゲーム用ビットラベルプレハブ.
	/// </summary>
	public GameObject prefab_GameBitLabel;

	/// <summary>
	/// クォートマップ用スプライトプレハブ.
	/// </summary>
	public GameObject prefab_QuartMapSprite;

	/// <summary>
	/// クォートマップ用チッププレハブ.
	/// </summary>
	public GameObject prefab_QuartMapChip;

	/// <summary>
	/// 音楽プレハブ.
	/// </summary>
	public GameObject prefab_Music;

	/// <summary>
	/// 文字プレハブ.
	/// </summary>
	public GameObject prefab_Label;

	/// <summary>
	/// ウィンドウプレハブ.
	/// </summary>
	public GameObject prefab_Window;

	/// <summary>
	/// キャラウィンドウプレハブ.
	/// </summary>
	public GameObject prefab_CharaWindow;

	/// <summary>
	/// エフェクトプレハブ.
	/// </summary>
	public GameObject prefab_Effect;

	/// <summary>
	/// クォートドットネットプレハブ.
	/// </summary>
	public GameObject prefab_Quad;

	/// <summary>
	/// パーティクルプレハブ.
	/// </summary>
	public GameObject prefab_Particle;

	/// <summary>
	/// ウェブビュープレハブ.
	/// </summary>
	public GameObject prefab_WebView;

	/// <summary>
	/// メッセージウィンドウプレハブ.
	/// </summary>
	public GameObject prefab_MessageWindow;

	/// <summary>
	/// キャプチャカメラプレハブ.
	/// </summary>
	public GameObject prefab_CaptureCamera;

	//========================================
	// UI
	//========================================
	/// <summary>
	/// インプットフィールドプレハブ.
	/// </summary>
	public GameObject prefab_Canvas_InputField;

	/// <summary>
	/// コンボボックスプレハブ.
	/// </summary>
	public GameObject prefab_Canvas_ComboBox;

	/// <summary>
	/// スクロールビュープレハブ.
	/// </summary>
	public GameObject prefab_Canvas_ScrollView;

	/// <summary>
	/// フォトンゲームオブジェクトプレハブ.
	/// </summary>
	public GameObject prefab_PhotonGameObject;

	/// <summary>
	/// シャドウプレハブ.
	/// </summary>
	public GameObject prefab_Shadow;

	/// <summary>
	/// モデルキャラプレハブ.
	/// </summary>
	public GameObject prefab_ModelChara;

	/// <summary>
	/// ワールドシステムプレハブ.
	/// </summary>
	public GameObject prefab_WorldSystem;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Copies every inspector-assigned prefab into static fields so other code can reach them
		// without a scene reference. This runs in Awake, so the statics are set only once this
		// component is active in a loaded scene; anything reading them earlier sees whatever was
		// there before. A prefab left unassigned in the inspector is copied as null.
		ComPrefab.prefab_GameSprite       = this.prefab_GameSprite;
		ComPrefab.prefab_GameBitLabel     = this.prefab_GameBitLabel;
		ComPrefab.prefab_QuartMapSprite   = this.prefab_QuartMapSprite;
		ComPrefab.prefab_QuartMapChip     = this.prefab_QuartMapChip;
		ComPrefab.prefab_Music            = this.prefab_Music;
		ComPrefab.prefab_Label            = this.prefab_Label;
		ComPrefab.prefab_Window           = this.prefab_Window;
		ComPrefab.prefab_CharaWindow      = this.prefab_CharaWindow;
		ComPrefab.prefab_Effect           = this.prefab_Effect;
		ComPrefab.prefab_Quad             = this.prefab_Quad;
		ComPrefab.prefab_Particle         = this.prefab_Particle;
		ComPrefab.prefab_WebView          = this.prefab_WebView;
		ComPrefab.prefab_MessageWindow    = this.prefab_MessageWindow;
		ComPrefab.prefab_CaptureCamera    = this.prefab_CaptureCamera;
		ComPrefab.prefab_Canvas_InputField = this.prefab_Canvas_InputField;
		ComPrefab.prefab_Canvas_ComboBox   = this.prefab_Canvas_ComboBox;
		ComPrefab.prefab_Canvas_ScrollView = this.prefab_Canvas_ScrollView;
		ComPrefab.prefab_PhotonGameObject  = this.prefab_PhotonGameObject;
		// The last three prefabs go to ComPrefab3D, not ComPrefab, so callers must read them from
		// that class.
		ComPrefab3D.prefab_Shadow         = this.prefab_Shadow;
		ComPrefab3D.prefab_ModelChara     = this.prefab_ModelChara;
		ComPrefab3D.prefab_WorldSystem     = this.prefab_WorldSystem;
	}
}
