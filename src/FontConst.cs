/*
 * Holds string constants used to pick a label font, mostly Resources paths.
 */
using UnityEngine;

public class FontConst
{
	public const string Defult		= "defult";
	public const string Pixel		= "font/PixelMplus12-Regular";
	public const string Arial		= "font/Arial";
	public const string FeltPen		= "font/KS-Kohichi-FeltPen";
	public const string System		= "";
}
