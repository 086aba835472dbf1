using System;
using System.Globalization;

using Meldanix;

namespace Meldanix.WorkView.Core{

	/// <summary>
	/// Summary description for AttributeValueDocument.
	/// </summary>
	public class AttributeValueDocument : AttributeValueInteger{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeValueDocument"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public AttributeValueDocument(ISession session, IAttribute attribute, CultureInfo culture) : base (session, attribute, culture) {}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public override AttributeType Type{

			get{
				// The value is an integer reference; only the type tag separates it from a plain
				// integer.
				return AttributeType.Document;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The value.</param>
		protected override void setValue(String value){
            // Parsing and validation come entirely from the integer base.
            base.setValue(value);
		}
		#endregion
	}
}
