using System;
using System.Collections.Generic;
using Meldanix.Expressions.GPLEXYACC;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// What the generated scanner and parser of a language call back into: tokens are made by the
    /// language and known to the parser by the ids the parser generator gave their names;
    /// functions are called with the current evaluate context.
    /// </summary>
    internal class LanguageParserCallback : ILanguageParserCallback
    {
        private const string EofTokenName = "EOF";

        private readonly ILanguageInternal _language;
        private readonly Dictionary<string, int> _tokenName2Id;
        private readonly IExpressionUtilsInternal _expressionUtils;

        public LanguageParserCallback(ILanguageInternal language, IVariantAPI variantAPI, Dictionary<string, int> tokenName2Id, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(language, nameof(language));
            Guard.VerifyArgumentNotNull(variantAPI, nameof(variantAPI));
            Guard.VerifyArgumentNotNull(tokenName2Id, nameof(tokenName2Id));
            Guard.VerifyArgumentNotNull(expressionUtils, nameof(expressionUtils));

            _language = language;
            VariantAPI = variantAPI;
            _tokenName2Id = tokenName2Id;
            _expressionUtils = expressionUtils;
            EofTokenId = GetTokenId(EofTokenName);
        }

        public IEvaluateContext Context { get; set; }

        public IVariantAPI VariantAPI { get; }

        public int EofTokenId { get; }

        public int CreateToken(string tokenName, string subTokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken)
        {
            lexerToken = _language.CreateToken(tokenName, subTokenName ?? string.Empty, textAndPos, Context);
            return GetTokenId(tokenName);
        }

        public int CreateConstantToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken)
        {
            return CreateToken(tokenName, string.Empty, textAndPos, out lexerToken);
        }

        public int CreateVariableToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken)
        {
            return CreateToken(tokenName, string.Empty, textAndPos, out lexerToken);
        }

        public int CreateFunctionToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken)
        {
            return CreateToken(tokenName, string.Empty, textAndPos, out lexerToken);
        }

        public object InvokeFunction(string tokenName, params object[] args)
        {
            ILanguageFunction function;
            if (!_language.Functions.TryFindByTokenName(tokenName, out function))
                throw new Exception("Unknown function token " + tokenName);

            return function.Invoke(Context, args ?? new object[0]);
        }

        private int GetTokenId(string tokenName)
        {
            int id;
            if (!_tokenName2Id.TryGetValue(tokenName, out id))
                throw new Exception("Unknown token " + tokenName);
            return id;
        }
    }
}
