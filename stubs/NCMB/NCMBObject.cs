// Stand-in for the NCMB SDK's NCMBObject: a record of a class (fields, object id, create and update dates) that
// SaveAsync writes to the local store (NCMBStore): a new record without an ObjectId, else the stored one updated.
using System;
using System.Collections.Generic;

namespace NCMB
{
	public class NCMBObject
	{
		internal string className;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();

		public string ObjectId { get; set; }
		public DateTime? CreateDate { get; internal set; }
		public DateTime? UpdateDate { get; internal set; }
		public NCMBACL ACL { get; set; }

		public NCMBObject(string className)
		{
			this.className = className;
		}

		public object this[string key]
		{
			get { return fields[key]; }
		}

		public void Add(string key, object value)
		{
			fields.Add(key, value);
		}

		public void SaveAsync(NCMBCallback callback)
		{
			Dictionary<string, List<NCMBObject>> classes = NCMBStore.load();
			List<NCMBObject> list = NCMBStore.find(classes, className);
			DateTime now = DateTime.Now;
			if (ObjectId == null)
			{
				ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
				CreateDate = now;
				list.Add(this);
			}
			else
			{
				NCMBObject stored = list.Find(obj => ObjectId.Equals(obj.ObjectId));
				if (stored == null)
				{
					callback(new NCMBException("E404001", "No data available."));
					return;
				}
				foreach (KeyValuePair<string, object> field in fields)
				{
					stored.fields[field.Key] = field.Value;
				}
				stored.UpdateDate = now;
				CreateDate = stored.CreateDate;
			}
			UpdateDate = now;
			NCMBStore.write(classes);
			callback(null);
		}

		// A field for queries: the record's dates and id by their backend names, else the field (null when absent).
		internal object getValue(string key)
		{
			if ("objectId".Equals(key)) return ObjectId;
			if ("createDate".Equals(key)) return CreateDate;
			if ("updateDate".Equals(key)) return UpdateDate;
			object value;
			fields.TryGetValue(key, out value);
			return value;
		}
	}
}
