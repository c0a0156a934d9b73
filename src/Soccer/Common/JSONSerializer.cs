/*
 * Turns a JSON string into a model object. Deserialize parses it into a node tree and, when T is a
 * concrete BaseModel, takes the column-name table from a fresh instance. Convert then drops null
 * members and renames keys in place. The tree is then bound to T with shared options whose
 * converters accept loosely typed bools and strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

/// <summary>
/// JSON -> モデル. カラム名はモデルの変換表で Param のフィールド名に置き換える
/// </summary>
public static class JSONSerializer
{
	/// <summary>
	/// IncludeFields binds the public fields of Param classes; AllowReadingFromString lets a quoted
	/// "12" fill an int field.
	/// </summary>
	private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
		Converters = { new NumberBoolConverter(), new AnyStringConverter() },
	};

	public static T Deserialize<T>(string json)
	{
		JsonNode node = JsonNode.Parse(json);
		Dictionary<string, string> names = new Dictionary<string, string>();
		if (typeof(BaseModel).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
		{
			names = ((BaseModel)(object)Activator.CreateInstance<T>()).GetColumnNameConverterDictionary();
		}
		Convert(node, names);
		return node.Deserialize<T>(s_Options);
	}

	/// <summary>
	/// キーの置き換えとnullの除去(フィールドは既定値のまま)
	/// </summary>
	private static void Convert(JsonNode node, Dictionary<string, string> names)
	{
		JsonObject jsonObject = node as JsonObject;
		if (jsonObject != null)
		{
			// ToList takes a snapshot, so members can be removed and added during the loop.
			foreach (KeyValuePair<string, JsonNode> pair in jsonObject.ToList())
			{
				string name;
				if (pair.Value == null)
				{
					jsonObject.Remove(pair.Key);
					continue;
				}
				// The "error" member is neither descended into nor renamed.
				if (pair.Key == "error")
				{
					continue;
				}
				Convert(pair.Value, names);
				// With an entry mapping "user_id" to "ui", that key is renamed only if "ui" is not
				// already present; otherwise both keys stay. The same table applies at every
				// nesting depth.
				if (names.TryGetValue(pair.Key, out name) && name != pair.Key && !jsonObject.ContainsKey(name))
				{
					jsonObject.Remove(pair.Key);
					jsonObject[name] = pair.Value;
				}
			}
		}
		JsonArray jsonArray = node as JsonArray;
		if (jsonArray != null)
		{
			foreach (JsonNode item in jsonArray)
			{
				Convert(item, names);
			}
		}
	}

	/// <summary>
	/// 0/1 でも受け付ける bool
	/// </summary>
	private class NumberBoolConverter : JsonConverter<bool>
	{
		public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			switch (reader.TokenType)
			{
			case JsonTokenType.True:
				return true;
			case JsonTokenType.False:
				return false;
			case JsonTokenType.Number:
				// Any nonzero number is true, so 0.5 is true and only 0 is false.
				return reader.GetDouble() != 0;
			default:
				string s = reader.GetString();
				return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
			}
		}

		public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
		{
			writer.WriteBooleanValue(value);
		}
	}

	/// <summary>
	/// 数値や真偽値の入った文字列カラムも文字列として受け付ける
	/// </summary>
	private class AnyStringConverter : JsonConverter<string>
	{
		public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			if (reader.TokenType == JsonTokenType.String)
			{
				return reader.GetString();
			}
			// Non-string tokens come back as their raw JSON text: 123 gives "123" and true gives
			// "true".
			using (JsonDocument document = JsonDocument.ParseValue(ref reader))
			{
				return document.RootElement.GetRawText();
			}
		}

		public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
		{
			writer.WriteStringValue(value);
		}
	}
}
