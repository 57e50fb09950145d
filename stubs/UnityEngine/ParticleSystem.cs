// Stand-in for the Unity engine's ParticleSystem (no particles): holds its playing and loop state.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
	}
}
