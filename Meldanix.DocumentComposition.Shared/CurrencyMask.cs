namespace Meldanix.DocumentComposition.Shared
{    
    public enum CurrencyMask
    {        
        /// <summary>
        /// Single-bit options that combine. For example, CurrencySymbol | SymbolAfter | Whitespace
        /// = 0x7. The type has no [Flags] attribute, so ToString prints a combined value as a
        /// number.
        /// </summary>
        CurrencySymbol          = 0x1,
        SymbolAfter             = 0x2,
        Whitespace              = 0x4,
        MinusSign               = 0x8,
        MinusAfter              = 0x10,
        SymbolInsideNegative    = 0x20,
        LeadingZero             = 0x40,
        GroupSeparator          = 0x80,
        SymbolAfterOnNegative   = 0x100,
        WhitespaceOnNegative    = 0x200,
        // The names the composer's currency formatting reads the same bits by: the positive
        // pattern adds 1 for a trailing symbol and 2 for a space; the negative pattern reads the
        // minus sign before or after, the symbol after and the space on negatives, and the
        // symbol-inside bit as the parenthesised form.
        Sign                    = CurrencySymbol,
        ThousandsSeparator      = GroupSeparator,
        LeadingChar             = SymbolAfter,
        LeadingSpace            = Whitespace,
        NegativeSign            = MinusSign,
        TrailingNegative        = MinusAfter,
        TrailingChar            = SymbolAfterOnNegative,
        SeparateNeg             = WhitespaceOnNegative,
        ZeroWithParens          = SymbolInsideNegative
    }
}
