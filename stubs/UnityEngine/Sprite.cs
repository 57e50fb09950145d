// Stand-in for the Unity engine's Sprite, Renderer, SpriteRenderer, Mesh, MeshFilter and MeshRenderer (no
// renderer): blank sprites and meshes, and renderer components that hold what is set on them.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public bool flipX;
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			normals = new Vector3[0];
			colors = new Color[0];
		}
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}

	// mesh gives this filter its own mesh (a copy of sharedMesh, made on first use), as in Unity
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool m_ownMesh;

		public Mesh mesh
		{
			get
			{
				if (!m_ownMesh)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)sharedMesh.clone();
					m_ownMesh = true;
				}
				return sharedMesh;
			}
		}
	}
}
