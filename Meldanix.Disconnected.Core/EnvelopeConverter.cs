/*
 * Lets property grids and other TypeDescriptor users show an envelope as its decrypted name while
 * still letting them expand its properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Meldanix.Disconnected.Core
{
    internal sealed class EnvelopeConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            Envelope e = value as Envelope;
            // Only an Envelope converted to String takes this path; a null value or any other type
            // falls through to the base converter.
            if (e != null && destinationType == typeof(String))
            {
                return e.Name;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
