/*
 * Stores and reads each user's view status for a document as rows of mruserxitemdata, keyed by
 * user number and item number. Reads use a static two-placeholder query. Saves choose between
 * insert and update from the object's IsNew and IsDirty flags. MarkDocumentModified changes only
 * the VIEWSTATUS column for every user row of one document. It depends on the session given to the
 * constructor, because that session seeds the status object it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class UserDocumentViewStatusDataAccess : DataAccessBase
    {
        internal UserDocumentViewStatusDataAccess(string datasourceName
        ) : base(datasourceName)
        {
        }

        internal UserDocumentViewStatusDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        /// <summary>
        /// The user ID comes from the session argument, not the stored _session, so any user's
        /// status can be read. It is bound first to USERNUM and documentID second to ITEMNUM. When
        /// no row exists the method returns null instead of an empty status.
        /// </summary>
        internal UserDocumentViewStatus GetUserDocumentViewStatus(Session session, long documentID)
        {
            mruserxitemdata viewStatus =
                _getDocumentViewStatusForUser.Execute<mruserxitemdata>(this.NewDataOperation(),
                    session.User.ID, documentID);

            if (viewStatus != null)
            {
                return new UserDocumentViewStatus(session, viewStatus);
            }

            return null;
        }

        /// <summary>
        /// A new status is inserted. A dirty one is updated by USERNUM and ITEMNUM, and the call
        /// returns true only when the update reports a nonzero count. When the status is neither
        /// new nor dirty, nothing reaches the database and the result is false.
        /// </summary>
        internal bool SaveUserDocumentViewStatus(UserDocumentViewStatus documentViewStatus)
        {
            DataOperation operation = this.NewDataOperation();
            if (documentViewStatus.IsNew)
            {
                return operation.Insert(documentViewStatus);
            }
            else if (documentViewStatus.IsDirty)
            {
                var whereClause = new WhereClause();
                whereClause.Add(mruserxitemdata.Columns.USERNUM, documentViewStatus.UserID);
                whereClause.Add(mruserxitemdata.Columns.ITEMNUM, documentViewStatus.DocumentID);
                return operation.Update(documentViewStatus, whereClause) != 0;
            }

            return false;
        }

        internal bool MarkDocumentModified(long documentID)
        {
            // Built from the stored session, so this needs the session constructor. The new object
            // exists only to carry the Modified value to write.
            UserDocumentViewStatus viewStatus = new UserDocumentViewStatus(this._session)
                                                {
                                                    ViewStatus = Meldanix.Common.MedicalRecords.DocumentViewStatus.Modified
                                                };
            // The filter has ITEMNUM alone, so the rows of every user who has a status for this
            // document are set to Modified, not just the current user's row.
            var whereClause = new WhereClause();
            whereClause.Add(mruserxitemdata.Columns.ITEMNUM, documentID);

            // Don't update the lock time so if they aren't the lock owner, well
            //  then they don't get one.
            return this.NewDataOperation().Update(viewStatus, whereClause, mruserxitemdata.Columns.VIEWSTATUS) !=
                   0L;
        }

        /// <summary>
        /// Placeholders are filled in order, user number first and item number second, matching the
        /// arguments in GetUserDocumentViewStatus.
        /// </summary>
        private static IQuery _getDocumentViewStatusForUser = Select
                                                              .From<mruserxitemdata>()
                                                              .Where.Column(mruserxitemdata.Columns.USERNUM)
                                                              .Equals.Value
                                                              .And
                                                              .Column(
                                                                  mruserxitemdata.Columns.ITEMNUM).Equals.Value
                                                              .EndQuery;

        private Session _session;
    }
}
