using UnityEngine;

/// <summary>
/// BGM・SE 再生
/// Names are looked up in the BGMData / SEData tables (FilePath = Resources path of the clip,
/// VOLUME = the clip's own volume); a name that is not in the table is ignored. Fades are not
/// played out: a BGM starts and stops at once.
/// </summary>
public class SoundUtil
{
	private static UserData soundData = UserData.create("SEData,BGMData");
	private static AudioSource bgmSource;
	private static AudioSource seSource;
	private static BGMData nowBGMData;

	/// <summary>
	/// 再生用の AudioSource（シーンの読み込みで消えたら作り直す）
	/// </summary>
	private static void initSource()
	{
		if (bgmSource == null) {
			GameObject obj = new GameObject("SoundUtil");
			bgmSource = obj.AddComponent<AudioSource>();
			seSource = obj.AddComponent<AudioSource>();
		}
	}

	public static void playBGM(string name, bool loop, float fadeTime)
	{
		BGMData data = soundData.getBGMDataByName(name);
		if (data == null) {
			return;
		}
		initSource();
		nowBGMData = data;
		bgmSource.clip = Resources.Load<AudioClip>(data.FilePath);
		bgmSource.loop = loop;
		bgmSource.volume = SoundSetting.getBGMVolume() * data.VOLUME;
		bgmSource.Play();
	}

	public static void playBGM(string name, bool loop)
	{
		playBGM(name, loop, 0f);
	}

	public static void stopBGM(float fadeTime)
	{
		initSource();
		bgmSource.Stop();
		nowBGMData = null;
	}

	public static void stopBGM()
	{
		stopBGM(0f);
	}

	public static void playSE(string name)
	{
		SEData data = soundData.getSEDataByName(name);
		if (data == null) {
			return;
		}
		initSource();
		seSource.PlayOneShot(Resources.Load<AudioClip>(data.FilePath), SoundSetting.getSEVolume() * data.VOLUME);
	}

	/// <summary>
	/// 再生中の BGM に音量設定を反映
	/// </summary>
	public static void updateBGMVolume()
	{
		if (nowBGMData != null) {
			initSource();
			bgmSource.volume = SoundSetting.getBGMVolume() * nowBGMData.VOLUME;
		}
	}

	/// <summary>
	/// 再生中の BGM 名（無ければ空文字）
	/// </summary>
	public static string getNowPlayBGMName()
	{
		return nowBGMData == null ? string.Empty : nowBGMData.Name;
	}

	/// <summary>
	/// BGM が鳴り終わったか（ループしない BGM の終わり）
	/// </summary>
	public static bool isNowPlayBGMEnd()
	{
		initSource();
		return !bgmSource.isPlaying;
	}

	/// <summary>
	/// 鳴り終わった BGM をループで鳴らし直す
	/// </summary>
	public static void updateLoopBGM()
	{
		initSource();
		bgmSource.loop = true;
		bgmSource.Play();
	}
}
