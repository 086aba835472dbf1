using Newtonsoft.Json;
using System;

namespace Meldanix.ShareBaseSdk
{
    internal class ShareBaseConverter<I, T> : JsonConverter
    {
        public override bool CanConvert(Type objectType) =>
            objectType == typeof(I);

        public override object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer) =>
            serializer.Deserialize<T>(reader);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            serializer.Serialize(writer, value);
    }
}
