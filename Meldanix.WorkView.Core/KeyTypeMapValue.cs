using System;

using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Keytype keyword value.
    /// </summary>
    public class KeyTypeMapValue : IKeyTypeMapValue
    {
        /// <summary>
        /// Creation method
        /// </summary>
        public KeyTypeMapValue(long keytypeNum, wvOperator op, string value)
        {
            this.KeytypeNum = keytypeNum;
            this.Operator = op;
            // A null value is stored as an empty string, so Value is never null straight after
            // construction. The setter still accepts null later.
            this.Value = (value == null) ? string.Empty : value;
        }

        /// <summary>
        /// Keytype number.
        /// </summary>
        public long KeytypeNum { get; set; }

        /// <summary>
        /// Which operator to use for this value.
        /// </summary>
        public wvOperator Operator { get; set; }

        /// <summary>
        /// The WorkView operator converted to an operator for the Keyword Record API.
        /// </summary>
        public KeywordOperator KeywordOperator
        {
            get
            {
                // Operators with no keyword equivalent are logged and then downgraded instead of
                // throwing. Near and Between become Equal, and NotNear becomes NotEqual.
                switch (Operator)
                {
                    case wvOperator.Equal:             // 0
                        return KeywordOperator.Equal;
                    case wvOperator.NotEqual:             // 1
                        return KeywordOperator.NotEqual;
                    case wvOperator.GreaterThan:             // 2
                        return KeywordOperator.GreaterThan;
                    case wvOperator.GreaterThanEqual:             // 3
                        return KeywordOperator.GreaterThanOrEqual;
                    case wvOperator.LessThan:             // 4
                        return KeywordOperator.LessThan;
                    case wvOperator.LessThanEqual:             // 5
                        return KeywordOperator.LessThanOrEqual;
                    case wvOperator.opNear:           // 6
                    case wvOperator.opBetween:        // 7
                        ErrorViewerWriter.WriteMessage(string.Format("Operator type ({0}) is not supported for keyword mappings. Defaulting to 'Equal'.", Operator.ToString()));
                        return KeywordOperator.Equal;
                    case wvOperator.opNotNear:        // 8
                        ErrorViewerWriter.WriteMessage(string.Format("Operator type ({0}) is not supported for keyword mappings. Defaulting to 'Not Equal'.", Operator.ToString()));
                        return KeywordOperator.NotEqual;
                    // Any other value, including an undefined cast, maps to Equal without logging.
                    default:
                        return KeywordOperator.Equal;
                }
            }
        }

        /// <summary>
        /// Keyword search value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Attempts to parse the value and return as a DateTime.
        /// If parse fails, the minimum datetime value is returned.
        /// </summary>
        /// <returns></returns>
        public DateTime GetValueAsDateTime()
        {
            // TryParse sets ret to DateTime.MinValue on failure, so an unparsable or empty value
            // yields MinValue. Parsing follows the current culture.
            var ret = DateTime.MinValue;
            DateTime.TryParse(this.Value, out ret);
            return ret;
        }
    }
}
