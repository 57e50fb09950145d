/*
 * Turns a date value into experience points, fewer for larger values, then scales the result
 * randomly by up to fifteen percent either way.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Photon;

public class AdsUtil
{
	public static int getExpByDate(int date)
	{
		int exp = 0;
		// The comparisons are strict, so a date of exactly 80 falls into the 700 tier.
		if (date > 80)
			exp = 500;
		else if (date > 60)
			exp = 700;
		else if (date > 40)
			exp = 1000;
		else if (date > 20)
			exp = 1400;
		else
			exp = 1900;
		// For example, a date of 30 gives 1400, which is scaled to roughly 1190 to 1610 and then
		// truncated toward zero.
		exp = (int)((float)exp * (1+UnityEngine.Random.Range(-0.15f,0.15f)));
		return exp;
	}
}
