/*
 * Holds a relationship attribute value as an integer. Parsing and storage come unchanged from
 * AttributeValueInteger, and it differs only in the attribute type it reports.
 */
using System;
using System.Globalization;

using Meldanix;

namespace Meldanix.WorkView.Core{

	// ======================================================================
	/// <summary> Summary description for AttributeValueRelationship.
	/// </summary>
	public class AttributeValueRelationship : AttributeValueInteger{

		#region Constructors
		// ======================================================================
		/// <summary>
		/// Constructor
		/// </summary>
		public AttributeValueRelationship(ISession session, IAttribute attribute, CultureInfo culture) : base (session, attribute, culture) {}

		#endregion

		#region Properties
		// ======================================================================
		public override AttributeType Type{

			get{
				// Reporting Relation is what sets this value apart from a plain integer attribute.
				return AttributeType.Relation;
			}
		}
		#endregion

		#region Methods
		// ======================================================================
		protected override void setValue(String value){
			// Hands all parsing and validation to the integer base, so this type accepts exactly
			// the inputs an integer attribute accepts.
			base.setValue(value);
		}
		#endregion
	}
}
