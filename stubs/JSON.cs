// Stand-in for the JSON decoder that the game's scripts call (JSON.JsonDecode): it hands the
// parsing on to System.Text.Json and gives Hashtable, ArrayList, string, double, bool or null;
// text that is not JSON gives null.
using System.Collections;
using System.Text.Json;

public static class JSON
{
	public static object JsonDecode(string json)
	{
		try
		{
			using (var document = JsonDocument.Parse(json))
				return Convert(document.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (var property in element.EnumerateObject())
					table[property.Name] = Convert(property.Value);
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (var item in element.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
