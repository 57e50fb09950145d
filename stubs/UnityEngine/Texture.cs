// Stand-in for the Unity engine's Texture and RenderTexture (no renderer): hold their settings only.
namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode;
	}

	public sealed class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		public int width;
		public int height;
		public int depth;
		public RenderTextureFormat format;
		public bool useMipMap;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which makes this texture the named global
		/// shader property.
		/// </summary>
		public void SetGlobalShaderProperty(string propertyName) { }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum RenderTextureFormat { ARGB32 = 0, BGRA32 = 20 }
}
