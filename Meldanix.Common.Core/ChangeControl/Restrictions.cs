namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// What an environment value or instance name may hold: which characters, and at most how
    /// many (MaxLength 0: no limit).
    /// </summary>
    public sealed class Restrictions {
        public static readonly Restrictions NoRestrictions = new Restrictions(false, false, 0);
        public static readonly Restrictions NumericOnly = new Restrictions(true, false, 0);
        public static readonly Restrictions AlphanumericOnly = new Restrictions(false, true, 0);

        private Restrictions(bool isNumericOnly, bool isAlphanumericOnly, int maxLength) {
            IsNumericOnly = isNumericOnly;
            IsAlphanumericOnly = isAlphanumericOnly;
            MaxLength = maxLength;
        }

        public bool IsNumericOnly { get; }

        public bool IsAlphanumericOnly { get; }

        public int MaxLength { get; }

        /// <summary>
        /// The same character restriction, limited to <paramref name="maxLength"/> characters.
        /// </summary>
        public Restrictions WithLength(int maxLength) {
            return new Restrictions(IsNumericOnly, IsAlphanumericOnly, maxLength);
        }
    }
}
