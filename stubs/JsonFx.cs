// Stand-in for JsonFx's JsonWriter and JsonReader, handing on to System.Text.Json. Read back,
// objects are Dictionary<string, object>, arrays object[], whole numbers int, other numbers double.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value);
		}
	}

	public class JsonReader
	{
		readonly string json_;

		public JsonReader(string json)
		{
			json_ = json;
		}

		public T Deserialize<T>()
		{
			using (JsonDocument document = JsonDocument.Parse(json_)) {
				return (T)read(document.RootElement);
			}
		}

		static object read(JsonElement element)
		{
			int whole;
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(p => p.Name, p => read(p.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(read).ToArray();
				case JsonValueKind.Number:
					return element.TryGetInt32(out whole) ? (object)whole : element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				default:
					return null;
			}
		}
	}
}
