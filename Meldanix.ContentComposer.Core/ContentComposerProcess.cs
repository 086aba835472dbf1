/*
 * Represents one content composer process row, stores or deletes itself through
 * ContentComposerDataAccess, and is built either from a stored contentcomposerprocess row or from
 * a composer process id, a work item and a bundle id. The numeric ID is the row key. It is zero
 * for a newly built process until Persist fills it, and Delete uses it to remove the row together
 * with its bundle documents.
 */
using Schema = FenteLor;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core
{
	[System.Diagnostics.DebuggerDisplay("Content Composer Process {ID}")]
	public class ContentComposerProcess : IContentComposerProcess
	{
		public ContentComposerProcess( Schema.contentcomposerprocess dataObject )
		{
			ID					= dataObject.ccprocessnum;
			ComposerProcessID	= dataObject.composerpid;
			ItemID				= dataObject.itemid;
			ClassID				= dataObject.classid;
			ContentType			= dataObject.itemcontenttype;
			BundleId			= dataObject.ccbundleid;
		}

		public ContentComposerProcess( string composerProcessId, Workflow.IWorkItem workItem, string bundleId )
		{
			ComposerProcessID	= composerProcessId;
			ItemID				= workItem.ID;
			ClassID				= workItem.ClassID;
			// The work item's type enum is stored as its integer value, matching the
			// itemcontenttype column that the work item queries filter on.
			ContentType			= (int) workItem.WorkItemType;
			BundleId			= bundleId;
		}

		/// <summary>
		/// This property is settable from outside because InsertNewContentComposerProcess writes
		/// the new row key here after the insert.
		/// </summary>
		public long ID
		{
			get;
			set;
		}

		public string ComposerProcessID { get; private set; }

		public long ItemID { get; private set; }

		public long ClassID { get; private set; }

		public long ContentType { get; private set; }

		public string BundleId { get; private set; }

		public void Persist(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			ContentComposerDataAccess dataAccess = new ContentComposerDataAccess(session);

			dataAccess.InsertNewContentComposerProcess(this);
		}

		public void Delete( ISession session )
		{
			Guard.VerifyArgumentNotNull(session, "session");

			ContentComposerDataAccess dataAccess = new ContentComposerDataAccess(session);

			dataAccess.DeleteContentComposerProcess(this.ID);
		}
	}
}
