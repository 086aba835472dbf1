using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Meldanix.ChangeControl.Shared
{
    /// <summary>
    /// Enum values as their display text, and a single value as a one-item sequence.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's <see cref="DescriptionAttribute"/> text (a string constant), or its name
        /// when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>(false);
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>
        /// The value's description constant translated for <paramref name="culture"/>; a constant
        /// with no translation comes back as it is.
        /// </summary>
        public static string GetTranslatedString(this Enum value, CultureInfo culture)
        {
            return Strings.GetString(value.GetEnumDescription(), culture);
        }

        /// <summary>
        /// A single item type as a one-item sequence, for the definitions that apply to one type.
        /// (One overload for each single-item type callers use, so that a collection's own
        /// AsEnumerable, System.Linq's, is still the one a collection gets.)
        /// </summary>
        public static IEnumerable<MigrationItemType> AsEnumerable(this MigrationItemType item)
        {
            yield return item;
        }

        /// <summary>A single column setter as a one-item sequence.</summary>
        public static IEnumerable<ImportValueSetter> AsEnumerable(this ImportValueSetter item)
        {
            yield return item;
        }

        /// <summary>A single conditional link definition as a one-item sequence.</summary>
        public static IEnumerable<ConditionalLinkDefinition> AsEnumerable(this ConditionalLinkDefinition item)
        {
            yield return item;
        }
    }
}
