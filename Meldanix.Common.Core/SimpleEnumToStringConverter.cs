using System;
using System.Reflection;
using Meldanix.Localization;
using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Gives the text shown for a value of one enumeration: the localized string named by the
    /// field's Localization attribute, or else the field's name. A value that names no field is
    /// shown as the enumeration formats it.
    /// </summary>
    public class SimpleEnumToStringConverter
    {
        private readonly Type _enumType;

        public SimpleEnumToStringConverter(Type enumType)
        {
            Guard.VerifyArgumentNotNull(enumType, nameof(enumType));
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("The type must be an enumerated type.", nameof(enumType));
            }
            _enumType = enumType;
        }

        public string GetDisplayString(object value)
        {
            string name = Enum.GetName(_enumType, value);
            if (name == null)
            {
                return Convert.ToString(Enum.ToObject(_enumType, value));
            }
            LocalizationAttribute attribute = _enumType.GetField(name).GetCustomAttribute<LocalizationAttribute>();
            return string.IsNullOrEmpty(attribute?.UnLocalizedValue) ? name : Strings.GetString(attribute.UnLocalizedValue);
        }
    }
}
