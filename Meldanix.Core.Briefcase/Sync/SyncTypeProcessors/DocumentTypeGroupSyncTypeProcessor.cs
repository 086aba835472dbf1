/*
 * Maps a document type group to its disconnected form by copying the ID into LocalID and copying
 * the name. A query resolves to the group that the factory's parameter helper finds in the
 * session's group list.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;
using DocumentTypeGroupDB = Meldanix.Core.DocumentTypeGroup;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class DocumentTypeGroupSyncTypeProcessor : AbstractSyncTypeProcessor<DocumentTypeGroupDB, Meldanix.Disconnected.Core.DocumentTypeGroup>
	{
		public DocumentTypeGroupSyncTypeProcessor() : base(WrappedObjectType.DocumentTypeGroup)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override Meldanix.Disconnected.Core.DocumentTypeGroup InnerBuildDisconnectedObject(SyncQuery query, DocumentTypeGroupDB documentTypeGroup)
		{
			var dtGroup = new Meldanix.Disconnected.Core.DocumentTypeGroup()
							{
								LocalID = documentTypeGroup.ID,
								Name = documentTypeGroup.Name
							};
			return dtGroup;
		}

		protected override IEnumerable<DocumentTypeGroupDB> InnerExecuteQuery(SyncQuery query)
		{
			// Yields exactly one element, whatever the helper returns; the lambda receives the
			// session and the ID to look up.
			yield return this.Factory.GetObjectFromQueryUsingParameter(
				this.Session,
				query,
				(s, id) => DocumentTypeGroupDB.GetDocumentTypeGroups(s).Find(id));
		}
	}
}
