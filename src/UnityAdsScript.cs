/*
 * Shows Unity Ads videos. ShowAd shows one when an ad is ready and otherwise counts the time spent
 * waiting. The result callback stores Finished, Skipped or Failed as 1, -1 or -2, which callers
 * poll through getResultCode.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsScript : MonoBehaviour {

	private float ngTime;
	private float showTime;

	//ShowResult未取得の場合は0が格納される
	//ShowResult.Failed:   -2
	//ShowResult.Skipped   -1
	//ShowResult.Finished   1
	private int resultCode;


	// Use this for initialization
	void Awake () {
		// The second argument turns on test mode.
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
	}

	/*
	 *@return 表示出来たか
	 */
	public bool ShowAd(){
		if (Advertisement.IsReady()) {
			this.showTime = Time.time; 
			ShowAdPlacement ();
			this.ngTime = 0; 
			return true;
		}
		// Adds this frame's deltaTime, so calling this once per frame until an ad is ready
		// measures the wait in seconds.
		this.ngTime += Time.deltaTime; 
		return false;
	}

	public bool isShowing(){
		return Advertisement.isShowing;
	}

	public float getNgTime(){
		return this.ngTime;
	}

	public int getResultCode(){
		return this.resultCode;
	}


	private void ShowAdPlacement(){
		// Cleared before each show, so a poll reads 0 until this ad's callback arrives.
		resultCode = 0;
		ShowOptions options = new ShowOptions
		{
			resultCallback = HandleShowResult
		};
		Advertisement.Show(null, options);
	}


	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				resultCode = 1;
				Debug.Log("Video completed. Offer a reward to the player.");
				break;
			case ShowResult.Skipped:
				resultCode = -1;
				Debug.LogWarning("Video was skipped.");
				break;
			case ShowResult.Failed:
				resultCode = -2;
				Debug.LogError("Video failed to show.");
				break;
		}
	}

}
