/*
 * Fits an orthographic camera to the device screen. Start caches the Camera on the same object and
 * sizes it, then sets up a LowResolutionCamera at 40% of the screen resolution if one is attached.
 * Update sizes the camera again whenever the screen dimensions change. In dot mode only
 * orthographicSize is set, from a fixed height; otherwise the viewport rect is shrunk to keep the
 * 640x960 ratio with bars on two sides.
 */
using UnityEngine;

public class CameraSetting : MonoBehaviour {

    private Camera thisCamera;
    private LowResolutionCamera lowCamera;
    [SerializeField]
    private bool dotScreen = true;
    [SerializeField]
	private float width = 640f;		//基準となるゲームの画面サイズ(幅)
	[SerializeField]
	private float height = 960f;	//基準となるゲームの画面サイズ(高さ)


	/// <summary>
	/// Both start at 0, so the first Update always sees a change and sizes the camera a second
	/// time.
	/// </summary>
	private float screenSize_w_old = 0;
	private float screenSize_h_old = 0;

	private void Awake()
	{
    }

	// Use this for initialization
	void Start () {
        
        //ゲーム起動時に画面サイズを整える
		this.thisCamera = this.gameObject.GetComponent<Camera>();
        updateScreenSize();

        //低解像度
        this.lowCamera = this.gameObject.GetComponent<LowResolutionCamera>();
        if(lowCamera != null){
          // The render target is 40% of each screen side; for example, 1080x1920 gives 432x768.
          lowCamera.init((int)((float)Screen.width *0.4f), (int)((float)Screen.height *0.4f));
          lowCamera.createWorldBitCamera();
        }
    }
	
	// Update is called once per frame
	void Update () {
		if (this.screenSize_w_old != Screen.width ||  this.screenSize_h_old != Screen.height) {
			this.updateScreenSize ();
		}
		this.screenSize_w_old = Screen.width;
		this.screenSize_h_old = Screen.height;
	}


	private void updateScreenSize(){
        
        //画面サイズが変わった時はUpdateのタイミングでも取得し直す
        float screenWidth = Screen.width;   //取得できた画面サイズを取得する
		float screenHeight = Screen.height; //取得できた画面サイズを取得する

        //ドット絵調の画面仕様
        if (dotScreen) {
            //---------------------
            //-- ドット絵調
            //---------------------
            this.height = 960f;
			//iphone4 or 5
			if(( screenWidth/screenHeight) < 0.66) {
				// Screens with an aspect below 0.66 count as tall, and the serialized height is
				// overwritten. For example, 640x1136 is 0.563, which gives orthographicSize 568.
				this.height = 1136f;
			}
            //ドット絵だから必要サイズぴったりに
            this.thisCamera.orthographicSize = this.height/2;


        } else {
            //---------------------
            //-- ドット絵調でない
            //---------------------
            float ratio = this.width / this.height;         //標準比率
            float ratioNow = screenWidth * 1.0f / screenHeight; //端末毎の画面比率

            //縦軸を基準に絞り込みの比率を求める
            float ratioNow_stand = ratioNow / ratio;

            if (1.0f > ratioNow_stand)
            { //横軸を合わせる
                // Here the screen is narrower than the target. For example, 1080x1920 against
                // 640x960 gives 0.84375, so the rect is full width, 0.84375 high and offset 0.078
                // from the bottom.
                this.thisCamera.rect = new Rect(0f, (1.0f - ratioNow_stand) / 2.0f, 1.0f, ratioNow_stand);
                this.thisCamera.orthographicSize = this.height / 2.0f;

            }
            else
            { //縦軸を合わせる
                // For a wider screen such as 1536x2048, 1.125 becomes 0.889, giving a centred rect
                // 0.889 wide from x 0.056.
                ratioNow_stand = 1.0f / ratioNow_stand; // 基準の比率の逆数に修正
                this.thisCamera.rect = new Rect((1.0f - ratioNow_stand) / 2.0f, 0f, ratioNow_stand, 1.0f);
                this.thisCamera.orthographicSize = this.height / 2.0f;
            }
        }
    }

}
