using System.Text.RegularExpressions;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// An item whose name is built from an auto-name string: AutoNameRegex finds the symbols in
    /// it, and GetAutoNameSymbolMember gives the text of each (null for an unknown symbol).
    /// </summary>
    public interface IAutoNameable
    {
        string AutoNameString { get; }

        string AutoNameStringLocalized { get; }

        Regex AutoNameRegex { get; }

        string GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options);
    }
}
