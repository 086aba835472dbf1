/*
 * Extension methods that store ints, UTF-8 strings and JSON-serialized objects as byte arrays in
 * an IStateStore and read them back. Each getter fetches the raw bytes by key and decodes them,
 * and each setter encodes the value and writes it. Keys pass through unchanged, so any scoping is
 * up to the caller. The generic pair shares one static Json.NET serializer with default settings,
 * so an object written with SetValue<T> should be read back with GetValue<T> of a compatible type.
 */
using Meldanix.StateStore.Abstractions;
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Meldanix.PlatformRuntimeServices.Extensions
{
    public static class SessionStateExtensions
    {

        private static JsonSerializer serializer = JsonSerializer.CreateDefault();

        public static int GetInt(this IStateStore sessionState, string key)
        {
            byte[] bytes = sessionState.GetValue(key);
            // A missing or empty entry yields 0, so a stored 0 and an absent key look the same. A
            // non-empty array shorter than four bytes makes BitConverter throw.
            if ((bytes == null) || (bytes.Length == 0))
            {
                return 0;
            }
            // Reads the first four bytes in the machine's byte order, which matches what SetInt
            // writes with BitConverter.GetBytes.
            return BitConverter.ToInt32(bytes, 0);
        }

        public static string GetString(this IStateStore sessionState, string key)
        {
            byte[] bytes = sessionState.GetValue(key);
            if ((bytes == null) || (bytes.Length == 0))
            {
                return string.Empty;
            }
            return Encoding.UTF8.GetString(bytes);
        }

        public static T GetValue<T>(this IStateStore sessionState, string key) where T : class
        {
            byte[] bytes = sessionState.GetValue(key);
            if (bytes == null)
            {
                return default(T);
            }

            using (var memStream = new MemoryStream(bytes))
            using (var streamReads = new StreamReader(memStream))
            using (JsonReader reader = new JsonTextReader(streamReads))
            {
                return serializer.Deserialize<T>(reader);
            }
        }

        public static void SetInt(this IStateStore sessionState, string key, int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            sessionState.SetValue(key, bytes);
        }

        public static void SetString(this IStateStore sessionState, string key, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            sessionState.SetValue(key, bytes);
        }

        public static void SetValue<T>(this IStateStore sessionState, string key, T value, TimeSpan? slidingExpiration = null) where T : class
        {
            if (sessionState == null)
                throw new ArgumentNullException(nameof(sessionState));
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));


            using (var memStream = new MemoryStream())
            using (var streamWriter = new StreamWriter(memStream))
            using (JsonWriter writer = new JsonTextWriter(streamWriter))
            {
                serializer.Serialize(writer, value);
                // Flush pushes the buffered JSON through the StreamWriter into memStream. Without
                // it, ToArray could return an empty or partial array.
                writer.Flush();
                sessionState.SetValue(key, memStream.ToArray(), slidingExpiration);
            }
        }
    }
}
