/*
 * Loads meaning statements in two ways: a single statement by its MEANSTATEMENTNUM, or every
 * statement linked to an item type through the meanxitemtype cross table. Both lookups run
 * prebuilt static queries, and the ID argument fills each query's single Value placeholder. The
 * list lookup also copies the cross table's flags onto each statement, because that column does
 * not exist on meaningstatement. When a Session was supplied, the list lookup stamps it on each
 * statement directly, and OnSessionAttach does the same for objects passed to it.
 */
using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Data.Legacy.Extensions;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MeaningStatementDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null under the string constructor, and both the list mapping and OnSessionAttach
        /// skip the assignment in that case.
        /// </summary>
        private Session _session;

        #region Constructors

        internal MeaningStatementDataAccess(string datasource) : base(datasource)
        {
        }

        internal MeaningStatementDataAccess(Session session) : base(session.DataSourceName)
        {
            this._session = session;
        }

        #endregion

        #region Public Methods

        internal MeaningStatement GetMeaningStatementForID(long id)
        {
            // The id fills the query's only Value slot, the MEANSTATEMENTNUM comparison.
            return _getMeaningStatementForID.ExecuteAs<MeaningStatement>(NewDataOperation(), id);
        }

        internal MeaningStatementList GetMeaningStatementsForDocTypeID(long docTypeID)
        {
            var retVal = new MeaningStatementList();
            // Rows come back ordered by the cross table's SEQNUM, and that order survives because
            // each mapped statement is appended in turn.
            var tempList = _getMeaningStatementsForDocTypeID.ExecuteList(NewDataOperation(), docTypeID);
            foreach (var row in tempList)
            {
                // The callback receives the joined row and the new statement; FLAGS is read from
                // the meanxitemtype part of the row because the statement's own columns do not
                // carry it.
                var item = row.As<Schema.meaningstatement, MeaningStatement>((a, m) =>
                {
                    Schema.meanxitemtype mean = a.GetDataObject<Schema.meanxitemtype>();
                    m.Flags = mean.flags;
                    if (this._session != null)
                        m.SessionObject = _session;
                });

                retVal.Add(item);
            }

            return retVal;
        }

        #endregion

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if(this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        #region Generated Fields

        private static IQuery _getMeaningStatementForID =
            Select.From<Schema.meaningstatement>()
            .Where.Column(Schema.meaningstatement.Columns.MEANSTATEMENTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// An inner join, so a cross-table row whose MEANSTATEMENTNUM matches no statement yields
        /// nothing; a statement linked twice to the same item type comes back twice.
        /// </summary>
        private static IQuery _getMeaningStatementsForDocTypeID =
            Select.Columns(Schema.meanxitemtype.Columns.FLAGS, Schema.meaningstatement.Columns.All).
            From<Schema.meanxitemtype>().InnerJoin<Schema.meaningstatement>().
            On.Column(Schema.meanxitemtype.Columns.MEANSTATEMENTNUM).Equals.Column(Schema.meaningstatement.Columns.MEANSTATEMENTNUM).
            Where.Column(Schema.meanxitemtype.Columns.ITEMTYPENUM).Equals.Value
            .OrderAscendingBy.Column(Schema.meanxitemtype.Columns.SEQNUM)
            .EndQuery;

        #endregion
    }
}
