// Stand-in for the MiniJSON helper (outside code, not rebuilt): JSON text to and from Hashtable/ArrayList, parsed and written by Newtonsoft.Json.
using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Decodes JSON into Hashtable (objects), ArrayList (arrays), string, double (numbers), bool and
/// null, and encodes such values (and any IDictionary/IList) back into JSON text.
/// </summary>
public class MiniJSON
{
    /// <summary>The decoded value, or null when the text is not valid JSON.</summary>
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            JToken token;
            using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                token = JToken.ReadFrom(reader);
                if (reader.Read())
                {
                    // Text after the value: not one JSON document.
                    return null;
                }
            }
            return FromToken(token);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>The JSON text of the value, or null when it holds something JSON cannot carry.</summary>
    public static string jsonEncode(object json)
    {
        try
        {
            return ToToken(json).ToString(Formatting.None);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    private static object FromToken(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                {
                    Hashtable table = new Hashtable();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        table[property.Name] = FromToken(property.Value);
                    }
                    return table;
                }
            case JTokenType.Array:
                {
                    ArrayList list = new ArrayList();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(FromToken(item));
                    }
                    return list;
                }
            case JTokenType.Integer:
            case JTokenType.Float:
                return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
            case JTokenType.Boolean:
                return (bool)((JValue)token).Value;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return token.ToString();
        }
    }

    private static JToken ToToken(object value)
    {
        if (value == null)
        {
            return JValue.CreateNull();
        }
        if (value is string || value is char)
        {
            return new JValue(value.ToString());
        }
        if (value is bool)
        {
            return new JValue((bool)value);
        }
        if (value is IDictionary)
        {
            JObject obj = new JObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                obj[entry.Key.ToString()] = ToToken(entry.Value);
            }
            return obj;
        }
        if (value is IEnumerable)
        {
            JArray array = new JArray();
            foreach (object item in (IEnumerable)value)
            {
                array.Add(ToToken(item));
            }
            return array;
        }
        if (IsNumber(value))
        {
            double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (number == Math.Floor(number) && Math.Abs(number) < 1e15)
            {
                // Whole numbers are written without a fraction ("3", not "3.0").
                return new JValue((long)number);
            }
            return new JValue(number);
        }
        if (value is Enum)
        {
            return new JValue(value.ToString());
        }
        throw new ArgumentException("MiniJSON cannot encode a " + value.GetType().Name);
    }

    private static bool IsNumber(object value)
    {
        return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
            || value is long || value is ulong || value is float || value is double || value is decimal;
    }
}
