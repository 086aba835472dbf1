/*
 * Evaluates an arithmetic expression string to a double by recursive descent. Evaluate lowercases
 * the text, resets the cursor fields, reads the first token with ParseToken and calls Level1. Each
 * level calls the next one for its operands and takes operators from the shared Token field, so
 * every level relies on Token holding the next unused token both on entry and on return. Names are
 * looked up in two fixed tables, one of constants and one of one-argument functions. Parsing stops
 * without error at the first token no level accepts, and any exception thrown inside the try block
 * becomes a false return.
 */
using System;
 
using System.Linq;
using System.Globalization;

namespace Meldanix.Core
{
    /// <summary>
    /// Recursive-descent evaluator: Level1 handles + and -, Level2 handles * / %, Level3 handles ^
    /// (a single, non-chained use), Level4 handles unary signs, and Level5 handles parentheses,
    /// numbers, functions and constants.
    /// </summary>
    public class StatementExpressionEvaluator
    {
        /// <summary>
        /// Named value that LookupValue matches by exact name; the table entries are lowercase
        /// because Evaluate lowercases the whole expression before any lookup.
        /// </summary>
        public class STMTEXPCONST
        {
            public STMTEXPCONST(string name, double val)
            {
                Name = name;
                Value = val;
            }

            public string Name;	//variable name

            public double Value;	//variable value
        };

        /// <summary>
        /// Table entry for a callable name; Level5 always calls Func with exactly one argument, the
        /// value of the full expression between the parentheses.
        /// </summary>
        public class STMTEXPFUNCTION
        {

            public STMTEXPFUNCTION(string name, int args, Func<double, double> func)
            {
                Name = name;
                Args = args;
                Func = func;
            }
   
            public string Name;		//function name

            public int Args;		//function's argument count

            public Func<double, double> Func;	//pointer to the function
        };

        /// <summary>
        /// Skips whitespace after a token; ParseToken skips whitespace before a token with
        /// char.IsWhiteSpace, which also accepts other Unicode spaces.
        /// </summary>
        public static bool IsWhite(char c)
        {
            return (c == ' ' || c == '\t' || c == '\n' || c == '\r');
        }

        /// <summary>
        /// A number token is any run of digits and dots, with no sign or exponent: "1e5" splits
        /// into the number "1" and the name "e5", the name ends parsing, and Evaluate returns true
        /// with 1.
        /// </summary>
        public static bool IsNumeric(char c)
        {
            return ((c >= '0' && c <= '9') || c == '.');
        }

        /// <summary>
        /// Each of these forms a one-character token. No level consumes '=' or ',', so they end
        /// parsing like end of input: "3,4" returns true with 3 and the rest is ignored.
        /// </summary>
        public static bool IsDelimiter(char c)
        {
            return (((c == '+') || (c == '-') || (c == '*') || (c == '/') ||
                 (c == '%') || (c == '^') || (c == '(') || (c == ')') || (c == '=') || (c == ',')));
        }

        public static double stmtcompdegtorad(double degrees)
        {
            // Single-precision pi widened to double, so the conversion matches CONST_PI rather
            // than Math.PI.
            const double PI = 3.14159274f;

            return (degrees / 360.0 * 2.0 * PI);
        }

        /// <summary>
        /// Uses the same float-precision pi as CONST_PI, so todegree(pi) gives exactly 180 and
        /// toradian(180) gives exactly CONST_PI.
        /// </summary>
        public static double stmtcompradtodeg(double radians)
        {

            const double PI = 3.14159274f;

            return (radians / (2.0f * PI) * 360.0f);
        }

        /// <summary>
        /// These are the float values of pi and e widened to double, not the full double values.
        /// </summary>
        public const double CONST_PI = 3.1415927410125732;
        public const double CONST_E = 2.7182817459106445;

