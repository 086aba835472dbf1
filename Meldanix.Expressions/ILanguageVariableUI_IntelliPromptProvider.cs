using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The prompt list of a variable kind, shown on its own tab.
    /// </summary>
    public interface ILanguageVariableUI_IntelliPromptProvider
    {
        string TabCaption { get; }

        IEnumerable<ILanguageVariableUI_IntelliPromptItem> Items { get; }
    }
}
