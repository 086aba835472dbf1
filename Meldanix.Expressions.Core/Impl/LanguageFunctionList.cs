using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// The functions of a language, in the order they were added.
    /// </summary>
    internal class LanguageFunctionList : ILanguageFunctionList
    {
        private readonly ILanguageFunction[] _functions;

        public LanguageFunctionList(IEnumerable<ILanguageFunction> functions)
        {
            Guard.VerifyArgumentNotNull(functions, nameof(functions));
            _functions = functions.ToArray();
        }

        public ILanguageFunction this[int index] => _functions[index];

        public int Length => _functions.Length;

        /// <summary>
        /// Function names are matched without regard to case, as the definition refuses two
        /// names that differ only in case.
        /// </summary>
        public bool TryFindByFunctionName(string functionName, out ILanguageFunction function)
        {
            function = _functions.FirstOrDefault(o => string.Equals(o.Name, functionName, StringComparison.InvariantCultureIgnoreCase));
            return function != null;
        }

        public bool TryFindByTokenName(string tokenName, out ILanguageFunction function)
        {
            function = _functions.FirstOrDefault(o => string.Equals(o.TokenName, tokenName, StringComparison.InvariantCulture));
            return function != null;
        }

        public IEnumerator<ILanguageFunction> GetEnumerator()
        {
            return ((IEnumerable<ILanguageFunction>)_functions).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
