/*
 * Gives access to check21data rows for a named data source, either one row by item number or all
 * rows sharing a batch number. Check21DataAccessRegistry.Instance.GetService returns the factory
 * passed to InitializeFactory, or a new default factory when none was set. Its Create builds a
 * Check21DataAccess, whose two queries are built once and shared by every instance.
 */
using System;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Check21
{
    public class Check21DataAccessRegistry
    {
        private ICheck21DataAccessFactory _factory;

        private static Lazy<Check21DataAccessRegistry> _instance = new Lazy<Check21DataAccessRegistry>(() => new Check21DataAccessRegistry());
        public static Check21DataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private Check21DataAccessRegistry() { }

        /// <summary>
        /// A later call replaces the earlier factory, and passing null makes GetService fall back
        /// to the default again.
        /// </summary>
        public void InitializeFactory(ICheck21DataAccessFactory factory)
        {
            _factory = factory;
        }

        public ICheck21DataAccessFactory GetService()
        {
            return _factory == null ? new Check21DataAccessFactory() : _factory;
        }
    }

    #region Check21DataAccessFactory
    internal class Check21DataAccessFactory : ICheck21DataAccessFactory
    {  
        public ICheck21DataAccess Create(string dataSource)
        {
            return new Check21DataAccess(dataSource);
        }
    }
    #endregion

    #region Check21DataAccessList
    /// <summary>
    /// Typed result of SelectCheck21ForItems, so ExecuteListAs can fill a list class that adds
    /// nothing to DataObjectList.
    /// </summary>
    public class Check21DataAccessList : DataObjectList<check21data>
    {
    }
    #endregion

    #region Check21DataAccess
    public class Check21DataAccess : DataAccessBase, ICheck21DataAccess
    {
        private static IQuery _itemQuery = Select.From<check21data>()
            .Where.Column(check21data.Columns.ITEMNUM)
            .Equals.Value.EndQuery;

        private static IQuery _itemQueryList = Select.From<check21data>()
            .Where.Column(check21data.Columns.BATCHNUM)
            .Equals.Value.EndQuery;

        public Check21DataAccess(string dataSourceName) : base(dataSourceName) { }

        public check21data SelectCheck21ForItem(long itemNum)
        {
            return _itemQuery.Execute<check21data>(NewDataOperation(), new object[] { itemNum });
        }

        public Check21DataAccessList SelectCheck21ForItems(long batchNum)
        {
            // Filters on BATCHNUM, so one batch number returns every item row recorded under it.
            return _itemQueryList.ExecuteListAs<Check21DataAccessList>(NewDataOperation(), new object[] { batchNum });
        }

        public void UpdateCheck21ForItem(check21data data)
        {
            WhereClause where = new WhereClause();
            where.Add(check21data.Columns.ITEMNUM, data.itemnum);
            // The where clause uses data.itemnum, so the record must carry the item number of the
            // row to change.
            NewDataOperation().Update<check21data>(data, where);
        }
    }
    #endregion
}
