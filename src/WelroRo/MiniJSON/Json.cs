/*
 * Converts between JSON text and plain collections by way of Newtonsoft.Json. Deserialize parses
 * the text into a JToken tree, and ToPlain walks it recursively into dictionaries, lists and raw
 * values. Serialize walks an object graph the other way, with Write appending every value to one
 * shared StringBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelroRo.MiniJSON
{
    /// <summary>
    /// The SDK's JSON: dictionaries, lists, strings, numbers, bools and null, both ways.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Reads JSON text into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long,
        /// double, bool and null. Text that is not JSON gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json));
                // Without this, a string that looks like a date would come back as a DateTime
                // instead of a string.
                reader.DateParseHandling = DateParseHandling.None;
                return ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        static object ToPlain(JToken token)
        {
            if (token is JObject)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    dictionary[property.Name] = ToPlain(property.Value);
                }
                return dictionary;
            }

            if (token is JArray)
            {
                List<object> list = new List<object>();
                foreach (JToken item in (JArray)token)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            }

            // Anything neither object nor array is a JValue: a JSON integer comes back as long and
            // a fraction as double, so 3 gives 3L and 3.5 gives 3.5.
            return ((JValue)token).Value;
        }

        /// <summary>
        /// Writes dictionaries, lists, strings, numbers, bools and null as JSON; any other object
        /// is written as the string of its ToString().
        /// </summary>
        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            Write(builder, obj);
            return builder.ToString();
        }

        static void Write(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string)
            {
                // Quoted and escaped: a"b becomes "a\"b".
                builder.Append(JsonConvert.ToString((string)value));
            }
            else if (value is bool)
            {
                // Tested before IConvertible, which would write True with a capital.
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    first = false;
                    // Keys go through ToString and are quoted, so an int key 1 becomes "1".
                    builder.Append(JsonConvert.ToString(entry.Key.ToString())).Append(':');
                    Write(builder, entry.Value);
                }
                builder.Append('}');
            }
            else if (value is IList)
            {
                builder.Append('[');
                for (int i = 0; i < ((IList)value).Count; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(',');
                    }
                    Write(builder, ((IList)value)[i]);
                }
                builder.Append(']');
            }
            else if (value is char)
            {
                // char is IConvertible, so without this branch 'x' would be written bare; here it
                // becomes "x".
                builder.Append(JsonConvert.ToString(value.ToString()));
            }
            else if (value is float || value is double || value is decimal)
            {
                // Round-trip format with a dot: 0.5 gives 0.5, while 0.1f, widened to double
                // first, gives 0.10000000149011612.
                builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is IConvertible && !(value is Enum) && !(value is DateTime))
            {
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                // Any other object becomes its ToString text, quoted.
                builder.Append(JsonConvert.ToString(value.ToString()));
            }
        }
    }
}
