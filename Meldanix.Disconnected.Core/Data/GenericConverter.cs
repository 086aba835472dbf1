using System;
using System.ComponentModel;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// A generic converter to convert types to their string descriptions. Specially used for the debugger visualizer
    /// </summary>
    /// <typeparam name="T">Type of object to convert to string.</typeparam>
    abstract class GenericConverter<T> : ExpandableObjectConverter where T : class
    {
        private static readonly Type _stringType = typeof(string);

        /// <summary>
        /// String is always reported as a target, so property grids and the debugger ask this
        /// converter for a description.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == _stringType)
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Only values of type T get the custom text. Null and other types fall back to
        /// ExpandableObjectConverter's default conversion.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == _stringType)
            {
                T thisObject = value as T;
                if (thisObject != null)
                {
                    return this.GenerateFormattedDescriptionString(thisObject, culture);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Subclasses return the display text. The value passed in is never null.
        /// </summary>
        protected abstract string GenerateFormattedDescriptionString(T value, CultureInfo culture);
    }
}
