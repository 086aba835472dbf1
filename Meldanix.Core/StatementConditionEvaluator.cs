/*
 * Evaluates a condition string such as 5 >= 3 and (2 < 1 or 4 = 4.0) to a boolean. Evaluate resets
 * the shared scan fields and reads the first token. ParseToken then moves through the string one
 * token at a time, leaving the current token in Token for the recursive-descent levels: Level1
 * joins terms with or, Level2 joins them with and, and Level3 compares two operands. Level4
 * handles a parenthesized group by recursing back into Level1. The compare methods choose a
 * numeric, date or string comparison from the operand text, and any exception makes Evaluate
 * return false.
 */
using System;
using System.Globalization;

namespace Meldanix.Core
{
    public class StatementConditionEvaluator
    {
        #region Class variables

        // Expression step through
        private String Token = String.Empty;
        /// <summary>
        /// The full condition text, copied by Evaluate and read by ParseToken the first time
        /// CurrentChar is null.
        /// </summary>
        private String Expression = String.Empty;
        /// <summary>
        /// The string being scanned. Evaluate sets it to null so the next ParseToken reloads it
        /// from Expression; StartsNumber also indexes into it.
        /// </summary>
        private String CurrentChar = null;
        /// <summary>
        /// Count of characters in the token being built; it also tells the alphanumeric loop
        /// whether a leading sign may still start a number.
        /// </summary>
        private Int32 TokenIndex = 0;
        /// <summary>
        /// Read position in CurrentChar. Every parse level shares it, so tokens must be consumed
        /// strictly left to right.
        /// </summary>
        private Int32 ExpressionIndex = 0;
        #endregion

        public StatementConditionEvaluator()
        {
        }


        #region API
        /// <summary>
        /// Returns true when parsing finished without an exception, and false otherwise; the
        /// condition's value is written to result. A false return leaves result holding whatever
        /// the levels last assigned.
        /// </summary>
        public Boolean Evaluate(String _expression, ref Boolean result)
        {
            // The evaluation of the conditional statement
            Boolean bReturn = true;

            // Store the Expression locally for future use
            Expression = _expression;
            // Clearing these lets one instance evaluate several expressions in turn; without the
            // reset, ParseToken would keep scanning the previous string.
            CurrentChar = null;
            TokenIndex = 0;
            ExpressionIndex = 0;

            try
            {
                // Get the first token
                ParseToken();
                // Evaulate the expression
                Level1(ref result);
            }
            catch (Exception e)
            {
                bReturn = false;
                e = null;
            }
            return bReturn;

        }
        #endregion

