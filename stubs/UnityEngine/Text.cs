// Stand-in for the Unity engine's TextMesh, GUIText, Font and TextAnchor (no renderer): text components that
// hold what is set on them.
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class TextMesh : Component
	{
		public string text;
		public Color color = new Color(1, 1, 1, 1);
		public Font font;
		public TextAnchor anchor;
		public float characterSize = 1;
		public int fontSize;
	}

	public sealed class GUIText : Behaviour
	{
		public string text;
	}
}
