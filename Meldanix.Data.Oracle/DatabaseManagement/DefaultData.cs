/*
 * Holds rows of one data object type to be bulk inserted as default data. The non-generic base
 * lets sets of different types be handled together through Name and InsertDefaultData.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal abstract class DefaultData
    {
        internal DefaultData()
        {
        }

        internal abstract string Name { get; }

        internal abstract bool InsertDefaultData(ExecutionContext databaseContext);
    }

    internal class DefaultData<T> : DefaultData where T : DataObject, new()
    {
        private IEnumerable<T> _data;

        internal DefaultData()
        {
        }

        internal override string Name
        {
            get
            {
                // The name is the type's simple name, such as Customer for DefaultData<Customer>.
                return typeof(T).Name;
            }
        }

        internal void Add(IEnumerable<T> dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));
            // Each call replaces the earlier set instead of appending to it, and InsertDefaultData
            // passes whichever set was given last.
            _data = dataObjects;
        }

        internal override bool InsertDefaultData(ExecutionContext executionContext)
        {
            Guard.VerifyArgumentNotNull(executionContext, nameof(executionContext));

            return executionContext.BulkInsert(_data, true);
        }
    }
}
