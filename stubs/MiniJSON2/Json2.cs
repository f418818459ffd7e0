// Stand-in for the MiniJSON2 library: Json2.Serialize/Deserialize on top of System.Text.Json, with
// objects as Dictionary<string,object>, arrays as List<object>, integers as long, other numbers as double.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON2
{
	public static class Json2
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(Plain(obj));
		}

		static object Plain(object o)
		{
			if (o is IDictionary)
			{
				var d = new Dictionary<string, object>();
				foreach (DictionaryEntry p in (IDictionary)o) d[p.Key.ToString()] = Plain(p.Value);
				return d;
			}
			if (o is IList && !(o is string))
			{
				var l = new List<object>();
				foreach (object x in (IList)o) l.Add(Plain(x));
				return l;
			}
			return o;
		}
	}
}
