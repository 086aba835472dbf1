/*
 * Converts the grant type enum to and from JSON text. Reading turns the JSON token into a name and
 * matches it against every enum name. Writing builds the snake-case text from the enum name one
 * character at a time.
 */
using System;
using System.Text;
using Meldanix.Common.Core.FHIR;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir.Legacy.Json
{
    /// <summary>
    /// Reads and writes <see cref="SmartOnFhirGrantType"/> as its "grant_type" text: the value's
    /// name in lower case with words joined by underscores (e.g. AuthorizationCode is
    /// "authorization_code"). Reading also takes the number of a value, and ignores case.
    /// </summary>
    public sealed class SmartOnFhirGrantTypeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SmartOnFhirGrantType) || objectType == typeof(SmartOnFhirGrantType?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null gives null only when the target is nullable; a non-nullable target
                // gets the enum's default (zero) value.
                return objectType == typeof(SmartOnFhirGrantType?) ? (object)null : default(SmartOnFhirGrantType);
            }

            if (reader.TokenType == JsonToken.Integer)
            {
                // Any integer is cast as it is, so a number with no named value still gives an
                // enum value.
                return (SmartOnFhirGrantType)Convert.ToInt32(reader.Value);
            }

            string text = Convert.ToString(reader.Value);
            // Underscores and hyphens are stripped so the text lines up with the enum name.
            // Example: "authorization_code" and "Authorization-Code" both become a form that
            // matches AuthorizationCode when case is ignored.
            string name = text.Replace("_", string.Empty).Replace("-", string.Empty);
            foreach (SmartOnFhirGrantType value in Enum.GetValues(typeof(SmartOnFhirGrantType)))
            {
                if (string.Equals(value.ToString(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }

            // The message shows the text as it was received, before stripping.
            throw new JsonSerializationException($"Unknown grant_type '{text}'.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string name = value.ToString();
            StringBuilder text = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                // Each capital after the first character gets an underscore before it. Example:
                // "AuthorizationCode" becomes "authorization_code".
                if (i > 0 && char.IsUpper(name[i]))
                {
                    text.Append('_');
                }
                text.Append(char.ToLowerInvariant(name[i]));
            }
            writer.WriteValue(text.ToString());
        }
    }
}
