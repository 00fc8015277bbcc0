// Stand-in for the MiniJSON plug-in (namespace MiniJSON): JSON text to and from plain objects,
// handed on to System.Text.Json. Deserialize gives Dictionary<string, object>, List<object>, long,
// double, string, bool or null, as the callers cast them; broken text gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;

			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;

			case JsonValueKind.String:
				return e.GetString();

			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
				{
					return l;
				}
				return e.GetDouble();

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
			}
		}

		private static void Write(Utf8JsonWriter w, object obj)
		{
			if (obj == null)
			{
				w.WriteNullValue();
			}
			else if (obj is string)
			{
				w.WriteStringValue((string)obj);
			}
			else if (obj is bool)
			{
				w.WriteBooleanValue((bool)obj);
			}
			else if (obj is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (obj is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object item in (IEnumerable)obj)
				{
					Write(w, item);
				}
				w.WriteEndArray();
			}
			else if (obj is char)
			{
				w.WriteStringValue(obj.ToString());
			}
			else if (obj is float)
			{
				w.WriteRawValue(((float)obj).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (obj is double || obj is decimal)
			{
				w.WriteNumberValue(Convert.ToDouble(obj));
			}
			else if (obj is Enum || obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long)
			{
				w.WriteNumberValue(Convert.ToInt64(obj));
			}
			else if (obj is ulong)
			{
				w.WriteNumberValue((ulong)obj);
			}
			else
			{
				w.WriteStringValue(obj.ToString());
			}
		}
	}
}
