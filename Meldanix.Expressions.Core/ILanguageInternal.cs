using Meldanix.Expressions.GPLEXYACC;

namespace Meldanix.Expressions.Core;

/// <summary>
/// internal language interface required for some of the expression linq extensions
/// </summary>
internal interface ILanguageInternal : ILanguage
{
    /// <summary>
    /// turns the lexer token information into an IToken
    /// </summary>
    IToken? CreateToken(string tokenName, string? subTokenName, LexerTokenTextAndPosition textAndPos, IEvaluateContext context);
}
