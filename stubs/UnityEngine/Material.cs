// Stand-in for the Unity engine's Material and Shader (no renderer): a material holds the colours, keywords and
// texture offsets set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		HashSet<string> m_keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_keywords = new HashSet<string>(source.m_keywords);
		}

		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public Color GetColor(string name) { Color c; m_colors.TryGetValue(name, out c); return c; }
		public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
		public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }

		internal override Object clone() { return new Material(this); }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader, never null, and each call a distinct object; Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