        private STMTEXPCONST[] gStmtExpConsts = new STMTEXPCONST[]
        {
            new STMTEXPCONST("pi", CONST_PI),
            new STMTEXPCONST("e", CONST_E)
        };
        /// <summary>
        /// Scanned by Level5 only when a name is directly followed by '('. Math.Log is the natural
        /// log, so log(e) comes out just under 1 because CONST_E has float precision.
        /// </summary>
        private STMTEXPFUNCTION[] gStmtExpFuncs = new STMTEXPFUNCTION[]
        {
            new STMTEXPFUNCTION("sin", 1, Math.Sin),
            new STMTEXPFUNCTION("cos", 1, Math.Cos),
            new STMTEXPFUNCTION("tan", 1, Math.Tan),
            new STMTEXPFUNCTION("asin", 1, Math.Asin),
            new STMTEXPFUNCTION("acos", 1, Math.Acos),
            new STMTEXPFUNCTION("atan", 1, Math.Atan),
            new STMTEXPFUNCTION("sinh", 1, Math.Sinh),
            new STMTEXPFUNCTION("cosh", 1, Math.Cosh),
            new STMTEXPFUNCTION("tanh", 1, Math.Tanh),
            new STMTEXPFUNCTION("exp", 1, Math.Exp),
            new STMTEXPFUNCTION("log", 1, Math.Log),
            new STMTEXPFUNCTION("log10", 1, Math.Log10),
            new STMTEXPFUNCTION("sqrt", 1, Math.Sqrt),
            new STMTEXPFUNCTION("floor", 1, Math.Floor),
            new STMTEXPFUNCTION("ceil", 1, Math.Ceiling),
            new STMTEXPFUNCTION("abs", 1, Math.Abs),
            new STMTEXPFUNCTION("toradian", 1, stmtcompdegtorad),
            new STMTEXPFUNCTION("todegree", 1, stmtcompradtodeg)
        };

        /// <summary>
        /// NUMBER and ALPHA decide Level5's branch; NONE remains when the input is used up or the
        /// next character fits no token class.
        /// </summary>
        private enum STMTEXPTOKENTYPE {NONE, ALPHA, NUMBER, WHITE};
        private STMTEXPTOKENTYPE eType;
     
        /// <summary>
        /// Holds the next unconsumed token; an empty string means no more input, which ends the
        /// Level1 and Level2 loops.
        /// </summary>
        string Token;	//current token

        string Expression;	//current expression

        /// <summary>
        /// Despite the name, holds the whole expression; Evaluate clears it to null so that the
        /// next ParseToken picks up the new Expression.
        /// </summary>
        string CurrentChar;

        int TokenIndex;	//the current token count
        /// <summary>
        /// Index of the next unread character. Trailing whitespace is skipped after each token, so
        /// Level5 can peek here to see whether a name is followed by '(', and "sin (0)" is still a
        /// call.
        /// </summary>
        int ExpressionIndex;	//current expression char position

        public StatementExpressionEvaluator()
        {
            Token = string.Empty;
            Expression = string.Empty;
            CurrentChar = null;
            TokenIndex = 0;
            ExpressionIndex = 0;
        }

