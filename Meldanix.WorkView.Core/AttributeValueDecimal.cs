using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps Decimal types.
    /// </summary>
    public class AttributeValueDecimal : AttributeValueClass<Decimal?> {
        #region Attributes

        /// <summary>
        /// Built once from the attribute's DataLen, so a DataLen of 2 gives "F2" and every string
        /// form of the value carries exactly two decimal places.
        /// </summary>
        private string formatSpecifier { get; set; }

        #endregion

        #region Constructor
        public AttributeValueDecimal(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
            this.formatSpecifier = "F" + attribute.DataLen;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Verifies the precision of the passed-in value, converts it to an Decimal
        /// </summary>
        /// <param name="value">Decimal value</param>
        protected override void setValue(String value) {
            // Null and empty both clear the value rather than storing zero.
            if (String.IsNullOrEmpty(value)) {
                this.ActualValue = null;
                return;
            }

            Decimal d;
            // Parses with the current thread culture, not the attribute's culture; text that fails
            // to parse throws below.
            if (Decimal.TryParse(value, out d)) {
                // Computing the precision is tricky. A lot of edge cases and corner cases.
                // Any character changes in the ToString output of a decimal will have to be matched here.
                String doubleString = d.ToString(CultureInfo.InvariantCulture);

                // Counts digits only: the sign and the decimal point are subtracted, so "-123.45"
                // gives 5.
                int count = doubleString.Length;

                if (doubleString.IndexOf('-') != -1) {
                    count--;
                }

                if (doubleString.IndexOf('.') != -1) {
                    count--;
                }

                // The limit is checked before rounding, so trailing decimal places beyond DataLen
                // still count toward MAX_DECIMAL_DIGITS.
                if (count > AttributeValueDecimal.MAX_DECIMAL_DIGITS)
                    CommonCoreGuard.ThrowOptionalInvalidOperationException("Value of '" + value + "' is longer than " + AttributeValueDecimal.MAX_DECIMAL_DIGITS + " digits (max precision allowed for '" + this.Attribute.Name + "' (#" + this.Attribute.ID + "))", Meldanix.FailureOptions.LogError);

                // Require that we force the proper number of decimal for comparison purposes
                d = Math.Round(d, (int)this.Attribute.DataLen, MidpointRounding.AwayFromZero);

                // Stored already rounded to DataLen places with halves away from zero, so 1.005
                // with DataLen 2 becomes 1.01 and compares equal to the stored form.
                this.ActualValue = d;
            }
            else {
                throw new InvalidAttributeValueException("An Error occured while setting the value of an AttributeValue of type: Decimal. (Attribute: " + this.Attribute.Name + " (#" + this.Attribute.ID + "); value=[" + value + "])", this.Attribute, value);
            }
        }

        /// <summary>
        /// Converts the value to its database representation.
        /// </summary>
        protected override string getDBValue(Decimal? value) {
            if (!value.HasValue)
                return null;

            // Uses the invariant culture, so the decimal separator in the database string
            // does not depend on the thread culture.
            return value.Value.ToString(this.formatSpecifier, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the value to its string representation in unspecified culture.
        /// </summary>
        protected override string getValue(Decimal? value) {
            if (!value.HasValue)
                return String.Empty;

            return value.Value.ToString(formatSpecifier);
        }

        public override object RawValue {
            get {
                return this.ActualValue;
            }
            set {
                // Null goes through setValue so it clears the value the same way an empty string
                // does.
                if (value == null) {
                    setValue(null);
                }
                else {
                    // Round-trips through ToString, so a non-decimal object must produce text that
                    // Decimal.TryParse accepts.
                    setValue(value.ToString());
                }
            }
        }

        #endregion

        #region Properties

        protected override Decimal? defaultValue {
            get { return AttributeValue<decimal?>.EMPTY_DECIMAL_VALUE; }
        }
        /// <summary>
        /// Gets the type.
        /// </summary>
        public override AttributeType Type {
            get { return AttributeType.Decimal; }
        }
        #endregion

        #region MAX_DECIMAL_DIGITS Property
        /// <summary>
        /// The maximum number of digits 
        /// that AttributeValueDecimal supports. 
        /// Defaults to 18.
        /// </summary>
        public static int MAX_DECIMAL_DIGITS = 18;
        #endregion

        /// <summary>
        /// Composes the localized String representation of this AttributeValue based on the culture it is destined for.
        /// </summary>
        /// <returns></returns>
        protected override string ComposeLocalizedString(decimal? value) {
            // Dereferences the value without a check, so a null value throws here.
            return string.Format(Culture.NumberFormat, "{0:" + formatSpecifier + "}", value.Value);
        }
    }
}
