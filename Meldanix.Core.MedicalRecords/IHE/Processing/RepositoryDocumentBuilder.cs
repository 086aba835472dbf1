/*
 * Decides from a set of IHE associations whether an incoming streamed document is stored as a new
 * document or as a revision of an existing one, and produces an action object that performs that
 * storage. Callers construct the builder, call ResolveStoreAction with the associations, then call
 * Build. A DocumentRelationship association whose source is this entry is checked first, and a
 * HasMember association that targets the entry is used only when none exists. For Origin or
 * Predecessor relationships the target document is fetched through the retrieval provider, and the
 * results are kept on the builder. The nested action classes later read the storage provider, the
 * streamed document and those results back from the builder.
 */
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class RepositoryDocumentBuilder
    {
        #region Fields
        private readonly IEntryUUIDContainer _documentEntry;
        private readonly IIHEStreamedDocument _streamedDocument;
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly IRetrievalProvider _retrievalProvider;
        /// <summary>
        /// Set only when an Origin or Predecessor association has a non-blank target; otherwise it
        /// stays null, and a revise action then stores nothing.
        /// </summary>
        private IDocumentRetrievalResults _retrievalResultsForRevision;
        /// <summary>
        /// Stays null when ResolveStoreAction finds no matching association.
        /// </summary>
        private IAssociation _associatedObject;
        #endregion
        #region Ctor
        public RepositoryDocumentBuilder( 
            IDataAccessRoot dataAccessRoot, 
            IEntryUUIDContainer documentEntry, 
            IIHEStreamedDocument streamedDocument,
            IDocumentStorageProvider provider,
            IRetrievalProvider retrievalProvider) 
        {
            Guard.VerifyArgumentNotNull(dataAccessRoot, nameof(dataAccessRoot));
            Guard.VerifyArgumentNotNull(documentEntry, nameof(documentEntry));
            Guard.VerifyArgumentNotNull(streamedDocument, nameof(streamedDocument));
            Guard.VerifyArgumentNotNull(provider, nameof(provider));
            Guard.VerifyArgumentNotNull(retrievalProvider, nameof(retrievalProvider));

            _documentEntry = documentEntry;
            _streamedDocument = streamedDocument;
            _dataAccessRoot = dataAccessRoot;
            _retrievalProvider = retrievalProvider;
            StorageProvider = provider;
            // Starting at ERROR means Build returns null if ResolveStoreAction was never called or
            // matched no association.
            Action = StorageAction.ERROR;
        }
        #endregion
        
        #region Properties
        public IIHEStreamedDocument StreamedDocument => _streamedDocument;
        public StorageAction Action { get; private set; }
        public IDocumentStorageProvider StorageProvider { get; }
        public IAssociation AssociatedObject => _associatedObject;
        public IDocumentRetrievalResults RetrievalResultsForRevision {
            get =>  _retrievalResultsForRevision;
            private set => _retrievalResultsForRevision = value;
        } 
        #endregion
        #region Methods
        /// <summary>
        /// Returns this so the call can be chained straight into Build. If neither kind of
        /// association matches, Action and AssociatedObject keep their previous values. A null
        /// sequence makes the LINQ lookup throw ArgumentNullException.
        /// </summary>
        public RepositoryDocumentBuilder ResolveStoreAction(IEnumerable<IAssociation> associations)
        {
            var association = getDocumentAssociation(associations);

            if (association == null)
            {
                var parentAssociation = getHasMemberAssociation(associations);

                if (parentAssociation != null)
                {
                    IHEWriter.WriteDebug($"Using HasMember ({parentAssociation.AssociationType}) association with sourceObject: {parentAssociation.SourceUUID}, targetObject: {parentAssociation.TargetUUID} to determine storage action.");
                    _associatedObject = parentAssociation;
                    Action = getHasMemberStorageAction(parentAssociation);
                }
            }
            else
            {
                IHEWriter.WriteDebug($"Using DocumentRelationship ({association.AssociationType}) association with sourceObject: {association.SourceUUID}, targetObject: {association.TargetUUID} to determine storage action.");
                _associatedObject = association;
                Action = getDocumentRelationshipStorageAction(association);
            }
            
            return this;
        }
        
        /// <summary>
        /// Each call creates a new action that holds a reference to this builder, so it reads the
        /// builder's state when it executes. Any action other than NEW or REVISE, including ERROR,
        /// yields null.
        /// </summary>
        public IRepositoryAction Build() => Action switch
        {
            StorageAction.NEW    => new NewDocumentStorage(this, _dataAccessRoot), 
            StorageAction.REVISE => new ReviseDocument(this, _dataAccessRoot),
            _                    => null
        };
        #region Helper Methods
        /// <summary>
        /// Only the Member association type yields NEW; every other HasMember type is logged as an
        /// error and yields ERROR.
        /// </summary>
        private StorageAction getHasMemberStorageAction(IAssociation association)
        {
            if (association == null) return StorageAction.ERROR;

            IHEWriter.WriteDebug($"Using HasMember ({association.AssociationType}) association with sourceObject: {association.SourceUUID}, targetObject: {association.TargetUUID} to determine storage action.");
            if (association.AssociationType == AssociationType.Member)
            {
                IHEWriter.WriteDebug($"Using HasMember ({association.AssociationType}) to store a new document.");
                return StorageAction.NEW;
            }

            IHEWriter.WriteError($"HasMember ({association.AssociationType}) is not supported, cannot store new document");
            return StorageAction.ERROR;
        }

        /// <summary>
        /// Origin and Predecessor resolve through the retrieval provider, Summarizes falls back to
        /// NEW, and any other type yields ERROR.
        /// </summary>
        private StorageAction getDocumentRelationshipStorageAction(IAssociation association)
        {
            if (association == null) return StorageAction.ERROR;

            IHEWriter.WriteInfo($"Using DocumentRelationship ({association.AssociationType}) association with sourceObject: {association.SourceUUID}, targetObject: {association.TargetUUID} to determine storage action.");
            switch (association.AssociationType)
            {
                case AssociationType.Origin:
                case AssociationType.Predecessor:
                    // A blank or whitespace target cannot be looked up, so the document is stored
                    // as new rather than failing.
                    if (string.IsNullOrWhiteSpace(association.TargetUUID))
                    {
                        IHEWriter.WriteWarning($"DocumentRelationship ({association.AssociationType}) association does not have a valid targetObject. Attempting to store a new document.");
                        return StorageAction.NEW;
                    }
                    // The provider's ResultItem decides the action, so what happens next depends
                    // on what the retrieval found.
                    var results = _retrievalProvider.RetrieveTargetDocument(association.TargetUUID);
                    // The results are stored before returning so ReviseDocument can later take the
                    // document to revise from them; they are kept whatever the ResultItem is.
                    RetrievalResultsForRevision = results.Results; 
                    return results.ResultItem;
                case AssociationType.Summarizes:
                    IHEWriter.WriteWarning($"DocumentRelationship ({association.AssociationType}) association with sourceObject: {association.SourceUUID}, targetObject: {association.TargetUUID} is not supported. A new document will be stored instead.");
                    return StorageAction.NEW;
            }

            IHEWriter.WriteError($"Unable to determine storage action with DocumentRelationship ({association.AssociationType}) association with sourceObject: {association.SourceUUID}, targetObject: {association.TargetUUID}.");
            return StorageAction.ERROR;
        }
        
       
        /// <summary>
        /// Takes the first DocumentRelationship whose source is this entry, compared
        /// case-insensitively, so a source of "URN:UUID:ABC" matches an entry of "urn:uuid:abc". An
        /// association with a null SourceUUID would throw NullReferenceException here.
        /// </summary>
        private IAssociation getDocumentAssociation(IEnumerable<IAssociation> associations) 
        {
            return associations.FirstOrDefault(assoc => 
                assoc.IsDocumentRelationshipAssociationType && 
                assoc.SourceUUID.Equals(_documentEntry.EntryUUID, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Matches on TargetUUID instead, because in a HasMember association this entry is the
        /// member being pointed at. The comparison is also case-insensitive, and the first match
        /// wins.
        /// </summary>
        private IAssociation getHasMemberAssociation(IEnumerable<IAssociation> associations) 
        { 
            return associations.FirstOrDefault(assoc => 
                assoc.IsHasMemberAssociationType && 
                assoc.TargetUUID.Equals(_documentEntry.EntryUUID, StringComparison.OrdinalIgnoreCase)); 
        }
        #endregion
        #endregion
        #region Repository Actions
        /// <summary>
        /// Public so callers can run the object that Build returns without knowing which private
        /// action class it is.
        /// </summary>
        public interface IRepositoryAction {
            ICoreDocumentWrapper ExecuteRepositoryAction(); 
        }

        /// <summary>
        /// Holds the builder itself rather than copies of its values, so derived actions see the
        /// action and retrieval results as they stand when they execute.
        /// </summary>
        private abstract class DocumentActionBase : IRepositoryAction 
        {
            #region Fields
            private readonly RepositoryDocumentBuilder _builder;
            private readonly IDataAccessRoot _dataAccessRoot;
            #endregion

            #region Ctor
            protected DocumentActionBase(RepositoryDocumentBuilder builder, IDataAccessRoot root)
            {
                _dataAccessRoot = root;
                _builder = builder;
            }
            #endregion

            #region Properties
            protected RepositoryDocumentBuilder Builder => _builder;

            protected IDataAccessRoot DataAccessRoot => _dataAccessRoot;
            #endregion
            #region Methods
            public abstract ICoreDocumentWrapper ExecuteRepositoryAction();
            #endregion
        }
        private sealed class NewDocumentStorage : DocumentActionBase {
            internal NewDocumentStorage(RepositoryDocumentBuilder builder, IDataAccessRoot root) 
                 :base(builder, root)
            { }

            public override ICoreDocumentWrapper ExecuteRepositoryAction() {
                 // The stored document is created from the streamed document alone; no association
                 // or retrieval data is used.
                 return Builder.StorageProvider.StoreNewDocument(DataAccessRoot, Builder.StreamedDocument);
            }
        }
        private sealed class ReviseDocument : DocumentActionBase {
            internal ReviseDocument(RepositoryDocumentBuilder builder, IDataAccessRoot root )
                  :base(builder, root)
            { }

            public override ICoreDocumentWrapper ExecuteRepositoryAction() {
                var document = getDocumentToRevise();

                // Nothing is stored when no retrieval results were recorded or they carry no
                // document, and the caller receives null.
                if (document == null) return null;

                return Builder.StorageProvider.StoreRevision(DataAccessRoot, document, Builder.StreamedDocument);
            }

            #region Helper Methods

            /// <summary>
            /// A builder whose retrieval never ran has null results, which this turns into a null
            /// document instead of a NullReferenceException.
            /// </summary>
            private ICoreDocumentWrapper getDocumentToRevise() => Builder.RetrievalResultsForRevision == null ? 
                default :
                Builder.RetrievalResultsForRevision.Document;
            #endregion
        }
        #endregion
    }
}
