/*
 * Holds ShortInt and LargeInt values as a nullable long. Text is trimmed and parsed in the
 * invariant culture, and null or empty text clears the value. The stored and display forms are
 * plain invariant digits; only the localized form uses the value's culture.
 */
using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps integer values (ShortInt and LargeInt).
    /// </summary>
    public class AttributeValueInteger : AttributeValueClass<long?> {
        public AttributeValueInteger(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            // One class serves both integer types, so the reported type is read back from the
            // attribute. Any attribute that is not ShortInt reports LargeInt.
            get { return this.Attribute.Type == AttributeType.ShortInt ? AttributeType.ShortInt : AttributeType.LargeInt; }
        }

        /// <summary>
        /// Null and empty clear the value; other text must be a whole number.
        /// </summary>
        protected override void setValue(String value) {
            if (String.IsNullOrEmpty(value)) {
                this.ActualValue = null;
                return;
            }

            long l;
            // A leading sign is allowed, but separators and decimals are not, so "1,000" and "2.0"
            // throw. "9223372036854775808" overflows a long and also throws.
            if (!long.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                throw new InvalidAttributeValueException("An Error occured while setting the value of an AttributeValue of type: Integer. (Attribute: " + this.Attribute.Name + " (#" + this.Attribute.ID + "); value=[" + value + "])", this.Attribute, value);

            this.ActualValue = l;
        }

        protected override string getDBValue(long? value) {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : null;
        }

        protected override string getValue(long? value) {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
        }

        protected override string ComposeLocalizedString(long? value) {
            return value.Value.ToString(Culture);
        }
    }
}
