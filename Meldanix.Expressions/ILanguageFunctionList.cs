/*
 * A read-only list of functions, indexed and enumerable, that can be searched by a function's Name
 * or by its lexer TokenName through Try lookups.
 */
using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The functions of a language.
    /// </summary>
    public interface ILanguageFunctionList : IEnumerable<ILanguageFunction>
    {
        ILanguageFunction this[int index] { get; }

        int Length { get; }

        bool TryFindByFunctionName(string functionName, out ILanguageFunction function);

        bool TryFindByTokenName(string tokenName, out ILanguageFunction function);
    }
}
