// Stand-in for the MiniJSON helper: JSON text to and from plain objects, handed on to
// System.Text.Json. Decoding gives objects as Hashtable, arrays as ArrayList, numbers as float,
// strings, bools and null (and null for text that is not JSON); encoding takes the same shapes
// back (any IDictionary, any IList, string, numbers, bool, null) and gives null for a value JSON
// cannot hold.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return FromElement(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = FromElement(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(FromElement(item));
				return list;
			case JsonValueKind.Number:
				return (float)element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	public static string JsonEncode(object json)
	{
		MemoryStream stream = new MemoryStream();
		JsonWriterOptions options = new JsonWriterOptions();
		options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
		try
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				if (!Write(writer, json)) return null;
			}
		}
		catch (ArgumentException)
		{
			// NaN or an infinity: JSON has no such number.
			return null;
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	// Writes the value; false if it is of a kind JSON cannot hold.
	private static bool Write(Utf8JsonWriter writer, object value)
	{
		if (value == null) writer.WriteNullValue();
		else if (value is string) writer.WriteStringValue((string)value);
		else if (value is char) writer.WriteStringValue(value.ToString());
		else if (value is bool) writer.WriteBooleanValue((bool)value);
		else if (value is float) writer.WriteNumberValue((float)value);
		else if (value is double) writer.WriteNumberValue((double)value);
		else if (value is decimal) writer.WriteNumberValue((decimal)value);
		else if (value is ulong) writer.WriteNumberValue((ulong)value);
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				if (!Write(writer, entry.Value)) return false;
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList)value)
			{
				if (!Write(writer, item)) return false;
			}
			writer.WriteEndArray();
		}
		else return false;
		return true;
	}
}
