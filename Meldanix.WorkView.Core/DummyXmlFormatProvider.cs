/*
 * Two IXmlFormatProvider implementations turn raw attribute values into typed values. The dummy
 * provider passes every value through. LobXmlFormatProvider converts by attribute type:
 * FixedNumber becomes double, BCD and AutoInc become decimal, and JulianDate and DateTime become
 * UTC DateTime values, all parsed with the invariant culture. A null value succeeds with a null
 * result. A value that fails to parse returns false with a null output.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Does no conversion at all, so every value succeeds as given.
    /// </summary>
    internal class DummyXmlFormatProvider : IXmlFormatProvider
    {
        public bool TryGetFormattedValue(IAttribute attributeData, object valueToFormat, out object formattedValue)
        {
            // Unformatted, tell caller the format was sucessful.
            formattedValue = valueToFormat;
            return true;
        }
    }

    internal class LobXmlFormatProvider : IXmlFormatProvider
    {
        /// <summary>
        /// Supplies the ERP date format that JulianDate values fall back to.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        public LobXmlFormatProvider(ILegacyWorkView legacyWorkView)
        {
            _legacyWorkView = legacyWorkView;
        }

        public bool TryGetFormattedValue(IAttribute attributeData, object valueToFormat, out object formattedValue)
        {
            bool retVal = false;
            formattedValue = null;

            // Null counts as a successful format, so missing values are never reported as
            // failures.
            if (valueToFormat == null)
            {
                formattedValue = null;
                return true;
            }

            // retVal stays false unless a parse below succeeds or the type has no special
            // handling.
            switch (attributeData.Type)
            {
                case AttributeType.FixedNumber:
                    {
                        double value;
                        // NumberStyles.Any accepts group separators, a sign, an exponent and
                        // surrounding spaces, so "1,234.5" becomes 1234.5 under the invariant
                        // culture.
                        if (double.TryParse(valueToFormat.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value)) 
                        {
                            formattedValue = value;
                            retVal = true;
                        }
                        break;
                    }
                case AttributeType.BCD:
                case AttributeType.AutoInc:
                    {
                        // Uses decimal instead of double, so these values keep their exact digits.
                        decimal value;
                        if (decimal.TryParse(valueToFormat.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value)) 
                        {
                            formattedValue = value;
                            retVal = true;
                        }
                        break;
                    }
                case AttributeType.JulianDate:
                    {
                        // We may need to attept to parse a DateTime in the "proper" erp format if the non-timezone  way fails.
                        DateTime value;
                        // AssumeUniversal treats a string without an offset as UTC, and
                        // AdjustToUniversal converts an offset into UTC, so "10:00+02:00" yields
                        // 08:00 with Kind Utc.
                        if (DateTime.TryParse(valueToFormat.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value))
                        {
                            formattedValue = value;
                            retVal = true;
                        }
                        else if (DateTime.TryParseExact(valueToFormat.ToString(), _legacyWorkView.Config_GetErpDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value)) 
                        {
                            // Reached only when the general parse fails and the string matches the
                            // configured ERP format exactly, under the same UTC rules.
                            formattedValue = value;
                            retVal = true;
                        }
                        break;
                    }
                case AttributeType.DateTime: 
                    {
                      // Our iWP WebApi device does not allways return local system time, 
                      // so lets be consitent with what we get back
                        DateTime value;
                        // Same UTC handling as JulianDate but with no ERP fallback, so a string in
                        // another format fails.
                        if (DateTime.TryParse(valueToFormat.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out value)) 
                        {
                            formattedValue = value;
                            retVal = true;
                        }
                        break;
                    }
                default:
                    {
                        // Unformatted...just send along the value.
                        formattedValue = valueToFormat;
                        // Types without special handling always succeed with the original object.
                        retVal = true;
                        break;
                    }
            }

            return retVal;
        }
    }
}
