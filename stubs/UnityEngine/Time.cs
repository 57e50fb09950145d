// Stand-in for the Unity engine's Time: a fixed frame step of 1/60 s, advanced by EngineHost.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}
}
