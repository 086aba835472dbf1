/*
 * Builds the disconnected form of a document page, passing the page quality setting chosen for the
 * query's field application, and reports the page's file type as a dependency only when it differs
 * from its document type's file type.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class DocumentPageSyncTypeProcessor : AbstractSyncTypeProcessor<DocumentPage, DocumentPageDataObject>
	{
		public DocumentPageSyncTypeProcessor() : base(WrappedObjectType.DocumentPage)
		{
		}

		protected override DocumentPageDataObject InnerBuildDisconnectedObject(SyncQuery query, DocumentPage documentPage)
		{
			long pqId = this.Factory.GetPageQualitySettingForFieldApplication(query);
			return documentPage.MakeDisconnected(this.Session, this.Factory, pqId);
		}

		protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, DocumentPage item)
		{
			// With a document type file type ID of 5 and a page file type ID of 7, the page's
			// FileType is yielded; matching IDs yield nothing.
			if (item.Document.DocumentType.FileTypeID != item.FileTypeID)
			{
				yield return item.FileType;
			}
		}
	}
}
