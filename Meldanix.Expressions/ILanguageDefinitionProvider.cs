/*
 * Makes language definitions, with default or given options, and the function parameters
 * AddFunction takes.
 */
namespace Meldanix.Expressions
{
    public interface ILanguageDefinitionProvider
    {
        ILanguageDefinition CreateLanguageDefinition();

        ILanguageDefinition CreateLanguageDefinition(CreateLanguageDefinitionOptions options);

        ILanguageFunctionParameter CreateLanguageFunctionParameter(string name, bool isOptional);
    }
}
