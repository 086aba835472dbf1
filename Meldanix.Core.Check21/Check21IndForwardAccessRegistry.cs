/*
 * Reads, updates and inserts check21indforward rows keyed by item number for a named data source.
 * Check21IndForwardAccessRegistry holds one optional factory set by InitializeFactory. GetService
 * falls back to a new default factory when none was set, and that factory's Create returns a
 * Check21IndForwardAccess bound to the given data source.
 */
using System;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Check21
{
    public class Check21IndForwardAccessRegistry
    {
        private ICheck21IndForwardAccessFactory _factory;

        private static Lazy<Check21IndForwardAccessRegistry> _instance = new Lazy<Check21IndForwardAccessRegistry>(() => new Check21IndForwardAccessRegistry());
        public static Check21IndForwardAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private Check21IndForwardAccessRegistry() { }

        public void InitializeFactory(ICheck21IndForwardAccessFactory factory)
        {
            _factory = factory;
        }

        public ICheck21IndForwardAccessFactory GetService()
        {
            return _factory == null ? new Check21IndForwardAccessFactory() : _factory;
        }
    }

    #region Check21IndForwardAccessFactory
    internal class Check21IndForwardAccessFactory : ICheck21IndForwardAccessFactory
    {
        public ICheck21IndForwardAccess Create(string dataSource)
        {
            return new Check21IndForwardAccess(dataSource);
        }
    }
    #endregion

    #region Check21IndForwardAccess
    public class Check21IndForwardAccess : DataAccessBase, ICheck21IndForwardAccess
    {
        /// <summary>
        /// Built once and shared by all instances; Execute fills the single Value placeholder with
        /// the item number.
        /// </summary>
        private static IQuery _itemQuery = Select.From<check21indforward>()
            .Where.Column(check21indforward.Columns.ITEMNUM)
            .Equals.Value.EndQuery;

        public Check21IndForwardAccess(string dataSourceName) : base(dataSourceName) { }

        public check21indforward SelectCheck21IndForward(long itemNum)
        {
            return _itemQuery.Execute<check21indforward>(NewDataOperation(), new object[] { itemNum });
        }

        public void UpdateCheck21IndForward(check21indforward data)
        {
            WhereClause where = new WhereClause();
            where.Add(check21indforward.Columns.ITEMNUM, data.itemnum);

            // Matches on data.itemnum only, so the row updated is the one with that item number.
            NewDataOperation().Update(data, where);
        }

        public bool Insert(check21indforward check21IndForward)
        {
            // Returns the base class insert result unchanged to the caller.
            return base.Insert<check21indforward>(check21IndForward);
        }
    }
    #endregion
}
