/*
 * Reads every row of the chtprinttmplit table as a PrintTemplateDocTypeList, ordered by ascending
 * sequence number. An instance built from a Session hands that session to OnSessionAttach; one
 * built from a datasource name alone attaches none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PrintTemplateDocTypeDataAccess : DataAccessBase
    {
        public PrintTemplateDocTypeDataAccess(string datasourceName) : base(datasourceName) { }

        private Session __Session;
        public PrintTemplateDocTypeDataAccess(Session session) : base(session.DataSourceName) => __Session = session;
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // __Session stays null when the datasource-name constructor was used, so nothing is
            // attached in that case.
            if (__Session != null)
                obj.SessionObject = __Session;
        }

        public PrintTemplateDocTypeList All()
        {
            // A null where clause selects every row; only the order is applied, by ascending
            // sequence number.
            WhereClause whereClause = null;
            var orderClause = new OrderClause();
            // SEQNUM is the only sort key, so rows sharing a sequence number have no set order
            // among themselves.
            orderClause.Add(chtprinttmplit.Columns.SEQNUM, Meldanix.Data.Legacy.OrderType.Ascending);
            return NewDataOperation().SelectList<PrintTemplateDocTypeList>(whereClause, orderClause);
        }
    }
}
