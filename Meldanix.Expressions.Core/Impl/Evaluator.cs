using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Expressions.GPLEXYACC;
using Meldanix.Localization;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// The main class that evaluates expressions. The Evaluator contains
    /// references to every element needed to tokenize and parse an expression 
    /// (specified using a <see cref="LanguageLexer"/>, and evaluate it 
    /// (using a <see cref="TokenEvaluator"/>).
    /// </summary>
    /// <remarks><para>An <see cref="Evaluator"/> should not be used by multiple
    /// channels simultaneously. If multiple channels wish to share access to an
    /// <see cref="Evaluator"/>, they must lock it.</para>
    /// </remarks>
    class Evaluator : IEvaluator, IEvaluatorInternal
    {
        /// <summary>
        /// Every field is set once in the constructor; only expressionUtils is checked for null, so
        /// the others are taken as given.
        /// </summary>
        private readonly ILanguage _langauge;
        private readonly LanguageLexer _langLexer;
        private readonly IGPPG _parser;
        private readonly ILanguageParserCallback _parserCallback;
        private readonly EvaluatorOptions _options;
        private readonly IExpressionUtilsInternal _expressionUtils;

        /// <summary>
        /// Initializes a new instance of the <see cref="Evaluator"/> class.
        /// </summary>
        /// <param name="language">Language in which the expression to be evaluated
        /// is defined.</param>
        /// <param name="langLexer">Lexer created for tokenizing expressions defined 
        /// in the given language.</param>
        /// <param name="parser">Yacc parser that will translate the expression
        /// into a series of tokens to be evaluated.</param>
        /// <param name="parserCallback">Callback passed to the parser to retrieve 
        /// information about the expression's tokens.</param>
        /// <param name="options">The options to be used when evaluating expressions.</param>
        /// <param name="expressionUtils">Expression utilities to be used when evaluating expressions</param>
        /// <exception cref="ArgumentNullException">If expressionUtils is null.</exception>
        public Evaluator(ILanguage language,
                         LanguageLexer langLexer,
                         IGPPG parser,
                         ILanguageParserCallback parserCallback,
                         EvaluatorOptions options,
                         IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(expressionUtils, "expressionUtils");

            _langauge = language;
            _langLexer = langLexer;
            _parser = parser;
            _parserCallback = parserCallback;
            _options = options;
            _expressionUtils = expressionUtils;
        }

        /// <summary>
        /// Gets the language supported by this evaluator.
        /// </summary>
        public ILanguage Language
        {
            get { return _langauge; }
        }

        /// <summary>
        /// Gets the language definition of this evaluator
        /// </summary>
        public IReadOnlyLanguageDefinition LanguageDefinition
        {
            get { return _langauge.Definition; }
        }

        /// <summary>
        /// Gets the variablt API for this evaluator.
        /// </summary>
        public IVariantAPI VariantAPI
        {
            // The variant API comes from the parser callback, not the options, so it tracks
            // whatever the callback provides.
            get { return _parserCallback.VariantAPI; }
        }

        /// <summary>
        /// Gets the <see cref="EvaluatorOptions"/> used by this evaluator
        /// </summary>
        public EvaluatorOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Evaluate the specified expression and return the value of the expression.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <returns>Resulting value from evaluating the expression.</returns>
        public object Evaluate(string expression)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            // The empty context list takes the path with no null check on the list; the expression
            // was checked above.
            return Evaluate(expression, Enumerable.Empty<IModuleEvaluateContext>());
        }

        /// <summary>
        /// Evaluate the specified expression and return the value of the expression.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="context">An additional context that the expression being evaluated should have access to</param>
        /// <returns>Resulting value from evaluating the expression.</returns>
        public object Evaluate(string expression, IModuleEvaluateContext context)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            Guard.VerifyArgumentNotNull(context, "context");
            return Evaluate(expression,
                            new IModuleEvaluateContext[] { context });
        }

        /// <summary>
        /// Evaluate the specified expression and return the value of the expression.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="contextList">An additional context that the expression being evaluated should have access to</param>
        /// <returns>Resulting value from evaluating the expression.</returns>
        public object Evaluate(string expression,
                               IEnumerable<IModuleEvaluateContext> contextList)
        {
            // This public overload does not check expression or contextList; a null contextList
            // fails later inside the EvaluatorContext constructor.
            return EvaluateInternal(EvaluatorMode.Evaluate,
                                    expression,
                                    new TraceImpl(_options.Trace),
                                    contextList);
        }

        object IEvaluatorInternal.Evaluate(EvaluatorMode mode,
                                           string expression,
                                           ITrace trace,
                                           IEnumerable<IModuleEvaluateContext> contextList)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            Guard.VerifyArgumentNotNull(contextList, "contextList");
            return EvaluateInternal(mode, expression, trace, contextList);
        }

        /// <summary>
        /// Test the specified expression for error.
        /// </summary>
        /// <param name="expression">Expression to validate.</param>
        /// <param name="results">Receives the results of the expression validation.</param>
        /// <returns>A status indicating if the validation was successful.</returns>
        public bool Validate(string expression, out IValidateResults results)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            // CreateTestContext tokenizes the expression, which reuses the shared lexer and parser
            // callback.
            ITestContext testContext = CreateTestContext(expression);

            // set some default values for any variables in the expression
            // to avoid dbnull and other exceptions during the test phase
            foreach (ITestVariable variable in testContext.Variables.Values)
            {
                // Every variable starts as 0, so Validate checks that the expression parses and
                // runs, not that it gives a value that means anything.
                variable.SetValue(0);
            }

            // Any exception, parse failures included, becomes a failed result and never reaches
            // the caller.
            try
            {
                // A null trace is passed, so EvaluateInternal uses a TraceImpl with no target and
                // validation writes nothing to the configured trace.
                EvaluateInternal(EvaluatorMode.Validate, expression, null, new IModuleEvaluateContext[] { testContext });
            }
            catch (Exception e)
            {
                // results is assigned on both paths, so it is always set when Validate returns.
                results = ValidateResultsImpl.Create(expression, e);
                return false;
            }

            results = ValidateResultsImpl.Success;
            return true;
        }

        /// <summary>
        /// Test the specified expression and return the value of the outputted test.
        /// </summary>
        /// <param name="expression">Expression to test.</param>
        /// <param name="testContext">The context which specifies the value of any variables in the expression.</param>
        /// <returns>Resulting value from testing the expression.</returns>
        public object Test(string expression, ITestContext testContext)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            Guard.VerifyArgumentNotNull(testContext, "testContext");

            return Test(expression, new TraceImpl(_options.Trace), testContext, null);
        }

        /// <summary>
        /// Test the specified expression and return the value of the outputted test.
        /// </summary>
        /// <param name="expression">Expression to test.</param>
        /// <param name="testContext">The context which specifies the value of any variables in the expression.</param>
        /// <param name="contextList">An additional context that the expression being evaluated should have access to</param>
        /// <returns>Resulting value from testing the expression.</returns>
        public object Test(string expression,
                           ITestContext testContext,
                           IEnumerable<IModuleEvaluateContext> contextList)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            Guard.VerifyArgumentNotNull(testContext, "testContext");

            return Test(expression, new TraceImpl(_options.Trace), testContext, contextList);
        }

        /// <summary>
        /// Test the specified expression and return the value of the outputted test.
        /// </summary>
        /// <param name="expression">Expression to test.</param>
        /// <param name="trace">The implementation of tracing. This member is optional and
        /// may be null if tracing is not required.</param>
        /// <param name="testContext">The context which specifies the value of any variables in the expression.</param>
        /// <param name="contextList">An additional context that the expression being evaluated should have access to</param>
        /// <returns>Resulting value from testing the expression.</returns>
        public object Test(string expression,
                           ITrace trace,
                           ITestContext testContext,
                           IEnumerable<IModuleEvaluateContext> contextList)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            Guard.VerifyArgumentNotNull(testContext, "testContext");

            // A null trace is swapped for a TraceImpl with no target so the code below can call
            // Trace without checking.
            if (trace == null)
                trace = new TraceImpl(null);
            // The test context goes first in the list; if contextList holds a context of the same
            // type or interface, EvaluatorContext throws on the duplicate key.
            var context = new List<IModuleEvaluateContext>();
            context.Add(testContext);
            if (contextList != null)
                context.AddRange(contextList);
            return EvaluateInternal(EvaluatorMode.Test, expression, trace, context);
        }

        /// <summary>
        /// Evaluates the given expression.
        /// </summary>
        /// <param name="mode">Optional evaluation mode to use for the execution</param>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="trace">The implementation of tracing.  This member is optional and may be null.</param>
        /// <param name="contextList">An additional context that the expression being evaluated should have access to.</param>
        /// <returns>The resulting value from evaluating the expression.</returns>
        private object EvaluateInternal(EvaluatorMode mode,
                                        string expression,
                                        ITrace trace,
                                        IEnumerable<IModuleEvaluateContext> contextList)
        {
            // The internal Evaluate entry lets callers pass a null trace, so it is replaced here
            // as well.
            if (trace == null)
                trace = new TraceImpl(null);

            IEvaluateContext context = new EvaluatorContext(this,
                                                            mode,
                                                            trace,
                                                            expression,
                                                            contextList);

            //
            // Write trace information.
            //
            switch (mode)
            {
                // Only Evaluate and Test are announced; Validate and Tokenize get the indented
                // trace lines but no heading.
                case EvaluatorMode.Evaluate:
                    context.Trace.Write("Evaluating expression '" + expression + "'...");
                    break;
                case EvaluatorMode.Test:
                    context.Trace.Write("Testing expression '" + expression + "'...");
                    break;
                default:
                    break;
            }
            // Everything written while parsing is indented under the heading and the indent ends
            // when the block exits, even on an exception.
            using (context.Trace.Indent())
            {
                //
                // Pass the execution context into the callback.
                // This will allow the evaluator to access the 
                // context as it builds the expression tree.
                //
               _parserCallback.Context = context;

                //
                // Pass the expression into the lexer.
                // The lexer will tokenize this expression.
                //
               _langLexer.SetExpression(expression);

                //
                // Parse the expression tokens.
                // The parser will build an expression tree
                // based on the tokens.
                //
                bool fSuccess = _parser.Parse();

                // When the parse fails, the generic exception below is the only sign; Validate
                // turns it into its failure result.
                if (fSuccess)
                {
                    //
                    // If the parse succeeded, the evaluation
                    // result member on the parser will have
                    // the result.  Copy it and return it.
                    //
                    object result = _parser.EvalResult;
                    // The result is turned into text with its data type just for the trace line,
                    // so the cost is paid even when tracing has no target.
                    context.Trace.Write("Evaluated to " + _expressionUtils.ConvertObjectValueToStringWithDataType(result, true));
                    return result;
                }

                //
                // If parsing failed, throw an exception.
                //
                throw new Exception("Failed to parse expression");
            }
        }

        /// <summary>
        /// Creates a context with dummy variables that can be used to validate an expression.
        /// Each expression has a set of variables used into it. This method creates a set of
        /// test variables so that the expression can be validated.
        /// </summary>
        /// <param name="expression">Expression for which a context is required.</param>
        /// <returns>Context with variables that can be used to test expressions.</returns>
        public ITestContext CreateTestContext(string expression)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            // With no inherited context, every variable starts from the default that
            // TestContextImpl gives it.
            return CreateTestContext(expression, null);
        }

        /// <summary>
        /// Creates a context with the list of variables specified.
        /// This context can be used to validate an expression
        /// </summary>
        /// <param name="variables">The list of test variables required for validation.</param>
        /// <returns>Context with variables that can be used to test expressions.</returns>
        public ITestContext CreateTestContext(IEnumerable<ITestVariable> variables)
        {
            Guard.VerifyArgumentNotNull(variables, "variables");
            return new TestContextImpl(variables);
        }

        /// <summary>
        /// Create a test context that inherits variables from another test context. This will create a context with the same variable values as the
        /// given inherit context, and then inspect the given expression and fill in all variables with a default value.
        /// </summary>
        /// <param name="expression">The expression for which a context is required</param>
        /// <param name="inheritVariableValuesFromContext">
        /// This optional context allows the variable values from any existing context to be copied into this context, if the variable is present 
        /// in the given expression.
        /// </param>
        /// <returns>Context with variables that can be used to test expressions.</returns>
        public ITestContext CreateTestContext(string expression, ITestContext inheritVariableValuesFromContext)
        {
            Guard.StringIsNotNullOrWhitespace(expression, "expression");
            var context = new TestContextImpl();

            if (inheritVariableValuesFromContext != null)
            {
                // Inherited values are added before the expression's tokens, so a variable found
                // again in the expression can take its earlier value.
                context.AddInheritedVariables(inheritVariableValuesFromContext.Variables.Select(o => o.Value));
            }

            // Tokenizing only, with no parse, so the expression need not be valid for its
            // variables to be found.
            IToken[] tokens = GetTokens(expression);
            foreach (IVariableToken token in tokens.OfType<IVariableToken>())
            {
                // One token is added per use, so a variable used twice shows up twice;
                // TestContextImpl.Add decides how repeats are handled.
                context.Add(token);
            }

            return context;
        }

        /// <summary>
        /// Returns an array of the variables used in the given expression.  If no variables are used, an empty array is returned.
        /// </summary>
        /// <param name="expression">The expression to parse.</param>
        public IVariableToken[] GetVariablesUsedInExpression(string expression)
        {
            // Blank or null input gives an empty array rather than an exception, unlike the other
            // public members.
            if (string.IsNullOrWhiteSpace(expression))
                return new IVariableToken[0];
            
            // Order and repeats follow the token stream; a variable used twice is listed twice.
            List<IVariableToken> tokens = new List<IVariableToken>();
            foreach (IToken token in GetTokens(expression))
            {
                var variable = token as IVariableToken;
                if (variable == null)
                {
                    continue;
                }
                tokens.Add(variable);
            }
            return tokens.ToArray();
        }

        /// <summary>
        /// Runs the lexer on the expression until the end token, with no parse and no evaluation;
        /// it overwrites the callback context and lexer input left by any earlier call.
        /// </summary>
        private IToken[] GetTokens(string expression)
        {
            List<IToken> tokens = new List<IToken>();

            // Tokenize mode and a null trace, so lexing here writes nothing to the caller's trace.
            _parserCallback.Context = new EvaluatorContext(this,
                                                           EvaluatorMode.Tokenize,
                                                           null,
                                                           expression);

            _langLexer.SetExpression(expression);
            while (_langLexer.yylex() != _langLexer.EofId)
            {
                // The lexer exposes the current token only after yylex, so it must be read inside
                // the loop before the next call.
                tokens.Add(_langLexer.Token);
            }

            return tokens.ToArray();
        }
    }
}
