// Stand-in for the Unity engine's Camera (no renderer): holds its settings; ScreenToWorldPoint maps the 640x960
// screen one to one onto world units (origin bottom left).
using UnityEngine.Rendering;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags;

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public void RemoveAllCommandBuffers() { }
		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}
