namespace Meldanix.Expressions
{
    /// <summary>
    /// Gives the tooltip of a variable's token text.
    /// </summary>
    public interface ILanguageVariableUI_TooltipProvider
    {
        bool TryGetToolTipforTokenText(string tokenText, out string tooltip);
    }
}
