namespace Meldanix.Expressions
{
    /// <summary>
    /// The editing support of a language variable: its pattern, tooltips, prompt lists and test
    /// values.
    /// </summary>
    public interface ILanguageVariableUIProvider
    {
        string RegexPattern { get; }

        ILanguageVariableUI_TooltipProvider TooltipProvider { get; }

        ILanguageVariableUI_IntelliPromptProvider IntelliPromptProvider { get; }

        ILanguageVariableUI_TestProvider TestProvider { get; }
    }
}
