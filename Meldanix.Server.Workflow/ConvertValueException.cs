using System;
using System.Runtime.Serialization;

namespace Meldanix.Server.Workflow
{
    /// <summary>
    /// Exception raised indicating that the ToFullTypeName conversion failed.
    /// </summary>
    [Serializable]
    public sealed class ConvertValueException : Exception, ISerializable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toFullTypeName">The <see cref="Type.FullTypeName"/> being converted to.</param>
        /// <param name="forFullName">The <see cref="Type.FullTypeName"/> attempting to perform the conversion.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="isEnumValue">Whether the value was an enumeration value or not.</param>
        /// <param name="innerException">The inner exception.</param>
        public ConvertValueException(string toFullTypeName, string forFullName, object value, bool isEnumValue, Exception innerException) :
            base(CreateMessage(toFullTypeName, forFullName, value, isEnumValue), innerException)
        {
            // Kept as properties so handlers can inspect the failed conversion without parsing the
            // message.
            ToFullTypeName = toFullTypeName;
            ForFullName = forFullName;
            Value = value;
            IsEnumValue = isEnumValue;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        private ConvertValueException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            ToFullTypeName = info.GetString("ToFullTypeName");
            ForFullName = info.GetString("ForFullName");
            // Value is stored as object, so it must itself be serializable or serializing this
            // exception fails.
            Value = info.GetValue("Value", typeof(object));
            IsEnumValue = info.GetBoolean("IsEnumValue");
        }

        /// <summary>
        /// The <see cref="Type.FullTypeName"/> being converted to.
        /// </summary>
        public string ToFullTypeName { get; private set; }

        /// <summary>
        /// The <see cref="Type.FullTypeName"/> attempting to perform the conversion.
        /// </summary>
        public string ForFullName { get; private set; }

        /// <summary>
        /// The value to convert.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Whether the value was an enumeration value or not.
        /// </summary>
        public bool IsEnumValue { get; private set; }

        private static string CreateMessage(string toFullTypeName, string forFullName, object value, bool isEnumValue)
        {
            // Only the wording differs; both messages name the value, the target type and the
            // requesting type.
            if (isEnumValue)
            {
                return string.Format("Failed to convert enumeration value '{0}' to type {1} for {2}", value, toFullTypeName, forFullName);
            }
            else
            {
                return string.Format("Failed to convert value '{0}' to type {1} for {2}", value, toFullTypeName, forFullName);
            }
        }

        /// <inheritdoc/>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ToFullTypeName", ToFullTypeName);
            info.AddValue("ForFullName", ForFullName);
            info.AddValue("Value", Value);
            info.AddValue("IsEnumValue", IsEnumValue);
        }
    }
}
