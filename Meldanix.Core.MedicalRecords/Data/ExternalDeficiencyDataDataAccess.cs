/*
 * Reads and writes external deficiency data rows, keyed either by the internal deficiency number
 * (DFCYNUM) or by the external identifier (EXTDFCYID). Delete and Update both match DFCYNUM
 * against the object's ChartDeficiencyID, while Insert writes the object as it is. The bulk lookup
 * by external identifiers splits the input into slices, queries each slice with an OR-joined
 * WhereClause and concatenates the results. A stored Session reaches the data layer's session
 * state through OnSessionAttach.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Healthcare;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ExternalDeficiencyDataDataAccess : DataAccessBase
    {
        #region Private Members

        private Session _session;

        #endregion

        #region Constructors

        public ExternalDeficiencyDataDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public ExternalDeficiencyDataDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Properties

        protected Session Session
        {
            get { return _session; }
        }

        #endregion

        #region External Deficiency Data Methods

        internal void Delete(ExternalDeficiencyData deficiency)
        {
            // Targets rows whose DFCYNUM equals the object's ChartDeficiencyID, so every row
            // sharing that number is removed.
            WhereClause where = new WhereClause();
            where.Add(extdfcydata.Columns.DFCYNUM, deficiency.ChartDeficiencyID);

            NewDataOperation().Delete<ExternalDeficiencyData>(deficiency, where);
        }

        internal void Insert(ExternalDeficiencyData deficiency)
        {
			NewDataOperation().Insert<ExternalDeficiencyData>(deficiency);
		}

        [System.Obsolete]
        internal void Save(ExternalDeficiencyData deficiency)
        {
            base.Save<ExternalDeficiencyData>(deficiency);
        }

        internal void Update(ExternalDeficiencyData deficiency)
        {
            // Uses the same DFCYNUM key as Delete: rows are matched by ChartDeficiencyID, not by
            // the external identifier.
            WhereClause where = new WhereClause();
            where.Add(extdfcydata.Columns.DFCYNUM, deficiency.ChartDeficiencyID);

            NewDataOperation().Update<ExternalDeficiencyData>(deficiency, where);
        }
        internal ExternalDeficiencyDataList GetExternalDeficiencyData(IEnumerable<string>externalDeficiencyNumbers)
        {
            var result = new ExternalDeficiencyDataList();

            // Each slice becomes its own query, so the size of one WHERE list is set by Slice and
            // not by the caller's input. An identifier that appears in two slices returns its rows
            // twice.
            foreach (var slice in externalDeficiencyNumbers.Slice())
            {
                result.AddRange(getExternalDeficiencyDataSlice(slice));
            }

            return result;
        }

        private ExternalDeficiencyDataList getExternalDeficiencyDataSlice(IEnumerable<string> externalDeficiencyNumbers)
        {
            WhereClause where = new WhereClause();
            // Every number is joined with Or, so a row matching any identifier in the slice is
            // returned.
            foreach (var externalDeficiencyNumber in externalDeficiencyNumbers)
            {
                where.Add(extdfcydata.Columns.EXTDFCYID, externalDeficiencyNumber, Meldanix.Data.Connector.Or);
            }

            return NewDataOperation().SelectList<ExternalDeficiencyDataList>(where);
        }

        internal ExternalDeficiencyData GetExternalDeficiencyData(long deficiencyID)
        {
            WhereClause insertWhere = new WhereClause();
            // Select returns a single ExternalDeficiencyData, not a list, for the row with this
            // DFCYNUM.
            insertWhere.Add( extdfcydata.Columns.DFCYNUM, deficiencyID);

            return NewDataOperation().Select<ExternalDeficiencyData>(insertWhere);
        }

        [System.Obsolete]
        internal ExternalDeficiencyDataList GetExternalDeficiencyDataList(string extddfcyid)
        {
            // Filters on DFCYOBJECTID, not on EXTDFCYID.
            WhereClause where = new WhereClause();
            where.Add(extdfcydata.Columns.DFCYOBJECTID, extddfcyid);

            return NewDataOperation().SelectList<ExternalDeficiencyDataList>(where);
        }

        internal ExternalDeficiencyData GetExternalDeficiencyData(string externalDeficiencyNumbers)
        {
            WhereClause insertWhere = new WhereClause();
            // Single-identifier form of the sliced lookup above; it returns one object for an
            // exact EXTDFCYID match.
            insertWhere.Add(extdfcydata.Columns.EXTDFCYID, externalDeficiencyNumbers);

            return NewDataOperation().Select<ExternalDeficiencyData>(insertWhere);
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }

}
