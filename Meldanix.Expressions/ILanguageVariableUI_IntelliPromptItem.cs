using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// One entry of a variable prompt list.
    /// </summary>
    public interface ILanguageVariableUI_IntelliPromptItem
    {
        ILanguageVariableUIProvider UserInterfaceProvider { get; }

        Uri ImageUri { get; }

        string Caption { get; }

        string Description { get; }

        string InsertText { get; }
    }
}
