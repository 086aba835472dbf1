/*
 * Runs the rollback of a repository transaction operation, built by reflection from a stub
 * transaction data and a stub purge. The test expects the purge to run and a RepositoryException
 * with the RepositoryError status to come out. The transaction data stub gives empty document,
 * entry and association lists and a submission set with one unique ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The repository side of an IHE metadata transaction.
    /// </summary>
    public class RepositoryTransactionOperationTests
    {
        [Fact]
        public void AFailedMetadataWriteIsReportedAsARepositoryError()
        {
            var purge = new Purge();
            object operation = Activator.CreateInstance(typeof(IIHETransactionData).Assembly
                .GetType("Meldanix.Core.MedicalRecords.IHE.Processing.RepositoryTransactionOperation", true), new TransactionData(), purge);

            // MethodInfo.Invoke wraps whatever the method throws in a TargetInvocationException,
            // so the RepositoryException is read from InnerException.
            var error = Assert.Throws<TargetInvocationException>(() => operation.GetType().GetMethod("OnRollback").Invoke(operation, null));

            // Purged set to true shows that PurgeAndClearAllDocuments ran even though the rollback
            // ended in an exception.
            Assert.True(purge.Purged);
            Assert.Equal(IHEStatusType.RepositoryError, Assert.IsType<RepositoryException>(error.InnerException).ErrorType);
        }

        private sealed class Purge : IPurgeUncommittedDocuments
        {
            public bool Purged;

            public IEnumerable<IRepositoryDocument> RepositoryDocuments => Enumerable.Empty<IRepositoryDocument>();

            public void PurgeAndClearAllDocuments() => Purged = true;
        }

        private sealed class TransactionData : IIHETransactionData
        {
            public IRegistryObjectList RegistryObjects => null;
            public IEnumerable<IIHEStreamedDocument> IHEDocuments => Enumerable.Empty<IIHEStreamedDocument>();
            public IEnumerable<IHEDocumentEntry> DocumentEntries => Enumerable.Empty<IHEDocumentEntry>();
            /// <summary>
            /// The submission set is made once for each stub, so every read of SubmissionSet gives
            /// the same object.
            /// </summary>
            public IHESubmissionSet SubmissionSet { get; } = new IHESubmissionSet(new ihesubmissionset { iheuniqueid = "1.2.3" });
            public IEnumerable<IHEAssociation> Associations => Enumerable.Empty<IHEAssociation>();
            public bool HasMatchingDocument(IDataAccessRoot root, IDocumentRelationship documentRelationship) => false;
        }
    }
}
