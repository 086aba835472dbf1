using System;
using System.Diagnostics.CodeAnalysis;
using static Meldanix.Unity.Diagnostics;

namespace Meldanix.Unity
{
    /// <summary>
    /// Contains the information for a specific piece of indexing.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public sealed class Keyword : UnityObject, IEquatable<Keyword>, ICloneable
    {
        /// <summary>
        /// Only the field matching the Keyword Type's data type is meaningful; Currency,
        /// SpecificCurrency and Numeric20 all share _numeric20Value.
        /// </summary>
        private string _alphaNumericValue = null;
        private double? _floatValue = null;
        private decimal? _numeric20Value = null;
        private long? _numeric9Value = null;

        #region Properties

        /// <summary>
        /// Gets the Alpha Numeric value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is blank or not AlphaNumeric.
        /// </exception>
        public string AlphaNumericValue
        {
            get
            {
                // The blank check comes first, so a blank Keyword of the wrong type reports blank
                // rather than a type mismatch.
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.AlphaNumeric)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._alphaNumericValue)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return this._alphaNumericValue;
            }

            internal set
            {
                this._alphaNumericValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the currency format of the Keyword.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// Value was null.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is not SpecificCurrency.
        /// </exception>
        /// <remarks>
        /// Setting the CurrencyFormat does not make the Keyword non-Blank.
        /// </remarks>
        public CurrencyFormat CurrencyFormat
        {
            get
            {
                if (null == this.CurrencyFormatID)
                {
                    return null;
                }

                // Returns null if no currency format has that ID, as well as when none was set.
                return this.Application.Core.CurrencyFormats.Find((long)this.CurrencyFormatID);
            }

            set
            {
                // The type check runs before the null check, so a null value on a non-currency
                // Keyword raises InvalidOperationException rather than ArgumentNullException.
                if (this.KeywordType.DataType != KeywordDataType.SpecificCurrency)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == value)
                {
                    throw ArgumentExceptions.ObjectNull(nameof(value));
                }

                this.CurrencyFormatID = value.ID;
            }
        }

        /// <summary>
        /// Gets the Currency value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is blank or not Currency or SpecificCurrency.
        /// </exception>
        public decimal CurrencyValue
        {
            get
            {
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.Currency && this.KeywordType.DataType != KeywordDataType.SpecificCurrency)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._numeric20Value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return (decimal)this._numeric20Value;
            }