        /// <summary>
        /// Returns false if parsing throws, including on division or modulo by zero; on failure,
        /// result may hold a partial value.
        /// </summary>
        public bool Evaluate(string expression, ref double result)
        {
            bool bRet = true;
            // A null expression throws here, before the try block, so the exception reaches the
            // caller instead of a false return.
            Expression = expression.ToLower();	//make case insensitive

            result = 0.0f;
            // These resets let the same instance evaluate one expression after another.
            TokenIndex = 0;
            ExpressionIndex = 0;
            CurrentChar = null;

            try
            {
                // Primes Token with the first token, which Level1 expects. An empty expression
                // leaves Token empty, no level matches anything, and Evaluate returns true with 0.
                ParseToken();
                Level1(ref result);
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        public bool LookupValue(string varName, ref double value)
        {
            bool bRet = false;

            for (int i = 0; i < gStmtExpConsts.Count(); i++)
            {
                if (varName.CompareTo(gStmtExpConsts[i].Name) == 0)
                {
                    value = gStmtExpConsts[i].Value;
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Reads one token starting at ExpressionIndex and sets Token and eType. A character that
        /// is not whitespace, a delimiter, a digit, '.' or a letter matches no branch: Token stays
        /// empty and the index does not move, so "2$3" stops after 2 and returns true.
        /// </summary>
        public  void ParseToken()
        {
            Token = string.Empty;
            // The buffer has a fixed size, so a single token over 200 characters throws, which
            // Evaluate reports as failure.
            var szToken = new char[200];
            TokenIndex = 0;

            eType = STMTEXPTOKENTYPE.NONE;

            if (CurrentChar == null)
            {
                CurrentChar = Expression;
            }
            while ((ExpressionIndex < CurrentChar.Length) && char.IsWhiteSpace(CurrentChar[ExpressionIndex]))
            {
                ExpressionIndex++;
            }

            if (CurrentChar.Length - ExpressionIndex > 0)
            {
                if ((ExpressionIndex < CurrentChar.Length) && IsDelimiter(CurrentChar[ExpressionIndex]))
                {
                    // Operators and parentheses are marked WHITE. Level5 tells them apart by the
                    // token text rather than the type.
                    eType = STMTEXPTOKENTYPE.WHITE;
                    szToken[TokenIndex] = CurrentChar[ExpressionIndex];
                    // The buffer starts zero-filled, so the first '\0' marks how many characters
                    // have been written, and Token is rebuilt from them after each character.
                    int index = Array.IndexOf(szToken, '\0');
                    Token = new string(szToken, 0, index < 0 ? szToken.Length : index);
                    ExpressionIndex++;
                    TokenIndex++;
                }
                else if ((ExpressionIndex < CurrentChar.Length) && IsNumeric(CurrentChar[ExpressionIndex]))
                {
                    eType = STMTEXPTOKENTYPE.NUMBER;
                    while ((ExpressionIndex < CurrentChar.Length) && IsNumeric(CurrentChar[ExpressionIndex]))
                    {
                        szToken[TokenIndex] = CurrentChar[ExpressionIndex];
                        int index = Array.IndexOf(szToken, '\0');
                        Token = new string(szToken, 0, index < 0 ? szToken.Length : index);
                        ExpressionIndex++;
                        TokenIndex++;
                    }
                }
                else if (char.IsLetterOrDigit(CurrentChar[ExpressionIndex]))
                {
                    eType = STMTEXPTOKENTYPE.ALPHA;
                    while ((ExpressionIndex < CurrentChar.Length) && char.IsLetterOrDigit(CurrentChar[ExpressionIndex]))
                    {
                        szToken[TokenIndex] = CurrentChar[ExpressionIndex];
                        int index = Array.IndexOf(szToken, '\0');
                        Token = new string(szToken, 0, index < 0 ? szToken.Length : index);
                        ExpressionIndex++;
                        TokenIndex++;
                    }
                }

                while ((ExpressionIndex < CurrentChar.Length) && IsWhite(CurrentChar[ExpressionIndex]))
                {
                    ExpressionIndex++;
                }
            }
        }

        /// <summary>
        /// Loops so that + and - associate to the left: "10-4-3" gives 6 after the first pass and 3
        /// after the second.
        /// </summary>
        public void Level1(ref double result)
        {
            char op;
            var tempResult = 0.0;

            Level2(ref result);

            // An empty token means the input has ended. Any other token that is not an operator
            // ends this level and is handled by the caller.
            while (Meldanix.StringUtils.IsNotNullOrEmpty(Token))
            {
                op = Token[0];

                if (op == '+' || op == '-')
                {
                    ParseToken();
                    Level2(ref tempResult);
                    if (op == '+')
                    {
                        result = result + tempResult;
                    }
                    else if (op == '-')
                    {
                        result = result - tempResult;
                    }
                }
                else
                    break;
            }
        }


        /// <summary>
        /// The same left-to-right loop one precedence level up: "12/3*2" gives 4 and then 8, and
        /// "7%3" gives 1, the remainder of the doubles.
        /// </summary>
        public void Level2(ref double result)
        {
            char op;
            var tempResult = 0.0;
            Level3(ref result);

            while (Meldanix.StringUtils.IsNotNullOrEmpty(Token))
            {
                op = Token[0];
                if (op == '*' || op == '/' || op == '%')
                {
                    ParseToken();
                    Level3(ref tempResult);
                    if (op == '*')
                    {
                        result = result * tempResult;
                    }
                    else if (op == '/')
                    {
                        if (tempResult == 0) throw new ArgumentException();
                        result = result / tempResult;
                    }
                    else if (op == '%')
                    {
                        if (tempResult == 0) throw new ArgumentException();
                        result = result % tempResult;
                    }
                }
                else
                    break;
            }
        }

        public void Level3(ref double result)
        {
            double answer = 0.0;
            Level4(ref result);

            // Uses if rather than while, so "2^3^2" stops after 2^3 and the remaining "^2" is left
            // unparsed.
            if ((Token.Length > 0) && (Token[0] == '^'))
            {
                ParseToken();
                Level4(ref answer);
                result = Math.Pow(result, answer);
            }
        }

        /// <summary>
        /// Reads at most one sign before the operand. Level3 calls this for the base, so the sign
        /// binds tighter than ^: "-2^2" negates 2 first and gives 4.
        /// </summary>
        public void Level4(ref double result)
        {
            char op = '\0';
            if ((Token.Length > 0) && (Token[0] == '+') || ((Token.Length > 0) && (Token[0] == '-')))
            {
                op = Token[0];
                ParseToken();
            }

            Level5(ref result);

            if (op == '-')
            {
                result = -result;
            }
        }

       public void Level5(ref double result)
        {
            if ((Token.Length > 0) && (Token[0] == '('))
            {
                ParseToken();
                // Indexing an empty Token throws here when the input ends after '(', and again two
                // lines down when it ends before ')', so Evaluate returns false; the Assert is
                // checked only in debug builds.
                char c = Token[0];
                Level1(ref result);
                c = Token[0];
                System.Diagnostics.Debug.Assert(c == ')');
                ParseToken();
                return;
            }

            if (eType == STMTEXPTOKENTYPE.NUMBER)
            {
                // Numbers always use '.' as the decimal point; malformed numbers such as "1.2.3"
                // throw, which Evaluate reports as failure.
                result = double.Parse(Token, NumberStyles.Float, CultureInfo.InvariantCulture);
                ParseToken();
                return;
            }

            if (eType == STMTEXPTOKENTYPE.ALPHA)
            {
                // A name followed by '(' is treated as a function call; otherwise it is a constant.
                if ((ExpressionIndex < CurrentChar.Length) && (CurrentChar[ExpressionIndex] == '('))
                {
                    int i = 0;
                    // An unknown name followed by '(' matches nothing and drops to the ParseToken
                    // below, which consumes only the name; '(' then ends parsing, so "foo(2)"
                    // returns true with the prior result, 0.
                    for (i = 0; i < gStmtExpFuncs.Count(); i++)
                    {
                        if (Token.CompareTo(gStmtExpFuncs[i].Name) == 0)
                        {
                            // The first ParseToken moves onto '(' and the second onto the
                            // argument's first token; after Level1 stops at ')', the ParseToken
                            // after it consumes the ')' so Token holds whatever follows the call.
                            ParseToken();
                            char c = Token[0];
                            System.Diagnostics.Debug.Assert(c == '(');
                            ParseToken();
                            c = Token[0];
                            double arg = 0.0;
                            Level1(ref arg);
                            ParseToken();
                            c = Token.Length > 0 ? Token[0] : '\0';
                            result = gStmtExpFuncs[i].Func(arg);
                            return;
                        }
                    }
                }
                else
                {
                    // An unknown name leaves result unchanged rather than failing.
                    LookupValue(Token, ref result);
                }
                ParseToken();
                return;
            }
        }
    }
}
