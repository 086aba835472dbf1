namespace Meldanix.Expressions
{
    /// <summary>
    /// A language made from a definition: its lexer and parser are built, and evaluators are
    /// created from it.
    /// </summary>
    public interface ILanguage
    {
        IReadOnlyLanguageDefinition Definition { get; }

        ILanguageConstant[] Constants { get; }

        ILanguageVariable[] Variables { get; }

        ILanguageFunctionList Functions { get; }

        IEvaluator CreateEvaluator();

        IEvaluator CreateEvaluator(EvaluatorOptions options);
    }
}
