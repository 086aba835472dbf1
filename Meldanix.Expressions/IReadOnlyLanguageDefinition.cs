namespace Meldanix.Expressions
{
    /// <summary>
    /// The constants, variables and functions of a language, read only.
    /// </summary>
    public interface IReadOnlyLanguageDefinition
    {
        ILanguageConstant[] Constants { get; }

        ILanguageVariable[] Variables { get; }

        ILanguageFunctionList Functions { get; }

        ILanguage CreateLanguage();
    }
}
