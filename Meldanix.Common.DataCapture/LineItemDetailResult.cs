using System.Reflection;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Keywords;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The values extracted from one line item of an AP document, one property per AP field.
    /// </summary>
    public class LineItemDetailResult
    {
        public string LineNumber { get; set; }

        /// <summary>
        /// The name of the line item field that holds values of an AP data type, or null when the
        /// type is no line item field.
        /// </summary>
        public static string GetAPFieldNameBasedOnAPCaptureType(APDataTypes apDataType)
        {
            switch (apDataType)
            {
                case APDataTypes.LineNumber:
                    return nameof(LineNumber);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The value of the field <paramref name="apFieldName"/> of a line item as a keyword value
        /// of <paramref name="keywordTypeId"/>; null when the line item has no such field or value.
        /// </summary>
        public static APLineItemKeywordValue GetAPLineItemKeyowrdValue(string apFieldName, LineItemDetailResult lineItemDetail, long keywordTypeId, KeywordDataType dataType)
        {
            if (lineItemDetail == null || string.IsNullOrEmpty(apFieldName))
            {
                return null;
            }
            PropertyInfo field = typeof(LineItemDetailResult).GetProperty(apFieldName, BindingFlags.Public | BindingFlags.Instance);
            var value = field?.GetValue(lineItemDetail, null) as string;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return new APLineItemKeywordValue { KeywordTypeID = keywordTypeId, Value = value };
        }
    }
}
