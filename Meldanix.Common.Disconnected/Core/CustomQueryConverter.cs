/*
 * Makes CustomQuery show as its Name when converted to string; every other request goes to
 * ExpandableObjectConverter, which lets property grids expand the object's properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Meldanix.Common.Disconnected.Core
{
    internal sealed class CustomQueryConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // Any other value asked for as a string also goes to the base converter.
            if (value is CustomQuery customQuery &&
                destinationType == typeof(string))
            {
                return customQuery.Name;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
