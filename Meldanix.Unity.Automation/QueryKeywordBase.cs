using System;
using System.Collections.Generic;
using Meldanix.Canvas.Automation;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Abstract class that adds keyword querying to any query.
    /// </summary>
    /// <typeparam name="T">The type of the query class that inherits this one.</typeparam>
    public abstract class QueryKeywordBase<T> : Base
        where T : QueryKeywordBase<T>
    {
        #region Fields

        /// <summary>
        /// Insertion order is kept, and each constraint's connector applies in that order. Adding
        /// the same keyword twice gives two constraints.
        /// </summary>
        private readonly List<KeywordConstraint> _keywords = new List<KeywordConstraint>();

        #endregion

        #region Constructor

        internal QueryKeywordBase() { }

        #endregion

        #region Properties

        internal IEnumerable<KeywordConstraint> Keywords
        {
            get { return _keywords; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add a keyword to the query.
        /// </summary>
        /// <param name="keyword">The keyword to add to the query.</param>
        /// <returns>The current object instance.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="keyword"/> specified is <c>null</c>.</exception>
        public T AddKeyword(Keyword keyword)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(keyword, nameof(keyword));

            // With this overload Connector and Operator keep whatever KeywordConstraint sets by
            // default.
            _keywords.Add(CreateNewKeywordConstraint(keyword));

            return this as T;
        }

        /// <summary>
        /// Add a keyword and operator to the query.
        /// </summary>
        /// <param name="keyword">The keyword to add to the query.</param>
        /// <param name="op">The operator to default to.</param>
        /// <param name="re">The relation of the keyword.</param>
        /// <returns>The current object instance.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="keyword"/> specified is <c>null</c>.</exception>
        public T AddKeyword(Keyword keyword, KeywordOperator op, KeywordRelation re)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(keyword, nameof(keyword));

            var kw = CreateNewKeywordConstraint(keyword);
            // Relations and operators that are not mapped become -1, which is passed on and not
            // rejected here.
            kw.Connector = GetConnectorValue(re);
            kw.Operator = GetOperatorValue(op);

            _keywords.Add(kw);

            return this as T;
        }

        private static KeywordConstraint CreateNewKeywordConstraint(Keyword keyword)
        {
            // A blank keyword is sent as an empty string instead of a formatted value.
            var kw = new KeywordConstraint(keyword.KeywordType.ID, keyword.IsBlank ? string.Empty : GetFormattedKeywordValue(keyword));
            // A currency format ID is attached only when the keyword has one.
            if (keyword.CurrencyFormat != null)
            {
                kw.CurrencyFormatID = keyword.CurrencyFormat.ID;
            }

            return kw;
        }

        private static KeywordConstraint.ConnectorValue GetConnectorValue(KeywordRelation re)
        {
            switch (re)
            {
                case KeywordRelation.And:
                    return KeywordConstraint.ConnectorValue.And;
                case KeywordRelation.Or:
                    return KeywordConstraint.ConnectorValue.Or;
                case KeywordRelation.XOr:
                    return KeywordConstraint.ConnectorValue.Xor;
                default:
                    // Sentinel for an unmapped relation, left for the receiving side to interpret.
                    return (KeywordConstraint.ConnectorValue)(-1);
            }
        }

        private static string GetFormattedKeywordValue(Keyword keyword)
        {
            switch (keyword.KeywordType.DataType)
            {
                case KeywordDataType.Date:
                    // Date keywords drop the time, so 5 March 2024 14:30 becomes "2024-03-05". The
                    // 24-hour pattern below gives "2024-03-05 14:30:00".
                    return keyword.DateTimeValue.ToString("yyyy-MM-dd");
                case KeywordDataType.DateTime:
                    return keyword.DateTimeValue.ToString("yyyy-MM-dd HH:mm:ss");
                default:
                    // Every other data type uses the keyword's own ToString.
                    return keyword.ToString();
            }
        }

        private static KeywordConstraint.OperatorValue GetOperatorValue(KeywordOperator op)
        {
            switch (op)
            {
                case KeywordOperator.Equal:
                    return KeywordConstraint.OperatorValue.Equal;
                case KeywordOperator.GreaterThan:
                    return KeywordConstraint.OperatorValue.GreaterThan;
                case KeywordOperator.GreaterThanEqual:
                    return KeywordConstraint.OperatorValue.GreaterThanEqual;
                case KeywordOperator.LessThan:
                    return KeywordConstraint.OperatorValue.LessThan;
                case KeywordOperator.LessThanEqual:
                    return KeywordConstraint.OperatorValue.LessThanEqual;
                case KeywordOperator.Like:
                    return KeywordConstraint.OperatorValue.Like;
                case KeywordOperator.NotEqual:
                    return KeywordConstraint.OperatorValue.NotEqual;
                default:
                    // Sentinel for an unmapped operator, left for the receiving side to interpret.
                    return (KeywordConstraint.OperatorValue)(-1);
            }
        }

        #endregion
    }
}
