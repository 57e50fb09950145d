/*
 * Loads GameScene at once when m_isOBB is off; otherwise it looks up the expansion files through
 * GooglePlayDownloader and shows a status text. If the main or patch file is missing, it starts a
 * download and checks every frame until the main file appears, then changes scene.
 */
using UnityEngine;
using System.Collections;


public class LoadManager : MonoBehaviour {

	private GUIText loadText;
	private string expansionFilePath;
	public bool m_isOBB = true;
		
	void Awake(){
		if (!m_isOBB) {
			MoveFirstScene();
			return;
		}
	}

	void Start () {
		if (!m_isOBB) {
			MoveFirstScene();
			return;
		}

		loadText = GameObject.Find("LoadText").GetComponent<GUIText>();

		// 準備
		string expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
		// A null path means no expansion storage, so the loader stops here and never changes
		// scene.
		if (expansionFilePath == null) {
			if(loadText != null) {
				loadText.text = "ストレージの容量が足りません。";
			}
			return ;
		}
		
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
		string patchPath = GooglePlayDownloader.GetPatchOBBPath(expansionFilePath);


		// ダウンロード開始
		if(mainPath == null || patchPath == null) {
			if(loadText != null) {
				loadText.text = "Now Downloading...";
			}
			GooglePlayDownloader.FetchOBB();
			StartCoroutine(WaitForOBB(expansionFilePath));
			return;
		}

		MoveFirstScene();
	}

	private IEnumerator WaitForOBB(string expansionFilePath){
		while (GooglePlayDownloader.GetMainOBBPath(expansionFilePath) == null) {
			yield return null;
		}
		MoveFirstScene();
	}

	void MoveFirstScene(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("GameScene");
	}
}
