/*
 * EventData holds one queued command as a kind, a name and a list of string arguments, and
 * EventDataAccess keeps those commands in insertion order in a public list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EventEngine
{
	public class EventData
    {
		public EventData(){}
		
		public String EVENT_KIND{get;set;}
		public String NAME{get;set;}
		public List<String> args{get;set;}
		
		/// <summary>
		/// Only this factory sets args, so an instance from the bare constructor has null args and
		/// getArgsCount or getArgs would throw on it.
		/// </summary>
		public static EventData create()
        {
			EventData ed = new EventData();
			ed.args = new List<String>();
			return ed;
		}
		
		public int getArgsCount()
        {
			return args.Count;
		}
		
		public String getArgs(int index)
        {
			return args[index];
		}
		
		public String getKind()
        {
			return EVENT_KIND;
		}
		
		public String getName()
        {
			return NAME;
		}
		
	}
	
	public class EventDataAccess
    {
		
		public List<EventData> eventList = new List<EventData>();
		
		
		public EventDataAccess(){}
		public int getEventListCount()
        {
			return eventList.Count;
		}
	}
}
