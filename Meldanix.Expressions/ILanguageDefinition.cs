/*
 * Collects a language's constants, variables and functions, then turns them into a language or a
 * read-only view. AddLanguageExtension takes an ILanguageExtension, whose AddToLanguageDefinition
 * receives an ILanguageDefinition to add its own members to.
 */
using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The constants, variables and functions of a language, to which extensions add their own.
    /// </summary>
    public interface ILanguageDefinition
    {
        ILanguageConstant[] Constants { get; }

        ILanguageVariable[] Variables { get; }

        ILanguageFunctionList Functions { get; }

        ILanguageConstant AddConstant(string name, object value, string description);

        /// <summary>
        /// A variable is given by a regex, not a name: text matching it is the variable, and
        /// fnGetValue receives that matched text as variableName.
        /// </summary>
        ILanguageVariable AddVariable(string regex, GetVariableValueDelegate fnGetValue);

        ILanguageVariable AddVariable(string regex, GetVariableValueDelegate fnGetValue, ILanguageVariableUIProvider uiProvider);

        ILanguageFunction AddFunction(string functionName, IEnumerable<ILanguageFunctionParameter> parameterList, string description, CallLanguageFunctionDelegate fnInvoke);

        void AddLanguageExtension(ILanguageExtension extension);

        IReadOnlyLanguageDefinition AsReadOnly();

        ILanguage CreateLanguage();
    }
}
