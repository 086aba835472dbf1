using System.Collections.Generic;

namespace Meldanix.Unity
{
	/// <summary>
	/// Parameter object that holds the additional options to store a redaction.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The additional options are null, if the primary file type is not
	/// something that is supported for redactions (such as Word and WordX).
	/// Both additional options will be null, if only the primary file type
	/// is specified to store.
	/// </para>
	/// <para>
	/// If one of the additional options is specified to store, the primary file
	/// type MUST have an AssocExt value that matches the document associated
	/// extension for redactions for the given document type to be stored properly.
	/// </para>
	/// </remarks>
	public sealed class StoreRedactionProperties : UnityObject
	{
		#region Constructors

		/// <summary>
		/// ParentDocument is required when the redaction is stored, but it is not checked for null
		/// here.
		/// </summary>
		internal StoreRedactionProperties(Application app, Document parentDoc)
			: base(app)
		{
			this.ParentDocument = parentDoc;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// If true, use color for redactions added to TIFF renditions.
		/// If false, use black for redactions added to TIFF renditions.
		/// </summary>
		public bool UseColor { get; set; } = false;

		/// <summary>
		/// A collection of image modifications used to change a document revision's primary TIFF rendition
		/// when the redaction is stored.
		/// </summary>
		public List<RedactionImageModification> ImageModifications { get; } = new List<RedactionImageModification>();

		/// <summary>
		/// The parent document for this document's redaction.  This is required to be set when storing a redaction.
		/// </summary>
		internal Document ParentDocument { get; }
		#endregion Properties
	}
}