        /// <summary>
        /// ParseToken associates the appropriate value to token depending on the value of CurrentChar.
        /// </summary>
        public void ParseToken()
        {
            // Token is rebuilt from scratch on each call. At the end of the input it stays empty,
            // which stops the or/and loops and falls to the default case in Level3 and Level4.
            Token = String.Empty;
            // Unused slots stay '\0', so the IndexOf calls below find the first empty slot and cut
            // Token to the characters stored so far.
            char[] chTok = new char[200];

            TokenIndex = 0;

            if (CurrentChar == null)
                CurrentChar = Expression;

            // Skip any whitespace
            while (ExpressionIndex < CurrentChar.Length && char.IsWhiteSpace(CurrentChar[ExpressionIndex]))
                ExpressionIndex++;

            // Skip empty expression strings
            if (CurrentChar.Length - ExpressionIndex <= 0)
                return;

            // quoted string
            if ((ExpressionIndex < CurrentChar.Length && CurrentChar[ExpressionIndex] == '\"'))
            {
                // Skips the opening quote. Characters are then copied up to the closing quote or a
                // NUL, and the result is trimmed, so " open " becomes open; "" gives an empty
                // token.
                ExpressionIndex++;
                while (ExpressionIndex < CurrentChar.Length && CurrentChar[ExpressionIndex] != 0 && (ExpressionIndex < CurrentChar.Length && CurrentChar[ExpressionIndex] != '\"'))
                {
                    Token = Token + CurrentChar[ExpressionIndex];
                    ExpressionIndex++;
                    TokenIndex++;
                }
                // Steps over the closing quote so the next token starts after it.
                ExpressionIndex++;
                Token = Token.Trim();
            }
            else if (ExpressionIndex < CurrentChar.Length && CurrentChar[ExpressionIndex] == '(' || CurrentChar[ExpressionIndex] == ')')
            {
                // A parenthesis is always a one-character token, so ((a = 1)) yields two separate
                // ( tokens.
                chTok[TokenIndex] = CurrentChar[ExpressionIndex];
                int nindex = Array.IndexOf<char>(chTok, '\0');
                Token = new String(chTok, 0, nindex < 0 ? chTok.Length : nindex);
                ExpressionIndex++;
            }
            // alphanumeric
            else if (ExpressionIndex < CurrentChar.Length && (char.IsLetterOrDigit(CurrentChar[ExpressionIndex]) || StartsNumber(ExpressionIndex)))
            {
                // Letters, digits and dots are taken together, so 3.5 or ab.c form one token. A
                // sign or leading dot is accepted only as the first character (TokenIndex 0), so
                // -2.5 is one token while a-b splits into a, - and b.
                while (ExpressionIndex < CurrentChar.Length && (char.IsLetterOrDigit(CurrentChar[ExpressionIndex]) || CurrentChar[ExpressionIndex] == '.' || (TokenIndex == 0 && StartsNumber(ExpressionIndex))))
                {
                    chTok[TokenIndex] = CurrentChar[ExpressionIndex];
                    int nindex = Array.IndexOf<char>(chTok,'\0');
                    Token = new String(chTok, 0, nindex < 0 ? chTok.Length : nindex);
                    ExpressionIndex++;
                    TokenIndex++;
                }
            }
            // 2 character operators
            else
            {
                // Collects a run of symbol characters so two-character operators such as <=, >=
                // and <> arrive as one token. The run stops at whitespace, a quote or the start of
                // a number, so <-5 gives < and then -5.
                while (ExpressionIndex < CurrentChar.Length && !char.IsLetterOrDigit(CurrentChar[ExpressionIndex]) && !char.IsWhiteSpace(CurrentChar[ExpressionIndex]) && CurrentChar[ExpressionIndex] != '\"' && !StartsNumber(ExpressionIndex))
                {
                    chTok[TokenIndex] = CurrentChar[ExpressionIndex];
                    int nindex = Array.IndexOf<char>(chTok, '\0');
                    Token = new String(chTok, 0, nindex < 0 ? chTok.Length : nindex);
                    ExpressionIndex++;
                    TokenIndex++;
                }
            }

            // Skip any trailing white space
            while (ExpressionIndex < CurrentChar.Length && char.IsWhiteSpace(CurrentChar[ExpressionIndex]))
                ExpressionIndex++;
            return;
        }

