/*
 * Base results type for keyword dataset queries. It holds the session and keyword type that every
 * derived result set uses to create keywords, and it offers a shared helper that turns a raw
 * dataset string into a keyword value. KeywordDataSet constructs it directly wherever a query is
 * refused or has no configured source.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core
{
    /// <summary>The results object for retrieving keyword dataset values.</summary>
    public class KeywordDataSetResults :
        KeywordResults
    {
        /// <summary>
        /// Shared with subclasses, which use both of these to create a keyword for each row they
        /// produce.
        /// </summary>
        protected Session _session;
        protected KeywordType _keywordType;

        /// <summary>Create an instance of a typed data results object.</summary>
        public KeywordDataSetResults(Session session, KeywordType kt)
        {
            _session = session;
            _keywordType = kt;
        }

        /// <summary>Sets the value of the keyword validating value constraints</summary>
        /// <param name="session">The session to use for querying and conversion.</param>
        /// <param name="keyword">The keyword to set the value for.</param>
        /// <param name="keywordType">The keyword type</param>
        /// <param name="value">The value to set the keyword to</param>
        protected static void setKeywordValue(
            Session session,
            Keyword keyword,
            KeywordType keywordType,
            string value)
        {
            // A null or empty value leaves the keyword untouched, so the caller still gets a
            // keyword, just with no value set.
            if (!string.IsNullOrEmpty(value))
            {
                var toFormat = string.Empty;
                switch (keywordType.DataType)
                {
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // Date strings are parsed using the configured short date and short time
                        // patterns. On success they are rewritten in the short date format for
                        // Date types, or the short time-with-seconds format for DateTime types,
                        // before being handed to the normalized setter. A string that does not
                        // parse is passed on unchanged.
                        var dateTimeFormatInfo = new DateTimeFormatInfo();
                        dateTimeFormatInfo.ShortDatePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortDate);
                        dateTimeFormatInfo.ShortTimePattern = DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortTime);
                        DateTime date;

                        if (DateTime.TryParse(value, dateTimeFormatInfo, DateTimeStyles.None, out date))
                        {
                            toFormat = keywordType.DataType == KeywordDataType.Date ?
                                DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortDate) :
                                DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortTimeAndSeconds);
                            value = date.ToString(toFormat, dateTimeFormatInfo);
                        }
                        break;
                }

                // A rejected value is logged, not thrown, so one bad row does not stop
                // enumeration. The log gives the keyword type id, plus the attempted format when a
                // date was reformatted; toFormat stays empty unless a date parsed.
                if(!keyword.TrySetNormalizedString(value))
                {
                    ErrorViewerWriter.Write(0,
                        "Value: '"
                        + value
                        + "' could not be set on keyword type #"
                        + keywordType.ID.ToString()
                        + (toFormat != string.Empty ? ". Attempted format: '" + toFormat + "'" : string.Empty),
                        Microsoft.Extensions.Logging.LogLevel.Error);
               }
            }
        }
    }
}
