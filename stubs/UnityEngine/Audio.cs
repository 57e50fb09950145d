// Stand-in for the Unity engine's AudioSource and AudioClip (no sound): the source holds its clip, volume, loop
// and playing state; PlayOneShot plays nothing. The clips hold no samples, so a clip that does not loop ends as soon
// as it starts (isPlaying is false), as a real clip does once its length has played.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		private bool playing;
		public bool isPlaying { get { return playing && loop; } }

		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
