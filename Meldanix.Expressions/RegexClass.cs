using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// Character classes that <see cref="IExpressionUtils.BuildClassesRegexString"/> joins into a
    /// lexer pattern.
    /// </summary>
    [Flags]
    public enum RegexClass
    {
        None = 0,
        IsControl = 0x1,
        IsDigit = 0x2,
        IsLetter = 0x4,
        IsLetterOrDigit = 0x8,
        IsLower = 0x10,
        IsNumber = 0x20,
        IsPunctuation = 0x40,
        IsSeparator = 0x80,
        IsSymbol = 0x100,
        IsUpper = 0x200,
        IsWhiteSpace = 0x400,
        IsFormatCharacter = 0x800,
        IdentifierStartCharacter = 0x1000,
        IdentifierPartCharacter = 0x2000,

        /// <summary>The name some callers use for <see cref="IsDigit"/>.</summary>
        Digit = IsDigit,
        /// <summary>Letters and digits, the word characters less the underscore.</summary>
        Word = IsLetterOrDigit,
    }
}
