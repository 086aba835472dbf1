using System;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Routing;
using Meldanix.Core.Scanning;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Batch
{
    public class DocumentReviewProcess : ManualProcessBase
    {
        /// <summary>
        /// Page reading and overwrite configuration are granted for the whole review. The
        /// clearances are kept in the list so that ResetAllClearanceLists can release them.
        /// </summary>
        public DocumentReviewProcess(Session session, BatchScan batch, long statusStepID)
            : base(session, batch, statusStepID)
        {
            IDisposable disposeableSecurity = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PageRead);
            GrantedProcessLevelClearanceList.Add(disposeableSecurity);
            GrantedProcessLevelClearanceList.Add(_session.Security.OverrideDocumentTypeOverwriteConfiguration());
        }

        /// <summary>
        /// Performs all necessary tasks required to prepare the process to handle document
        /// actions, and retrieves the appropriate documents to be processed.
        /// </summary>
        /// <returns></returns>
        public override DocumentList GetProcessDocuments()
        {
            GetDocuments();
            return CoreDocuments;
        }

        #region Private Methods

        private void GetDocuments()
        {
            RetrieveDocumentInformation();


        }

        public override bool IsValidStatus(BatchDocumentAction action)
        {
            return true;
        }

        /// <summary>
        /// Releases the clearances first, then drops the document references so their locks are not
        /// held once the review ends.
        /// </summary>
        public void StopDocumentReview()
        {
            ResetAllClearanceLists();

            // Set to null to release document objects.  This will prevent
            // document locks from hanging around when processing is finished.
            CoreDocuments = null;
        }
        #endregion

       

    }
}
