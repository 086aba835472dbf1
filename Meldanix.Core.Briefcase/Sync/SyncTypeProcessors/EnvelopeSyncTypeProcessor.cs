/*
 * Syncs an envelope as a disconnected record holding its ID, name and large icon ID. Its instance
 * dependencies are each syncable member document followed by an envelope-document link, then icon
 * data for the large icon and then the small icon. Queries resolve to a single envelope by ID.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core;
using Meldanix.Logging;
using ApplicationsEnvelope = Meldanix.Core.Envelope;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
	internal sealed class EnvelopeSyncTypeProcessor : AbstractSyncTypeProcessor<ApplicationsEnvelope, Meldanix.Disconnected.Core.Envelope>
	{
		public EnvelopeSyncTypeProcessor() : base(Meldanix.Disconnected.Core.Sync.WrappedObjectType.Envelope)
		{
		}

		public override bool ShouldBeCached
		{
			get { return true; }
		}

		protected override Meldanix.Disconnected.Core.Envelope InnerBuildDisconnectedObject(Meldanix.Disconnected.Core.Sync.SyncQuery query, ApplicationsEnvelope envelope)
		{
			// RemoteIconID takes the large icon; the small icon appears only through the
			// dependency pass.
			var disconnected = new Meldanix.Disconnected.Core.Envelope()
							   {
								   RemoteID = envelope.ID,
								   Name = envelope.Name,
								   CreatedBy = "XXX",
								   RemoteIconID = envelope.LargeIconID
							   };
			return disconnected;
		}

		protected override IEnumerable<object> GetImmediateInstanceDependencies(Meldanix.Disconnected.Core.Sync.SyncQuery query, ApplicationsEnvelope envelope)
		{
			// This runs on first enumeration, and a null envelope produces an empty sequence.
			if (envelope == null) yield break;

			foreach (var doc in envelope.Documents)
			{
				// Documents that CanSyncDocument rejects get neither the document nor its link
				// row.
				if (CanSyncDocument(Factory.GetFieldApplication(query), doc))
				{
					yield return doc;
					yield return new EnvelopeDocument()
								 {
									 RemoteDocumentID = doc.ID,
									 RemoteEnvelopeID = envelope.ID
								 };
				}
			}

			// An icon ID of 0 is skipped; otherwise the cached icon document is expanded through
			// Utility.GetIconDocumentInfo, and the small icon below follows the same rule.
			if (envelope.LargeIconID != 0)
			{
				Document largeIconDocument = null;
				largeIconDocument = Factory.GetCachedDocument(envelope.LargeIconID);
				foreach (var disco in Utility.GetIconDocumentInfo(largeIconDocument, this.Session, Factory))
				{
					yield return disco;
				}
			}

			if (envelope.SmallIconID != 0)
			{
				Document smallIconDocument = null;
				smallIconDocument = Factory.GetCachedDocument(envelope.SmallIconID);
				foreach (var disco in Utility.GetIconDocumentInfo(smallIconDocument, this.Session, Factory))
				{
					yield return disco;
				}
			}
		}

		protected override IEnumerable<ApplicationsEnvelope> InnerExecuteQuery(Meldanix.Disconnected.Core.Sync.SyncQuery query)
		{
			yield return this.Factory.GetObjectFromQueryUsingParameter(
				this.Session,
				query,
				(s, id) => ApplicationsEnvelope.GetEnvelopes(s).Find(id));
		}
	}
}
