/*
 * Positions one object on a wrapping world plane and, for the player, detects which event the
 * player overlaps. create puts the object on layer 11 under the WorldSystem transform and keeps
 * that system's plane. update is called from outside, since Unity does not call a method by that
 * name. It moves the player to the plane's player position or wraps other objects by the plane's
 * offset. It then updates the sprite and its height-scaled shadow, and for the player sphere-casts
 * to set hitEventId. hitEventId stays -1 when no collider named "WorldEventObject=<id>" is hit.
 */
using UnityEngine;

public class WorldEventObject : MonoBehaviour
{
	private WorldPlaneObject parentWorld;
	// 当たり判定
	private SphereCollider sphereCollider;
	public WorldSprite worldSprite;
	public WorldShadow worldShadow;
	
	public int eventId;

	public bool isPlayer;
	
	private Vector3 positionOffset = new Vector3(0, 0, 0);
	/// <summary>
	/// Holds the unwrapped position last passed to setPosition; update wraps it into the plane each
	/// frame for non-player objects.
	/// </summary>
	private Vector3 localPosition = new Vector3(0, 0, 0);
	public int hitEventId = -1;

	public static WorldEventObject create(WorldSystem wsys)
	{
		GameObject obj = new GameObject("WorldEventObject");
		WorldEventObject w = null;
		w = obj.AddComponent<WorldEventObject>();

		w.gameObject.layer = 11;
		w.parentWorld = wsys.worldPlain;
		w.gameObject.transform.parent = wsys.transform;
		
		return w;
	}
	
	/**
	 * コライダー作成
	 */
	public void createCollider(float radius)
	{
		sphereCollider = gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = radius;
		//接触はするがすり抜ける
		sphereCollider.isTrigger = true;
	}

	// Use this for initialization
	void Start()
	{
	}

	public void update()
	{
		if (parentWorld == null)
		{
			return;
		}
		if (isPlayer)
		{
			//カメラオブジェクト場所を移し替える
			Vector3 pos = parentWorld.getPlayerWorldPosition();

			transform.position = pos;
		}
		
		if (!isPlayer)
		{
			Vector2 offPos = parentWorld.getOffset();
			
			Vector2 from = new Vector2(offPos.x >= 1 ? 0 : offPos.x, offPos.y >= 1 ? 0 : offPos.y);
			Vector3 size = parentWorld.getWorldSize();
			// Example with size.x 100 and offset x 0.25: positionOffset.x is 75, so a
			// localPosition.x of 40 gives (40+75) % 100 - 50 = -35.
			positionOffset = new Vector3(from.x * size.x + size.x / 2, 0, from.y * size.y + size.y / 2);
			//localPositionをlocalPositionの座標範囲に収め、今いる場所のlocalPositionを求める
			float x = (localPosition.x + positionOffset.x) % size.x;
			x -= size.x / 2;
			float y = localPosition.y;
			float z = (localPosition.z + positionOffset.z) % size.y;
			z -= size.y / 2;
			
			gameObject.transform.localPosition = new Vector3(x, y, z);
		}

		if (worldSprite != null)
		{
			worldSprite.update();

			if(worldShadow != null)
			{
				float height = transform.position.y;
				float baseHeight = 10f;
				// Shadow scale shrinks with height: y 0 keeps full scale, y 5 gives half and y 10
				// or more gives zero. The shadow's y is pinned to -1.9.
				float fadeHeight = (baseHeight - height) / baseHeight;
				fadeHeight = fadeHeight > 1 ? 1 : fadeHeight;
				fadeHeight = fadeHeight < 0 ? 0 : fadeHeight;
				float baseScale = worldShadow.getBaseScale();
				worldShadow.setScale(baseScale * fadeHeight);
				Vector3 vec = worldShadow.getWorldPosition();
				worldShadow.setWorldPosition(vec.x, -1.9f, vec.z);

			}
			
		}
		


		
		if (isPlayer)
		{
			hitEventId = -1;
			//当たり判定の更新
			Ray ray = new Ray(transform.position, transform.forward);
			// Radius 1 with distance 0 checks only around the player's current position.
			RaycastHit[] rayHits = Physics.SphereCastAll(ray, 1.0f, 0f);
			
			foreach (var rayHit in rayHits)
			{
				if (rayHit.collider != null)
				{
					string tag = rayHit.collider.gameObject.name;
					string[] parts = tag.Split('=');
					if (parts == null || parts.Length < 2)
					{
						continue;
					}
					if ("WorldEventObject".Equals(parts[0]))
					{
						// If several matching colliders are hit, the last one in the array wins.
						hitEventId = int.Parse(parts[1]);
					}
				}
			}
		}	}
	//自分の位置情報
	public void setPosition(Vector3 vec)
	{
		gameObject.transform.localPosition = vec;

		localPosition = vec;
	}
	
	//自分の位置情報
	public void setPosition(float x, float y, float z)
	{
		setPosition(new Vector3(x, y, z));
	}
	//自分の回転情報
	public void setRota(Vector3 vec)
	{
		gameObject.transform.localEulerAngles = vec;
	}
	
	//自分の回転情報
	public void setRota(float x, float y, float z)
	{
		setRota(new Vector3(x, y, z));
	}
	//自分の拡大率
	public void setScale(Vector3 vec)
	{
		gameObject.transform.localScale = vec;
	}
	
	//自分の拡大率
	public void setScale(float x, float y, float z)
	{
		setScale(new Vector3(x, y, z));
	}
	
	public void setWorldSprite(WorldSprite sprite)
	{
		this.worldSprite = sprite;
	}
	
	public void setWorldShadow(WorldShadow shadow)
	{
		this.worldShadow = shadow;
	}
	
}
