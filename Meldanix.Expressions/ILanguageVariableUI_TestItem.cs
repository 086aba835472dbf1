using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// One variable that a test can be given a value for.
    /// </summary>
    public interface ILanguageVariableUI_TestItem
    {
        string Caption { get; }

        string TokenText { get; }

        TypeCode DefaultTypeCode { get; }
    }
}
