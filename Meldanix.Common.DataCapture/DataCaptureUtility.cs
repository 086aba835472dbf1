using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.DataCapture.Client;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Helpers over the data capture data types that the capture services share.
    /// </summary>
    public static partial class DataCaptureUtility
    {
        private static readonly CaptureDataTypes[] _companyCaptureTypes = { CaptureDataTypes.CompanyID };

        /// <summary>
        /// The capture data type numbers that hold a company (as stored in aikeywordmap.capturedatatypenum).
        /// </summary>
        public static List<long> GetCompanyCaptureTypes()
        {
            return _companyCaptureTypes.Select(t => (long)t).ToList();
        }

        /// <summary>
        /// Whether a mapping of this capture data type maps a company.
        /// </summary>
        public static bool IsCompanyCaptureTypeMapping(long captureDataTypeID)
        {
            return _companyCaptureTypes.Any(t => (long)t == captureDataTypeID);
        }
    

        /// <summary>
        /// A keyword of the extracted value's keyword type (one of <paramref name="documentType"/>'s)
        /// holding the value. A value that cannot be set on its keyword gives
        /// <see cref="KeywordSetterResult.NoStringMatch"/> in <paramref name="result"/> and a blank
        /// keyword; otherwise <paramref name="result"/> is left as it was. Dates are read in
        /// <paramref name="culture"/> (null: the current culture). Null when the value or its
        /// keyword type is missing.
        /// </summary>
        public static Keyword CreateKeyword(ISession session, IDocumentType documentType, ExtractedKeywordValue value, ref KeywordSetterResult result, CultureInfo culture)
        {
            if (session == null || documentType == null || value == null)
                return null;
            var keywordType = documentType.KeywordTypes.Find(value.KeywordTypeID) as KeywordType;
            if (keywordType == null)
                return null;
            Keyword keyword = KeywordType.CreateKeyword(session, keywordType);
            if (string.IsNullOrEmpty(value.Value))
                return keyword;
            string text = value.Value.Trim();
            System.DateTime date;
            if ((keywordType.DataType == Meldanix.Keywords.KeywordDataType.Date || keywordType.DataType == Meldanix.Keywords.KeywordDataType.DateTime)
                && System.DateTime.TryParse(text, culture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                keyword.SetValue(date);
            }
            else if (!keyword.TrySetNormalizedString(text))
            {
                result = KeywordSetterResult.NoStringMatch;
            }
            return keyword;
        }
    }
}
