namespace Meldanix.Common.WorkView
{
    using System;

    /// <summary>
    /// This class contains miscellaneous static helper methods for the WorkView object model.
    /// </summary>
    public static class WorkViewUtility
    {
        /// <summary>
        /// This method converts a string into a <see cref="wvOperator"/> value.
        /// </summary>
        /// <param name="op">The string containing the operator to convert. The string should contain one of the 
        /// follow values: <br /><br />
        /// <list type="table">
        /// <item>0</item>
        /// <item>=</item> 
        /// <item>1</item>
        /// <item>&lt;</item>
        /// <item>2</item>
        /// <item>&gt;</item>
        /// <item>3</item>
        /// <item>&lt;=</item>
        /// <item>4</item>
        /// <item>&gt;=</item>
        /// <item>5</item>
        /// <item>&lt;&gt;</item>
        /// <item>6</item>
        /// <item>==</item>
        /// <item>7</item>
        /// <item>LIKE</item>
        /// <item>8</item>
        /// <item>NOT LIKE</item>
        /// <item>9</item>
        /// <item>NULL</item>
        /// <item>10</item>
        /// <item>NOT NULL</item>
        /// <item>11</item>
        /// <item>IN</item>
        /// </list>
        /// </param>
        /// <returns>A <see cref="wvOperator"/> value.</returns>
        public static wvOperator StringOperatorToWvOperator(string op)
        {
            // -1 is not a defined wvOperator and marks "not found" after the search loop.
            wvOperator retVal = (wvOperator)(-1);

            // make sure to convert the url codes to actual characters
            switch (op)
            {
                case "&lt;":
                    op = "<";
                    break;
                case "&gt;":
                    op = ">";
                    break;
                case "&lt;&gt;":
                    op = "<>";
                    break;
                case "&lt;=":
                    op = "<=";
                    break;
                case "&gt;=":
                    op = ">=";
                    break;
                // "==" becomes "=", which matches index 0 (Equal) first, so the duplicate "=" at
                // index 6 (Soundex) is never matched by text; Soundex is read from its code "6".
                case "==":
                    op = "=";
                    break;
                case "!=":
                    op = "<>";
                    break;
                // The numeric codes 9 and 10 are translated here; other numeric strings such
                // as "0" are matched against the list index below.
                case "9":
                case "NULL":
                    op = "IS NULL";
                    break;
                case "10":
                case "NOT NULL":
                    op = "IS NOT NULL";
                    break;
            }

            // The array index is the wvOperator value, so its order must follow the enum. "NOT IN"
            // is absent, so NotIn cannot be parsed from text.
            string[] opList = new string[] { "=", "<", ">", "<=", ">=", "<>", "=", "LIKE", "NOT LIKE", "IS NULL", "IS NOT NULL", "IN" };
            for (int i = 0; i < opList.Length; i++)
            {
                string testOperatorString = Convert.ToString(opList.GetValue(i));
                if (testOperatorString == op || Convert.ToString(i) == op)
                {
                    retVal = (wvOperator)i;
                    break;
                }
            }

            if (retVal == (wvOperator)(-1))
            {
                // A null op reaches here too, since no case or list entry matches null.
                throw new Exception("The specfied operator (" + op + ") could not be recognized.");
            }

            return retVal;
        }

