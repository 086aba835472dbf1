/*
 * Declares the data operations behind failure tracking. They record document errors, move a
 * document to the failure queue, insert, read and update its failure status and priority, and
 * remove it from the failure or document queue.
 */
using System;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3FailureHandlerDataAccess
    {
        DocErrorsRecord InsertOrUpdateDocErrors(
            long itemNum,
            String errorMessage,
            ErrorClass errorClass,
            long errorCode);

        bool MoveDocumentToFailureQueue(long itemNum);

        void InsertDocFailure(
            long itemNum,
            long diskGroupNum,
            F3FailureStatus failureStatus,
            long failurePriority);

        /// <summary>
        /// The nullable return lets an implementation report that no failure status is stored for
        /// the item.
        /// </summary>
        F3FailureStatus? GetDocFailureStatus(long itemNum);

        void UpdateDocFailureStatus(long itemNum, F3FailureStatus failureStatus);

        void RemoveDocumentFromFailureQueue(long itemNum);

        void RemoveDocumentFromDocQueue(long itemNum);
    }
}
