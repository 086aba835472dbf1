using Meldanix.Types;

namespace Meldanix.Core.Mobile.Audit
{
	/// <summary>
	/// Provides a base class for document-based auditing items
	/// </summary>
	public abstract class BriefcaseDocumentLogItem : StandardBriefcaseLogItem
	{
		private readonly Document _document;

		/// <summary>
		/// Initializes a new instance of the <see cref="BriefcaseDocumentLogItem"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="action">The transaction log event.</param>
		/// <param name="document">The document.</param>
		protected BriefcaseDocumentLogItem( Session session, BriefcaseTransactionLogEvent action, Document document )
				: base( session, action )
		{
			_document = document;
		}

		/// <summary>
		/// Gets the document.
		/// </summary>
		/// <value>The document.</value>
		protected Document Document
		{
			get { return _document; }
		}

		/// <summary>
		/// Called before saving.
		/// </summary>
		protected override void OnBeforeSave()
		{
			//verify
			Guard.VerifyArgumentNotNull( Document, "Document must be set." );

			//set values
			DataObject.num        = Document.ID;
            // num and itemnum both carry the document ID.
            DataObject.itemnum    = Document.ID;
			// The revision is whatever is latest at save time, not at construction.
			DataObject.docrevnum  = Document.LatestRevisionID;

			// Fields are filled before the base save so they are present when it runs.
			base.OnBeforeSave();
		}
	}
}
