// Not an SDK type: the local object store behind the NCMB stand-in, a JSON file named by the environment variable
// GAME_NCMB_STORE (default: ncmb_store.json in the temp folder), read on every call and written after every save:
// { "ClassName": [ { "objectId": "...", "createDate": "ISO 8601", "updateDate": "ISO 8601", "Field": value, ... } ] }
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace NCMB
{
	internal static class NCMBStore
	{
		private static string path
		{
			get
			{
				string store = Environment.GetEnvironmentVariable("GAME_NCMB_STORE");
				return string.IsNullOrEmpty(store) ? Path.Combine(Path.GetTempPath(), "ncmb_store.json") : store;
			}
		}

		public static Dictionary<string, List<NCMBObject>> load()
		{
			Dictionary<string, List<NCMBObject>> classes = new Dictionary<string, List<NCMBObject>>();
			if (!File.Exists(path)) return classes;
			Dictionary<string, List<Dictionary<string, JsonElement>>> json = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(path));
			foreach (KeyValuePair<string, List<Dictionary<string, JsonElement>>> table in json)
			{
				List<NCMBObject> list = find(classes, table.Key);
				foreach (Dictionary<string, JsonElement> record in table.Value)
				{
					NCMBObject obj = "user".Equals(table.Key) ? new NCMBUser() : new NCMBObject(table.Key);
					foreach (KeyValuePair<string, JsonElement> field in record)
					{
						if ("objectId".Equals(field.Key)) obj.ObjectId = field.Value.GetString();
						else if ("createDate".Equals(field.Key)) obj.CreateDate = field.Value.GetDateTime();
						else if ("updateDate".Equals(field.Key)) obj.UpdateDate = field.Value.GetDateTime();
						else obj.fields[field.Key] = toValue(field.Value);
					}
					list.Add(obj);
				}
			}
			return classes;
		}

		public static void write(Dictionary<string, List<NCMBObject>> classes)
		{
			Dictionary<string, List<Dictionary<string, object>>> json = new Dictionary<string, List<Dictionary<string, object>>>();
			foreach (KeyValuePair<string, List<NCMBObject>> table in classes)
			{
				List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
				foreach (NCMBObject obj in table.Value)
				{
					Dictionary<string, object> record = new Dictionary<string, object>();
					record["objectId"] = obj.ObjectId;
					record["createDate"] = obj.CreateDate;
					record["updateDate"] = obj.UpdateDate;
					foreach (KeyValuePair<string, object> field in obj.fields)
					{
						record[field.Key] = field.Value;
					}
					records.Add(record);
				}
				json[table.Key] = records;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(json, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}

		// The records of a class, an empty list added to the classes when there are none yet.
		public static List<NCMBObject> find(Dictionary<string, List<NCMBObject>> classes, string className)
		{
			List<NCMBObject> list;
			if (!classes.TryGetValue(className, out list))
			{
				list = new List<NCMBObject>();
				classes[className] = list;
			}
			return list;
		}

		// Whole numbers come back as long, others as double, as a JSON backend answers.
		private static object toValue(JsonElement value)
		{
			switch (value.ValueKind)
			{
				case JsonValueKind.String: return value.GetString();
				case JsonValueKind.Number: long number; return value.TryGetInt64(out number) ? number : (object)value.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
