using System;
using System.Globalization;

using Meldanix;

namespace Meldanix.WorkView.Core {
	/// <summary>
	/// Summary description for AttributeValueText.
	/// </summary>
	public class AttributeValueText : AttributeValueLongString {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeValueText"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public AttributeValueText(ISession session, IAttribute attribute, CultureInfo culture) : base(session, attribute, culture) {
		}

		#endregion

		#region IAttributeValue Members

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public override AttributeType Type {
			// The only difference from the base long-string value is this type tag.
			get { return AttributeType.Text; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The value.</param>
		protected override void setValue(String value) {
			// Adds no rule of its own; validation is whatever the long-string base applies.
			base.setValue(value);
		}

		#endregion
	}
}
