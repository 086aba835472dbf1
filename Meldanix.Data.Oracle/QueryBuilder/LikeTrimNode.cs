/*
 * Base for nodes placed around a column in a LIKE comparison that decide whether the column needs
 * a right trim. The check applies only to Char and NChar types. It uses the constructor's like
 * argument or, if that is null, peeks at the next passed-in value without removing it, leaving the
 * entry for a later node to dequeue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Query node that contains both query strings and parameters, allowing for behavior that could
    /// affect the entire query, such as wild card or parameter swapping.
    /// </summary>
    internal abstract class LikeTrimNode : QueryNode
    {
        #region Private Members

        private readonly OracleDataType _dataType;
        private string _likeValue;

        #endregion

        #region Internal Methods

        public LikeTrimNode(OracleDataType dataType, string value)
        {
            _dataType = dataType;
            _likeValue = value;
        }
        #endregion

        #region Private Methods

        private string getLikeArgument(Queue<object> passedInValues)
        {
            if (_likeValue == null && passedInValues != null && passedInValues.Count > 0)
            {
                // Peek rather than Dequeue, so the value is not consumed here.
                var arg = passedInValues.Peek();
                return arg != null ? Convert.ToString(arg, CultureInfo.InvariantCulture) : null;
            }
            return _likeValue;
        }

        #endregion

        #region protected Methods

        protected bool isRightTrimNeeded(Queue<object> passedInValues)
        {
            if (_dataType.Equals(OracleDataType.Char) || _dataType.Equals(OracleDataType.NChar))
            {
                var likeArg = getLikeArgument(passedInValues);

                // A trim is needed unless the last '*' is the final character. "AB*" needs none,
                // while "AB" (-1 vs 1) and "A*B" (1 vs 2) do; an empty argument gives -1 on both
                // sides and needs none.
                return likeArg.LastIndexOf('*') != likeArg.Length - 1;
            }
            return false;
        }

        #endregion
    }
}