        /// <summary>
        /// Level1 finds terms linked by "OR" and exepects Level2 for the terms.
        /// In level 2 will advance to a Level 3 token.
        /// In level 3 will advance to a Level 4 token and then parse for condition code.
        /// </summary>
        public void Level1(ref Boolean bResult)
        {
            Boolean bTemp = false;

            Level2(ref bResult);
            // The comparison ignores case, so OR, Or and or all join terms. Every term is still
            // parsed even when bResult is already true, because parsing is what advances the token
            // stream.
            while (0 == string.Compare(Token, "or", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                ParseToken();
                Level2(ref bTemp);
                bResult |= bTemp;
            }
            return;
        }

        /// <summary>
        /// Level2 finds terms linked by "AND" and exepects Level3 for the terms.
        /// In level 3 will advance to a Level 4 token and then parse for condition code.
        /// </summary>
        public void Level2(ref Boolean bResult)
        {
            Boolean bTemp = false;

            Level3(ref bResult);
            // Same pattern as the or loop, but the terms are combined with &=; for example 1 = 1
            // and 2 = 3 gives true & false = false.
            while (0 == string.Compare(Token, "and", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                ParseToken();
                Level3(ref bTemp);
                bResult &= bTemp;
            }
            return;
        }

        /// <summary>
        /// Level3 takes a term such as value = "value".
        /// We also support &lt;&gt;, &lt;, &lt;=, &gt;, &gt;= and @ (contains).
        /// The evaluation supports numeric, date and alphabetic comparisons.
        /// </summary>
        public void Level3(ref Boolean bResult)
        {
            String strLeft = String.Empty;
            String strRight = String.Empty;

            // A false return means Level4 has already consumed a parenthesized group and set
            // bResult, so no comparison follows.
            Boolean bLevel4 = Level4(ref bResult);
            if (bLevel4)
            {
                // Operands are literal text, so the left side is compared as written, with no
                // variable lookup.
                strLeft = Token;
                ParseToken();
                // Each operator case reads the right operand, compares it, then reads one more
                // token so the caller sees the following or, and or ).
                switch (Token)
                {
                    case "=":
                        ParseToken();
                        strRight = Token;
                        bResult = CompareEqual(strLeft, strRight);
                        ParseToken();
                        break;
                    // <> is the negation of CompareEqual, so numeric operands 2 and 2.0 count as
                    // equal and give false.
                    case "<>":
                        ParseToken();
                        strRight = Token;
                        bResult = !CompareEqual(strLeft, strRight);
                        ParseToken();
                        break;
                    case ">":
                        ParseToken();
                        strRight = Token;
                        bResult = CompareGreaterThan(strLeft, strRight);
                        ParseToken();
                        break;
                    case ">=":
                        ParseToken();
                        strRight = Token;
                        // >= is built from two calls. For 5 >= 5 CompareGreaterThan is false but
                        // CompareEqual is true, so the result is true.
                        bResult = CompareGreaterThan(strLeft, strRight) || CompareEqual(strLeft, strRight);
                        ParseToken();
                        break;
                    case "<":
                        ParseToken();
                        strRight = Token;
                        bResult = CompareLessThan(strLeft, strRight);
                        ParseToken();
                        break;
                    case "<=":
                        ParseToken();
                        strRight = Token;
                        bResult = CompareLessThan(strLeft, strRight) || CompareEqual(strLeft, strRight);
                        ParseToken();
                        break;
                    case "@":
                        ParseToken();
                        strRight = Token;
                        bResult = CompareContains(strLeft, strRight);
                        ParseToken();
                        break;
                    // An unrecognized token leaves bResult unchanged and stays current for the
                    // enclosing loops to examine.
                    default:
                        // fall through
                        break;
                }
            }
            return;
        }

        /// <summary>
        /// Level4 is the first parsing after a Level1, Level2 or Level3 is encountered.
        /// </summary>
        public bool Level4(ref Boolean bResult)
        {
            // True means Token is an ordinary operand for Level3 to compare.
            Boolean bReturn = true;
            switch (Token)
            {
                case "(":
                    // step past the '(' token
                    ParseToken();

                    // Check for a ')', which should not be there right after a '('
                    if (0 == String.Compare(Token, ")"))
                        throw (new ArgumentException());

                    // parse for more Level1
                    Level1(ref bResult);

                    // this is a balanced paren set ')' token check
                    if (0 != String.Compare(Token, ")"))
                        throw (new ArgumentException());

                    // step past the ')' token
                    ParseToken();

                    // Tells Level3 the group's value is already in bResult and the token after )
                    // is now current.
                    bReturn = false;
                    break;
                default:
                    // fall through
                    break;
            }
            return bReturn;
        }
        #region Compare methods
        /// <summary>
        /// Checks the incoming params for alhpabetic or numeric comparisons.
        /// </summary>
        public Boolean CompareEqual(String left, String right)
        {
            // Numeric text is compared as doubles using the invariant culture, so 4 and 4.0 are
            // equal. Any other text uses String.CompareTo, which is culture-sensitive.
            Boolean bReturnResult = false;

            if (IsNumeric(left) && IsNumeric(right))
                bReturnResult = Convert.ToDouble(left, CultureInfo.InvariantCulture) == Convert.ToDouble(right, CultureInfo.InvariantCulture);
            else
                bReturnResult = left.CompareTo(right) == 0;

            return bReturnResult;
        }

        /// <summary>
        /// Checks the incoming params for alhpabetic or numeric comparisons.
        /// </summary>
        public Boolean CompareGreaterThan(String left, String right)
        {
            // Numbers are checked first. An all-digit string also passes IsDate, so the date
            // branch is only reached for text containing dashes at positions 2 and 5.
            Boolean bReturnResult = false;

            if (IsNumeric(left) && IsNumeric(right))
                bReturnResult = Convert.ToDouble(left, CultureInfo.InvariantCulture) > Convert.ToDouble(right, CultureInfo.InvariantCulture);
            else if (IsDate(left) && IsDate(right))
            {
                DateTime l, r;
                // TryParse here uses the current culture. If either side fails to parse, the
                // result stays false.
                if (DateTime.TryParse(left, out l) && DateTime.TryParse(right, out r))
                bReturnResult = l > r;
            }
            else
                bReturnResult = left.CompareTo(right) > 0;

            return bReturnResult;
        }

        /// <summary>
        /// Checks the incoming params for alhpabetic or numeric comparisons.
        /// </summary>
        public Boolean CompareLessThan(String left, String right)
        {
            // Mirrors CompareGreaterThan: numeric first, then the date shape, then
            // culture-sensitive string order.
            Boolean bReturnResult = false;

            if (IsNumeric(left) && IsNumeric(right))
                bReturnResult = Convert.ToDouble(left, CultureInfo.InvariantCulture) < Convert.ToDouble(right, CultureInfo.InvariantCulture);
            else if (IsDate(left) && IsDate(right))
            {
                DateTime l, r;
                if (DateTime.TryParse(left, out l) && DateTime.TryParse(right, out r))
                bReturnResult = l < r;
            }
            else
                bReturnResult = left.CompareTo(right) < 0;

            return bReturnResult;
        }

        /// <summary>
        /// Used by the @ operator. It is a case-insensitive substring test after lowercasing both
        /// sides, so Hello @ ELL is true, and an empty right operand matches any left.
        /// </summary>
        public Boolean CompareContains(String left, String right)
        {
            Boolean bReturnResult = false;

            String leftLower = left.ToLower();
            String rightLower = right.ToLower();

            if (leftLower.Contains(rightLower))
                bReturnResult = true;

            return bReturnResult;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// True when the character at index begins a number, such as .5, -5, +5 or -.5. It needs at
        /// least one character after index; a lone - or a trailing dot returns false.
        /// </summary>
        private Boolean StartsNumber(Int32 index)
        {
            if (index + 1 >= CurrentChar.Length)
                return false;
            Char ch = CurrentChar[index];
            Char next = CurrentChar[index + 1];
            if (ch == '.')
                return char.IsDigit(next);
            return (ch == '-' || ch == '+') && (char.IsDigit(next) || (next == '.' && index + 2 < CurrentChar.Length && char.IsDigit(CurrentChar[index + 2])));
        }

        /// <summary>
        /// Check for a valid number, including decimals and negatives
        /// </summary>
        public Boolean IsNumeric(String value)
        {
            // An empty string is not numeric, so empty quoted operands fall through to text
            // comparison.
            Boolean bIsNum = false;
            if (value.Length == 0)
                return bIsNum;
            bIsNum = true;
            for(Int32 loop = 0; loop < value.Length; loop++)
            {
                Char ch = value[loop];
                // handle the sign only if it is the first char
                if (loop == 0 && (ch == '-' || ch == '+')) continue;
                if (ch != '.' && !Char.IsNumber(ch))
                {
                    bIsNum = false;
                    break;
                }
            }
            return bIsNum;
        }

        /// <summary>
        /// Accepts at most ten characters made of digits, with dashes allowed only at indexes 2 and
        /// 5. For example 01-02-2020 passes, while 2020-01-02 fails at its fifth character.
        /// </summary>
        public Boolean IsDate(String value)
        {
            Boolean bIsDate = false;
            if (value.Length == 0)
                return bIsDate;
            bIsDate = true;
            for(Int32 loop = 0; loop < value.Length; loop++)
            {
                Char ch = value[loop];
                if ((loop == 2 || loop == 5) && ch == '-') continue;
                // Any eleventh character rejects the value, even a digit.
                if (loop > 9)
                {
                    bIsDate = false;
                    break;
                }
                if (!Char.IsNumber(ch))
                {
                    bIsDate = false;
                    break;
                }
            }
            return bIsDate;
        }
        #endregion
    }
}
