/*
 * Scrolls the main texture of this object's shared material by the speed added through
 * addScrollSpeed since the last frame. Update consumes and zeroes that speed, so scrolling stops
 * on frames with no additions.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
	[SerializeField]
	private float scrollSpeedX;
	[SerializeField]
	private float scrollSpeedY;

	private Vector2 offset = new Vector2(0, 0);

	// Use this for initialization
	void Start()
	{
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
	}

	// Update is called once per frame
	public void Update()
	{
		if (scrollSpeedX == 0 && scrollSpeedY == 0)
		{
			return;
		}
		// Repeat wraps the offset into [0,1): 0.9 plus 5 * 0.05 = 1.15 becomes 0.15.
		float x = Mathf.Repeat(offset.x + scrollSpeedX * Time.deltaTime, 1);
		float y = Mathf.Repeat(offset.y + scrollSpeedY * Time.deltaTime, 1);
		offset = new Vector2(x, y);
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);

		//加算された速度はフレームごとにリセット
		scrollSpeedX = 0;
		scrollSpeedY = 0;
	}

	public void addScrollSpeed(float x, float y)
	{
		scrollSpeedX += x;
		scrollSpeedY += y;
	}
}
