// Stand-in for the NCMB SDK's NCMBQuery<T>: the where / order / limit calls the game makes, answered by FindAsync
// from the local store (NCMBStore). A record lacking a where field does not match; Limit defaults to 100.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
	public class NCMBQuery<T> where T : NCMBObject
	{
		private string className;
		private List<Predicate<NCMBObject>> constraints = new List<Predicate<NCMBObject>>();
		private string orderKey;

		public int Limit { get; set; } = 100;

		public NCMBQuery(string className)
		{
			this.className = className;
		}

		public void WhereEqualTo(string key, object value) { where(key, value, c => c == 0); }
		public void WhereLessThanOrEqualTo(string key, object value) { where(key, value, c => c <= 0); }
		public void WhereGreaterThanOrEqualTo(string key, object value) { where(key, value, c => c >= 0); }

		public void OrderByDescending(string key)
		{
			orderKey = key;
		}

		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			IEnumerable<NCMBObject> found = NCMBStore.find(NCMBStore.load(), className).Where(obj => constraints.TrueForAll(constraint => constraint(obj)));
			if (orderKey != null)
			{
				found = found.OrderByDescending(obj => obj.getValue(orderKey), Comparer<object>.Create(compare));
			}
			callback(found.Take(Limit).Cast<T>().ToList(), null);
		}

		private void where(string key, object value, Predicate<int> test)
		{
			constraints.Add(obj => obj.getValue(key) != null && test(compare(obj.getValue(key), value)));
		}

		// Dates as dates, text as text, numbers and bools as numbers; an absent value sorts lowest.
		private static int compare(object a, object b)
		{
			if (a == null || b == null) return (a == null ? 0 : 1).CompareTo(b == null ? 0 : 1);
			if (a is DateTime || b is DateTime) return Convert.ToDateTime(a).ToUniversalTime().CompareTo(Convert.ToDateTime(b).ToUniversalTime());
			if (a is string || b is string) return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
			return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
		}
	}
}
