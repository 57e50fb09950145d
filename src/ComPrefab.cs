/*
 * Global slots for prefab GameObjects, which other code reaches through the class name. The fields
 * are static, so Unity neither shows nor serializes them on the component. Nothing in this class
 * assigns them, so each one stays null until it is set.
 */
using UnityEngine;

public class ComPrefab : MonoBehaviour {

	//---
	public static GameObject prefab_GameSprite;
	public static GameObject prefab_GameBitLabel;
	public static GameObject prefab_QuartMapSprite;
	public static GameObject prefab_QuartMapChip;
	public static GameObject prefab_Music;
	public static GameObject prefab_Label;
	public static GameObject prefab_Window;
	public static GameObject prefab_CharaWindow;
	public static GameObject prefab_Effect;
	public static GameObject prefab_GameChara;
	public static GameObject prefab_Quad;
	public static GameObject prefab_Particle;
	public static GameObject prefab_WebView;
	public static GameObject prefab_MessageWindow;
	public static GameObject prefab_CaptureCamera;

	public static GameObject prefab_Canvas_InputField;
	public static GameObject prefab_Canvas_ComboBox;
	public static GameObject prefab_Canvas_ScrollView;
    public static GameObject prefab_PhotonGameObject;
}
