using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Forms;
using FenteLor;
using System;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// Document Type object used for attachment controls.
	/// The <see cref="UnityFormAttachmentDocType"/>'s are represented by
	/// a <see cref="ufattachxdoctype"/> in a <see cref="UnityForm"/>.
	/// Each <see cref="UnityFormAttachmentDocType"/> is tied to a <see cref="UnityFormField"/>.
	/// </summary>
	public class UnityFormAttachmentDocType
	{
		#region Fields
		/// <summary>
		/// A read-only view: every property reads straight from this row and nothing writes to it.
		/// </summary>
		private ufattachxdoctype _dataObject;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new <see cref="UnityFormAttachmentDocType"/> instance.
		/// </summary>
		/// <param name="dataObject">The <see cref="ufattachxdoctype"/> AddOn data object representing this <see cref="UnityFormAttachmentDocType"/>.</param>
		public UnityFormAttachmentDocType(ufattachxdoctype dataObject)
		{
			_dataObject = dataObject;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The Key corresponding to the <see cref="UnityFormField"/> that this <see cref="UnityFormAttachmentDocType"/> belongs to.
		/// </summary>
		public string Key
		{
			// Matches UnityFormField.Key; the field uses this key to pick out its document types.
			get { return _dataObject.uffieldkey; }
		}

		/// <summary>
		/// The <see cref="UnityForm"/> Revision ID corresponding to the <see cref="UnityFormField"/> that this <see cref="UnityFormAttachmentDocType"/> belongs to.
		/// </summary>
		public long RevisionID
		{
			get { return _dataObject.formrevnum; }
		}

		/// <summary>
		/// The ID of the Document Type.
		/// </summary>
		public long DocTypeId
		{
			get { return _dataObject.itemtypenum; }
		}

		/// <summary>
		/// The Document Type Name.
		/// </summary>
		public string DocTypeName
		{
			get { return _dataObject.displayname; }
		}

		/// <summary>
		/// If True the Attachment control allows storage of source documents.
		/// </summary>
		public bool AllowSourceOnBase
		{
			// Both flag properties read the same flags value, one bit each.
			get { return _dataObject.flags.IsFlagSet(AttachmentFieldFlags.AttachmentFieldStoreSource); }
		}

		/// <summary>
		/// Determines whether the Attachment control allows the user to select any Document Type or to restrict the Document Type the user can select to only those specified in a list.
		/// Only Document Types in the array are allowed.
		/// </summary>
		public bool RestrictDocumentTypes
		{
			// When false, the user may pick any document type, whatever this row's type is.
			get { return _dataObject.flags.IsFlagSet(AttachmentFieldFlags.AttachmentFieldDefTypesOnly); }
		}
		#endregion

	}
}
