/*
 * Stores a named value as a string and converts it to an int or a bool when it is read.
 */
using UnityEngine;


public class GameData {
	public string name = string.Empty;
	public string type = string.Empty;
	public string value = string.Empty;
	
	
	public GameData(){}
	
	public string getValueString(){
		return value;
	}

	public int getValueInt(){
		return int.Parse(value);
	}

	
	public bool getValueBool(){
		//何も指定されなければfalse
		if(string.Empty.Equals(value))
			return false;
		// bool.Parse accepts only "true" or "false", ignoring case, and throws on any other text.
		return bool.Parse(value);
	}

	
	public void setValueString(string val){
		value = val;
	}
	

	
	public void setValueInt(int val){
		value = val.ToString();
	}
	
}
