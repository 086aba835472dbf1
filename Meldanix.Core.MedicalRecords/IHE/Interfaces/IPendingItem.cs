/*
 * Extends the pending item data with the operations that carry a pending item through processing.
 * These cover reading its document rendition, relationship, streamed ID, hash and size, building
 * transaction data, setting status, logging errors, and inserting, resetting or deleting the
 * record. Almost every method takes a TransactionRoot or an IDataAccessRoot, so its reads and
 * writes run against the root the caller passes in.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IPendingItem : IPendingItemData
    {
        void ResetPendingItemWithNewRevision(IDataAccessRoot root, long revisionID);
        ICoreRenditionWrapper GetDocumentRendition(TransactionRoot root, ICoreDocumentWrapper coreDocument);
        /// <summary>
        /// The two LogAndDelete overloads differ in their input: one takes a registry response, the
        /// other a status type and a message string.
        /// </summary>
        void LogAndDelete(TransactionRoot root, IRegistryResponse registryResponse);
        void LogAndDelete(TransactionRoot root, IHEStatusType subAction, string message);
        void SetPendingItemStatus(IDataAccessRoot root, IHEStatusType status);
        IHEPendingItemModel GetModel();
        void LogErrors(TransactionRoot root, IRegistryResponse registryResponse);
        IHEDocumentModel CreateDocumentModel(IEnumerable<IRegistryObject> parents, string streamedFileKey);
        IDocumentRelationship GetDocumentRelationship(TransactionRoot root, IDocumentRelationshipProcessor processor);
        /// <summary>
        /// The relationship and hash-size parameters have the types returned by
        /// GetDocumentRelationship and GetDocumentHashAndFileSize.
        /// </summary>
        IRegistryObjectListContainer GetTransactionData(TransactionRoot root, ICoreDocumentWrapper coreDocument,  IDocumentRelationship docRelationship, IHashSize hashSize, ICommunity community);
        /// <summary>
        /// GetStreamedDocumentId returns a string, while GetDocumentHashAndFileSize and
        /// CreateDocumentModel each take a streamed file key string.
        /// </summary>
        string GetStreamedDocumentId(TransactionRoot root, ICoreDocumentWrapper coreDocument, IStreamingProvider streamingProvider);
        void Insert(IDataAccessRoot root);
        IHashSize GetDocumentHashAndFileSize(TransactionRoot root, IStreamingProvider provider, string streamedFileKey);
        bool CheckWorkFlowSetting(IDataAccessRoot root, ICommunity community);
    }
}
