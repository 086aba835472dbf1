/*
 * Unarchived step in the Automation category. A batch enters only when every counted document is
 * unindexed, with system documents left out of the counts. Post-processing always reports done.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class UnarchivedStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.Unarchived;
			}
		}

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Automation;
			}
		}

		private static IndexProcess GetCurrentIndexProcess( Session session )
		{
			return session.Cache.GetItem( CacheKey.IndexProcess ) as IndexProcess;
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			long totalDocuments = -1;
			long unindexedDocuments = -1;
			batch.GetDocumentCountsExcludingSystemDocuments( out totalDocuments, out unindexedDocuments );

			// Example: 3 of 3 unindexed enters, but 2 of 3 does not. 0 of 0 does not either,
			// because the count must be positive.
			if ( unindexedDocuments > 0 && unindexedDocuments == totalDocuments )
			{
				return true;
			}
            return false;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			return true;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
