using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Associates a barcode ID to a <see cref="DocumentType"/>.
	/// </summary>
	internal sealed class BarcodeField : UnityObject
	{
		internal DocumentType DocumentType
		{
			get
			{
				// Looked up on every read. Returns whatever Find gives for an ID that is not in
				// the list.
				return Application.Core.DocumentTypes.Find(DocumentTypeID);
			}
		}

		/// <summary>
		/// Gets or sets the document type ID.
		/// </summary>
		internal long DocumentTypeID
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the barcode ID to be mapped to a document type.
		/// </summary>
		internal string IDString
		{
			get;
			set;
		}

		internal BarcodeField( Application app )
			: base( app )
		{
		}

		internal bool MatchesID( String id )
		{
			// Both sides are trimmed and compared ignoring case: " ab1 " matches "AB1". A null id
			// or IDString throws NullReferenceException.
			return this.IDString.Trim( ).Equals( id.Trim( ), StringComparison.InvariantCultureIgnoreCase );
		}
	}
}
