using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// The value of one keyword of a <see cref="KeywordType"/>, read and set in its normalized
    /// (invariant) or localized (current culture) text.
    /// </summary>
    public interface IKeywordValue : Meldanix.Data.IDataLoadable
    {
        KeywordType KeywordType { get; }

        bool IsBlank { get; }

        /// <summary>The stored keyword number; null when the value is not stored.</summary>
        long? KeywordNum { get; }

        long LocaleID { get; }

        /// <summary>The typed value (long, decimal, double, DateTime or string); null when blank.</summary>
        object RawValue { get; set; }

        long KeysetInstanceID { get; set; }

        string GetNormalizedString();

        string GetNormalizedString(Meldanix.Keywords.ForceSecurityMask forceSecurityMask);

        string GetLocalizedString();

        string GetLocalizedString(Meldanix.Keywords.ForceSecurityMask forceSecurityMask);

        bool HasCurrencyFormat { get; }

        Meldanix.Common.Core.CurrencyFormat CurrencyFormat { get; }

        int CompareTo(Keyword other);

        /// <summary>Takes the value (and currency format) of the keyword.</summary>
        void CopyValueFrom(Keyword keyword);

        bool TrySetNormalizedValue(string value);

        /// <summary>Sets the value from normalized text; on failure throws when the options say so, else returns false.</summary>
        bool TrySetNormalizedValue(string value, Meldanix.FailureOptions options);

        bool TrySetLocalizedValue(string value);

        /// <summary>Sets the value from localized text; on failure throws when the options say so, else returns false.</summary>
        bool TrySetLocalizedValue(string value, Meldanix.FailureOptions options);
    }
}
