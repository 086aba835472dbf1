/*
 * Wraps a chartlessdocs data row and exposes its document ID and MPI ID. Loading one or many,
 * inserting and deleting all go through a new ChartlessDocumentDataAccess built from the session
 * for each call. The session must be set, through the constructor or the Session property, before
 * any instance method is used.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Core.MedicalRecords.Data;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartlessDocument : CoreDataObjectContainerSessionBased<chartlessdocs>, IDataState
    {
        public long ID
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }

        public long MPIID
        {
            get
            {
                return dataObject.mpinum;
            }
            set
            {
                dataObject.mpinum = value;
            }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any compiled reference fails. The property
        /// still maps to mrnum.
        /// </summary>
        [Obsolete("Depricated in 18.  Was not used and is no longer being populated.", true)]
        public long MRN
        {
            get
            {
                return dataObject.mrnum;
            }
            set
            {
                dataObject.mrnum = value;
            }
        }

        /// <summary>
        /// Leaves Session unset, so Delete, Insert and GetChartlessDocument need it assigned first.
        /// </summary>
        public ChartlessDocument()
        {
        }

        public ChartlessDocument(Session session)
        {
            this.Session = session;
        }

        public static void Delete(Session session, long documentID)
        {
            ChartlessDocumentDataAccess documentDa = new ChartlessDocumentDataAccess(session);
            ChartlessDocument doc = documentDa.GetChartlessDocument(documentID);
            // When no record is found for the ID, nothing is deleted and no error is raised here.
            doc?.Delete();
        }

        public static ChartlessDocument FromId(Session session, long documentId)
        {
            var cldda = new ChartlessDocumentDataAccess(session);
            return cldda.GetChartlessDocument(documentId);
        }

        /// <summary>
        /// Removes a chartless document (via the data access object)
        /// </summary>
        public void Delete()
        {
            ChartlessDocumentDataAccess documentDa = new ChartlessDocumentDataAccess(this.Session);
            documentDa.Delete(this);
        }

        /// <summary>
        /// Gets a chartless document (via the data access object)
        /// </summary>
        /// <param name="documentID">ID of the chartless document</param>
        public ChartlessDocument GetChartlessDocument(long documentID)
        {
            ChartlessDocumentDataAccess documentDa = new ChartlessDocumentDataAccess(this.Session);
            return documentDa.GetChartlessDocument(documentID);
        }

        public static ChartlessDocumentList GetChartlessDocuments(Session session, IEnumerable<long> documentIDs)
        {
            var cldda = new ChartlessDocumentDataAccess(session);
            // The IDs are passed through unchanged, and the result comes back as a
            // ChartlessDocumentList.
            return cldda.GetChartlessDocuments(documentIDs);
        }

        /// <summary>
        /// Inserts a chartless document into the database through the data access object
        /// </summary>
        public void Insert()
        {
            ChartlessDocumentDataAccess documentDa = new ChartlessDocumentDataAccess(this.Session);
            documentDa.Insert(this);
        }
    }
}
