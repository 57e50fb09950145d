/*
 * Plays a one-shot sprite animation with an optional sound effect, then destroys its GameObject.
 * create loads the sprite sheet and registers an "effect" animation. setEffectParam configures
 * that animation and leaves the effect paused, so startEffect must follow. While running, each
 * Update counts frames in lifeCount, plays the sound when lifeCount reaches seDelay, and hides the
 * sprite once the animation reports it has finished. The object is destroyed once both of these
 * have happened.
 */
using UnityEngine;

/// <summary>
/// エフェクトクラス
/// </summary>
public class GameEffect : GameSprite
{
	public string		seName					= string.Empty;
	public AudioSource	m_audioSrc				= null;

	/// <summary>
	/// Gates updateEffect; while it is false lifeCount does not advance, so the sound delay counts
	/// only running frames.
	/// </summary>
	public bool			useFlag					= true;

	/// <summary>
	/// Running frames so far, starting at 0 on the first running frame.
	/// </summary>
	public int			lifeCount				= 0;
	public int			seDelay					= 0;

	protected bool		seEndFlag				= false;
	protected bool		animeEndFlag			= false;

	/// <summary>
	/// Start()
	/// </summary>
	private void Start()
	{
		m_audioSrc = gameObject.GetComponent<AudioSource>();
		baseStart();
	}

	/// <summary>
	/// Update()
	/// </summary>

	private void Update()
	{
		baseUpdate();
		updateEffect();
	}

	private void updateEffect()
	{
		if( useFlag == false ) return;

		// Example: seDelay 3 plays the sound on the fourth running frame, when lifeCount is 3.
		if( seEndFlag == false && lifeCount == seDelay )
		{
			SoundUtil.playSE( seName );
			seEndFlag = true;
		}

		// updateAnime is called only until it first returns true.
		if( animeEndFlag == false && updateAnime() )
		{
			setVisible( false );
			animeEndFlag = true;
		}

		if( animeEndFlag == true && seEndFlag == true )
		{
			// Reached only after both the sound and the end of the animation.
			Destroy( gameObject );
		}

		lifeCount++;
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameEffect create( string filepath )
	{
		GameObject gobj = (GameObject)UnityEngine.Object.Instantiate(
			ComPrefab.prefab_Effect,
			Vector3.zero,
			Quaternion.identity);

		GameEffect script = gobj.GetComponent<GameEffect>();
		
		script.setObjectType( script.GetType() );

		script.m_sprites		= Resources.LoadAll<Sprite>( filepath );
		script.m_spriteRenderer	= gobj.GetComponent<SpriteRenderer>();
		// Shows the first sprite of the sheet; an empty sheet makes this index throw.
		script.m_spriteRenderer.sprite = script.m_sprites[ 0 ];

		script.initEffect();

		return script;
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <returns></returns>
	public static GameEffect createByEffectData( EffectData ed )
	{
		GameEffect script = create( ed.FilePath );

		script.setEffectParam (
			ed.LoopFlag,
			ed.PatternTime,
			ed.PatternList,
			':'
		);

		script.setEffectSEParam( ed.SEDelay, ed.SEName );
		return script;
	}

	protected void initEffect()
	{
		addAnime( "effect" );
	}

	//**************************************************
	// 機能
	//**************************************************
	/// <summary>
	/// エフェクトセット
	/// </summary>
	/// <param name="loopFlag"></param>
	/// <param name="patternTime"></param>
	/// <param name="listStr"></param>
	/// <param name="delimiter"></param>
	public void setEffectParam(
		bool loopFlag, 
		int patternTime, 
		string listStr,
		params char[] delimiter
	){
		// Uses the animation that initEffect registered during create.
		SpriteAnime anime = getAnime( "effect" );
		anime.setPatternList( listStr, delimiter );
		anime.setLoopFlag ( loopFlag );
		anime.setPatternTime( patternTime );
		anime.setUseFlag( true );
		anime.init();

		// Leaves the effect paused; nothing runs until startEffect is called.
		useFlag = false;
	}

	/// <summary>
	/// SEセット
	/// </summary>
	/// <param name="delay"></param>
	/// <param name="name"></param>
	public void setEffectSEParam( int delay, string name )
	{
		seDelay	= delay;
		seName	= name;
	}

	/// <summary>
	/// エフェクト開始
	/// </summary>
	public void startEffect()
	{
		useFlag = true;
	}

	/// <summary>
	/// エフェクト停止
	/// </summary>
	public void stopEffect()
	{
		useFlag = false;
	}

}
