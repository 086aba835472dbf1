using System.Linq;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// What an environment value or instance name may hold: which characters, and at most how
    /// many (MaxLength 0: no limit).
    /// </summary>
    public sealed class Restrictions {
        public static readonly Restrictions NoRestrictions = new Restrictions(false, false, 0);
        public static readonly Restrictions NumericOnly = new Restrictions(true, false, 0);
        public static readonly Restrictions AlphanumericOnly = new Restrictions(false, true, 0);

        private Restrictions(bool isNumericOnly, bool isAlphanumericOnly, uint maxLength) {
            IsNumericOnly = isNumericOnly;
            IsAlphanumericOnly = isAlphanumericOnly;
            MaxLength = maxLength;
        }

        public bool IsNumericOnly { get; }

        public bool IsAlphanumericOnly { get; }

        public uint MaxLength { get; }

        /// <summary>
        /// Whether the name keeps to the restriction: only digits, or only letters and digits, when
        /// so restricted, and no longer than MaxLength (when there is one).
        /// </summary>
        public bool IsNameValid(string name) {
            name = name ?? string.Empty;
            if (MaxLength > 0 && name.Length > MaxLength) return false;
            if (IsNumericOnly && !name.All(char.IsDigit)) return false;
            if (IsAlphanumericOnly && !name.All(char.IsLetterOrDigit)) return false;
            return true;
        }

        /// <summary>
        /// The same character restriction, limited to <paramref name="maxLength"/> characters.
        /// </summary>
        public Restrictions WithLength(uint maxLength) {
            return new Restrictions(IsNumericOnly, IsAlphanumericOnly, maxLength);
        }
    }
}
