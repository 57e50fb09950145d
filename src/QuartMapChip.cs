/*
 * Wraps one map tile: create instantiates the chip prefab, parents it under the given object and
 * puts the sprite on its SpriteRenderer, and the setters work in the parent's local space.
 */
using UnityEngine;

public class QuartMapChip : MonoBehaviour {

    private SpriteRenderer m_spriteRenderer;

	public static QuartMapChip create(GameObject parent, Sprite sprite) {
		GameObject obj = (GameObject)Instantiate(ComPrefab.prefab_QuartMapChip, Vector3.zero, Quaternion.identity);
		QuartMapChip chip = obj.GetComponent<QuartMapChip>();
        chip.gameObject.transform.parent = parent.transform;
        chip.m_spriteRenderer = obj.GetComponent<SpriteRenderer>();
        chip.m_spriteRenderer.sprite = sprite;
		return chip;
	}

	public void setScale(float x, float y, float z) {
		gameObject.transform.localScale = new Vector3(x, y, z);
	}
	
	public void setPosition(float x, float y, float z) {
		gameObject.transform.localPosition = new Vector3(x, y, z);
	}
	public Vector3 getPosition() {
		return gameObject.transform.localPosition;
	}

	/// <summary>
	/// Toggles both the GameObject and its renderer; m_spriteRenderer is only assigned in create,
	/// so chips must come from there.
	/// </summary>
	public void setActive(bool flag) {
		gameObject.SetActive(flag);
        m_spriteRenderer.enabled = flag;
	}

}
