/*
 * Looks up the position record for one user in one class in a named data source and wraps it in a
 * ClassUserPosition object. It returns null when no row matches. The query is built once per
 * instance, and each call runs it on a new database context.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Data
{
    internal class ClassUserPositionDataAccess : DataAccessBase<rmclassuserposition>, IClassUserPositionDataAccess
    {
        public ClassUserPositionDataAccess(Meldanix.WorkView.Data.IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
        }


        /// <summary>
        /// The query has two positional placeholders, USERNUM first and then CLASSID, so values
        /// must be passed as userId and then classId.
        /// </summary>
        private IQuery _getFromClassID = Select.From<rmclassuserposition>().Where.Column(rmclassuserposition.Columns.USERNUM).Equals.Value.And.Column(rmclassuserposition.Columns.CLASSID).Equals.Value.EndQuery;

        public IClassUserPosition GetFromClassID(string dataSourceName, long userId, long classId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // When several rows match, only the first one returned is used, and the query sets no
            // ordering.
            AggregateDataObject aggObj = GetNewDatabaseContext(dataSourceName).Execute(_getFromClassID, userId, classId).FirstOrDefault();
            return aggObj != null ? CreateClassUserPosition(dataSourceName, aggObj) : null;
        }

        private IClassUserPosition CreateClassUserPosition(string dataSourceName, AggregateDataObject aggObj)
        {
            return new ClassUserPosition(dataSourceName, aggObj.GetDataObject<rmclassuserposition>());
        }
    }
}
