/*
 * Checks for the Android expansion (OBB) files through GooglePlayDownloader and downloads them
 * when the main or patch file is missing. It switches to nextSceneName only after isInit is set.
 * Start runs CheckAndDownLoadOBBCoroutine to the end, and that coroutine either sets isInit at
 * once or starts the download and waits on CheckDownloadCoroutine. That coroutine polls every half
 * second for the main file, then loads it through WWW's cache.
 */
using UnityEngine;
using System.Collections;

public class OBBLoader : MonoBehaviour {

    /// <summary>
    /// 初期化完了後に移行するシーン
    /// </summary>
    public string nextSceneName;

    /// <summary>
    /// 保存先のファイルパス
    /// </summary>
    private string expansionFilePath;

    /// <summary>
    /// 条件を満たし初期化終了したかどうか
    /// </summary>
    private bool isInit = false;

	// Use this for initialization
	IEnumerator Start () {

       yield return StartCoroutine(CheckAndDownLoadOBBCoroutine());

        // isInit stays false when storage is missing or the WWW load reports an error, so the
        // scene does not change.
        if (isInit)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(nextSceneName);
        }
        else
        {
            Debug.LogError("初期化失敗");
        }


        yield return 0;
	}

    /// <summary>
    /// 初期化・設定を行うメソッド.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckAndDownLoadOBBCoroutine()
    {
        // 準備
        expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
        if (expansionFilePath == null)
        {
            Debug.LogError("External storage is not available!");
            yield break;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
        string patchPath = GooglePlayDownloader.GetPatchOBBPath(expansionFilePath);

        // ダウンロード開始
        if (mainPath == null || patchPath == null)
        {
            GooglePlayDownloader.FetchOBB();
            yield return StartCoroutine(CheckDownloadCoroutine());
        }
        else
        {
            isInit = true;
        }
    }

    /// <summary>
    /// ダウンロードが終了したかどうかを検査するメソッド.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckDownloadCoroutine()
    {
        string mainPath = null;
        do
        {
            // ダウンロード完了を確認
            mainPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);

            // The wait comes after each check, so even a finished download takes at least half a
            // second.
            yield return new WaitForSeconds(0.5f);

        }while (mainPath == null);

        //WWWでファイルをキャッシュ
        WWW www = WWW.LoadFromCacheOrDownload("file://" + mainPath, 0);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("WWW error : " + www.error);
        }
        else
        {
            isInit = true;
        }
    }   
}
