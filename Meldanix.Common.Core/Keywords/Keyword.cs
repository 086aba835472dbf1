/*
 * Keyword keeps one value as invariant normalized text in _value, with null meaning blank. Every
 * setter parses its input by the type's data type, rewrites the parsed value through Normalize and
 * stores it with Assign, which sets IsDirty only when the stored text actually changes. Readers
 * parse the stored text back into a typed value for display in the current culture, comparison,
 * masking and storage forms that can be encrypted. Load fills a keyword from a table row.
 * CopyValueToOld records a baseline, so the old and current values can be compared later, and
 * LoadKeyword does creation, copy and baseline in one call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// One value of a <see cref="KeywordType"/>. The value is kept in its normalized (invariant)
    /// form; the localized form is read and written with the current culture. A keyword with no
    /// value is blank.
    /// </summary>
    public class Keyword : ICloneable, IKeyword, Meldanix.Core.IKeywordValue, Meldanix.Data.IDataLoadable
    {
        /// <summary>
        /// Normalized invariant text. The setters store null, not an empty string, for a blank
        /// value.
        /// </summary>
        private string _value;
        /// <summary>
        /// The baseline taken by CopyValueToOld. Setters never change it, so it holds until the
        /// next snapshot, and every GetOldValue overload reads it.
        /// </summary>
        private string _oldValue;

        /// <summary>
        /// A keyword whose value a query row fills through <see cref="Load"/>.
        /// </summary>
        public Keyword()
        {
            // KeywordType stays null here, so Load keeps the stored text as it is, with no
            // parsing.
            IsNew = true;
        }

        /// <summary>
        /// The public route is CreateNewKeyword, which rejects a null type.
        /// </summary>
        protected Keyword(KeywordType keywordType)
        {
            KeywordType = keywordType;
            IsNew = true;
        }

        public KeywordType KeywordType { get; private set; }

        public KeywordDataType DataType
        {
            get { return KeywordType.DataType; }
        }

        public long CurrencyFormatID { get; set; }

        public CurrencyFormat CurrencyFormat { get; set; }

        public bool HasCurrencyFormat
        {
            // True when only the ID is set. Load sets just CurrencyFormatID, so a loaded keyword
            // can report a format without holding the format object.
            get { return CurrencyFormat != null || CurrencyFormatID != 0; }
        }

        /// <summary>
        /// Set only by CopyValueToOld, together with _oldValue.
        /// </summary>
        public CurrencyFormat OldCurrencyFormat { get; private set; }

        public long KeywordNum { get; set; }

        /// <summary>The locale of the value, for keyword types that hold one value per locale.</summary>
        public long LocaleID { get; set; }

        /// <summary>
        /// Always has a value. It is 0 when the loaded row had no keywordnum.
        /// </summary>
        long? Meldanix.Core.IKeywordValue.KeywordNum
        {
            get { return KeywordNum; }
        }

        public long KeysetInstanceID { get; set; }

        public bool IsNew { get; set; }

        public bool IsDirty { get; set; }

        public bool IsBlank
        {
            get { return string.IsNullOrEmpty(_value); }
        }

        public bool IsMasked
        {
            get { return KeywordType.Masked; }
        }

        public object RawValue
        {
            // Parses with the invariant culture and returns the raw string if that fails. The
            // setter goes through SetValue, which blanks on null and throws FormatException for
            // text the type cannot parse.
            get { return IsBlank ? null : ToTyped(_value, CultureInfo.InvariantCulture); }
            set { SetValue(value); }
        }

        /// <summary>
        /// The keyword's value: a keyword holds one value, so this is the keyword itself seen as
        /// its value.
        /// </summary>
        public Keyword Value
        {
            get { return this; }
        }

        public bool TrySetNormalizedValue(string value)
        {
            return TrySetNormalizedString(value);
        }

        public bool TrySetNormalizedValue(string value, Meldanix.FailureOptions options)
        {
            // Check throws only for a failure when the ThrowException flag is set; otherwise the
            // failure is returned as false.
            return Check(TrySetNormalizedString(value), value, options);
        }

        public bool TrySetLocalizedValue(string value)
        {
            return TrySetLocalizedString(value);
        }

        public bool TrySetLocalizedValue(string value, Meldanix.FailureOptions options)
        {
            return Check(TrySetLocalizedString(value), value, options);
        }

        private bool Check(bool succeeded, string value, Meldanix.FailureOptions options)
        {
            // This is a flag test, so ThrowException combined with other options still throws.
            if (!succeeded && (options & Meldanix.FailureOptions.ThrowException) != 0)
            {
                throw new FormatException(string.Format("'{0}' is not a valid value for keyword type {1}.", value, KeywordType.Name));
            }
            return succeeded;
        }

        public string NormalizedString
        {
            get { return GetNormalizedString(); }
        }

        public string LocalizedString
        {
            get { return GetLocalizedString(); }
        }

        public string LocalizedStringWithSecurityMasking
        {
            // ForceMask swaps each character for the mask character when the type is security
            // masked. For example, "1234" with '*' becomes "****", so the length stays the same.
            get { return GetLocalizedString(ForceSecurityMask.ForceMask); }
        }

        public string LocalizedStringWithoutSecurityMasking
        {
            get { return GetLocalizedString(ForceSecurityMask.Default); }
        }

        public static Keyword CreateNewKeyword(ISession session, KeywordType keywordType)
        {
            if (keywordType == null)
            {
                // Because this throws, every keyword made through the factories has a type.
                throw new ArgumentNullException(nameof(keywordType));
            }
            return new Keyword(keywordType);
        }

        /// <summary>
        /// A new keyword of the type that holds the given value (blank when the value is null).
        /// </summary>
        public static Keyword CreateNewKeyword(ISession session, KeywordType keywordType, Meldanix.Core.IKeywordValue keywordValue)
        {
            Keyword keyword = CreateNewKeyword(session, keywordType);
            // A Keyword source passes its raw text and currency format with no re-parse. Any other
            // value goes through its normalized string and is parsed by this keyword's type, which
            // throws FormatException when it does not fit.
            Keyword source = keywordValue as Keyword;
            if (source != null)
            {
                keyword.CopyValueFrom(source);
            }
            else if (keywordValue != null)
            {
                keyword.SetNormalizedString(keywordValue.GetNormalizedString());
            }
            return keyword;
        }

        /// <summary>
        /// A keyword of the type as read from storage, holding the value: neither new nor changed,
        /// its old value the one read.
        /// </summary>
        public static Keyword LoadKeyword(ISession session, KeywordType keywordType, Meldanix.Core.IKeywordValue keywordValue)
        {
            Keyword keyword = CreateNewKeyword(session, keywordType, keywordValue);
            // The order matters. Assign inside the copy sets IsDirty, so the flags are cleared
            // afterwards, and CopyValueToOld makes the loaded value the baseline for later
            // changes.
            keyword.IsNew = false;
            keyword.IsDirty = false;
            keyword.CopyValueToOld();
            return keyword;
        }

        public static Keyword CreateKeywordForKeywordType(ISession session, KeywordType keywordType, string localizedValue)
        {
            Keyword keyword = CreateNewKeyword(session, keywordType);
            // Throws FormatException when the text does not parse in the current culture.
            keyword.SetLocalizedString(localizedValue);
            return keyword;
        }

        public string GetNormalizedString()
        {
            // A blank value reads as an empty string, never null.
            return _value ?? string.Empty;
        }

        public string GetNormalizedString(ForceSecurityMask forceSecurityMask)
        {
            return forceSecurityMask == ForceSecurityMask.ForceMask ? ApplySecurityMask(GetNormalizedString()) : GetNormalizedString();
        }

        public string GetLocalizedString()
        {
            if (IsBlank)
            {
                return string.Empty;
            }
            // If the invariant parse fails, the stored string itself is formatted.
            object typed = ToTyped(_value, CultureInfo.InvariantCulture);
            switch (DataType)
            {
                case KeywordDataType.Date:
                    // "d" is the short date pattern and "G" is the short date plus long time, both
                    // from the current culture.
                    return ((DateTime)typed).ToString("d", CultureInfo.CurrentCulture);
                case KeywordDataType.DateTime:
                    return ((DateTime)typed).ToString("G", CultureInfo.CurrentCulture);
                default:
                    // For example, a Float stored as "1234.5" shows as "1234,5" in a culture that
                    // uses a comma for decimals.
                    return Convert.ToString(typed, CultureInfo.CurrentCulture);
            }
        }

        public string GetLocalizedString(ForceSecurityMask forceSecurityMask)
        {
            return forceSecurityMask == ForceSecurityMask.ForceMask ? ApplySecurityMask(GetLocalizedString()) : GetLocalizedString();
        }

        /// <summary>
        /// ForcedMask when the keyword holds a value that already is its security mask (a value the
        /// client was shown masked and sent back); otherwise Default.
        /// </summary>
        public ForceSecurityMask ForcedSecurityMask()
        {
            // A value equal to its own mask counts as already masked. With mask '*', a sent-back
            // "****" masks to "****", so the result is ForcedMask. Blank values never count.
            return KeywordType.IsSecurityMasked && !IsBlank && ApplySecurityMask(_value) == _value ? ForceSecurityMask.ForcedMask : ForceSecurityMask.Default;
        }

        public string GetValue()
        {
            return GetNormalizedString();
        }

        public T GetValue<T>()
        {
            // A blank value gives default(T). Otherwise the typed value is converted with the
            // invariant culture, so a LargeNumeric "42" read as int gives 42. The call throws when
            // the value cannot convert.
            object raw = RawValue;
            if (raw == null)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value in the form it is stored in with the given encryption: Uppercase upper-cases
        /// it, Normal and Uppercase encrypt it when the keyword type is encrypted; None and
        /// PreEncrypted give the plain value.
        /// </summary>
        public T GetValue<T>(KeywordEncryption encryption)
        {
            // A blank value gives default(T) and skips encryption.
            return IsBlank ? default(T) : ToEncrypted<T>(GetNormalizedString(), encryption);
        }

        /// <summary>The old value in the form it was stored in with the given encryption.</summary>
        public T GetOldValue<T>(KeywordEncryption encryption)
        {
            return string.IsNullOrEmpty(_oldValue) ? default(T) : ToEncrypted<T>(_oldValue, encryption);
        }

        /// <summary>The old value as it was stored, with no encryption (numbers and dates).</summary>
        public T GetOldValue<T>()
        {
            return GetOldValue<T>(KeywordEncryption.None);
        }

        private T ToEncrypted<T>(string value, KeywordEncryption encryption)
        {
            if (encryption == KeywordEncryption.Uppercase)
            {
                // Upper-casing happens before encryption, so the encrypted form is of the
                // upper-cased text.
                value = value.ToUpperInvariant();
            }
            if (encryption == KeywordEncryption.Normal || encryption == KeywordEncryption.Uppercase)
            {
                value = EncryptedKeywordUtility.Encrypt(value, KeywordType);
            }
            // The result is converted with the invariant culture, whether or not it was encrypted.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the currency format of a currency keyword; false (nothing set) for no format or a
        /// keyword type that is not of a currency kind.
        /// </summary>
        public bool TrySetCurrencyFormat(ICurrencyFormat currencyFormat)
        {
            // Both rejections return false and leave the format fields as they were.
            if (currencyFormat == null || !KeywordType.IsCurrencyKind)
            {
                return false;
            }
            // An ICurrencyFormat that is not a CurrencyFormat leaves CurrencyFormat null while the
            // ID is still set, so HasCurrencyFormat stays true.
            CurrencyFormat = currencyFormat as CurrencyFormat;
            CurrencyFormatID = currencyFormat.ID;
            return true;
        }

        /// <summary>
        /// True when the keyword's data type holds values of <typeparamref name="T"/> (the CLR type
        /// <see cref="KeywordType.CreateKeywordValue(ISession, KeywordType)"/> gives its values).
        /// </summary>
        public bool IsValidType<T>()
        {
            // Builds a throwaway value with no session and only tests which interface it
            // implements.
            return KeywordType.CreateKeywordValue(null, KeywordType) is Meldanix.Core.IKeywordValue<T>;
        }

        public void SetValue<T>(T value)
        {
            if (value == null)
            {
                // Only reference or nullable T can be null here, so for them null blanks the
                // value.
                SetBlank();
                return;
            }
            // The value becomes invariant text and is then parsed back by the data type.
            // SetValue(1.5) stores "1.5" for a Float, but it throws FormatException for a
            // LargeNumeric.
            SetNormalizedString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>The old value in localized text; empty when it was blank.</summary>
        public string GetOldLocalizedString()
        {
            if (string.IsNullOrEmpty(_oldValue))
            {
                return string.Empty;
            }
            // The shallow clone takes the old value, so this keyword's value and IsDirty stay
            // untouched while GetLocalizedString formats the old text.
            Keyword old = Clone();
            old.Assign(_oldValue);
            return old.GetLocalizedString();
        }

        public string GetOldValue()
        {
            return _oldValue ?? string.Empty;
        }

        /// <summary>
        /// Keeps the current value as the old value, so that a later change can be compared with it.
        /// </summary>
        public void CopyValueToOld()
        {
            // Only the currency format object is saved; CurrencyFormatID has no old copy.
            _oldValue = _value;
            OldCurrencyFormat = CurrencyFormat;
        }

        public void SetBlank()
        {
            // Marks the keyword dirty only if it held a value before.
            Assign(null);
        }

        public void SetNormalizedString(string value)
        {
            if (!TrySetNormalizedString(value))
            {
                throw new FormatException(string.Format("'{0}' is not a valid value for keyword type {1}.", value, KeywordType.Name));
            }
        }

        public bool TrySetNormalizedString(string value)
        {
            // Null and empty both blank the value, and both count as success.
            if (string.IsNullOrEmpty(value))
            {
                Assign(null);
                return true;
            }
            object typed;
            if (!TryParse(value, CultureInfo.InvariantCulture, out typed))
            {
                return false;
            }
            // Parsing and then normalizing makes equivalent inputs store the same text. A
            // LargeNumeric "1,000" parses to 1000 and is stored as "1000", and sending "1000"
            // afterwards leaves IsDirty unchanged.
            Assign(Normalize(typed));
            return true;
        }

        /// <summary>
        /// Sets the value from text in the given date format; with no format the text is the
        /// normalized value.
        /// </summary>
        public bool TrySetStringWithFormat(string value, string format)
        {
            if (string.IsNullOrEmpty(format) || string.IsNullOrEmpty(value))
            {
                return TrySetNormalizedString(value);
            }
            DateTime date;
            // AllowWhiteSpaces lets extra whitespace in the text pass the exact match.
            if (!DateTime.TryParseExact(value, format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date))
            {
                return false;
            }
            // The parsed date is re-parsed as normalized text, and Date types drop the time. For a
            // numeric type the date text fails that re-parse, so the call returns false.
            return TrySetNormalizedString(Normalize(DataType == KeywordDataType.Date ? date.Date : date));
        }

        public void SetStringWithFormat(string value, string format)
        {
            if (!TrySetStringWithFormat(value, format))
            {
                throw new FormatException(string.Format("'{0}' is not a valid value in format '{1}' for keyword type {2}.", value, format, KeywordType.Name));
            }
        }

        public void SetLocalizedString(string value)
        {
            if (!TrySetLocalizedString(value))
            {
                throw new FormatException(string.Format("'{0}' is not a valid value for keyword type {1}.", value, KeywordType.Name));
            }
        }

        public bool TrySetLocalizedString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                Assign(null);
                return true;
            }
            object typed;
            // For example, a Float given as "1.234,5" in a culture with a comma decimal parses to
            // 1234.5 and is stored as "1234.5".
            if (!TryParse(value, CultureInfo.CurrentCulture, out typed))
            {
                return false;
            }
            Assign(Normalize(typed));
            return true;
        }

        public bool TrySetLocalizedString(string value, Meldanix.FailureOptions options)
        {
            // Forwards to TrySetLocalizedValue, which applies the flag test in Check.
            return TrySetLocalizedValue(value, options);
        }

        public bool TrySetLocalizedString(string value, FailureOptions options)
        {
            if (TrySetLocalizedString(value))
            {
                return true;
            }
            // This is an equality test, not the flag test that Check uses, so only exactly
            // ThrowException throws.
            if (options == FailureOptions.ThrowException)
            {
                throw new FormatException(string.Format("'{0}' is not a valid value for keyword type {1}.", value, KeywordType.Name));
            }
            return false;
        }

        public void CopyValueFrom(Keyword keyword)
        {
            // Copies raw text with no parse or data type check; TryCopyValueFrom is the checked
            // route. The old value and IsNew are not copied, and Assign marks the keyword dirty
            // when the text differs.
            Assign(keyword._value);
            CurrencyFormatID = keyword.CurrencyFormatID;
            CurrencyFormat = keyword.CurrencyFormat;
        }

        /// <summary>Copies the value of a keyword value (a keyset value's) of the same data type.</summary>
        public bool TryCopyValueFrom(Meldanix.Core.IKeywordValue value)
        {
            // A value that is not a Keyword becomes null, so the call returns false.
            return TryCopyValueFrom(value as Keyword);
        }

        public bool TryCopyValueFrom(Keyword keyword)
        {
            if (keyword == null || keyword.DataType != DataType)
            {
                return false;
            }
            CopyValueFrom(keyword);
            return true;
        }

        public System.Collections.Generic.IEnumerable<Keyword> AsEnumerable()
        {
            yield return this;
        }

        public Keyword Clone()
        {
            // The copy is shallow. It shares the KeywordType and CurrencyFormat references and
            // copies the flags and old value.
            return (Keyword)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public int CompareTo(Keyword other)
        {
            if (other == null)
            {
                // Any keyword sorts after null.
                return 1;
            }
            object mine = RawValue;
            object theirs = other.RawValue;
            if (mine == null || theirs == null)
            {
                // Blank values sort first: two blanks give 0, a blank here gives -1 and a blank
                // other gives 1.
                return (mine == null ? 0 : 1) - (theirs == null ? 0 : 1);
            }
            // Typed comparison puts LargeNumeric 9 before 10, where ordinal text would put "10"
            // first. The code falls back to ordinal text when the CLR types differ, for example
            // when one side failed to parse and stayed a string.
            if (mine is IComparable comparable && mine.GetType() == theirs.GetType())
            {
                return comparable.CompareTo(theirs);
            }
            return string.CompareOrdinal(GetNormalizedString(), other.GetNormalizedString());
        }

        public override bool Equals(object obj)
        {
            Keyword other = obj as Keyword;
            // Compares type ID, ordinal normalized text and currency format ID. The format object,
            // the flags and the old value are ignored.
            return other != null
                && other.KeywordType?.ID == KeywordType?.ID
                && string.Equals(GetNormalizedString(), other.GetNormalizedString(), StringComparison.Ordinal)
                && other.CurrencyFormatID == CurrencyFormatID;
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so keywords that are equal hash
            // the same.
            return ((KeywordType?.ID ?? 0).GetHashCode() * 31 + GetNormalizedString().GetHashCode()) * 31 + CurrencyFormatID.GetHashCode();
        }

        public override string ToString()
        {
            return GetLocalizedString();
        }

        private void Assign(string normalized)
        {
            // The comparison is ordinal, so a case-only change counts as a change. IsDirty is set
            // here and never cleared here.
            if (!string.Equals(_value, normalized, StringComparison.Ordinal))
            {
                _value = normalized;
                IsDirty = true;
            }
        }

        private string ApplySecurityMask(string value)
        {
            if (!KeywordType.IsSecurityMasked || string.IsNullOrEmpty(value))
            {
                return value;
            }
            // The mask has the same length as the value, so the mask reveals the length.
            return new string(KeywordType.SecurityMaskCharacter, value.Length);
        }

        private static string Normalize(object typed)
        {
            if (typed is DateTime)
            {
                // The fixed-width pattern drops fractional seconds, and its ordinal order matches
                // time order.
                return ((DateTime)typed).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(typed, CultureInfo.InvariantCulture);
        }

        private object ToTyped(string value, CultureInfo culture)
        {
            object typed;
            // When parsing fails, the raw string is returned in place of a typed value.
            return TryParse(value, culture, out typed) ? typed : value;
        }

        private bool TryParse(string value, CultureInfo culture, out object typed)
        {
            typed = null;
            switch (DataType)
            {
                case KeywordDataType.LargeNumeric:
                case KeywordDataType.SmallNumeric:
                    long number;
                    // Both numeric sizes parse into a long. Thousands separators pass, so "1,000"
                    // works, but "1.5" fails.
                    if (!long.TryParse(value, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out number))
                    {
                        return false;
                    }
                    typed = number;
                    return true;
                case KeywordDataType.Currency:
                case KeywordDataType.SpecificCurrency:
                    decimal amount;
                    // Accepts the culture's currency symbol and number separators.
                    if (!decimal.TryParse(value, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, culture, out amount))
                    {
                        return false;
                    }
                    typed = amount;
                    return true;
                case KeywordDataType.Float:
                    double real;
                    if (!double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, culture, out real))
                    {
                        return false;
                    }
                    typed = real;
                    return true;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    DateTime date;
                    if (!DateTime.TryParse(value, culture, DateTimeStyles.None, out date))
                    {
                        return false;
                    }
                    // A Date keyword keeps only the day and drops the time.
                    typed = DataType == KeywordDataType.Date ? date.Date : date;
                    return true;
                default:
                    // Every other data type is text, capped at DataLength characters when that is
                    // positive. With DataLength 5, "abcdef" fails; with 0 there is no limit.
                    if (KeywordType.DataLength > 0 && value.Length > KeywordType.DataLength)
                    {
                        return false;
                    }
                    typed = value;
                    return true;
            }
        }

        /// <summary>
        /// Fills the keyword from a keyword table row: keywordnum, the keyvalue* column of its data
        /// type, currencyformatnum and lcid, where the row holds them. A stored keyword is not new.
        /// </summary>
        public void Load(Meldanix.Data.IDataObjectLoader loader)
        {
            for (int i = 0; i < loader.FieldCount; i++)
            {
                string name = loader.GetName(i);
                object value = loader.GetValue(i);
                // DBNull and null are both treated as no value.
                bool isNull = value == null || value is DBNull;
                // Column names match regardless of case, and unknown columns are skipped.
                if (string.Equals(name, "keywordnum", StringComparison.OrdinalIgnoreCase))
                {
                    KeywordNum = isNull ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                else if (string.Equals(name, "currencyformatnum", StringComparison.OrdinalIgnoreCase))
                {
                    CurrencyFormatID = isNull ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                else if (string.Equals(name, "lcid", StringComparison.OrdinalIgnoreCase))
                {
                    LocaleID = isNull ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
                }
                else if (name != null && name.StartsWith("keyvalue", StringComparison.OrdinalIgnoreCase))
                {
                    // DateTime columns go straight to the fixed pattern, and other columns become
                    // invariant text.
                    string text = isNull ? null : (value is DateTime ? Normalize(value) : Convert.ToString(value, CultureInfo.InvariantCulture));
                    if (KeywordType == null)
                    {
                        // No type to parse with: the stored text is the normalized value.
                        _value = string.IsNullOrEmpty(text) ? null : text;
                    }
                    else
                    {
                        // Re-parses by the data type and throws FormatException for stored text
                        // that does not fit.
                        SetNormalizedString(text);
                    }
                }
            }
            // The flags are cleared after the loop so the dirty mark from loading does not stay.
            // Load takes no old-value snapshot.
            IsNew = false;
            IsDirty = false;
        }

        IKeywordType IKeyword.KeywordType
        {
            get { return KeywordType; }
        }

        string IKeyword.NormalizedValue
        {
            get { return GetNormalizedString(); }
        }

        ICurrencyFormat IKeyword.CurrencyFormat
        {
            get { return CurrencyFormat as ICurrencyFormat; }
            // A null format sets the ID to 0. A format of another ICurrencyFormat type keeps its
            // ID but leaves the object null.
            set { CurrencyFormat = value as CurrencyFormat; CurrencyFormatID = value == null ? 0 : value.ID; }
        }

        void IKeyword.CopyValueFrom(IKeyword keyword)
        {
            // The direct cast throws InvalidCastException for any IKeyword that is not a Keyword.
            CopyValueFrom((Keyword)keyword);
        }
    }
}
