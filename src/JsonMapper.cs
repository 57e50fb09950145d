/*
 * Wraps LitJson's mapper; the static constructor first registers conversions so floats export as
 * doubles and JSON doubles and ints import as float and long.
 */
using LitJson;
using System;

public class JsonMapper
{
	static JsonMapper()
	{
		LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
		LitJson.JsonMapper.RegisterImporter<Double, Single>((input) => Convert.ToSingle(input));
		LitJson.JsonMapper.RegisterImporter<Int32, Int64>((input) => Convert.ToInt64(input));
	}

	public static T ToObject<T>(string json)
	{
		return LitJson.JsonMapper.ToObject<T> (json);
	}

	public static String ToJson(System.Object obj)
	{
		return LitJson.JsonMapper.ToJson (obj);
	}


}
