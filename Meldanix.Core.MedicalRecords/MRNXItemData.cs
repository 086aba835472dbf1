/*
 * Wraps one mrnxitemdata row whose mrnum and itemnum columns are exposed as MRNumber and
 * DocumentID, with setters open only inside this assembly. Saving, deleting and loading by
 * document ID each build an MRNXItemDataDataAccess for the session and hand the work to it. The
 * class is marked obsolete, so any code that uses it gets a compiler warning.
 */
using Schema = FenteLor;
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
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    [Obsolete("Deprecated, Do not use")]
    public class MRNXItemData : CoreDataObjectContainerSessionBased<Schema.mrnxitemdata>
    {
        public MRNXItemData() { }

        /// <summary>
        /// Stores the session that Save later passes to the data access object.
        /// </summary>
        public MRNXItemData(Session session)
        {
            Session = session;
        }

        public long MRNumber
        {
            get { return dataObject.mrnum; }
            internal set { dataObject.mrnum = value; }
        }

        public long DocumentID
        {
            get { return dataObject.itemnum;}
            internal set { dataObject.itemnum = value;}
        }

        /// <summary>
        /// Uses the instance's Session, so the object should be created with the session
        /// constructor or have Session set before saving.
        /// </summary>
        public void Save() 
        {
            MRNXItemDataDataAccess DA = new MRNXItemDataDataAccess(Session);
            DA.Save(this);
        }

        /// <summary>
        /// Deletion is keyed by document ID, not by MR number, and the data access result is
        /// returned unchanged.
        /// </summary>
        internal static bool Delete(Session session, long documentID) 
        {
            MRNXItemDataDataAccess DA = new MRNXItemDataDataAccess(session);
            return DA.Delete(documentID);
        }

        internal static MRNXItemData FromDocumentID(Session session, long documentID) 
        {
            MRNXItemDataDataAccess DA = new MRNXItemDataDataAccess(session);
            return DA.FromDocumentID(documentID);
        }
    }
}
