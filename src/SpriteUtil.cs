/*
 * Creates a GameSprite from ComConst.BOX_FILE_PATH and sets its scale from the requested size.
 */
using UnityEngine;

/// <summary>
/// スプライトユーティリティ
/// </summary>
public class SpriteUtil {
	public static GameSprite createBox(float w, float h) {
		return createBox(new Vector2(w, h));
	}
	public static GameSprite createBox(Vector2 size) {
		GameSprite sprite = GameSprite.create(ComConst.BOX_FILE_PATH);
		sprite.setScale (size);
		return sprite;
	}
}
