using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Cylevex.MiniJSON
{
    /// <summary>
    /// JSON text to and from plain objects. Deserialize gives Dictionary&lt;string, object&gt; for an
    /// object, List&lt;object&gt; for an array, long for a whole number, double for any other number,
    /// string, bool or null, and returns null for text that is not JSON. Serialize writes any
    /// IDictionary (keys through ToString), IList, string, bool and number; every other value,
    /// such as an enum or a DateTime, is written as the string its ToString gives.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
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
                        table[property.Name] = ToObject(property.Value);
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.Add(ToObject(item));
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    string raw = element.GetRawText();
                    long whole;
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) == -1 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                        return whole;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            SerializeValue(obj, builder);
            return builder.ToString();
        }

        private static void SerializeValue(object value, StringBuilder builder)
        {
            if (value == null)
                builder.Append("null");
            else if (value is string)
                SerializeString((string)value, builder);
            else if (value is bool)
                builder.Append((bool)value ? "true" : "false");
            else if (value is IDictionary)
                SerializeObject((IDictionary)value, builder);
            else if (value is IList)
                SerializeArray((IList)value, builder);
            else if (value is char)
                SerializeString(value.ToString(), builder);
            else if (value is float)
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is double)
                builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is decimal)
                builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
            else if (value is int || value is uint || value is long || value is ulong
                || value is short || value is ushort || value is byte || value is sbyte)
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else
                SerializeString(value.ToString(), builder);
        }

        private static void SerializeObject(IDictionary obj, StringBuilder builder)
        {
            bool first = true;
            builder.Append('{');
            foreach (DictionaryEntry entry in obj)
            {
                if (!first)
                    builder.Append(',');
                SerializeString(entry.Key.ToString(), builder);
                builder.Append(':');
                SerializeValue(entry.Value, builder);
                first = false;
            }
            builder.Append('}');
        }

        private static void SerializeArray(IList array, StringBuilder builder)
        {
            bool first = true;
            builder.Append('[');
            foreach (object item in array)
            {
                if (!first)
                    builder.Append(',');
                SerializeValue(item, builder);
                first = false;
            }
            builder.Append(']');
        }

        private static void SerializeString(string str, StringBuilder builder)
        {
            builder.Append('\"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\b':
                        builder.Append("\\b");
                        break;
                    case '\f':
                        builder.Append("\\f");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            builder.Append(c);
                        break;
                }
            }
            builder.Append('\"');
        }
    }
}
