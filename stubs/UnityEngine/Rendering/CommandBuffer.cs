// Stand-in for the Unity engine's UnityEngine.Rendering CommandBuffer (no renderer): it holds its name and Blit
// records nothing; and the enums its callers pass.
namespace UnityEngine.Rendering
{
	public class CommandBuffer
	{
		public string name;

		public void Blit(RenderTexture source, BuiltinRenderTextureType dest, Material mat)
		{
		}
	}

	public enum BuiltinRenderTextureType
	{
		CameraTarget
	}

	public enum CameraEvent
	{
		BeforeImageEffects
	}
}