            internal set
            {
                this._numeric20Value = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> value of the <see cref="Keyword"/>.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is blank or not Date or DateTime.
        /// </exception>
        public DateTime DateTimeValue
        {
            get
            {
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.Date && this.KeywordType.DataType != KeywordDataType.DateTime)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this.InternalDateTimeValue)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                DateTime dateTime = (DateTime)this.InternalDateTimeValue;
                // Date-typed values drop the time portion; for example, 3:15 PM on a given day is
                // returned as midnight on that day. DateTime values are returned unchanged.
                return KeywordDataType.Date == this.KeywordType.DataType ? dateTime.Date : dateTime;
            }
        }

        /// <summary>
        /// Gets the floating point value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is not FloatingPoint.
        /// </exception>
        public double FloatingPointValue
        {
            get
            {
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.FloatingPoint)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._floatValue)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return (double)this._floatValue;
            }

            internal set
            {
                this._floatValue = value;
            }
        }

        /// <summary>
        /// Gets whether or not the Keyword is blank.
        /// </summary>
        public bool IsBlank { get; internal set; } = true;

        /// <summary>
        /// Gets the type of this Keyword.
        /// </summary>
        public KeywordType KeywordType
        {
            get
            {
                // Looked up on every access, so it can return null if the type ID is unknown. Most
                // members below would then throw NullReferenceException.
                return this.Application.Core.KeywordTypes.Find(this.KeywordTypeID);
            }
        }

        /// <summary>
        /// Gets the numeric 20 value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is blank or not Numeric20.
        /// </exception>
        public decimal Numeric20Value
        {
            get
            {
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.Numeric20)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._numeric20Value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return (decimal)this._numeric20Value;
            }

            internal set
            {
                this._numeric20Value = value;
            }
        }

        /// <summary>
        /// Gets the Numeric9 value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The Keyword's datatype is is blank or not Numeric9.
        /// </exception>
        public long Numeric9Value
        {
            get
            {
                this.CheckNotBlank();

                if (this.KeywordType.DataType != KeywordDataType.Numeric9)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._numeric9Value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return (long)this._numeric9Value;
            }

            internal set
            {
                this._numeric9Value = value;
            }
        }

        /// <summary>
        /// Gets the value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// This Keyword was not set.
        /// </exception>
        public object Value
        {
            get
            {
                this.CheckNotBlank();

                object value = null;

                switch (this.KeywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        value = this._alphaNumericValue;
                        break;
                    case KeywordDataType.Numeric20:
                    case KeywordDataType.Currency:
                    case KeywordDataType.SpecificCurrency:
                        value = this._numeric20Value;
                        break;
                    case KeywordDataType.Numeric9:
                        value = this._numeric9Value;
                        break;
                    case KeywordDataType.FloatingPoint:
                        value = this._floatValue;
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        if (this.InternalDateTimeValue.HasValue)
                        {
                            DateTime dateTime = this.InternalDateTimeValue.Value;
                            value = KeywordDataType.Date == this.KeywordType.DataType ? dateTime.Date : dateTime;
                        }
                        break;
                    default:
                        // Data types not listed above are rejected rather than returned as null.
                        throw new InvalidOperationException(String.Format("The unknown keyword datatype ({0}).", (int)this.KeywordType.DataType));
                }

                // A type with no value set, including a Date with no InternalDateTimeValue, ends
                // here even though the Keyword is not blank.
                if (null == value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return value;
            }
        }

        internal long? CurrencyFormatID { get; set; }

        internal DateTime? InternalDateTimeValue { get; set; }

        internal long KeywordTypeID { get; set; }

        internal string LocalizedStringEquivalent { get; set; }

        internal string MaskedValue { get; set; }
        #endregion Properties

        #region Constructors
        /* No default constructor used externally. */
        internal Keyword(Application app)
            : base(app)
        { }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Determines whether the specified Keyword is equal to the current Keyword.
        /// </summary>
        /// <param name="obj">The object to compare with the current Keyword.</param>
        public override bool Equals(object obj)
        {
            // Delegates to a two-argument Equals that is not defined in this class, so the result
            // depends on that inherited helper.
            return Equals(obj, this);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2303:DoNotHardcodeLocaleSpecificStrings")]
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is TypeID ^ (IsBlank * 29). Later
            // terms use 29 squared and 29 cubed so that fields are not simply XORed together.
            var hashcode = KeywordTypeID.GetHashCode() ^ IsBlank.GetHashCode() * 29;

            if (this.IsBlank)
            {
                // A blank Keyword hashes on type and blankness only, matching Equals, which treats
                // two blank Keywords of one type as equal.
                return hashcode;
            }

            switch (this.KeywordType.DataType)
            {
                case KeywordDataType.AlphaNumeric:
                    // Upper-case alphanumeric types compare case-insensitively in Equals, so this
                    // hash ignores case for every alphanumeric type.
                    return hashcode ^ StringComparer.CurrentCultureIgnoreCase.GetHashCode(_alphaNumericValue) * 29 * 29;
                case KeywordDataType.Currency:
                case KeywordDataType.SpecificCurrency:
                    // Currency mixes in CurrencyFormatID, since Equals compares the format as well
                    // as the amount.
                    return hashcode ^ _numeric20Value.GetHashCode() * 29 * 29 ^ CurrencyFormatID.GetHashCode() * 29 * 29 * 29;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                    return hashcode ^ InternalDateTimeValue.GetHashCode() * 29 * 29;
                case KeywordDataType.FloatingPoint:
                    return hashcode ^ _floatValue.GetHashCode() * 29 * 29;
                case KeywordDataType.Numeric20:
                    return hashcode ^ _numeric20Value.GetHashCode() * 29 * 29;
                case KeywordDataType.Numeric9:
                    return hashcode ^ _numeric9Value.GetHashCode() * 29 * 29;
                default:
                    return hashcode;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Keyword"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2303:DoNotHardcodeLocaleSpecificStrings")]
        public override string ToString()
        {
            // The localized text is preferred for display. Value is read only when no localized
            // text exists, and it throws if no value was set.
            return this.IsBlank ? string.Empty : (this.LocalizedStringEquivalent ?? this.Value.ToString());
        }
        
        /// <summary>
        /// Copies the Keyword. Shallow copies everything except the CurrencyFormat which is referenced rather than copied.
        /// </summary>
        public object Clone()
        {
            // The clone shares string and reference members with the source; the value fields are
            // value types or immutable.
            return MemberwiseClone();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <c>false</c>.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        [SuppressMessage("Microsoft.Usage", "CA2303:DoNotHardcodeLocaleSpecificStrings")]
        public bool Equals(Keyword other)
        {
            // We don't want to test the display value of the keyword since it is localized.

            if (other == null || this.KeywordTypeID != other.KeywordTypeID)
            {
                return false;
            }

            // When only one of the two is blank, the comparison falls through to the stored
            // values.
            if (this.IsBlank && other.IsBlank)
            {
                return true;
            }

            // This switches on InternalDataType, which distinguishes upper-case from mixed-case
            // alphanumeric storage, while GetHashCode switches on DataType.
            switch (this.KeywordType.InternalDataType)
            {
                case OnBaseKeywordDataType.AlphaNumericDualTableUpperCaseValues:
                case OnBaseKeywordDataType.AlphaNumericSingleTableUpperCaseValues:
                    // Upper-case types compare ignoring case in the current culture, so "doe" and
                    // "DOE" are equal. Mixed-case types below treat them as different.
                    return string.Equals(this._alphaNumericValue, other._alphaNumericValue, StringComparison.CurrentCultureIgnoreCase);
                case OnBaseKeywordDataType.AlphaNumericDualTableMixedCaseValues:
                case OnBaseKeywordDataType.AlphaNumericSingleTableMixedCaseValues:
                    return string.Equals(this._alphaNumericValue, other._alphaNumericValue, StringComparison.CurrentCulture);
                case OnBaseKeywordDataType.Currency:
                case OnBaseKeywordDataType.SpecificCurrency:
                    // Two currency values with the same amount but different formats are not
                    // equal.
                    return this.CurrencyFormatID == other.CurrencyFormatID && this._numeric20Value == other._numeric20Value;
                case OnBaseKeywordDataType.Date:
                case OnBaseKeywordDataType.DateTime:
                    if (this.InternalDateTimeValue.HasValue != other.InternalDateTimeValue.HasValue)
                    {
                        return false;
                    }
                    else if (!this.InternalDateTimeValue.HasValue)
                    {  // What matters is whether a value has been set & not to check the value itself.
                        return true;
                    }
                    else
                    {
                        return this.InternalDateTimeValue.GetValueOrDefault() == other.InternalDateTimeValue.GetValueOrDefault();
                    }
                case OnBaseKeywordDataType.FloatingPoint:
                    return this._floatValue == other._floatValue;
                case OnBaseKeywordDataType.Numeric20:
                    return this._numeric20Value == other._numeric20Value;
                case OnBaseKeywordDataType.Numeric9:
                    return this._numeric9Value == other._numeric9Value;
                default:
                    // An unknown internal type never compares equal, even to itself.
                    return false;
            }
        }
        private void CheckNotBlank()
        {
            if (this.IsBlank)
            {
                throw new InvalidOperationException("Keyword is blank and does not have a value.");
            }
        }
        #endregion //Methods
    }
}
