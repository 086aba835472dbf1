/*
 * Holds one user's view record for one document: the user, the document, the last page viewed and
 * a view status kept as a number and exposed as an enum. Data access objects built from the stored
 * Session load a record, save it and mark a document modified. Instances need a Session, which is
 * why only the internal constructors are usable.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    public class UserDocumentViewStatus : CoreDataObjectContainerSessionBased<FenteLor.mruserxitemdata>
    {
		/// <summary>
		/// The true flag makes any call to this constructor a compile error, so callers must go
		/// through the Session-taking constructors.
		/// </summary>
		[Obsolete("Do not Use", true)]
        public UserDocumentViewStatus() { }

		internal UserDocumentViewStatus(Session session)
		{
			this.Session = session;
		}

		internal UserDocumentViewStatus(Session session, FenteLor.mruserxitemdata data)
		{
			this.Session = session;
			this.dataObject = data;
		}

		internal long UserID
		{
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
		}
	
		internal long DocumentID
		{
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
		}

		internal long LastPageViewed
		{
            get { return dataObject.lastpageviewed; }
            set { dataObject.lastpageviewed = value; }
		}

		internal DocumentViewStatus ViewStatus
		{
            get { return ((DocumentViewStatus)dataObject.viewstatus); }
            // Stores the enum's numeric value, so the getter's cast brings back whatever number
            // was saved, even one that no named member of DocumentViewStatus has.
            set { dataObject.viewstatus = (long)value; }
		}

        public static UserDocumentViewStatus GetDocumentViewStatus(Session session, long documentID)
        {
            UserDocumentViewStatusDataAccess da = new UserDocumentViewStatusDataAccess(session);
            return da.GetUserDocumentViewStatus(session, documentID);
        }

        public static void MarkDocumentModified(Session session, long documentID)
        {
            UserDocumentViewStatusDataAccess da = new UserDocumentViewStatusDataAccess(session);
            da.MarkDocumentModified(documentID);
        }

        /// <summary>
        /// Writes through the Session given at construction, so this must be called on an instance
        /// created with a Session.
        /// </summary>
        internal void Save()
        {
            UserDocumentViewStatusDataAccess da = new UserDocumentViewStatusDataAccess(this.Session);
            da.SaveUserDocumentViewStatus(this);
        }
    }
}
