/*
 * Lets a property typed as a string or a string collection accept either one JSON string or an
 * array of strings. String targets join an array with spaces. Collection targets wrap a lone
 * string in a one-item list. On write, a string stays a plain value and anything else becomes an
 * array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.Core.SmartOnFhir.Legacy.Json
{
    /// <summary>
    /// Reads a JSON value that is either one string or an array of strings into a list of
    /// strings; writes the list as an array.
    /// </summary>
    public sealed class StringOrArrayConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // The string check is separate because string is a sequence of chars, not strings, so
            // the assignability test alone would not include it.
            return objectType == typeof(string) || typeof(IEnumerable<string>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // Loading the token reads the whole value, so the reader ends up after it whether it
            // was a string or an array.
            JToken token = JToken.Load(reader);
            if (objectType == typeof(string))
            {
                // Example: ["openid", "profile"] becomes "openid profile".
                return token.Type == JTokenType.Array ? string.Join(" ", token.ToObject<List<string>>(serializer)) : token.ToObject<string>(serializer);
            }

            if (token.Type == JTokenType.Array)
            {
                return token.ToObject<List<string>>(serializer);
            }

            // Example: "openid" becomes a list holding only "openid".
            return new List<string> { token.ToObject<string>(serializer) };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string single = value as string;
            if (single != null)
            {
                writer.WriteValue(single);
                return;
            }

            writer.WriteStartArray();
            // Any value that is not a string must be a string sequence here, or the cast throws.
            foreach (string item in (IEnumerable<string>)value)
            {
                writer.WriteValue(item);
            }
            writer.WriteEndArray();
        }
    }
}
