/*
 * Runs the tab-layer command named by the first script argument, and update returns true once that
 * command has finished.
 */
using UnityEngine;
using System.Collections.Generic;

//SystemTabLayerの描画拡張
public class TabProcData : EventExecuteData {	
	public SystemTabLayer layer;
	public string proc = string.Empty;

	public TabProcData(){}
	
	public static TabProcData create(EventExcute eventexecute, List<string> args)
	{
		TabProcData data = new TabProcData();
		data.eventExecute = eventexecute;
		data.layer = data.eventExecute.tabLayer;
		
		data.init(args);

		return data;
	}
	
	private void init(List<string> args)
	{
		proc = args[0];
	}


	public bool update(){
		if("init".Equals(proc)){
			layer.init();
			return true;
		}else if("delete".Equals(proc)){
			layer.delete();
			return true;
		}else if("update".Equals(proc)){
			// "update" ends only when the layer reports completion; until then it falls through to
			// the same path as an unknown command.
			if(layer.update()){
				return true;
			}
		}else if("inactive".Equals(proc)){
			layer.setActive(false);
			return true;
		}else if("active".Equals(proc)){
			layer.setActive(true);
			return true;
		}

		// Script reading is switched off, and false keeps this command running.
		eventExecute.setReadScriptFlag(false);
		updateEventExecute();
		return false;
	}
}
