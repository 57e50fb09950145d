using System.Collections.Generic;

/// <summary>
/// 遅延付き SE 再生（EventExcute.updateEvent から毎フレーム update）
/// </summary>
public class SoundManager
{
	private class SoundWait
	{
		public string name;
		public int delay;
	}

	private List<SoundWait> soundList = new List<SoundWait>();

	public static SoundManager create()
	{
		SoundManager manager = new SoundManager();
		return manager;
	}

	/// <summary>
	/// SE を予約（delay フレーム後の update で再生、0 なら次の update）
	/// </summary>
	public void playSound(string name, int delay)
	{
		SoundWait wait = new SoundWait();
		wait.name = name;
		wait.delay = delay;
		soundList.Add(wait);
	}

	public void update()
	{
		foreach (SoundWait wait in soundList) {
			wait.delay--;
			if (wait.delay < 0) {
				SoundUtil.playSE(wait.name);
			}
		}
		soundList.RemoveAll(wait => wait.delay < 0);
	}
}
