/*
 * A hash set of query tokens, with helpers that build a QueryToken for a table type T. Token
 * equality ignores the value, so adding a second token for the same table, column, operator and
 * flag leaves the first one in place. In that case HashSet.Add returns false, and that result is
 * discarded here.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Data;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    internal sealed class QueryTokenList : HashSet<IQueryToken>
    {
        public QueryTokenList() { }

        public void Add<T>(string column, object value, Operator operatorType = Operator.Equals) where T : DataObject, new()
        {
            Add(new QueryToken<T>(column, value, operatorType, false));
        }
        public void Add<T>(string column, object value, Operator operatorType, bool strictForeignKey) where T : DataObject, new()
        {
            Add(new QueryToken<T>(column, value, operatorType, strictForeignKey));
        }
    }
}
