
/// <summary>
/// 音量設定（0〜1）
/// </summary>
public class SoundSetting
{
	/// <summary>
	/// Both volumes start at full and are shared statics; nothing here clamps a value that is set.
	/// </summary>
	private static float bgmVolume = 1f;
	private static float seVolume = 1f;

	public static void setBGMVolume(float volume)
	{
		// A BGM that is already playing keeps its old volume until SoundUtil.updateBGMVolume runs.
		bgmVolume = volume;
	}

	public static float getBGMVolume()
	{
		return bgmVolume;
	}

	public static void setSEVolume(float volume)
	{
		seVolume = volume;
	}

	public static float getSEVolume()
	{
		return seVolume;
	}
}
