using System.Collections;
using System.Text.Json;

/// <summary>
/// JSON to and from the Hashtable, ArrayList, string, double, bool and null that the modules read.
/// </summary>
public static class drJSON {
	public static string JsonEncode(object json) {
		return JsonSerializer.Serialize(json);
	}

	/// <summary>
	/// Returns null when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string json) {
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Decode(document.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	private static object Decode(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Decode(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Decode(item));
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
