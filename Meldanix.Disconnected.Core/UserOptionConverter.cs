/*
 * Renders a UserOption as a one-line summary string while keeping it expandable; any conversion it
 * does not handle falls through to ExpandableObjectConverter.
 */
namespace Meldanix.Disconnected.Core
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq.Mapping;
    using System.Globalization;
    using Meldanix.Disconnected.Core.Data;

    /// <summary>
    /// Used to customize the designer display of objects in the <see cref="UserOption"/>
    /// </summary>
    internal sealed class UserOptionConverter : ExpandableObjectConverter
    {
        /// <inheritdoc />
        public override bool CanConvertTo(
            ITypeDescriptorContext context,
            Type destinationType)
        {
            // String support is claimed for every value, so ConvertTo must fall back when the
            // value is not a UserOption.
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <inheritdoc />
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            var userOption = value as UserOption;
            // Only a non-null UserOption converted to string gets the custom text; null or other
            // types go to the base converter.
            if (userOption != null && destinationType == typeof(string))
            {
                // For example, user 12 with option Theme set to Dark yields "12: Theme = Dark",
                // formatted with the supplied culture.
                return String.Format(culture, "{0}: {1} = {2}",
                    userOption.UserNum, userOption.OptionName, userOption.Value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
