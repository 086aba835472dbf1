/*
 * Turns a keyword type ID and a string into a keyword value, looking the type up in the configured
 * data source. ValidateKeywordValue and CreateKeywordValue share the same path: find the type,
 * create an empty value, normalise the string and set it. Validation builds the value without a
 * session and discards it, so only a thrown exception reports bad input. Date and DateTime strings
 * are parsed with the invariant culture in one format and rewritten in another before being set;
 * every other data type passes through unchanged.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Keywords;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IKeywordValueProvider"/>
    internal sealed class CoreKeywordValueProvider : IKeywordValueProvider
    {
        public CoreKeywordValueProvider(IDataSourceProvider dataSourceProvider)
        {
            Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));

            // Captured once at construction and used for every keyword type lookup in
            // ensureKeywordType.
            DataSourceName = dataSourceProvider.DataSourceName;
        }

        #region IKeywordValueProvider Members

        public string DataSourceName { get; }

        public void ValidateKeywordValue(long keywordTypeID, string value)
        {
            KeywordType keywordType = ensureKeywordType(keywordTypeID);

            // The value is built without a session, and after population it is dropped; the method
            // returns nothing.
            IKeywordValue keywordValue = KeywordValueUtility.CreateKeywordValue(keywordType);

            populateKeywordValue(keywordType, keywordValue, value);
        }

        public IKeywordValue CreateKeywordValue(ISession session, long keywordTypeID, string value)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            KeywordType keywordType = ensureKeywordType(keywordTypeID);

            IKeywordValue keywordValue = keywordType.CreateKeywordValue(session);

            populateKeywordValue(keywordType, keywordValue, value);

            return keywordValue;
        }

        #endregion // IKeywordValueProvider Members

        private KeywordType ensureKeywordType(long keywordTypeID)
        {
            KeywordType keywordType = KeywordType.FromID(DataSourceName, keywordTypeID);
            // An unknown ID fails the call with a message naming that ID, so callers never receive
            // a null type.
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType), FormattableString.Invariant($"Could not locate a keyword type with ID '{keywordTypeID}'."));
            return keywordType;
        }

        private IKeywordValue populateKeywordValue(KeywordType keywordType, IKeywordValue keywordValue, string value)
        {
            string normalizedValue = getNormalizedValue(keywordType, value);
            // FailureOptions.Throw is passed and the boolean result is not checked, so this method
            // depends on that option to surface a rejected value.
            keywordValue.TrySetNormalizedValue(normalizedValue, Meldanix.FailureOptions.Throw);

            return keywordValue;
        }

        // Create a normalized string from the value if needed
        private static string getNormalizedValue(KeywordType keywordType, string value)
        {
            string normalizedValue;

            KeywordDataType dataType = keywordType.DataType;
            // Only Date and DateTime values are reformatted. A string that does not match the From
            // format throws InvalidOperationException, with a message naming the keyword type ID,
            // the value and the required format.
            if (dataType == KeywordDataType.Date || dataType == KeywordDataType.DateTime)
            {
                DateTimeFormatValues formats = getDateTimeFormats(keywordType.DataType);
                if (!DateTimeFormatUtility.TryParseDateFormat(CultureInfo.InvariantCulture, value, formats.From, out DateTime parsedDate))
                {
                    string dateFormat = formats.From.GetDateFormatStringForTheInvariantCulture();
                    // Immediately throw, cannot use ROI context here
                    throw new InvalidOperationException(FormattableString.Invariant($"For keyword type ID '{keywordType.ID}', the value '{value}' could not be parsed using required format '{dateFormat}'."));
                }
                normalizedValue = parsedDate.ToStringInvariant(formats.To);
            }
            else
            {
                normalizedValue = value;
            }

            return normalizedValue;
        }

        /// <summary>
        /// Maps each date data type to its parse (From) and output (To) formats. getNormalizedValue
        /// calls it only for Date and DateTime, so the default branch is not reached from there.
        /// </summary>
        private static DateTimeFormatValues getDateTimeFormats(KeywordDataType dataType)
        {
            DateTimeFormatValues formats;
            switch (dataType)
            {
                case KeywordDataType.Date:
                    formats = new DateTimeFormatValues { From = DateTimeFormat.YearMonthDayDashedWithUnspecifiedKind, To = DateTimeFormat.YearMonthDayWithUnspecifiedKind };
                    break;
                case KeywordDataType.DateTime:
                    formats = new DateTimeFormatValues { From = DateTimeFormat.YearMonthDayDashedWithTimeSeparatedByTSubDayIndependentOfKind, To = DateTimeFormat.YearMonthDayWithHourAndMillisecondIndependentOfKind };
                    break;
                default:
                    throw new InvalidOperationException(FormattableString.Invariant($"Cannot generate a date time formats for keyword data type '{dataType}'"));
            }
            return formats;
        }

        /// <summary>
        /// Pairs the format a date string must be parsed with (From) and the format it is rewritten
        /// in (To).
        /// </summary>
        private struct DateTimeFormatValues
        {
            internal DateTimeFormat From;
            internal DateTimeFormat To;
        }
    }
}
