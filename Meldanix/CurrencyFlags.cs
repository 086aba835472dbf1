/*
 * Bit flags for currency formatting that combine with bitwise OR; for example SymbolAfter |
 * Whitespace gives 2 | 4 = 6.
 */
using System;

namespace Meldanix
{
    [Flags]
    public enum CurrencyFlags : long
    {
        None = 0,
        CurrencySymbol = 1,
        SymbolAfter = 2,
        Whitespace = 4,
        MinusSign = 8,
        MinusAfter = 16,
        SymbolInsideNegative = 32,
        LeadingZero = 64,
        GroupSeparator = 128,
        SymbolAfterOnNegative = 256,
        WhitespaceOnNegative = 512,
        // The names document composition builds the culture's mask by.
        CurrencySymbolPos = SymbolAfter,
        CurrencySymbolSpace = Whitespace,
        /// <summary>
        /// Each alias shares its member's bit, so NegativeSignPos and MinusSign both test bit 8.
        /// </summary>
        NegativeSignPos = MinusSign,
        NegativeSignSpace = WhitespaceOnNegative,
        NegativeSignCurrencySymbolSequence = SymbolInsideNegative
    }
}
