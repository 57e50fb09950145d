// Stand-in for TextMesh Pro's TextMeshPro (no renderer): a label component that holds its text, colour, size,
// alignment, pivot and font material.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text;
		public Color color;
		public float fontSize;
		public TextAlignmentOptions alignment;
		private RectTransform m_rectTransform;
		private Material m_fontMaterial;

		// The stand-in GameObject has a plain Transform, so the label keeps its own RectTransform for the pivot.
		public RectTransform rectTransform
		{
			get { return m_rectTransform ?? (m_rectTransform = new RectTransform()); }
		}

		// Each label gets its own material on first use, as in TextMesh Pro; the shared one is the same after that.
		public Material fontMaterial
		{
			get { return m_fontMaterial ?? (m_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"))); }
			set { m_fontMaterial = value; }
		}

		public Material fontSharedMaterial
		{
			get { return fontMaterial; }
		}
	}

	public enum TextAlignmentOptions
	{
		TopLeft, Top, TopRight, MidlineLeft, Center, MidlineRight, BottomLeft, Bottom, BottomRight
	}
}
