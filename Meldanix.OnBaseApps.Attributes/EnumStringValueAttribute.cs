using System;
using System.Linq;
using Meldanix.Common;

namespace Meldanix.OnBaseApps.Attributes
{
    #region EnumStringValueAttribute

    /// <summary>
    /// This Attribute is for decorating the enum values EXPLICITLY. Used for converting enums to strings when they are not the string value or in a format
    /// that is proper for the backend for serializing/deserializing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumStringValueAttribute : Attribute
    {
        /// <summary>
        /// The equivalent string value to the enum
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Creates an EnumStringValueAttribute instance. 
        /// </summary>
        /// <param name="value">The string value that is equivalent to the enum value.</param>
        public EnumStringValueAttribute(string value)
        {
            // No guard here; an empty value is accepted now and only rejected later by
            // GetEnumStringValue.
            Value = value;
        }

        /// <summary>
        /// Gets the string value that is decorated on the enum given.
        /// </summary>
        /// <param name="type">The enum that is decorated</param>
        /// <returns>The string value decorated</returns>
        public static string GetEnumStringValue(Enum type)
        {
            var memberType = type.GetType();
            // For a value not defined on the enum, such as a combined flags value, this returns
            // null and the field lookup below fails.
            var enumValueStr = Enum.GetName(memberType, type);

            // SingleOrDefault is safe because the attribute disallows multiple uses on one field.
            var stringValueAttribute = memberType.GetField(enumValueStr)
                .GetCustomAttributes(false)
                .OfType<EnumStringValueAttribute>().SingleOrDefault();
            // Undecorated members throw rather than falling back to the member name, so every
            // serialized member must carry the attribute.
            if (stringValueAttribute == null || StringUtils.IsNullOrEmpty(stringValueAttribute.Value))
            {
                throw new ArgumentException("The enum member " + enumValueStr + " does not apply the EnumStringValueAttribute. " +
                    "Please add the custom attribute to the enum member.");
            }
            return stringValueAttribute.Value;
        }
    }
    #endregion
}
