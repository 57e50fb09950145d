/*
 * Parses one SE command's two arguments into a sound name and a delay in frames, then on its first
 * update queues them with the event executor's SoundManager and returns true.
 */
using System.Collections.Generic;

/// <summary>
/// SE コマンド（EventManager.se）：名前と遅延フレームを SoundManager に渡して終わる
/// </summary>
public class SEProcData : EventExecuteData
{
	public string name = string.Empty;
	public int delay;

	public SEProcData()
	{
	}

	public static SEProcData create( EventExcute eventexecute , List< string > args )
	{
		SEProcData seprocData = new SEProcData();
		seprocData.eventExecute = eventexecute;
		seprocData.init( args );
		return seprocData;
	}

	private void init( List< string > args )
	{
		this.name = args[ 0 ];
		this.delay = int.Parse( args[ 1 ] );
	}

	public bool update( )
	{
		this.eventExecute.s_mger.playSound( this.name , this.delay );
		// True at once: the command never waits for the sound to play.
		return true;
	}
}
