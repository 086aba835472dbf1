/*
 * Builds a runnable expression language from a definition. At construction it turns the definition
 * into YACC and LEX input text and runs Factory to get C# source for each. It compiles each source
 * in memory and keeps the resulting parser and scanner types, along with the token-name-to-id map
 * the parser generator returned. It then fills two lookup tables that map token names to token
 * factories for built-in operators, literals, and the supplied constants, variables and functions.
 * CreateEvaluator creates a new scanner and parser for each evaluator and wires both to one
 * callback, which returns to CreateToken to turn scanned text into typed tokens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CSharp = Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using Meldanix.Expressions.Core.Tokens;
using Meldanix.Expressions.Exceptions;
using Meldanix.Expressions.GPLEXYACC;
using IGPLEX = Meldanix.Expressions.GPLEXYACC.IGPLEX;

namespace Meldanix.Expressions.Core.Impl
{
    internal class Language : ILanguage, ILanguageInternal
    {
        /// <summary>
        /// Keys are the token name, a colon, then the sub-token name, which is empty for most
        /// entries (e.g. "OPER_PLUS:" or "NUM_LITERAL:INTEGER"). The table is filled once by
        /// InitializeTokenCreateMethods and only read afterwards. Dictionary.Add throws on a
        /// duplicate key, so a constant or function whose token name collides with another entry
        /// makes construction fail.
        /// </summary>
        private readonly Dictionary<string, CreateTokenDelegate> _token2CreateTokenFunc = new Dictionary<string, CreateTokenDelegate>();
        /// <summary>
        /// Uses the same key format, but for variables only; their factories take an extra value
        /// argument that CreateToken resolves at token creation time.
        /// </summary>
        private readonly Dictionary<string, CreateVariableTokenDelegate> _varToken2CreateTokenFunc = new Dictionary<string, CreateVariableTokenDelegate>();
        
        private readonly IReadOnlyLanguageDefinition _definition;
        private readonly ILanguageConstant[] _constantList;
        private readonly ILanguageVariable[] _variableList;
        private readonly LanguageFunctionList _functionList;
        private readonly IExpressionUtilsInternal _expressionUtils;
        private Type _lexerType;
        private Type _parserType;
        /// <summary>
        /// Filled through the out parameter of CompileParser and handed to every parser callback,
        /// so token names map to the ids the generated parser was built with.
        /// </summary>
        private Dictionary<string, int> _tokenName2Id;

        public Language(IReadOnlyLanguageDefinition definition, ILanguageConstant[] constantList, ILanguageVariable[] variableList, ILanguageFunction[] functionList, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(definition, nameof (definition));
            Guard.VerifyArgumentNotNull(constantList, nameof (constantList));
            Guard.VerifyArgumentNotNull(variableList, nameof (variableList));
            Guard.VerifyArgumentNotNull(functionList, nameof(functionList));
            Guard.VerifyArgumentNotNull(expressionUtils, nameof(expressionUtils));
            
            _definition = definition;
            _constantList = constantList;
            _variableList = variableList;
            _functionList = new LanguageFunctionList(functionList);
            _expressionUtils = expressionUtils;

            // Any failure to generate or compile code throws out of the constructor, so a
            // constructed Language always holds both compiled types and the id map.
            _parserType = CompileParser(Definition, out _tokenName2Id);
            _lexerType = CompileLexer(Definition);
            InitializeTokenCreateMethods();
        }

        public IReadOnlyLanguageDefinition Definition => _definition;
        public ILanguageConstant[] Constants => _constantList;
        public ILanguageVariable[] Variables => _variableList;
        public ILanguageFunctionList Functions => _functionList;
        

        /// <summary>
        /// Takes default options from a new provider backed by VariantAPIProvider; like the
        /// overload, each call yields its own lexer and parser instances.
        /// </summary>
        public IEvaluator CreateEvaluator()
        {
            EvaluatorOptionsProvider optionsProvider = new EvaluatorOptionsProvider(new VariantAPIProvider());
            return CreateEvaluator(optionsProvider.GetDefaultEvaluatorOptions());
        }

        public IEvaluator CreateEvaluator(EvaluatorOptions options)
        {
            // One callback instance is shared by the scanner and the parser, carrying this
            // language, the options' variant API and the token id map.
            LanguageParserCallback parserCallback = new LanguageParserCallback(this, options.VariantAPI, _tokenName2Id, _expressionUtils);

            // The generated scanner is internal (its buffer classes are), so is its constructor.
            IGPLEX lexer = (IGPLEX)Activator.CreateInstance(_lexerType, true);
            // The compiled scanner must derive from ScanBaseBase, or this cast throws
            // InvalidCastException; Initialize has to run before the scanner is wrapped and used.
            ScanBaseBase scanBaseBase = (ScanBaseBase)lexer;
            scanBaseBase.Initialize(parserCallback);

            // The wrapper gets the end-of-file token id from the callback rather than a fixed
            // value.
            LanguageLexer languageLexer = new LanguageLexer(lexer, parserCallback.EofTokenId);

            // The argument order (lexer wrapper, then callback) selects the generated parser's
            // constructor.
            IGPPG parser = (IGPPG)Activator.CreateInstance(_parserType, new object[] { languageLexer, parserCallback });
            
            return new Evaluator(this, languageLexer, parser, parserCallback, options.AsReadOnly(), _expressionUtils);
        }

        /// <summary>
        /// Resolves a scanned token into a typed IToken in three steps: fixed factories first, then
        /// variable factories, otherwise a GenericToken. Example: tokenName "NUM_LITERAL" with
        /// subTokenName "DECIMAL" builds the key "NUM_LITERAL:DECIMAL" and returns a
        /// NumericLiteralDoubleToken.
        /// </summary>
        public IToken CreateToken(string tokenName, string subTokenName, LexerTokenTextAndPosition textAndPos, IEvaluateContext context)
        {
            CreateTokenDelegate fnCreate;
            if (_token2CreateTokenFunc.TryGetValue(tokenName + ":" + subTokenName, out fnCreate))
                return fnCreate(tokenName, subTokenName, textAndPos.yytext, textAndPos.yyleng, textAndPos.yypos, textAndPos.yyline, textAndPos.yycol);

            CreateVariableTokenDelegate fnVarCreate;
            if (_varToken2CreateTokenFunc.TryGetValue(tokenName + ":" + subTokenName, out fnVarCreate))
            {
                // A variable matches only on an InvariantCulture-equal token name with an empty
                // sub-token; if none matches, a plain Exception is thrown.
                ILanguageVariable languageVariable = _variableList.FirstOrDefault(o => string.Equals(tokenName, o.TokenName, StringComparison.InvariantCulture) && string.Equals(subTokenName, string.Empty, StringComparison.InvariantCulture));
                if (languageVariable == null)
                    throw new Exception("Unknown variable token " + tokenName);
                
                object value;
                // Scan mode skips value lookup and uses null; the test modes read from the
                // ITestContext; every other mode asks the variable itself through GetValue.
                if (context.Mode == EvaluatorMode.Scan)
                    value = null;
                else if (context.Mode == EvaluatorMode.Test || context.Mode == EvaluatorMode.TestWithUI)
                {
                    ITestContext testContext = context.GetContext<ITestContext>();
                    if (testContext == null)
                        throw new Exception("Failed to get test context");
                    // The test variables are keyed by the scanned text (yytext), not by the token
                    // name; a name absent from the test set gives a null value instead of an
                    // error.
                    if (testContext.Variables.TryGetValue(textAndPos.yytext, out ITestVariable testVariable))
                        value = testVariable.Value;
                    else
                        value = null;
                }
                else
                    value = languageVariable.GetValue(context, textAndPos.yytext);

                return fnVarCreate(tokenName, subTokenName, textAndPos.yytext, textAndPos.yyleng, textAndPos.yypos, textAndPos.yyline, textAndPos.yycol, value);
            }

            // Any token name in neither table keeps only its names, text and position.
            return new GenericToken(tokenName, subTokenName, textAndPos.yytext, textAndPos.yyleng, textAndPos.yypos, textAndPos.yyline, textAndPos.yycol);
        }

        /// <summary>
        /// CreateToken looks up keys built from the scanner's token names, so each fixed key here
        /// must match a token name the generated grammar reports.
        /// </summary>
        private void InitializeTokenCreateMethods()
        {
            //Built-in operators
            _token2CreateTokenFunc.Add("OPER_AND:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorAndToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_OR:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorOrToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_NOT:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorNotToken(p1, p2, p3, p4, p5, p6, p7));

            //Literals
            _token2CreateTokenFunc.Add("NUM_LITERAL:INTEGER", (p1, p2, p3, p4, p5, p6, p7) => new NumericLiteralIntegerToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("NUM_LITERAL:DECIMAL", (p1, p2, p3, p4, p5, p6, p7) => new NumericLiteralDoubleToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("STR_LITERAL:", (p1, p2, p3, p4, p5, p6, p7) => new StringLiteralToken(p1, p2, p3, p4, p5, p6, p7));

            //Built-in math operators
            _token2CreateTokenFunc.Add("OPER_PLUS:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorPlusToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_MINUS:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorMinusToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_MULTIPLY:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorMultiplyToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_DIVIDE:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorDivideToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_MODULO:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorModuloToken(p1, p2, p3, p4, p5, p6, p7));

            //Built-in relational operators
            _token2CreateTokenFunc.Add("OPER_EQUALS:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorEqualsToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_NOTEQUALS:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorNotEqualsToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_LESSTHAN:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorLessThanToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_LESSTHANOREQUAL:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorLessThanOrEqualToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_GREATERTHAN:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorGreaterThanToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("OPER_GREATERTHANOREQUAL:", (p1, p2, p3, p4, p5, p6, p7) => new OperatorGreaterThanOrEqualToken(p1, p2, p3, p4, p5, p6, p7));

            //Misc
            _token2CreateTokenFunc.Add("OPEN_BRACKET:", (p1, p2, p3, p4, p5, p6, p7) => new OpenBracketToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("CLOSE_BRACKET:", (p1, p2, p3, p4, p5, p6, p7) => new CloseBracketToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("SEMI_COLON:", (p1, p2, p3, p4, p5, p6, p7) => new SemiColonToken(p1, p2, p3, p4, p5, p6, p7));
            _token2CreateTokenFunc.Add("UNRECOGNIZED_TOKEN:", (p1, p2, p3, p4, p5, p6, p7) => new UnrecognizedToken(p1, p2, p3, p4, p5, p6, p7));

            //Language constants
            foreach (ILanguageConstant constant in _constantList)
            {
                // C# foreach gives each iteration a fresh variable, so every lambda captures its
                // own constant rather than the last one.
                _token2CreateTokenFunc.Add(constant.TokenName + ":", (p1, p2, p3, p4, p5, p6, p7) => new ConstantToken(p1, p2, p3, p4, p5, p6, p7, constant));
            }

            //Variables
            foreach (ILanguageVariable variable in _variableList)
            {
                // The captured variable and the value passed as p8 both go into the VariableToken;
                // p8 is whatever CreateToken resolved for the current mode.
                _varToken2CreateTokenFunc.Add(variable.TokenName + ":", (p1, p2, p3, p4, p5, p6, p7, p8) => new VariableToken(p1, p2, p3, p4, p5, p6, p7, variable, p8));
            }

            //Functions
            foreach (ILanguageFunction function in _functionList)
            {
                // Functions share one table with constants and built-ins, so a function token name
                // equal to any existing key makes Add throw.
                _token2CreateTokenFunc.Add(function.TokenName + ":", (p1, p2, p3, p4, p5, p6, p7) => new FunctionToken(p1, p2, p3, p4, p5, p6, p7, function));
            }
        }

        /// <summary>
        /// Passes the LEX text to Factory as a UTF-8 stream; empty or whitespace-only output counts
        /// as failure.
        /// </summary>
        private string CreateLexerCode(string lexInputFileContents)
        {
            string result;
            using (var lexInputStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(lexInputFileContents)))
                result = Factory.CreateLexerCode(lexInputStream);
            if (string.IsNullOrWhiteSpace(result))
                throw new Exception("Failed to generate parser (LEX) code");
            return result;
        }

        /// <summary>
        /// Works the same way for YACC, and also returns the generator's token-name-to-id map
        /// through the out parameter.
        /// </summary>
        private string CreateParserCode(string yaccInputFileContents, out Dictionary<string, int> tokenName2Id)
        {
            string result;
            using (var yaccInputStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(yaccInputFileContents)))
                result = Factory.CreateParserCode(yaccInputStream, out tokenName2Id);
            if (string.IsNullOrWhiteSpace(result))
                throw new Exception("Failed to generate parser (YACC) code");
            return result;
        }


        /// <summary>
        /// Builds YACC input from the definition, generates C# parser source from it, then compiles
        /// that source and returns the parser type.
        /// </summary>
        private Type CompileParser(IReadOnlyLanguageDefinition languageDef, out Dictionary<string, int> tokenName2Id)
        {
            var inputFileBuilder = new YaccInputFileBuilder(_expressionUtils);
            string yaccInputFileContents = inputFileBuilder.Generate(languageDef);

            string parserResultCode = CreateParserCode(yaccInputFileContents, out tokenName2Id);
            return CompileParser(parserResultCode);
        }

        private Type CompileParser(string yaccCode)
        {
            var results = CompileCode(yaccCode);
            // Compiler errors are rethrown as CompileYaccException carrying every compiler message
            // text.
            if (results.HasErrors)
            {
                throw new CompileYaccException(results.Messages.Select(o => o.Message));
            }

            // The fully qualified name is fixed, so the generated source must declare the parser
            // with exactly this namespace and class name.
            var type = results.CompiledAssembly.GetType("Meldanix.AutoGeneratedCode.Lexer.Parser.Parser");
            if (type == null)
                throw new Exception("Unable to find parser in compiled assembly");
            return type;
        }

        /// <summary>
        /// Mirrors the parser path: builds LEX input, generates scanner source, then compiles it
        /// and returns the scanner type.
        /// </summary>
        private Type CompileLexer(IReadOnlyLanguageDefinition languageDef)
        {
            var lexInputFileBuilder = new LexInputFileBuilder(_expressionUtils);
            string lexInputFileContents = lexInputFileBuilder.Generate(languageDef);

            string lexerResultCode = CreateLexerCode(lexInputFileContents);
            return CompileLexer(lexerResultCode);
        }

        private Type CompileLexer(string lexCode)
        {
            var results = CompileCode(lexCode);
            if (results.HasErrors)
            {
                // Compiler errors are rethrown as CompileLexException carrying every compiler
                // message text.
                throw new CompileLexException(results.Messages.Select(o => o.Message));
            }

            // The fully qualified name is fixed, so the generated scanner must declare exactly
            // this namespace and class name.
            var type = results.CompiledAssembly.GetType("Meldanix.AutoGeneratedCode.Lexer.Scanner");
            if (type == null)
                throw new Exception("Unable to find scanner in compiled assembly");
            return type;
        }

        /// <summary>
        /// Compiles source into an in-memory library with the CodeDOM C# provider. It references
        /// the assembly that defines IGPLEX, System.dll and netstandard. On errors it returns every
        /// compiler message and a null assembly; on success it returns no messages.
        /// </summary>
        private static CompileCodeResults CompileCode(string code)
        {
            var provider = new CSharp.CSharpCodeProvider();
            var param = new CompilerParameters();
            param.ReferencedAssemblies.Add(typeof(IGPLEX).Assembly.Location);
            param.ReferencedAssemblies.Add("System.dll");
            // netstandard.dll is referenced as well as System.dll so generated code can resolve
            // library types built against .NET Standard.
            // Mono keeps it in its Facades folder, where the compiler does not look by name.
            string netstandardFacade = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "Facades", "netstandard.dll");
            // When the facade file is absent, only the bare name is passed and the compiler
            // resolves it.
            param.ReferencedAssemblies.Add(File.Exists(netstandardFacade) ? netstandardFacade : "netstandard.dll");
            param.GenerateInMemory = true;
            param.GenerateExecutable = false;

            CompilerResults results = provider.CompileAssemblyFromSource(param, code);
            if (results.Errors.HasErrors)
            {
                List<CompileCodeMessage> messages = new List<CompileCodeMessage>();
                foreach (CompilerError err in results.Errors)
                {
                    // IsWarning is inverted into the Error flag; CompilerError.ToString includes
                    // the file, position and error number along with the text.
                    messages.Add(new CompileCodeMessage(!err.IsWarning, err.ToString()));
                }
                // HasErrors has to be set here; the constructor leaves it false.
                return new CompileCodeResults(messages, null) { HasErrors = true };
            }
            return new CompileCodeResults(Enumerable.Empty<CompileCodeMessage>(), results.CompiledAssembly);
        }

        private class CompileCodeMessage
        {
            public CompileCodeMessage(bool isError, string message)
            {
                Error = isError;
                Message = message;
            }

            public bool Error { get; }
            public string Message { get; }
        }

        /// <summary>
        /// Holds one compile outcome; CompiledAssembly is null whenever HasErrors is true.
        /// </summary>
        private class CompileCodeResults
        {
            public CompileCodeResults(IEnumerable<CompileCodeMessage> messages, Assembly assembly)
            {
                // Messages was already created by its property initializer, which runs before this
                // constructor body.
                Messages.AddRange(messages);
                CompiledAssembly = assembly;
            }

            public bool HasErrors { get; set; }
            public List<CompileCodeMessage> Messages { get; } = new List<CompileCodeMessage>();
            public Assembly CompiledAssembly { get; }
        }
    }
}
