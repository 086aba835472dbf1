/*
 * Holds one bundle-document record: the item number, the composer file name and the owning process
 * number. It is built either from a stored itemdataxccbundleobject row or from plain values, and
 * it writes itself as a new row through ContentComposerDataAccess.
 */
using Schema = FenteLor;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core
{
	[System.Diagnostics.DebuggerDisplay("DocId {ItemNum}")]
	public class ContentComposerDocument : IContentComposerDocument
	{
		public ContentComposerDocument( Schema.itemdataxccbundleobject dataObject )
		{
			ItemNum			= dataObject.itemnum;
			ComposerFileName = dataObject.ccfilename;
			ComposerProcessId = dataObject.ccprocessnum;
		}

		public ContentComposerDocument( long itemNum, string fileName, long composerProcessId )
		{
			ItemNum				= itemNum;
			ComposerFileName	= fileName;
			ComposerProcessId	= composerProcessId;
		}

		public long ItemNum { get; private set; }

		public string ComposerFileName { get; private set; }

		public long ComposerProcessId { get; private set; }

		/// <summary>
		/// A null session is rejected before any data access object is created.
		/// </summary>
		public void Persist(Meldanix.ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			ContentComposerDataAccess dataAccess = new ContentComposerDataAccess(session);

			dataAccess.InsertContentComposerDocument(this);
		}
	}
}
