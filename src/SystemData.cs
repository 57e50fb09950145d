/*
 * Keeps a global tick counter in the range 0 to 9999, and clearCashe unloads unused assets on
 * ticks divisible by 1200.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemData {
	
	public static int TimeCount;

	public static void addTime(){
		TimeCount++;

		if (TimeCount >= 10000) {
			TimeCount = 0;
		}
	}


    public static void clearCashe(){
        if (TimeCount % 1200 == 0) {
            Resources.UnloadUnusedAssets ();
        }
    }
}
