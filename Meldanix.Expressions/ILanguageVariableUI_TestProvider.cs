/*
 * For each variable token, gives the type code and array shape its test value starts with, whether
 * a user may change either, and its name. It also lists the variables a test can add.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// How the variables of one kind are given test values.
    /// </summary>
    public interface ILanguageVariableUI_TestProvider
    {
        TypeCode GetDefaultTypeCodeForToken(IVariableToken token);

        bool CanChangeTypeCodeForToken(IVariableToken token);

        bool GetDefaultValueIsArrayForToken(IVariableToken token);

        bool CanChangeValueIsArrayForToken(IVariableToken token);

        string GetNameForToken(IVariableToken token);

        bool AvailableInAddVariableDlg { get; }

        string VariableTypeLabel { get; }

        IEnumerable<ILanguageVariableUI_TestItem> Items { get; }

        string GetTokenTextForUserEnteredValue(string userEnteredValue);
    }
}
