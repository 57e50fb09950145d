using System;
using UnityEngine;
using NendUnityPlugin.AD.Native;
using UnityEngine.UI;

public class NendAdsScript : MonoBehaviour {

	private const string PRO_APIKEY_IOS = "YOUR_NEND_PRO_APIKEY_IOS";
	private const string PRO_SPOTID_IOS = "YOUR_NEND_PRO_SPOTID_IOS";
	private const string PRO_APIKEY_ANDROID = "YOUR_NEND_PRO_APIKEY_ANDROID";
	private const string PRO_SPOTID_ANDROID = "YOUR_NEND_PRO_SPOTID_ANDROID";
	private const string TEST_APIKEY_IOS = "YOUR_NEND_TEST_APIKEY_IOS";
	private const string TEST_SPOTID_IOS = "YOUR_NEND_TEST_SPOTID_IOS";
	private const string TEST_APIKEY_ANDROID = "YOUR_NEND_TEST_APIKEY_ANDROID";
	private const string TEST_SPOTID_ANDROID = "YOUR_NEND_TEST_SPOTID_ANDROID";
	private const bool IS_NEND_TEST = false;

	private NendUnityPlugin.AD.Native.INativeAdClient adClient;

	public NendAdsButton nendAdsButton;
	public Texture2D adsTexture;//ロードした画像格納用
	public string adsPRText = string.Empty;
	public string adsShortText = string.Empty;

	public static NendAdsScript create() {

		GameObject obj = new GameObject("NendAdsScript");

		NendAdsScript nAd = obj.AddComponent<NendAdsScript>();
		return nAd;
	}

	void Start () {

	}

	//必要なパラメータを入力
	public void initAds(NendAdsButton btn){
		this.nendAdsButton = btn;

		//SPOT_ID/API_KEYはnendの各種指標参照
			#if UNITY_IPHONE
				if (IS_NEND_TEST) {
					adClient = NendUnityPlugin.AD.Native.NativeAdClientFactory.NewClient(TEST_SPOTID_IOS, TEST_APIKEY_IOS);
				} else {
					adClient = NendUnityPlugin.AD.Native.NativeAdClientFactory.NewClient(PRO_SPOTID_IOS, PRO_APIKEY_IOS);
				}
			#elif UNITY_ANDROID
		if (IS_NEND_TEST) {
			adClient = NendUnityPlugin.AD.Native.NativeAdClientFactory
				.NewClient (TEST_SPOTID_ANDROID, TEST_APIKEY_ANDROID);
		} else {
			adClient = NendUnityPlugin.AD.Native.NativeAdClientFactory
				.NewClient (PRO_SPOTID_ANDROID, PRO_APIKEY_ANDROID);
		}
			#endif
		//広告取得開始
		adClient.LoadNativeAd((NendUnityPlugin.AD.Native.INativeAd ad, int code, String message)=>{
			if (ad != null)
			{
				//広告ロード完了＆引数のテクスチャに広告を描写
				this.initLoadedAd(ad, btn);
			} else {
				//広告ロード失敗
				this.initLoadAdFailed(btn);
				Debug.LogFormat("Failed to load ad. code = {0}, message = {1}", code, message);
			}
		});
	}


	//--------------------------
	//-- loadAd完了
	//--------------------------
	private void initLoadedAd(INativeAd ad, NendAdsButton btn){

		adsPRText = ad.GetAdvertisingExplicitlyText(NendUnityPlugin.AD.Native.AdvertisingExplicitly.PR);
		adsShortText = ad.ShortText;

		if (btn != null && btn.gameObject != null && btn.infolabel != null) {
			//コールバックを登録
			ad.AdClicked += HandleAdClicked;

			btn.setText(this.adsPRText, this.adsShortText);

			//ボタンにad情報を関連づけて実行
			ad.Activate(btn.gameObject, btn.infoBtn.gameObject);

			adClient.DisableAutoReload ();
			btn.updateAllForced ();
		}
	}

	//--------------------------
	//-- loadAd失敗
	//--------------------------
	private void initLoadAdFailed(NendAdsButton btn){

		adsPRText = "PR";
		adsShortText = "---";
		if (btn != null && btn.gameObject != null) {
			btn.setText(this.adsPRText, this.adsShortText);
		}
	}


	void OnApplicationPause(bool pauseStatus)
	{
		if (this.adClient == null) {
			return;
		}

		if (pauseStatus) {
			// ポーズ中は自動で広告の切り替えを行わない場合は以下のメソッドを呼び出し
			this.adClient.DisableAutoReload ();
		}
	}

	/**
	 * 広告取得完了を通知
	 */
	private void ReloadCallback(INativeAd ad, int code, string message)
	{
		Debug.Log ("Nend ReloadCallback");
		if (ad != null)
		{
			this.initLoadedAd(ad, this.nendAdsButton);
		}
		else
		{
			Debug.LogFormat("Failed to load ad. code = {0}, message = {1}", code, message);
		}
	}

	void HandleAdClicked(object sender, EventArgs args)
	{
		Debug.Log("Nend Ad Clicked.");
	}
}
