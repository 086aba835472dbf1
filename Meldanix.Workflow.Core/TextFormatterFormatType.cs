namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// The case change a text formatter token asks for.
    /// </summary>
    internal enum TextFormatterFormatType
    {
        None,
        Upper,
        Lower,
        Capitalize,
        CapitalizeWords
    }
}
