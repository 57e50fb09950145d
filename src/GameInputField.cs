using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text entry field: a UI InputField (with its back Image, Text and placeholder Text) on a
/// GameObject under the scene's Canvas, placed like any sprite.
/// </summary>
public class GameInputField : BaseSprite {

	private const int TEXT_SIZE = 32;

	private InputField inputField;
	private Image backImage;
	private Text placeholderText;

	public static GameInputField create(Canvas canvas, string text) {
		GameObject obj = new GameObject("GameInputField");
		obj.transform.SetParent(canvas.transform);
		GameInputField work = obj.AddComponent<GameInputField>();
		work.setObjectType(work.GetType());
		work.init(text);
		return work;
	}

	void Start() {
		baseStart();
	}

	void Update() {
		baseUpdate();
	}

	private void init(string text) {
		backImage = gameObject.AddComponent<Image>();
		inputField = gameObject.AddComponent<InputField>();

		Text textComponent = new GameObject("Text").AddComponent<Text>();
		textComponent.transform.SetParent(transform);
		textComponent.fontSize = TEXT_SIZE;
		inputField.textComponent = textComponent;

		placeholderText = new GameObject("Placeholder").AddComponent<Text>();
		placeholderText.transform.SetParent(transform);
		placeholderText.fontSize = TEXT_SIZE;
		inputField.placeholder = placeholderText;

		inputField.text = text;
	}

	public void setPlaceholderText(string text) {
		placeholderText.text = text;
	}

	public void setTextColor(Color color) {
		inputField.textComponent.color = color;
	}

	public void setBackColor(Color color) {
		backImage.color = color;
	}

	public void setCharacterLimit(int limit) {
		inputField.characterLimit = limit;
	}

	/// <summary>
	/// Makes the field as wide as its character limit of full-width characters.
	/// </summary>
	public void fixedSizeByCharacterLimit() {
		int size = inputField.textComponent.fontSize;
		backImage.rectTransform.sizeDelta = new Vector2(inputField.characterLimit * size, size * 1.5f);
	}

	public string getText() {
		return inputField.text;
	}
}
