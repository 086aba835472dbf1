/*
 * Turns an infix calculation string into a postfix token list with a shunting-yard pass, then
 * reads that list for the attribute names it uses and the string arguments of database aggregate
 * functions. ToPostfix scans character by character and collects operand text in a buffer.
 * checkForOperandClose flushes the buffer as a long, double or string token, and opPrecendence
 * decides when stacked operators are emitted. The new Add records attribute tokens as they arrive.
 * DBAggregateManifest walks the finished list once, on first read, and caches its result.
 * EquationProcessorFactory holds the dependencies shared by every EquationProcessor it creates.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.WorkView.Core.CalculatedAttributes;
using Meldanix.WorkView.Shared;

namespace Meldanix.WorkView.Core
{

	/// <summary>
	/// A postfix token list whose items are boxed longs, doubles and chars, strings, and IFunction
	/// instances; it also keeps a parallel list of the tokens that name attributes.
	/// </summary>
	public class EquationManifest : List<object>, Meldanix.WorkView.Internal.IEquationManifest
	{
        public string DisplayID { get; set; }
        public AttributeType TargetType { get; set; }
        /// <summary>
        /// Hides List.Add so tokens added through an EquationManifest reference are also checked
        /// for attribute names; adding through a List&lt;object&gt; reference skips that check and
        /// leaves AttributeManifest unchanged.
        /// </summary>
        public new void Add(object item)
        {
            base.Add(item);
            if (manifestItemIsAttribute(item))
                _attributeManifest.Add(item);
        }
        /// <summary>
        /// Filled only by the hiding Add: operand strings that do not begin with '~', '%' or a
        /// double quote, in the order they were added.
        /// </summary>
        public List<object> AttributeManifest
        {
            get
            {
                return _attributeManifest;
            }
        }

        /// <summary>
        /// Maps each database aggregate function token to its last two parameter strings, quotes
        /// removed. Built on the first read and cached, so tokens added afterwards are not
        /// reflected. For SUM("A";"B") ToPostfix yields ':', "\"A\"", "\"B\"", SUM, and the walk
        /// maps SUM to ("A", "B").
        /// </summary>
        public Dictionary<Internal.IFunction, KeyValuePair<string, string>> DBAggregateManifest
        {
            get
            {
                if (_mapAggregateFunctionsToFunctionEntry == null)
                {
                    _mapAggregateFunctionsToFunctionEntry = new Dictionary<Internal.IFunction, KeyValuePair<string, string>>();
                    string tableRefA = null;
                    string tableRefB = null;
                    // paramCountStr counts quoted arguments and paramCountNum counts every other
                    // argument token since the last ':' marker; aggregates accept only quoted
                    // arguments.
                    long paramCountStr = 0, paramCountNum = 0L;
                    bool inFunctionParameter = false;
                    // The ':' token marks the start of a function's parameters, and the function
                    // token itself closes them, so state is reset at each function.
                    foreach (object obj in (IEnumerable<object>)this)
                    {
                        if (obj is Internal.IFunction) {
                            Internal.IFunction function = (Internal.IFunction)obj;
                            if (function.IsDBAggregate) {
                                // An aggregate is accepted only when all its arguments were quoted
                                // strings and their number equals RequiredParameterCount; any
                                // other mix is reported as a syntax error.
                                if ((paramCountNum == 0L) && (paramCountStr == function.RequiredParameterCount)) {
                                    if (function.RequiredParameterCount != 2L)
                                        throw 
                                            new System.Exception(
                                                string.Format("Function {0}() requires {1}; however, only 2 are currently supported",
                                                    function.FunctionName,
                                                    function.RequiredParameterCount));

                                    // tableRefA and tableRefB hold the last two argument tokens
                                    // seen, which are the two parameters once the count check has
                                    // passed.
                                    _mapAggregateFunctionsToFunctionEntry.Add(function, 
                                        new KeyValuePair<string, string>(tableRefA, tableRefB));
                                }
                                else
                                    throw new System.Exception(string.Format("Function {0}() requires exactly {1} parameters while {2} were provided - syntax error.", function.FunctionName, function.RequiredParameterCount, paramCountStr + paramCountNum));
                            }
                            // Every function token, aggregate or not, ends parameter collection,
                            // so tokens after a non-aggregate call are not counted until another
                            // ':' appears.
                            tableRefB = null;
                            tableRefA = null;
                            paramCountStr = paramCountNum = 0L;
                            inFunctionParameter = false;
                        }
                        else if (inFunctionParameter) {
                            // Shifts the window so the previous argument becomes tableRefA before
                            // the new token is read into tableRefB.
                            tableRefA = tableRefB;
                            tableRefB = obj.ToString();
                            // Quoted tokens keep their surrounding quotes from ToPostfix;
                            // stripping the first and last character gives the bare text, e.g.
                            // "\"Orders\"" becomes "Orders".
                            if (tableRefB[0] == '"') {
                                tableRefB = tableRefB.Substring(1, tableRefB.Length - 2);
                                ++paramCountStr;
                            }
                            else if ((!string.IsNullOrEmpty(tableRefB) || !string.IsNullOrWhiteSpace(tableRefB)) && !tableRefB.Equals(":"))
                                ++paramCountNum;
                        }
                        else if (obj.ToString() == ":")
                            inFunctionParameter = true;
                    }
                }
                return _mapAggregateFunctionsToFunctionEntry;
            }
        }

        /// <summary>
        /// Receives only tokens that pass manifestItemIsAttribute; it is never cleared.
        /// </summary>
        List<object> _attributeManifest = new List<object>();
        /// <summary>
        /// Null until DBAggregateManifest is first read, which is how the cache is detected.
        /// </summary>
        Dictionary<Internal.IFunction, KeyValuePair<string, string>> _mapAggregateFunctionsToFunctionEntry = null;

        #region ToPostFix Methods
        /// <summary>
        /// Separates function arguments, as in f(a;b); it is handled like a comma in other
        /// expression languages.
        /// </summary>
        const char FUNCTION_PARAM_SEPARATOR = ';';
		/// <summary>
		/// Operands wait in a buffer until an operator, separator, parenthesis or the end of input
		/// closes them. Operators wait on charOperators, and function tokens wait on stackOperators
		/// until their ')' is found. forValidation is passed through unchanged to
		/// Function.GetFunction.
		/// </summary>
		public static EquationManifest ToPostfix(string calculationString, bool forValidation = false)
		{

            try {
                var postfix = new EquationManifest();
                // A null or empty input gives an empty manifest instead of an error.
                if (StringUtils.IsNullOrEmpty(calculationString)) return postfix;
                // Functions are kept apart from char operators. A ':' placed on charOperators
                // under the function's '(' tells the ')' handler when to pop a function from this
                // stack.
                var stackOperators = new Stack<Internal.IFunction>();
                var charOperators = new Stack<char>();
                var operand = new System.Text.StringBuilder(calculationString.Length);
                bool inQuote = false;
                bool inEscapedCharSeq = false;
                // unaryOp is true wherever an operand is expected: at the start, after '(', ';' or
                // any operator. It decides whether '(' opens a function call and whether '-'
                // starts a negative number.
                bool unaryOp = true;

                // iterate over every character in our target string
                foreach (char ch in calculationString)
                {
                    // if we are in an escaped character sequence
                    if (inEscapedCharSeq) {
                        inEscapedCharSeq = false;

                        // any nested backslash character sequences will essentially cancel each other out. Therefore any even
                        // number of consecutive backslashes will be appended to our equation, and any odd number will cause 
                        // us to enter an escaped character sequence
                        operand.Append(ch);

                    }
                    // when we are in a quoted string but not currently working on an escaped character sequence: blindly grab every character 
                    // until we find a non-escaped closing quote
                    else if (inQuote && ch != '"') {
                        // The backslash itself is dropped, and the next character, even a double
                        // quote, is appended literally.
                        if (ch == '\\')  // start of an escaped sequence
                            inEscapedCharSeq = true;
                        else
                            operand.Append(ch);
                    }
                    // if we are not in a string, we need to do some calculations to determine how to append the current character to the result (and possibly do other stuff)
                    else {
                        switch (ch) {

                            // *** Opening parenthesis ****
                            case '(':
                                // An empty buffer or an expected operand means plain grouping.
                                // Otherwise the buffer holds a function name, as in "max(", and
                                // the call is set up.
                                if (unaryOp || operand.Length == 0) {
                                    charOperators.Push(ch);
                                }
                                else {
                                    // ':' goes on the char stack below '(' so the matching ')'
                                    // finds it and emits the function. It also goes into postfix,
                                    // where DBAggregateManifest treats it as the start of the
                                    // parameters.
                                    charOperators.Push(':');
                                    charOperators.Push(ch);
                                    postfix.Add(':');
                                    stackOperators.Push(Function.GetFunction(operand.ToString(), forValidation));
                                    operand.Length = 0;
                                }

                                unaryOp = true;
                                break;

                            // *** Closing parenthesis ***
                            case ')':
                                // The last argument or operand must be emitted before the
                                // operators above '(' are popped.
                                checkForOperandClose(postfix, operand);

                                //pop until we find the matching opening paren
                                while (charOperators.Peek() != '(') {
                                    postfix.Add(charOperators.Pop());
                                }

                                charOperators.Pop();        //discard the punned open paren

                                
                                // A ':' under the discarded '(' means the group was a function's
                                // argument list, so the function is emitted after its arguments.
                                // For max(a;b) that gives ':', a, b, max.
                                if (charOperators.HasItems() && charOperators.Peek() == ':') {
                                    charOperators.Pop();
                                    postfix.Add(stackOperators.Pop());
                                }

                                unaryOp = false;
                                break;

                            // *** Space ***
                            // Capture white space only if we are inside a string. Otherwise wait for the operand to close before adding, and just discard for now
                            case '\t':
                            // Outside quotes these characters are dropped without closing the
                            // operand, so "a b" becomes the single operand "ab".
                            case '\n':
                            case '\r':
                            case ' ':  
                                if (inQuote) {
                                    unaryOp = false;
                                    operand.Append(ch);
                                }
                                break;

                            // *** Start or End of a String ***
                            case '"':
                                // The quote characters stay in the operand so later code can tell
                                // string literals from attribute names and numbers.
                                inQuote = !inQuote; // toggle value
                                unaryOp = false;
                                operand.Append(ch);
                                break;

                            // *** Function Parameter Delimeter ***
                            case FUNCTION_PARAM_SEPARATOR:
                                // Emits the finished argument and every operator pending inside
                                // the current parentheses, so one argument's operators come before
                                // the next argument.
                                checkForOperandClose(postfix, operand);
                                while ((charOperators.Count > 0) && (charOperators.Peek() != '(')) {
                                    postfix.Add(charOperators.Pop());
                                }
                                unaryOp = true;
                                break;

                            // *** Operators ***
                            case '!':
                            case '&':
                            case '*':
                            case '+':
                            case '-':
                            case '/':
                            case '<':
                            case '=':
                            case '>':
                            case '^':
                            case '|':

                                char op = ch;

                                // Possibilities for single chars - (-)
                                //                                 (+)
                                //                                 (!) 

                                // Possibilities for double chars - (<)(=) becomes '[' 
                                //                                  (>)(=) becomes ']' 
                                //                                  (<)(>) becomes '#' 
                                //                                  (&)(&) becomes '{' 
                                //                                  (|)(|) becomes '}'
                                //

                                if (unaryOp) {
                                    // if we are in a unary operator and find a minus, accept the minus into the operand buffer
                                    // and leave unary mode. This way we can handle negative numbers.
                                    if (ch == '-') {
                                        unaryOp = false;
                                        operand.Append(ch);
                                        break;
                                    }

                                    // if the stack has no items, pretend it has a space on it so no combination matches
                                    char lastOp = (charOperators.Count) == 0 ? ' ' : charOperators.Peek();
                                    // The first character of a two-character operator was pushed
                                    // by the previous pass, and unaryOp is then true, so the
                                    // second character replaces it with one code. For example "<"
                                    // then "=" pops '<' and continues with '['.
                                    switch (op) {
                                        case '=':
                                            if (lastOp == '<') {
                                                charOperators.Pop();
                                                op = '[';
                                            }
                                            else if (lastOp == '>') {
                                                charOperators.Pop();
                                                op = ']';
                                            }
                                            break;

                                        case '&':
                                            if (lastOp == '&') {
                                                charOperators.Pop();
                                                op = '{';
                                            }
                                            break;

                                        case '>':
                                            if (lastOp == '<') {
                                                charOperators.Pop();
                                                op = '#';
                                            }
                                            break;

                                        case '|':
                                            if (lastOp == '|') {
                                                charOperators.Pop();
                                                op = '}';
                                            }
                                            break;
                                    }
                                }

                                // The operand before this operator is emitted first, keeping
                                // operands ahead of their operator in postfix order.
                                checkForOperandClose(postfix, operand);
                                char o = ' ';
                                // Pops waiting operators of equal or higher precedence, so
                                // operators of equal precedence group left to right. For "a*b+c",
                                // '*' (5) is popped before '+' (4) is pushed, giving a b * c +.
                                while (charOperators.Count > 0 && (o = charOperators.Peek()) != '(') {
                                    if (opPrecendence(o) < opPrecendence(op)) break;
                                    postfix.Add(charOperators.Pop());
                                }

                                // The operator waits until a lower-precedence operator, a ')', a
                                // ';' or the end of input releases it.
                                charOperators.Push(op);
                                unaryOp = true;
                                break;

                            // Any other character, such as letters, digits, '.', '~' or '%',
                            // extends the current operand.
                            default:
                                unaryOp = false;
                                operand.Append(ch);
                                break;

                                #endregion
                        }
                    }
                }

                // The end of input closes the last operand and flushes every operator still
                // waiting.
                checkForOperandClose(postfix, operand);
                while (charOperators.Count > 0) {
                    postfix.Add(charOperators.Pop());
                }

                return postfix;

            }
            catch (System.InvalidOperationException e) {
                // Stack.Peek and Pop throw InvalidOperationException on an empty stack, which is
                // what an unmatched ')' causes. The error is rethrown with the whole input in the
                // message. Other exception types pass through unchanged.
                throw new System.Exception("Failed to parse equation in string: \"" + calculationString + "\". Check for matching parenthesis, etc.", e);
            }
        }

        /// <summary>
        /// Only strings count; chars, numbers and function tokens never do. Strings starting with
        /// '~', '%' or a double quote are excluded, and everything else is taken as an attribute
        /// reference.
        /// </summary>
        private bool manifestItemIsAttribute(object item) {
            if (item is string) {
                string str = item.ToString();
                if ((str[0] == '~' || str[0] == '%' || str[0] == '"') == false)
                    return true;
            }
            return false;
		}

        #region OperatorPrecendence
		/// <summary>
		/// A higher number binds tighter. '[' and ']' are the combined &lt;= and &gt;=, '#' is
		/// &lt;&gt;, '{' is &amp;&amp; and '}' is ||. The '(' and ':' markers and unknown
		/// characters get 0, so they never force another operator off the stack.
		/// </summary>
		private static long opPrecendence(char op) {
			switch(op) {
				case '&':
                case '^':
                case '{':
                case '|':
                case '}':
					return 1;

				case '<':
				case '>':
                case '[':
                case ']':
                    return 3;

                case '#':
                case '=':
					return 2;

                case '-':
                case '+':
					return 4;

				case '*':
                case '/':
					return 5;

				case '!':
					return 6;

                case ':':
				case ';':
					return 0;
                    
				default:
					return 0;
			}
		}
        #endregion

        #region checkOperandClose
        /// <summary>
        /// Returns true only when something was emitted; every caller here ignores the result.
        /// </summary>
        private static bool checkForOperandClose(EquationManifest postfix, System.Text.StringBuilder operand) {
            if (operand.Length > 0) {
                string strOperand = operand.ToString();
                char ch0 = strOperand[0];
                // Only text that looks numeric is parsed. For example "2x" fails both parses and
                // stays a string, which Add then counts as an attribute.
                if (char.IsDigit(ch0) || ch0 == '-' || ch0 == '.') {
                    double dInteger = 0;
                    long longInteger = 0;
                    // Integers are tried first under the invariant culture, so "42" becomes long
                    // 42 and "1.5" falls through to double. "1,000" fails the integer style but
                    // parses as double 1000.0 because thousands separators are allowed.
                    if (long.TryParse(strOperand, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out longInteger))
                        postfix.Add(longInteger);
                    else if (double.TryParse(strOperand, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out dInteger))
                        postfix.Add(dInteger);
                    else
                        postfix.Add(strOperand);
                }
                else
                    postfix.Add(strOperand);
                // Clearing the buffer lets the next operand start empty.
                operand.Length = 0;
                return true;
            }
            return false;

            #endregion
        }
    }


    /// <summary>
    /// Holds the dependencies shared by every equation processor and passes them to each new
    /// EquationProcessor, along with the per-call session, class and object.
    /// </summary>
    class EquationProcessorFactory : Internal.IEquationProcessorFactory
    {
        /// <summary>
        /// Every argument except businessCalendarProvider is checked for null, so that one alone
        /// may be stored as null.
        /// </summary>
        public EquationProcessorFactory(IProviderAccess providerAccess,
			IServiceAccess serviceAccess,
			Internal.IMacroStringManagerFactory macroStringManagerFactory,
			Facades.IObjectFacade objectFacade,
			Meldanix.Providers.IBusinessCalendarProvider businessCalendarProvider,
			ILegacyWorkView legacyWorkView,
			IReportProcessorFactory reportProcessorFactory,
            Meldanix.WorkView.Services.IHelperObjectFactory helperObjectFactory,
            IDataObjectHelper dataObjectHelper)
        {

			Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
			Guard.VerifyArgumentNotNull(serviceAccess, "serviceAccess");
			Guard.VerifyArgumentNotNull(macroStringManagerFactory, "macroStringManagerFactory");
			Guard.VerifyArgumentNotNull(objectFacade, "objectFacade");
			Guard.VerifyArgumentNotNull(serviceAccess, "serviceAccess"); 
			Guard.VerifyArgumentNotNull(legacyWorkView, "legacyWorkView");
			Guard.VerifyArgumentNotNull(reportProcessorFactory, "reportProcessorFactory");
			Guard.VerifyArgumentNotNull(helperObjectFactory, "helperObjectFactory");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");

			this._providerAccess = providerAccess;
			this._serviceAccess = serviceAccess;
            this._helperObjectFactory = helperObjectFactory;
			this._macroStringManagerFactory = macroStringManagerFactory;
			this._objectFacade = objectFacade;
			this._businessCalendarProvider = businessCalendarProvider;
			this._legacyWorkView = legacyWorkView;
			this._reportProcessorFactory = reportProcessorFactory;
            this._dataObjectHelper = dataObjectHelper;
		}

		/// <summary>
		/// Builds a processor bound to the given session, class and object, with the shared
		/// dependencies.
		/// </summary>
		public Internal.IEquationProcessor CreateEquationProcessor(ISession session, IClass wvClass, IObject wvObject)
		{
			return new EquationProcessor(_providerAccess, _serviceAccess, _helperObjectFactory, _macroStringManagerFactory, _objectFacade, _businessCalendarProvider, _legacyWorkView, session, wvClass, wvObject, this._reportProcessorFactory, _dataObjectHelper);
		}

		/// <summary>
		/// Builds a processor with null session, class and object, for use without that context.
		/// </summary>
		public Internal.IEquationProcessor CreateEquationProcessor()
		{
			return new EquationProcessor(_providerAccess, _serviceAccess, _helperObjectFactory, _macroStringManagerFactory, _objectFacade, _businessCalendarProvider, _legacyWorkView, null, null, null, this._reportProcessorFactory, _dataObjectHelper);
		}

		/// <summary>
		/// Set once in the constructor and only read afterwards.
		/// </summary>
		private IProviderAccess _providerAccess;
        private Meldanix.WorkView.Services.IHelperObjectFactory _helperObjectFactory;
		private Internal.IMacroStringManagerFactory _macroStringManagerFactory;
		private Facades.IObjectFacade _objectFacade;
		private IServiceAccess _serviceAccess;
		private Meldanix.Providers.IBusinessCalendarProvider _businessCalendarProvider;
		private ILegacyWorkView _legacyWorkView;
		private IReportProcessorFactory _reportProcessorFactory;
        private IDataObjectHelper _dataObjectHelper;

    }
}
