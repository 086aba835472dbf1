/*
 * Reads and writes staged document deficiency rows, one row per object or one list per filter.
 * Inserts, updates and deletes each open their own data operation, while Save goes through the
 * base class's generic Save. The lookups run static queries built once and shared by all
 * instances. Each argument passed to Execute fills the query's Value placeholders in the order
 * they appear. A session given to the constructor is copied onto each object the instance
 * attaches.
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
    internal class StagedDocumentDeficiencyDataAccess : DataAccessBase
    {
        public StagedDocumentDeficiencyDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public StagedDocumentDeficiencyDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this._session = session;
        }

        protected Session Session => this._session;

        /// <summary>
        /// Copies the stored session onto attached objects only when the session constructor was
        /// used. Otherwise the object's session state is not changed.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        /// <summary>
        /// Returns the bool reported by the data operation's delete of this one object.
        /// </summary>
        internal bool Delete(StagedDocumentDeficiency deficiency)
        {
            return this.NewDataOperation().Delete<StagedDocumentDeficiency>(deficiency);
        }

        internal void Insert(StagedDocumentDeficiency deficiency)
        {
            this.NewDataOperation().Insert<StagedDocumentDeficiency>(deficiency);
        }

        /// <summary>
        /// Defers to the base class's generic Save rather than choosing Insert or Update here, so
        /// any new-or-existing decision is made there.
        /// </summary>
        internal void Save(StagedDocumentDeficiency deficiency)
        {
            base.Save<StagedDocumentDeficiency>(deficiency);
        }

        internal void Update(StagedDocumentDeficiency deficiency)
        {
            this.NewDataOperation().Update<StagedDocumentDeficiency>(deficiency);
        }

        /// <summary>
        /// deficiencyID fills the single Value placeholder, which is compared with STAGEDDFCYNUM,
        /// and the result is returned as one object.
        /// </summary>
        internal StagedDocumentDeficiency GetDeficiency(long deficiencyID)
        {
            return
                _getStagedDocumentDeficiencyByIDQuery.ExecuteAs<StagedDocumentDeficiency>(
                    this.NewDataOperation(), deficiencyID);
        }

        /// <summary>
        /// documentID is compared with the ITEMNUM column, so every deficiency staged against that
        /// item comes back as a list.
        /// </summary>
        internal StagedDocumentDeficiencyList GetDeficiencies(long documentID)
        {
            return _getStagedDocumentDeficiencyByDocumentIDQuery.ExecuteListAs<StagedDocumentDeficiencyList>(
                this.NewDataOperation(), documentID);
        }

        /// <summary>
        /// Builds a WHERE clause on NOTENUM only and deletes through the raw stageddocdeficiency
        /// table type instead of the StagedDocumentDeficiency object. Every row carrying that note
        /// number is removed in a single statement.
        /// </summary>
        internal void DeleteDeficieniesByNoteNum(long notenum)
        {
            var filter = new WhereClause();
            filter.Add(stageddocdeficiency.Columns.NOTENUM, notenum);

            this.NewDataOperation().Delete<stageddocdeficiency>(filter);
        }

        /// <summary>
        /// The arguments fill the placeholders in order: documentID matches ITEMNUM and pageID
        /// matches PAGENUM. Swapping them would filter the wrong columns. For example, (40, 3)
        /// selects the rows where ITEMNUM = 40 and PAGENUM = 3.
        /// </summary>
        internal StagedDocumentDeficiencyList GetDeficienciesByDocumentPage(long documentID, long pageID)
        {
            return _getStagedDocumentDeficiencyByDocumentIDAndPageIDQuery.ExecuteListAs<StagedDocumentDeficiencyList>(
                this.NewDataOperation(), documentID, pageID);
        }

        /// <summary>
        /// Looks up by NOTENUM and maps the result to a single object, not a list.
        /// </summary>
        internal StagedDocumentDeficiency GetDeficiencyForNote(long noteID)
        {
            return _getStagedDocumentDeficiencyByNoteIDQuery.ExecuteAs<StagedDocumentDeficiency>(
                this.NewDataOperation(), noteID);
        }

        private static IQuery _getStagedDocumentDeficiencyByIDQuery = Select
                                                                     .From<stageddocdeficiency>()
                                                                     .Where.Column(
                                                                         stageddocdeficiency.Columns.STAGEDDFCYNUM)
                                                                     .Equals.Value
                                                                     .EndQuery;

        private static IQuery _getStagedDocumentDeficiencyByDocumentIDQuery = Select
                                                                              .From<stageddocdeficiency>()
                                                                              .Where.Column(
                                                                                  stageddocdeficiency.Columns.ITEMNUM)
                                                                              .Equals.Value
                                                                              .EndQuery;

        /// <summary>
        /// Both Value placeholders are bound positionally, first ITEMNUM and then PAGENUM. This
        /// order has to match the argument order in GetDeficienciesByDocumentPage.
        /// </summary>
        private static IQuery _getStagedDocumentDeficiencyByDocumentIDAndPageIDQuery = Select
                                                                                       .From<stageddocdeficiency>()
                                                                                       .Where.Column(
                                                                                           stageddocdeficiency.Columns
                                                                                               .ITEMNUM).Equals.Value
                                                                                       .And
                                                                                       .Column(
                                                                                           stageddocdeficiency.Columns
                                                                                               .PAGENUM).Equals.Value
                                                                                       .EndQuery;

        private static IQuery _getStagedDocumentDeficiencyByNoteIDQuery = Select
                                                                          .From<stageddocdeficiency>()
                                                                          .Where.Column(
                                                                              stageddocdeficiency.Columns.NOTENUM)
                                                                          .Equals.Value
                                                                          .EndQuery;

        private Session _session;
    }
}
