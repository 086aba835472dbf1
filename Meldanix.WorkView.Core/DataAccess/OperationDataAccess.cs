/*
 * Reads operation rows from a named data source and returns them as Operation objects. Each lookup
 * hands the injected command data access either one of three static queries or an id lookup. With
 * it goes a factory lambda that turns each row into an Operation carrying the data source name.
 * Because the queries are static, all instances share them.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class OperationDataAccess : Meldanix.WorkView.Core.Data.DataAccessBase, IOperationDataAccess
    {
        #region Query Declarations
        /// <summary>
        /// Returns the children of a parent operation in ascending SEQNUM order, so callers see
        /// them in sequence.
        /// </summary>
        private static IQuery _getOperationsByParentId = Select
            .From<rmoperation>()
            .Where.Column(rmoperation.Columns.PARENTID).Equals.Value
            .OrderAscendingBy.Column(rmoperation.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Three slots, bound in order to the type, the property and the value; no ordering is
        /// applied.
        /// </summary>
        private static IQuery _getOperationsByTypePropertyAndValue = Select
            .From<rmoperation>()
            .Where.Column(rmoperation.Columns.OPERATIONTYPE).Equals.Value
                .And.Column(rmoperation.Columns.OPERATIONPROPERTY).Equals.Value
                .And.Column(rmoperation.Columns.VALUE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Two slots, bound to the object type and then the object key.
        /// </summary>
        private static IQuery _getOperationsByTypeAndKey = Select
            .From<rmoperation>()
            .Where.Column(rmoperation.Columns.RMOBJECTTYPE).Equals.Value
            .And.Column(rmoperation.Columns.RMOBJECTKEY).Equals.Value
            .EndQuery;
        #endregion

        private readonly IDBCommandDataAccess _dbCommandDataAccess;

        public OperationDataAccess(IDBCommandDataAccess dbCommandDataAccess)
        {
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        #region Support Methods
        /// <summary>
        /// Overload for query results: it unwraps the rmoperation from the aggregate row and
        /// delegates to the data-object overload.
        /// </summary>
        private Operation CreateOperation(string dataSourceName, AggregateDataObject aggObj)
        {
            return this.CreateOperation(dataSourceName, aggObj.GetDataObject<rmoperation>());
        }

        private Operation CreateOperation(string dataSourceName, rmoperation dObj)
        {
            return new Operation(dataSourceName, dObj);
        }
        #endregion Support Methods

        #region Get Methods
        /// <summary>
        /// FromID passes the rmoperation itself to the factory, which is why this method uses the
        /// data-object overload of CreateOperation.
        /// </summary>
        public IOperation GetOperationById(string dataSourceName, long operationId)
        {
            System.Func<rmoperation, Operation> returnObj = (dObj) =>
            {
                return this.CreateOperation(dataSourceName, dObj);
            };
            return _dbCommandDataAccess.FromID<IOperation, rmoperation>(dataSourceName, operationId, returnObj);
        }

        /// <summary>
        /// The parameter named operationId is bound to PARENTID, so the result is the children of
        /// that operation, not the operation itself.
        /// </summary>
        public ICoreObjectList<IOperation> GetOperationsByParentId(string dataSourceName, long operationId)
        {
            System.Func<AggregateDataObject, Operation> returnObj = (aggObj) =>
            {
                return this.CreateOperation(dataSourceName, aggObj);
            };
            return _dbCommandDataAccess.GetDataObjects<IOperation>(dataSourceName, _getOperationsByParentId, returnObj, operationId);
        }

        public ICoreObjectList<IOperation> GetOperationsByTypePropertyAndValue(string dataSourceName, long operationType, long operationProperty, string value)
        {
            System.Func<AggregateDataObject, Operation> returnObj = (aggObj) =>
            {
                return this.CreateOperation(dataSourceName, aggObj);
            };
            // The value is bound as a string against the VALUE column, while the type and property
            // are passed as longs.
            return _dbCommandDataAccess.GetDataObjects<IOperation>(dataSourceName, _getOperationsByTypePropertyAndValue, returnObj, operationType, operationProperty, value);
        }

        public ICoreObjectList<IOperation> GetOperationsByTypeAndKey(string dataSourceName, long rmobjecttype, long rmobjectkey)
        {
            System.Func<AggregateDataObject, Operation> returnObj = (aggObj) =>
            {
                return this.CreateOperation(dataSourceName, aggObj);
            };
            return _dbCommandDataAccess.GetDataObjects<IOperation>(dataSourceName, _getOperationsByTypeAndKey, returnObj, rmobjecttype, rmobjectkey);
        }
        #endregion Get Methods
    }
}
