using System;
using Meldanix.Types.Serialization;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// The element serializer and deserializer of one model type, kept together so a model's
    /// element list is read and written the same way.
    /// </summary>
    public class SerializationHelper<T> {
        public SerializationHelper(ElementSerializer<T> serializer, ElementDeserializer<T> deserializer) {
            Serializer = serializer;
            Deserializer = deserializer;
        }

        public ElementSerializer<T> Serializer { get; private set; }
        public ElementDeserializer<T> Deserializer { get; private set; }
    }
}
