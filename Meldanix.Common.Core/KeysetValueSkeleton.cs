namespace Meldanix.Common.Core
{
    /// <summary>
    /// One value of a keyset row, held as a keyword value of its keyword type, so that keyset
    /// expansion can copy it into a document's keywords or make a keyword of it.
    /// </summary>
    public class KeysetValueSkeleton
    {
        private readonly Meldanix.Common.Core.API.ICommonSession _session;

        public KeysetValueSkeleton()
        {
        }

        public KeysetValueSkeleton(Meldanix.Common.Core.API.ICommonSession session, Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            _session = session;
            KeywordType = keywordType;
            Value = Meldanix.Common.Core.Keywords.KeywordType.CreateKeywordValue(session as Meldanix.ISession, keywordType);
        }

        public Meldanix.Common.Core.Keywords.KeywordType KeywordType { get; set; }

        /// <summary>The keyword value the row holds for the keyword type.</summary>
        public Meldanix.Core.IKeywordValue Value { get; private set; }

        /// <summary>
        /// Sets the value from normalized text; false (the value unchanged) when the text is not a
        /// value of the keyword type.
        /// </summary>
        public bool TrySetNormalizedString(string value)
        {
            return Value.TrySetNormalizedValue(value, Meldanix.FailureOptions.ReturnFalse);
        }

        public string GetLocalizedString()
        {
            return Value.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.SecurityMask);
        }

        /// <summary>
        /// Copies the value into the keyword; the keyset instance travels only when the copy
        /// succeeds.
        /// </summary>
        public bool CopyValueToKeyword(Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            if (keyword.TryCopyValueFrom(Value))
            {
                keyword.KeysetInstanceID = Value.KeysetInstanceID;
                return true;
            }
            return false;
        }

        /// <summary>A new keyword of the keyword type holding a copy of this value.</summary>
        public Meldanix.Common.Core.Keywords.Keyword CreateKeyword()
        {
            Meldanix.Common.Core.Keywords.Keyword keyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(_session as Meldanix.ISession, KeywordType, Value);
            keyword.KeysetInstanceID = Value.KeysetInstanceID;
            return keyword;
        }
    }
}
