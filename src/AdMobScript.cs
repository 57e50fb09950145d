using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Requests one 320x150 native express ad on Start, shows it once it has loaded, and moves this
/// GameObject downward every frame.
/// </summary>
public class AdMobScript : MonoBehaviour {

	public const string ADUNIT_ID = "YOUR_ADMOB_AD_UNIT_ID";

	NativeExpressAdView nativeExpressAdView;

	//テスト端末【AdMob 管理画面の【設定】＞【テスト デバイスと不正なクリック】より追加できます。
	string[] TestDeviceList = {
		"YOUR_TEST_DEVICE_ID_1",
		"YOUR_TEST_DEVICE_ID_2",
	};

	// Use this for initialization
	void Start () {
		this.RequestBanner();
	}
	
	// Update is called once per frame
	void Update () {
		// This is 0.1 units per frame, not per second, so the speed follows the frame rate: 6
		// units per second at 60 fps.
		this.transform.localPosition += new Vector3(0f, -0.1f, 0f);
	}

	private void RequestBanner() {
		// The ad is 320x150 and placed at x 10, y 10.
		this.nativeExpressAdView = new NativeExpressAdView(AdMobScript.ADUNIT_ID, new AdSize(320, 150), 10, 10);

		// Called when an ad request has successfully loaded.
		this.nativeExpressAdView.OnAdLoaded += this.HandleOnAdLoaded;
		// Called when an ad request failed to load.
		this.nativeExpressAdView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
		// Called when an ad is clicked.
		this.nativeExpressAdView.OnAdOpening += this.HandleOnAdOpened;
		// Called when the user is about to return to the application after clicking on an ad.
		this.nativeExpressAdView.OnAdClosed += this.HandleOnAdClosed;
		// Called when the ad click caused the user to leave the application.
		this.nativeExpressAdView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;

		// Create an empty ad request.
		AdRequest.Builder adRequestBuilder = new AdRequest.Builder ();

		// ** テスト端末に下記項目を追加(Test Device IDs)
		//   Admob の管理画面から設定する事も出来ます(動作未確認)
		foreach(string dev in this.TestDeviceList) {
			// Every listed ID is added, so ad requests from those devices get test ads.
			adRequestBuilder.AddTestDevice (dev);
		}

		// Load the banner with the request.
		AdRequest request = adRequestBuilder.Build ();
		this.nativeExpressAdView.LoadAd(request);
	}


	//
	// 広告を受け取った際の処理を追加する
	//
	public void HandleOnAdLoaded(object sender, System.EventArgs args) {
		Debug.Log ("Admob load sucess.");

		// The view is shown only after a successful load; when loading fails, the failure is only
		// logged.
		this.nativeExpressAdView.Show ();
	}

	//
	// 広告の取得に失敗した際の処理を追加する
	//
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		Debug.Log ("Admob load failed... : " + args.Message);
	}

	//
	// 広告がクリックされた際の処理を追加する
	//
	public void HandleOnAdOpened(object sender, System.EventArgs args) {
		Debug.Log ("Admob openning.");
	}

	//
	// 広告が閉じられた際の処理を追加する
	//
	public void HandleOnAdClosed(object sender, System.EventArgs args) {
		Debug.Log ("Admob closed.");
	}

	//
	// 広告のクリックでアプリを離れる際の処理を追加する
	//
	public void HandleOnAdLeavingApplication(object sender, System.EventArgs args) {
		Debug.Log ("Admob leave.");
	}

}
