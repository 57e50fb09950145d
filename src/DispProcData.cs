/*
 * Turns script arguments into a drawing command on the event's system layer and runs it through
 * repeated calls to update, which returns true once the command is finished.
 */
using UnityEngine;
using System.Collections.Generic;

//EventExcuteの描画拡張
public class DispProcData : EventExecuteData {	
	public SystemLayer layer;
	public int time = 0;
	public int r = 0;
	public int g = 0;
	public int b = 0;
	public float a = 0;

	public string proc = string.Empty;

	public DispProcData(){}
	
	public static DispProcData create(EventExcute eventexecute, List<string> args)
	{
		DispProcData data = new DispProcData();
		data.eventExecute = eventexecute;
		data.layer = data.eventExecute.systemLayer;
		
		data.init(args);

		return data;
	}
	
	private void init(List<string> args)
	{
		// The first argument picks the command; "battleEffect" is renamed by its second argument,
		// and any other second value leaves proc as "battleEffect", which update does not match.
		proc = args[0];
		if("frontColor".Equals(proc)){
			// "frontColor" needs five more arguments (r, g, b, alpha, duration), and the Parse
			// calls throw on text that is not a number.
			r = int.Parse(args[1]);
			g = int.Parse(args[2]);
			b = int.Parse(args[3]);
			a = float.Parse(args[4]);
			time = int.Parse(args[5]);
		}else if("battleEffect".Equals(proc)){
			if("start".Equals(args[1])){
				proc = "startBattleEffect";
			}else if("wait".Equals(args[1])){
				proc = "waitBattleEffect";
			}
		}
	}


	public bool update(){
		if("frontColor".Equals(proc)){
			// The front color is reset only on the call where life is 0.
			if(life == 0){
				layer.initFrontColor();
			}
			layer.frontColor(r,g,b,a,life,time);
			// With a time of 0, the command ends on its first call.
			if(life>=time){
				//終了
				return true;
			}
		}else if("startBattleEffect".Equals(proc)){
			if(layer.startBattleEffect()){
				return true;
			}else{
				// Script reading is switched off while the battle effect is not done.
				eventExecute.setReadScriptFlag(false);
				updateEventExecute();
				return false;
			}
		}else if("waitBattleEffect".Equals(proc)){
			if(layer.waitBattleEffect()){
				return true;
			}else{
				eventExecute.setReadScriptFlag(false);
				updateEventExecute();
				return false;
			}
		}

		updateEventExecute();
		return false;
	}
}
