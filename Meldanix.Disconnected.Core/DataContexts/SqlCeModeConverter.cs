/*
 * Converts SqlCeMode values to and from the spaced words used by the Mode keyword of SQL Server
 * Compact connection strings. It derives from EnumConverter, so any case it doesn't handle falls
 * to the base converter. ConvertTo spells out the four known members, and ConvertFrom removes
 * spaces so that the base converter can parse member names.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// Turns a SqlCeMode into the value of the Mode keyword of a SQL Server Compact connection
    /// string ("Read Write", "Read Only", "Exclusive", "Shared Read"), and back.
    /// </summary>
    internal sealed class SqlCeModeConverter : EnumConverter
    {
        public SqlCeModeConverter()
            : base(typeof(SqlCeMode))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is SqlCeMode)
            {
                switch ((SqlCeMode)value)
                {
                    case SqlCeMode.ReadWrite:
                        return "Read Write";
                    case SqlCeMode.ReadOnly:
                        return "Read Only";
                    case SqlCeMode.Exclusive:
                        return "Exclusive";
                    case SqlCeMode.SharedRead:
                        return "Shared Read";
                }
            }
            // Other target types, and values outside the four cases, fall through to
            // EnumConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // Removing every space turns "Read Only" into "ReadOnly", which EnumConverter
                // parses as a member name. Input that is already unspaced passes through
                // unchanged.
                return base.ConvertFrom(context, culture, text.Replace(" ", string.Empty));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
