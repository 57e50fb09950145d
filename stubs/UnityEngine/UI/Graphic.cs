// Stand-in for Unity UI's Graphic, Text and Image (no renderer): they hold what is set on them.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color;
		private RectTransform m_rectTransform;

		// The stand-in GameObject has a plain Transform, so the graphic keeps its own RectTransform for its size.
		public RectTransform rectTransform
		{
			get { return m_rectTransform ?? (m_rectTransform = new RectTransform()); }
		}
	}

	public class Text : Graphic
	{
		public string text;
		public int fontSize;
	}

	public class Image : Graphic
	{
	}
}