        /// <summary>
        /// This method converts a string into a <see cref="wvConnector"/> value.
        /// </summary>
        /// <param name="conn">The string containing the operator to convert. The string should contain one of the 
        /// follow values: <br /><br />
        /// <list type="table">
        /// <item>0</item>
        /// <item>AND</item> 
        /// <item>1</item>
        /// <item>OR</item>
        /// </list>
        /// </param>
        /// <returns>A <see cref="wvConnector"/> value.</returns>
        public static wvConnector StringConnectorToWvConnector(string conn)
        {
            // Any unrecognised or null input yields AndConnector rather than an error.
            wvConnector retVal = wvConnector.AndConnector;

            switch (conn)
            {
                case "AND":
                case "0":
                    retVal = wvConnector.AndConnector;
                    break;
                case "OR":
                case "1":
                    retVal = wvConnector.OrConnector;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// This method converts a string into a <see cref="wvGrouping"/> value.
        /// </summary>
        /// <param name="grouping">The string containing the grouping to convert. The string should contain one of the 
        /// follow values: <br /><br />
        /// <list type="table">
        /// <item>0</item>
        /// <item>&nbsp;</item> 
        /// <item>1</item>
        /// <item>(</item>
        /// <item>2</item>
        /// <item>)</item>
        /// <item>3</item>
        /// <item>()</item>
        /// </list>
        /// </param>
        /// <returns>A <see cref="wvGrouping"/> value.</returns>
        public static wvGrouping StringGroupingToWvGrouping(string grouping)
        {
            wvGrouping retVal = wvGrouping.NoParens;

            // A null grouping throws NullReferenceException here; an empty string yields NoParens.
            if (grouping.Length > 0)
            {
                long groupingValue = 0;
                if (long.TryParse(grouping, out groupingValue))
                {
                    // Any parsed number is cast without a range check, so "7" yields an undefined
                    // wvGrouping value; numbers beyond int are truncated by the cast.
                    retVal = (wvGrouping)groupingValue;
                }
                else
                {
                    switch (grouping)
                    {
                        case "(":
                            return wvGrouping.OpenParen;
                        case ")":
                            return wvGrouping.CloseParen;
                        case "()":
                            // Unmatched non-numeric text falls through and yields NoParens.
                            return wvGrouping.BothParens;
                    }
                }
            }

            return retVal;
        }

        #region Operator Functions

        /// <summary>
        /// This method converts a long value into a string operator.
        /// </summary>
        /// <param name="op">The long value containing the operator to convert, the value can be any one of the 
        /// follow values: <br /><br />
        /// <list type="table">
        /// <item>0</item>
        /// <item>=</item> 
        /// <item>1</item>
        /// <item>&lt;</item>
        /// <item>2</item>
        /// <item>&gt;</item>
        /// <item>3</item>
        /// <item>&lt;=</item>
        /// <item>4</item>
        /// <item>&gt;=</item>
        /// <item>5</item>
        /// <item>&lt;&gt;</item>
        /// <item>6</item>
        /// <item>==</item>
        /// <item>7</item>
        /// <item>LIKE</item>
        /// <item>8</item>
        /// <item>NOT LIKE</item>
        /// <item>9</item>
        /// <item>NULL</item>
        /// <item>10</item>
        /// <item>NOT NULL</item>
        /// <item>11</item>
        /// <item>IN</item>
        /// <item>12</item>
        /// <item>NOT IN</item>
        /// </list>
        /// </param>
        /// <returns>A string representing the operator.</returns>
        public static string OperatorToString(long op)
        {
            // Index equals wvOperator value, and this list has "NOT IN" at 12, one entry more than
            // the parsing list. Both index 0 and 6 give "=".
            string[] opList = new string[] { "=", "<", ">", "<=", ">=", "<>", "=", "LIKE", "NOT LIKE", "IS NULL", "IS NOT NULL", "IN", "NOT IN" };

            // Out-of-range values, including undefined wvOperator casts, throw rather than
            // returning text.
            if (op < 0 || op >= opList.Length)
            {
                throw new Exception("Invalid operator.");
            }

            return Convert.ToString(opList.GetValue(op));
        }

        /// <summary>
        /// This method converts a <see cref="wvOperator"/> value into a string.
        /// </summary>
        /// <param name="op">The <see cref="wvOperator"/> to convert.</param>
        /// <returns>A string representing the operator.</returns>
        public static string OperatorToString(wvOperator op)
        {
            return WorkViewUtility.OperatorToString((long)op);
        }
        #endregion
    }
}
