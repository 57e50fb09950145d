/*
 * Has an empty constructor and an empty static selectCharaData method.
 */
using UnityEngine;

public class DataUtil {

	public DataUtil()
	{
	}



	public static void selectCharaData(){
	}
}
