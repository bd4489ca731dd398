// Plain stand-in for the LeanCloud SDK (AVOSCloud): objects are saved in memory for this run; queries sort and limit them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AVOSCloud
{
	public class AVObject
	{
		internal static readonly List<AVObject> Saved = new List<AVObject>();

		internal readonly string ClassName;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AVObject(string className) { ClassName = className; }

		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		internal object Get(string key)
		{
			object v;
			return fields.TryGetValue(key, out v) ? v : null;
		}

		public bool TryGetValue<T>(string key, out T result)
		{
			object v = Get(key);
			result = v is T t ? t : default(T);
			return v is T;
		}

		/// <summary>
		/// SaveAsync finishes at once and sets no ObjectId, unlike LeanCloud, which uploads the
		/// object and fills in its ObjectId.
		/// </summary>
		public Task SaveAsync()
		{
			lock (Saved)
				if (!Saved.Contains(this))
					Saved.Add(this);
			return Task.CompletedTask;
		}
	}

	public class AVQuery<T> where T : AVObject
	{
		readonly string className;
		string orderKey;
		int limit = 100;

		public AVQuery(string className) { this.className = className; }

		public AVQuery<T> OrderByDescending(string key) { orderKey = key; return this; }
		public AVQuery<T> Limit(int count) { limit = count; return this; }

		public Task<IEnumerable<T>> FindAsync()
		{
			lock (AVObject.Saved)
			{
				IEnumerable<T> found = AVObject.Saved.OfType<T>().Where(o => o.ClassName == className);
				if (orderKey != null)
					found = found.OrderByDescending(o => o.Get(orderKey), Comparer<object>.Default);
				return Task.FromResult<IEnumerable<T>>(found.Take(limit).ToList());
			}
		}
	}
}
