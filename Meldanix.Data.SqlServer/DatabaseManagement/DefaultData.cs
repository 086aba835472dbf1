/*
 * Holds a set of rows of one data object type and bulk inserts them as default data. The
 * non-generic base lets sets of different types be kept together and inserted through the same
 * InsertDefaultData call, with Name giving the row type's name.
 */
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data.Database;
using System.Data.SqlClient;

using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal abstract class DefaultData
    {
        internal DefaultData()
        {
        }

        internal abstract bool InsertDefaultData(ExecutionContext databaseContext);

        internal abstract string Name { get; }
    }

    internal class DefaultData<T> : DefaultData where T : DataObject, new()
    {
        private IEnumerable<T> _data;

        internal DefaultData()
        {
        }

        internal override string Name => typeof(T).Name;

        internal void Add(IEnumerable<T> dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));

            // A later Add replaces the earlier set rather than appending to it.
            _data = dataObjects;
        }

        internal override bool InsertDefaultData(ExecutionContext executionContext)
        {
            Guard.VerifyArgumentNotNull(executionContext, nameof(executionContext));

            return executionContext.BulkInsert(_data, true);
        }
    }
}
