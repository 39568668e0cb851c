// Stand-in for the MiniJSON plug-in: Json.Deserialize reads JSON through System.Text.Json into
// Dictionary<string, object>, List<object>, string, long, double, bool or null, as MiniJSON does.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Returns null for null or malformed text.
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = ToObject(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					List<object> array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(ToObject(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					// As MiniJSON: a number with a fraction or exponent is a double, else a long.
					string raw = element.GetRawText();
					long whole;
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) == -1 && element.TryGetInt64(out whole))
					{
						return whole;
					}
					double number;
					return element.TryGetDouble(out number) ? number : 0d;
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
