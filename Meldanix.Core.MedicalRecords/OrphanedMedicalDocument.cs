using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Facade;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// An orphaned container document
    /// </summary>
    public class OrphanedMedicalDocument : CoreDataObjectContainerSessionBased<Schema.mrorphandocs>
    {
        public OrphanedMedicalDocument()
        { }

        public OrphanedMedicalDocument(Session session)
        {
            Session = session;
        }        

        /// <summary>
        /// ID.  The unique identifier for the orphan document entry
        /// </summary>
        public long ID
        {
            // ID and DocumentID both read itemnum, so the entry identifier is the document
            // identifier and setting DocumentID changes ID too.
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// ContainerType
        /// </summary>
        public Meldanix.Common.MedicalRecords.ClinicalContainerType ContainerType
        {
            get { return (Meldanix.Common.MedicalRecords.ClinicalContainerType)dataObject.clinicalcontainernum; }
            set { dataObject.clinicalcontainernum = (long)value; }
        }

        /// <summary>
        /// DocumentID.  The unique identifier of the document that is orphaned
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Deletes this document from the orphaned document table.  Note: Since 
        /// the DocumentID is the identifier, does not delete the document itself
        /// only the orphaned document row.
        /// 
        /// Use ClinicalArchive to delete the document.
        /// </summary>
        public void Delete()
        {
            OrphanedMedicalDocumentDataAccess dataAccess =
                new OrphanedMedicalDocumentDataAccess(Session);

            dataAccess.Delete(this);
        }

        /// <summary>
        /// Inserts a new orphaned medical document row
        /// </summary>
        public void Insert()
        {
            OrphanedMedicalDocumentDataAccess dataAccess =
                new OrphanedMedicalDocumentDataAccess(Session);

            dataAccess.Insert(this);
        }

        /// <summary>
        /// Deletes an OrphanedMedicalDocument row
        /// </summary>
        /// <remarks>
        /// This is really for the cleanup call from security.  If security is deleted outside of core, we should
        /// clean up the row.
        /// </remarks>
        /// <param name="session">The session to use</param>
        /// <param name="documentID">The doc ID of the orphaned document</param>
        /// <returns>true if it's been deleted, false otherwise</returns>
        internal static bool Delete(Session session, long documentID)
        {
            OrphanedMedicalDocumentDataAccess dataAccess =
                new OrphanedMedicalDocumentDataAccess(session);

            return dataAccess.Delete(documentID);
        }

        /// <summary>
        /// Adds a new OrphanedMedicalDocument row,
        /// </summary>
        /// <param name="session">The database session</param>
        /// <param name="type">The type of container for the document (patient or visit)</param>
        /// <param name="documentID">The document ID that is now orphaned</param>
        internal static void AddNewRow(Session session, Meldanix.Common.MedicalRecords.ClinicalContainerType type, long documentID)
        {
            OrphanedMedicalDocumentDataAccess dataAccess =
                new OrphanedMedicalDocumentDataAccess(session);

            // The row is recorded with the container type passed in.
            OrphanedMedicalDocument orphaned = new OrphanedMedicalDocument(session);
            orphaned.ContainerType = type;
            orphaned.DocumentID = documentID;
            
            dataAccess.Insert(orphaned);
        }

        /// <summary>
        /// Returns the OrphanedMedicalDocument from the docid.  Returns null if the document ID is not orphaned
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="documentID">The document identifier</param>
        /// <returns>A MedicalRecordsDocument object</returns>
        internal static OrphanedMedicalDocument FromDocumentID(Session session, long documentID)
        {
            OrphanedMedicalDocumentDataAccess dataAccess =
                new OrphanedMedicalDocumentDataAccess(session);

            return dataAccess.GetOrphanedMedicalDocument(documentID);
        }
    }
}
