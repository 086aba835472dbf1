/*
 * Carries one document under conversion: its ID, Document, revision list, conversion disk group
 * number, the OnlyNeedsFiles flag, and a map from child order to auxiliary documents. The public
 * constructors load or accept the document and keep a session for later lookups. GatherAuxDocInfo
 * uses that session and the conversion framework data access to switch to the primary document
 * when this one is a child, then fills the aux map from the primary's relations.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Contains of the core DocumentProcessInfo conversion-related properties
    /// </summary>
    internal class ConversionDocumentInfo
    {
        /// <summary>
        /// Used for the data source name and document loads in GatherAuxDocInfo. It is null when
        /// the private constructor receives no document.
        /// </summary>
        private Session _session;
        private Dictionary<long, Document> _auxDocuments = new Dictionary<long, Document>();

        
        /// <summary>
        ///     constructor to preserve  for processed documents
        /// </summary>
        public ConversionDocumentInfo(Document document, RevisionList revisions, long conversionDiskGroupNum, bool onlyNeedsFiles ) {
            // The document must be non-null; the session and ID are both taken from it.
            _session = document.Session;
            DocumentID = document.ID;
            Document = document;
            Revisions = revisions;
            ConversionDiskGroupNum = conversionDiskGroupNum;
            OnlyNeedsFiles = onlyNeedsFiles;
        }

        public ConversionDocumentInfo(Session session, long documentID, long conversionDiskGroupNum, bool onlyNeedsFiles ) {
            _session = session;
            DocumentID = documentID;
            // Fails with an Exception when the document does not exist, so instances from this
            // constructor always carry a Document.
            Document = DocumentBeingConverted.FromID( _session, documentID );
            if( Document == null ) {
                throw new Exception( $"Document {documentID} does not exist." );
            }
            Revisions = Document.Revisions;
            ConversionDiskGroupNum = conversionDiskGroupNum;
            OnlyNeedsFiles = onlyNeedsFiles;
        }

        public ConversionDocumentInfo( DocumentBeingConverted document, long conversionDiskGroupNum, bool onlyNeedsFiles ) {
            _session = document.Session;
            DocumentID = document.ID;
            Document = document;
            Revisions = Document.Revisions;
            ConversionDiskGroupNum = conversionDiskGroupNum;
            OnlyNeedsFiles = onlyNeedsFiles;
        }

        /// <summary>
        /// Called only from GatherAuxDocInfo. The document may be null, which leaves the session
        /// null too, and OnlyNeedsFiles is always true here.
        /// </summary>
        private ConversionDocumentInfo( long documentID, Document document, RevisionList revisions, long conversionDiskGroupNum ) {
            _session = document?.Session;
            DocumentID = documentID;
            Document = document;
            Revisions = revisions;
            ConversionDiskGroupNum = conversionDiskGroupNum;
            OnlyNeedsFiles = true;
        }

        protected ConversionDocumentInfo( Session session, long documentID, Document document, RevisionList revisions, long conversionDiskGroupNum, bool onlyNeedsFiles ) {
            _session = session;
            DocumentID = documentID;
            Document = document;
            Revisions = revisions;
            ConversionDiskGroupNum = conversionDiskGroupNum;
            OnlyNeedsFiles = onlyNeedsFiles;
        }

        public long DocumentID { get; }

        public Document Document { get; }

        public RevisionList Revisions { get; }

        public long ConversionDiskGroupNum { get; }

        public bool OnlyNeedsFiles { get; }

        /// <summary>
        /// Read-only view of the map GatherAuxDocInfo fills; it stays empty until that method adds
        /// entries.
        /// </summary>
        public IReadOnlyDictionary<long, Document> AuxDocuments => _auxDocuments;

        /// <summary>
        /// Returns either this instance or a new one for the primary document, and adds aux entries
        /// to whichever it returns. Dictionary.Add throws on a repeated key, so each relation's
        /// ChildOrder must be unique for the primary, and calling this again on the same instance
        /// with no primary would add the same orders again.
        /// </summary>
        public virtual ConversionDocumentInfo GatherAuxDocInfo(ITPCFLogger logger) {

            ConversionDocumentInfo result = null;

            var dataAccess = new ConversionFrameworkDataAccess( new global::Meldanix.Data.DatabaseContext(_session.DataSourceName) );

            // load the primary document
            var primaryDocumentID = dataAccess.GetPrimaryDocument( this.DocumentID );
            //if there is an aux doc info for this document.
            Document primaryDocument = null;
            // A primary ID of 0 is treated as "this document is the primary". Otherwise the result
            // describes the primary, with null Document and Revisions if it cannot be loaded, and
            // keeps this instance's disk group number. Example: if document 42 is a child of 17, a
            // new info for 17 is returned and filled from 17's relations.
            if( primaryDocumentID != 0 ) {
                logger.LogInformation( $"Primary document is {primaryDocumentID}.");

                primaryDocument = DocumentBeingConverted.FromID( _session, primaryDocumentID );
                if (primaryDocument != null)
                {
                    result = new ConversionDocumentInfo(primaryDocumentID, primaryDocument, primaryDocument.Revisions, this.ConversionDiskGroupNum);
                }
                else
                {
                    result = new ConversionDocumentInfo(primaryDocumentID, null, null, this.ConversionDiskGroupNum);
                }
            }
            else {
                primaryDocumentID = this.DocumentID;
                primaryDocument = this.Document;
                result = this;
            }

            // get the aux document records from the database
            var relations = dataAccess.GetDocRelations( primaryDocumentID );
            foreach( var rel in relations ) {
                logger.LogInformation( $"Found aux document relation from {rel.ItemNum} to {rel.ChildItemNum} (#{rel.ChildOrder}).");

                // The entry is added even when the lookup returns null; GetAuxiliaryDocument later
                // treats such entries as missing.
                var auxDoc = DocumentBeingConverted.FromID( _session, rel.ChildItemNum );
                result._auxDocuments.Add( rel.ChildOrder, auxDoc );
            }
            return result;
        }
    }
}
