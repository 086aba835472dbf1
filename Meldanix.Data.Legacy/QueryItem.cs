using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Helper class used to generate a SQL Query
    /// </summary>
    internal abstract class QueryItem
    {
        protected QueryItem()
        {
        }

        /// <summary>
        /// Next Query item in the chain, null if this is the last element of the chain
        /// </summary>
        internal QueryItem NextItem
        {
            get;
            set;
        }

        /// <summary>
        /// Builds the string starting with this QueryItem element, going forwards along the chain recursivley and returns a string of the entire query.
        /// </summary>
        /// <param name="values">The list of values that should be associated with the queryItem</param>
        /// <param name="aliasMap">
        ///     The AliasMap used for Join Tables
        ///     May be null if generating a non-join item
        /// </param>
        /// <param name="sb">The StringBuilder to append</param>
        /// <param name="providedParameters">The provided parameters</param>
        /// <param name="enumValid">Whether the provided enumerator is valid</param>
        protected abstract void Build(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb,
            IEnumerator<object> providedParameters, bool enumValid);

        /// <summary>
        /// Whether this item has a text to add to the where clause
        /// </summary>
        internal abstract bool IsEmpty
        {
            get;
        }

        /// <summary>
        /// Helper method to call the "Build()" method of the next query item
        /// </summary>
        /// <param name="values">The list of values that should be associated with the queryItem</param>
        /// <param name="aliasMap">
        ///     The AliasMap used for Join Tables
        ///     May be null if generating a non-join item
        /// </param>
        /// <param name="sb">The StringBuilder to append</param>
        /// <param name="providedParameters">The provided parameters</param>
        /// <param name="enumValid">Whether the provided enumerator is valid</param>
        protected void BuildNext(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb,
            IEnumerator<object> providedParameters, bool enumValid)
        {
            // Build the next item if it exists
            if (NextItem != null)
                NextItem.Build(props, values, aliasMap, sb, providedParameters, enumValid);
        }

        /// <summary>
        /// Gets the list of parameter infos starting with this QueryItem and going forwards along the chain recursivley, 
        /// building up a list of parameter info objects.
        /// </summary>
        /// <param name="aliasMap">
        ///     The AliasMap used for Join Tables
        ///     May be null if generating a non-join item
        /// </param>
        /// <param name="sb">The StringBuilder to append</param>
        /// <param name="providedParameters">The provided parameters</param>
        /// <param name="isEnumValid">Whether the provided enumerator is valid</param>
        /// <returns>A parameterInfo list of all the parameter infos in this chain</returns>
        internal IEnumerable<ParameterInfo> GetValues(DatabaseProperties props, AliasMap aliasMap, StringBuilder sb,
            IEnumerator<object> providedParameters, bool isEnumValid)
        {
            // Build fills this list in chain order, which matches the order of the "?"
            // placeholders in sb.
            List<ParameterInfo> vals = new List<ParameterInfo>();

            Build(props, vals, aliasMap, sb, providedParameters, isEnumValid);

            return vals;
        }
    }

    /// <summary>
    /// Helper types for building a sql query using a string builder and parameters
    /// </summary>
    internal class QueryStringItem : QueryItem
    {
        internal List<ParameterInfo> _values;
        internal StringBuilder _sb;

        internal QueryStringItem()
        {
            _values = new List<ParameterInfo>();
            _sb = new StringBuilder(64);
        }

        /// <summary>
        /// The builder is shared, not copied, so later appends to it change this item's text. The
        /// values are copied into a new list.
        /// </summary>
        internal QueryStringItem(StringBuilder sb, IEnumerable<ParameterInfo> values)
        {
            _sb = sb;
            _values = new List<ParameterInfo>(values);
        }

        /// <summary>
        /// The parameter info values associated with the StringBuilder
        /// </summary>
        public List<ParameterInfo> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// The StringBuilder hold the query Values 
        /// </summary>
        public StringBuilder Builder
        {
            get { return _sb; }
        }

        /// <summary>
        /// Appends this Query item and all Querry items further down the chain into the StringBuilder
        /// </summary>
        protected override void Build(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb,
            IEnumerator<object> providedParameters, bool enumValid)
        {
            // Append the current string
            sb.Append(Builder);

            // Add the current parameter infos
            values.AddRange(Values);

            // Move enum along
            for (int n = 0; n < Values.Count; n++)
                enumValid = providedParameters.MoveNext();

            // Build any next items
            BuildNext(props, values, aliasMap, sb, providedParameters, enumValid);
        }

        /// <summary>
        /// Whether this item has a text to add to the where clause
        /// </summary>
        internal override bool IsEmpty
        {
            get
            {
                // If it is null, or empty, and this is it. 
                if (_sb != null && _sb.Length > 0)
                    return false;
                if (NextItem != null && !NextItem.IsEmpty)
                    return false;

                return true;
            }
        }
    }

    /// <summary>
    /// Helper items for dealing with generating a like clause query
    /// </summary>
    internal class QueryLikeItem : QueryItem
    {
        private object _likeValue;
        private DBUtils.LikeClauseOptions _options;
        private DataType _dbType;

        internal QueryLikeItem(DataType dbType, object likeValue, DBUtils.LikeClauseOptions options)
        {
            _dbType = dbType;
            _likeValue = likeValue;
            _options = options;
        }

        /// <summary>
        /// With no value and no valid enumerator, only the escape placeholder is written and no
        /// value is added. Otherwise a provided parameter that differs replaces the stored like
        /// value, and it persists for later builds.
        /// </summary>
        protected override void Build(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb,
            IEnumerator<object> providedParameters, bool enumValid)
        {
            // Get the string to search on
            if (!enumValid && this._likeValue == null)
            {
                sb.Append(" escape ?");
            }
            else
            {
                // We need to get the string
                if (this._likeValue == null || enumValid && !this._likeValue.ToString().Equals(providedParameters.Current.ToString(), StringComparison.Ordinal))
                {
                    this._likeValue = providedParameters.Current;
                }

                // Parse out the wildcards
                string tmpStr, tmpEscape;
                // Splits the value into the pattern string and an optional escape character
                // according to the options.
                DBUtils.GetLikeClauseFragments(props, _likeValue, _options, out tmpStr, out tmpEscape);

                // Encoding for the ANSI code page of the current culture
                Encoding lenc = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);

                // Correctly identify the byte size when ANSI code page is used (UTF8 can have varying byte sizes)
                int lenBytes = lenc.GetByteCount(tmpStr);

                // This value is a db type of value is dependent on the like type
                values.Add(new ParameterInfo(this._dbType, lenBytes, tmpStr, false, false));

                // Add the escape clause
                if (!string.IsNullOrEmpty(tmpEscape))
                {
                    sb.Append(" escape ?");
                    values.Add(new ParameterInfo(DataType.VARCHAR, tmpEscape.Length, tmpEscape, false, false));
                }
            }

            // Build the next items if they exist
            BuildNext(props, values, aliasMap, sb, providedParameters, enumValid);
        }

        /// <summary>
        /// Whether this item has a text to add to the where clause
        /// </summary>
        internal override bool IsEmpty
        {
            get
            {
                // If it is null, or empty, and this is it. 
                if (this._likeValue != null)
                    return false;
                if (NextItem != null && !NextItem.IsEmpty)
                    return false;

                return true;
            }
        }
    }

    /// <summary>
    /// Query Item that helps to append trimming to the sql output
    /// </summary>
    internal class QueryTrimJoinColumnItem : QueryItem
    {
        private JoinColumn _column;

        internal QueryTrimJoinColumnItem(JoinColumn column)
        {
            _column = column;
        }

        /// <summary>
        /// Whether to use NLS_UPPER
        /// </summary>
        /// <remarks>
        /// This will set whether we want to uppercase the generated SQL comparison.
        /// Necessary for having case-insensitive searching on Oracle.
        /// </remarks>
        internal bool UseOracleNLSUpper
        {
            set;
            get;
        }

        /// <summary>
        /// RTRIM is added only when the next provided parameter says a right trim is needed. Each
        /// build consumes one enumerator element, and a false MoveNext leaves the enumerator
        /// invalid for the rest of the chain.
        /// </summary>
        protected override void Build(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb, 
            IEnumerator<object> providedParameters, bool enumValid)
        {
            // generates: RTRIM(alias.Column),
            if (!enumValid || !(enumValid = providedParameters.MoveNext())
                || !DBUtils.IsRightTrimNeeded(props, providedParameters.Current.ToString()))
            {
                if (UseOracleNLSUpper)
                {
                    sb.Append("NLS_UPPER(").Append(aliasMap.GetAlias(_column.Table)).Append(".").Append(_column.ColumnName).Append(")");
                }
                else
                {
                    sb.Append(aliasMap.GetAlias(_column.Table)).Append(".").Append(_column.ColumnName);
                }
            }
            else
            {
                if (UseOracleNLSUpper)
                {
                    sb.Append("RTRIM(NLS_UPPER(").Append(aliasMap.GetAlias(_column.Table)).Append(".").Append(_column.ColumnName).Append("))");
                }
                else
                {
                    sb.Append("RTRIM(").Append(aliasMap.GetAlias(_column.Table)).Append(".").Append(_column.ColumnName).Append(")");
                }
            }

            BuildNext(props, values, aliasMap, sb, providedParameters, enumValid);
        }

        /// <summary>
        /// Whether this item has a text to add to the where clause
        /// </summary>
        internal override bool IsEmpty
        {
            get
            {
                // Only way something will be appended is if there's a string that needs a right trim
                return false;
            }
        }
    }

    /// <summary>
    /// QueryItem helper to add in trimming to the output query
    /// </summary>
    internal class QueryTrimColumnItem : QueryItem
    {
        private string _column;

        internal QueryTrimColumnItem(string column)
        {
            _column = column;
        }

        /// <summary>
        /// Same rule as the join variant, but the column text is used as given, with no alias or
        /// NLS_UPPER.
        /// </summary>
        protected override void Build(DatabaseProperties props, List<ParameterInfo> values, AliasMap aliasMap, StringBuilder sb, 
            IEnumerator<object> providedParameters, bool enumValid)
        {
            // Invalid enum, or we can't move next from here
            if (!enumValid || !(enumValid = providedParameters.MoveNext()))
            {
                sb.Append(_column);
            }
            else if (DBUtils.IsRightTrimNeeded(props, providedParameters.Current.ToString()))
            {
                sb.Append("RTRIM( ").Append(_column).Append(" )");
            }
            else
            {
                sb.Append(_column);
            }
            BuildNext(props, values, aliasMap, sb, providedParameters, enumValid);
        }

        /// <summary>
        /// Whether this item has a text to add to the where clause
        /// </summary>
        internal override bool IsEmpty
        {
            get
            {
                // Only way something will be appended is if there's a string that needs a right trim
                return false;
            }
        }
    }
}
