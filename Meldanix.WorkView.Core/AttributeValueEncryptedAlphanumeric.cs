using System;
using System.Globalization;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Summary description for AttributeValueEncryptedAlphanumeric.
    /// </summary>
    public class AttributeValueEncryptedAlphanumeric : AttributeValueLongString {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeValueEncryptedAlphanumeric"/> class.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public AttributeValueEncryptedAlphanumeric(ISession session, IAttribute attribute, CultureInfo culture) : base(session, attribute, culture) {
        }

        #endregion

        #region IAttributeValue Members

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public override AttributeType Type {
            get { return AttributeType.EncryptedAlphanumeric; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void setValue(String value) {
            // Anything of 48000 characters or more is rejected before it reaches the base class. A
            // null value throws on Length here instead of being cleared.
            if (value.Length >= 48000)
                throw new InvalidAttributeValueException("Encrypted attribute values must be less than 48000 characters in length.  (Attribute: " + this.Attribute.Name + " (#" + this.Attribute.ID + "); length=[" + value.Length + "])", this.Attribute, value);

            // Values that pass the length check get the same handling as plain long strings.
            base.setValue(value);
        }

        #endregion
    }
}
