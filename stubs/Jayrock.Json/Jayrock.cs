// Stand-in for the Jayrock.Json library (not served by any package registry): JsonObject, JsonArray and
// JsonConvert.Import, with the members the program calls. Parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    /// <summary>A JSON object: names keep their insertion order; a missing name or a JSON null reads as null.</summary>
    public class JsonObject : IEnumerable
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection Names { get { return names.ToArray(); } }

        public int Count { get { return names.Count; } }

        public object this[string name]
        {
            get
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                if (!values.ContainsKey(name))
                {
                    names.Add(name);
                }
                values[name] = value;
            }
        }

        /// <summary>Adds a member; a name that is already there throws.</summary>
        public void Add(string name, object value)
        {
            if (values.ContainsKey(name))
            {
                throw new ArgumentException("An item with the same name has already been added: " + name, "name");
            }
            names.Add(name);
            values.Add(name, value);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (string name in names)
            {
                yield return new KeyValuePair<string, object>(name, values[name]);
            }
        }

        public override string ToString()
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                JsonText.Write(writer, this);
            }
            return text.ToString();
        }

        internal void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (string name in names)
            {
                writer.WritePropertyName(name);
                JsonText.Write(writer, values[name]);
            }
            writer.WriteEndObject();
        }
    }

    /// <summary>A JSON array.</summary>
    public class JsonArray : ArrayList
    {
        public override string ToString()
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                JsonText.Write(writer, this);
            }
            return text.ToString();
        }
    }

    /// <summary>A JSON number, kept as its text so that ToString gives it back unchanged.</summary>
    public sealed class JsonNumber
    {
        private readonly string text;

        public JsonNumber(string text) { this.text = text; }

        public override string ToString() { return text; }
    }

    internal static class JsonText
    {
        internal static void Write(JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNull();
            }
            else if (value is JsonObject)
            {
                ((JsonObject)value).Write(writer);
            }
            else if (value is string)
            {
                writer.WriteValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteValue((bool)value);
            }
            else if (value is JsonNumber)
            {
                writer.WriteRawValue(value.ToString());
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is IFormattable)
            {
                writer.WriteRawValue(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteValue(value.ToString());
            }
        }

        internal static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        obj[property.Name] = FromToken(property.Value);
                    }
                    return obj;
                case JTokenType.Array:
                    JsonArray array = new JsonArray();
                    foreach (JToken item in (JArray)token)
                    {
                        array.Add(FromToken(item));
                    }
                    return array;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new JsonNumber(((IFormattable)((JValue)token).Value).ToString(null, CultureInfo.InvariantCulture));
                default:
                    return (string)token;
            }
        }
    }
}

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        /// <summary>Reads JSON text into JsonObject, JsonArray, string, JsonNumber, bool or null.</summary>
        public static object Import(string text)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(text));
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Decimal;
            return Jayrock.Json.JsonText.FromToken(JToken.ReadFrom(reader));
        }
    }
}

namespace Jayrock.Json.Converters
{
    /// <summary>The program only imports this namespace; it holds no converter of its own.</summary>
    public static class NamespaceMarker
    {
    }
}
