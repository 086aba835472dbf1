/*
 * Checks a raw attribute value against the rules for its WorkView attribute type before it is
 * stored. IsValid picks a private validator by attribute.Type. Each validator returns a bool and
 * at most one message through an out string, which IsValid wraps in a fresh list. Null or empty
 * values pass every validator, leaving required-field checks to other code. Parsing uses the
 * current culture, and several validators also write their message to DiagnosticsLogger.
 */
using Meldanix.Common.Core.WorkView;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using System;
using Object = System.Object;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    public class ValidationHelper
    {
        /// <summary>
        /// errorMessages is always a new list and gets at most one entry: the validator's message
        /// on failure, or the unsupported-type message. Choice lists, long text, relations and
        /// object reference lists pass without any check. Any type not named in the switch is
        /// rejected outright.
        /// </summary>
        internal static bool IsValid(Session session, IAttribute attribute, object value, out List<string> errorMessages)
        {
            bool isValid = true;
            errorMessages = new System.Collections.Generic.List<string>();

            string errorMessage = "";

            switch (attribute.Type)
            {
                case AttributeType.Boolean:
                    isValid = validateBoolean(attribute, value, out errorMessage);
                    break;
                case AttributeType.Text:
                    isValid = validateMaxLength(attribute, value, out errorMessage);
                    break;
                case AttributeType.Currency:
                    isValid = validateCurrency(attribute, value, out errorMessage);
                    break;
                case AttributeType.Date:
                    isValid = validateDate(session, attribute, value, out errorMessage);
                    break;
                case AttributeType.DateTime:
                    isValid = validateDateTime(session, attribute, value, out errorMessage);
                    break;
                case AttributeType.Float:
                case AttributeType.Decimal:
                    isValid = validateFloatAndDecimal(attribute, value, out errorMessage);
                    break;
                case AttributeType.ShortInt:
                case AttributeType.Unsigned:
                    isValid = validateInteger(attribute, value, out errorMessage);
                    break;
                case AttributeType.UserDefinedChoiceList:
                case AttributeType.LongText:
                    break;
                case AttributeType.Relation:
                case AttributeType.ObjectReferenceList:
                    break;
                default:
                    errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_UNSUPPORTEDTYPE");
                    errorMessages.Add(errorMessage);
                    return false;
            }

            if (!isValid)
            {
                errorMessages.Add(errorMessage);
            }

            return isValid;
        }

        /// <summary>
        /// Passes when the value is empty, when DataLen is 0 or when the type is LongText.
        /// Otherwise it measures the value with StringUtils.GetByteCount and compares that count,
        /// not the character count, with DataLen. For example, DataLen 10 with a count of 12 fails,
        /// and both numbers go into the localized message.
        /// </summary>
        private static bool validateMaxLength(IAttribute attribute, Object value, out string errorMessage)
        {
            errorMessage = "";
            bool isValid = false;
            int byteCount = 0;

            if (value == null || value.ToString().Length == 0 || attribute.DataLen == 0 || attribute.Type == AttributeType.LongText)
            {
                isValid = true;
            }

            if (!isValid)
            {
                byteCount = Meldanix.StringUtils.GetByteCount(value.ToString());
                isValid = (byteCount <= attribute.DataLen);
            }

            if (!isValid)
            {
                errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_MAXLENGTHTOOLONG", attribute.DataLen, byteCount);
            }

            return isValid;
        }

        /// <summary>
        /// Only a FormatException from StandardizeBooleanLiteral marks the value invalid. Its
        /// return value is not kept, and any other exception type passes up to the caller.
        /// </summary>
        private static bool validateBoolean(IAttribute attribute, Object value, out string errorMessage)
        {
            errorMessage = "";
            bool isValid = true;

            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            try
            {
                WorkViewUtility.StandardizeBooleanLiteral(value);
            }
            catch (FormatException)
            {
                errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDBOOLEAN");
                isValid = false;
            }

            return isValid;
        }

        private static bool validateCurrency(IAttribute attribute, Object value, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";

            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            string val = value.ToString();

            // Normalizes the text before parsing. It removes the current culture's currency symbol
            // and group separator, then replaces the currency decimal separator with "." if the
            // two differ. Under en-US, "$1,234.50" becomes "1234.50".
            string currentCurrencyDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            string currencyGroupSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
            string currencySymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
            decimal cMaxCurrency = AttributeValueCurrency.MAX_CURRENCY;

            if (val.IndexOf(currencySymbol) >= 0)
            {
                val = val.Replace(currencySymbol, "");
            }
            if (val.IndexOf(currencyGroupSeparator) >= 0)
            {
                val = val.Replace(currencyGroupSeparator, "");
            }
            if (currentCurrencyDecimalSeparator != CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator && val.IndexOf(currentCurrencyDecimalSeparator) >= 0)
            {
                val = val.Replace(currentCurrencyDecimalSeparator, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            }

            decimal num = new decimal(0);
            // Fails when the text does not parse or when its absolute value reaches MAX_CURRENCY,
            // so the bound itself is rejected.
            if (!decimal.TryParse(val, System.Globalization.NumberStyles.Currency, CultureInfo.CurrentCulture, out num) || (Math.Abs(num) >= cMaxCurrency))
            {
                errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDCURRENCY");
                isValid = false;
            }

            return isValid;
        }

        private static bool validateInteger(IAttribute attribute, Object value, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";

            // No Value specified - let required check catch it
            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            string val = value.ToString();

            // Only the current culture's currency group separator is removed before parsing as a
            // long, so under en-US "3,000,000,000" becomes 3000000000.
            string currentCurrencyGroupSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;

            if (val.IndexOf(currentCurrencyGroupSeparator) >= 0)
            {
                val = val.Replace(currentCurrencyGroupSeparator, "");
            }

            long testVal = 0;
            // Any value that fits a long is accepted for Unsigned. ShortInt must also lie within
            // the int range, so 3000000000 parses but is rejected for ShortInt. Text that does not
            // parse as a long fails with a fixed English message instead of a localized one.
            if (long.TryParse(val, out testVal))
            {
                if (attribute.Type == AttributeType.ShortInt)
                {
                    if (testVal > int.MaxValue)
                    {
                        isValid = false;
                        errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDINTEGER_UNDERFLOW");
                    }
                    else if (testVal < int.MinValue)
                    {
                        isValid = false;
                        errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDINTEGER_OVERFLOW");
                    }
                }
            }
            else
            {
                isValid = false;
                errorMessage = "Invalid integer value";
            }

            // Any failure message is also written to DiagnosticsLogger.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                DiagnosticsLogger.WriteErrorMessage(errorMessage);
            }

            return isValid;
        }

        /// <summary>
        /// Accepts anything DateTime.TryParse reads under the current thread culture. The parsed
        /// value is not kept, so only the format is checked, and a failure is also logged.
        /// </summary>
        private static bool validateDate(Session session, IAttribute attribute, Object value, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";

            // No Value specified - let required check catch it
            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            DateTime parsedValue;
            if (!DateTime.TryParse(value.ToString(), Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out parsedValue))
            {
                errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDDATE");
                isValid = false;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                DiagnosticsLogger.WriteErrorMessage(errorMessage);
            }

            return isValid;
        }

        /// <summary>
        /// Same check as validateDate, differing only in the localized message key.
        /// </summary>
        private static bool validateDateTime(Session session, IAttribute attribute, Object value, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";

            // No Value specified - let required check catch it
            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            DateTime parsedValue;
            if (!DateTime.TryParse(value.ToString(), Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out parsedValue))
            {
                errorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDDATETIME");
                isValid = false;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                DiagnosticsLogger.WriteErrorMessage(errorMessage);
            }

            return isValid;
        }

        /// <summary>
        /// Validates Float and Decimal values in three stages. First it parses the value and checks
        /// its magnitude or digit count. Next it counts fractional digits and settles the allowed
        /// precision. Last, a check shared by both types compares those digits with the precision.
        /// On failure it builds a detailed English message, which is logged, and a localized short
        /// one, which replaces it for the caller.
        /// </summary>
        private static bool validateFloatAndDecimal(IAttribute attribute, Object value, out string errorMessage)
        {
            bool isValid = true;
            errorMessage = "";
            string shortErrorMessage = "";

            // No Value specified - let required check catch it
            if (value == null || value.ToString().Length == 0)
            {
                return true;
            }

            string val = value.ToString();

            if (value.GetType() == typeof(double))
            {
                //we want the full value. ToString() on a double will scientific notation to very large numbers.
                val = ((double)value).ToString("R");
            }

            // Replace the Numeric Group Separator with an empty value.
            string currentNumberGroupSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;

            if (val.IndexOf(currentNumberGroupSeparator) >= 0)
            {
                val = val.Replace(currentNumberGroupSeparator, "");
            }

            // decimalDigits counts fractional digits without trailing zeros and stays 0 if an
            // earlier stage fails. maxPrecisionForType starts at the type's maximum from
            // WorkViewUtilities and may be narrowed to attribute.DataLen further down.
            int decimalDigits = 0;
            var maxPrecisionForType = WorkViewUtilities.GetMaxPrecisionForType(attribute.Type);
            var minPrecisionForType = WorkViewUtilities.GetMinPrecisionForType(attribute.Type);
            var cMaxDecimalDigits = AttributeValueDecimal.MAX_DECIMAL_DIGITS;
            var cMaxFloat = AttributeValueFloat.MAX_FLOAT;

            if (attribute.Type == AttributeType.Float)
            {
                double dVal = 0.0;

                // A Float value must parse under the current culture with NumberStyles.Float, and
                // its absolute value must stay below MAX_FLOAT; reaching the bound fails.
                if (double.TryParse(val, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out dVal))
                {
                    if (Math.Abs(dVal) >= cMaxFloat)
                    {
                        isValid = false;
                        errorMessage = string.Format("Value of '{0}' is greater than '{1}' (max value allowed for '{2}' (#{3}))", dVal.ToString(), cMaxFloat.ToString(), attribute.Name, attribute.ID);
                        shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDTOOMANYDIGITS");
                    }

                    if (isValid)
                    {
                        // Determine number of decimal digits
                        string localDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // Fractional digits are counted from the parsed double's own ToString in
                        // the current culture, not from the input. So under en-US, "3.1400"
                        // becomes 3.14 and counts 2 digits.
                        int indexOfDecimalSeparator = dVal.ToString().IndexOf(localDecimalSeparator);

                        if (indexOfDecimalSeparator >= 0 && dVal.ToString().Length > indexOfDecimalSeparator + 1)
                        {
                            decimalDigits = dVal.ToString().Substring(indexOfDecimalSeparator + 1).TrimEnd(new char[] { '0' }).Length;
                        }

                        // DataLen replaces the type maximum only when SpecifyFloatPrecision is set
                        // and DataLen lies within the type's min to max range. Otherwise the type
                        // maximum stays.
                        if (attribute.SpecifyFloatPrecision && attribute.DataLen >= minPrecisionForType && attribute.DataLen <= maxPrecisionForType)
                        {
                            maxPrecisionForType = attribute.DataLen;
                        }
                    }
                }
                else
                {
                    isValid = false;
                    errorMessage = string.Format("An Error occured while setting the value of an AttributeValue of type: Floating Point. (Attribute: {0} (#{1}); value=[{2}])", attribute.Name, attribute.ID, val);
                    shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDVALUE");
                }
            }
            else if (attribute.Type == AttributeType.Decimal)
            {
                decimal dVal = 0;

                // decimal.TryParse keeps trailing zeros in the scale. The total digit count is the
                // invariant string length minus one for a minus sign and one for the point. For
                // example, "-123.450" has 8 characters and so 6 digits, which are checked against
                // MAX_DECIMAL_DIGITS.
                if (decimal.TryParse(val, out dVal))
                {
                    string dString = dVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    int countAllDigits = dString.Length;

                    // Strip out - if exists
                    if (dString.IndexOf('-') != -1)
                    {
                        countAllDigits--;
                    }
                    // Strip out . if exists
                    if (dString.IndexOf('.') != -1)
                    {
                        countAllDigits--;
                    }

                    if (countAllDigits > cMaxDecimalDigits)
                    {
                        isValid = false;
                        errorMessage = string.Format("Value of '{0}' is longer than {1} digits (max precision allowed for '{2}' (#{3}))", val, cMaxDecimalDigits, attribute.Name, attribute.ID);
                        shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDTOOMANYDIGITS");
                    }

                    if (isValid)
                    {
                        // Determine number of decimal digits
                        string localDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // countTrailingDigits receives the length of the text before the current
                        // culture's decimal separator, or of the whole string when there is no
                        // separator. For 12345.678 under en-US it is 5, and decimalDigits is 3.
                        int indexOfDecimalSeparator = dVal.ToString().IndexOf(localDecimalSeparator);
                        int countTrailingDigits = 0;

                        if (indexOfDecimalSeparator >= 0 && dVal.ToString().Length > indexOfDecimalSeparator + 1)
                        {
                            var trailingDigits = dVal.ToString().Substring(0, indexOfDecimalSeparator);
                            trailingDigits.TrimStart(new char[] { '0' });
                            countTrailingDigits = trailingDigits.Length;
                            decimalDigits = dVal.ToString().Substring(indexOfDecimalSeparator + 1).TrimEnd(new char[] { '0' }).Length;
                        }
                        else if (indexOfDecimalSeparator == -1 || dVal.ToString().EndsWith(localDecimalSeparator))
                        {
                            var valString = dVal.ToString();
                            if (indexOfDecimalSeparator != -1)
                            {
                                valString = valString.Substring(0, valString.Length - 1);
                            }
                            valString.TrimStart(new char[] { '0' });
                            countTrailingDigits = valString.Length;
                        }

                        // For Decimal, DataLen narrows the precision whenever it lies within the
                        // type's min to max range; no SpecifyFloatPrecision flag is involved.
                        if (attribute.DataLen >= minPrecisionForType && attribute.DataLen <= maxPrecisionForType)
                        {
                            maxPrecisionForType = attribute.DataLen;
                        }

                        // The length counted above may not exceed MAX_DECIMAL_DIGITS minus the
                        // precision, so a larger precision leaves fewer places for it. Before
                        // failing, val is padded with zeros up to the precision for the logged
                        // message only. With precision 2, "12.5" is shown as "12.50".
                        if (countTrailingDigits > (cMaxDecimalDigits - maxPrecisionForType))
                        {
                            if (decimalDigits < maxPrecisionForType)
                            {
                                for (int i = 0; i < (maxPrecisionForType - decimalDigits); i++)
                                {
                                    val += "0";
                                }
                            }
                            isValid = false;
                            errorMessage = string.Format("Value of '{0}' is longer than {1} digits (max precision allowed for '{2}' (#{3}))", val, cMaxDecimalDigits, attribute.Name, attribute.ID);
                            shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDTOOMANYDIGITS");
                        }
                    }
                }
                else
                {
                    isValid = false;
                    errorMessage = string.Format("An error occurred while setting the value of an AttributeValue of type: Decimal. (Attribute: {0} (#{1}); value=[{2}])", attribute.Name, attribute.ID, val);
                    shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDVALUE");
                }
            }

            // Shared by both types: more fractional digits than the settled precision fails. With
            // precision 2, 3.145 counts 3 digits and is rejected. The check runs after the
            // type-specific checks and, when it fails, replaces any message they set.
            if (decimalDigits > maxPrecisionForType)
            {
                isValid = false;
                errorMessage = string.Format("Value of '{0}' has more decimal places than the maximum allowed for '{1}' (#{2}), which is {3} decimal places.", val, attribute.Name, attribute.ID, maxPrecisionForType);
                shortErrorMessage = Strings.GetString("STR_RC_WV_MOBILE_VH_INVALIDTOOMANYDIGITS");
            }

            // The detailed English text goes to DiagnosticsLogger first. The caller then receives
            // the localized short message, so users see the short form while the log keeps the
            // value, the attribute name and its ID.
            if (!isValid)
            {
                DiagnosticsLogger.WriteErrorMessage(errorMessage);
                if (!string.IsNullOrEmpty(errorMessage) && !string.IsNullOrEmpty(shortErrorMessage))
                {
                    errorMessage = shortErrorMessage;
                }
            }

            return isValid;
        }
    }
}
