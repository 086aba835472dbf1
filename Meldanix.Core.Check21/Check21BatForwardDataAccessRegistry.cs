/*
 * Hands out data-access objects for check21batforward rows, keyed by batch number. Callers go
 * through the process-wide registry: GetService returns the factory given to InitializeFactory, or
 * a new default factory when none was set. That factory's Create builds a Check21BatForwardAccess
 * bound to the named data source, which reads, updates and deletes rows through queries shared by
 * all its instances.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Check21
{
    public class Check21BatForwardDataAccessRegistry
    {
        private ICheck21BatForwardDataAccessFactory _factory;

        /// <summary>
        /// Lazy builds the single registry on first use of Instance, and the default Lazy mode lets
        /// only one thread run the constructor.
        /// </summary>
        private static Lazy<Check21BatForwardDataAccessRegistry> _instance = new Lazy<Check21BatForwardDataAccessRegistry>(() => new Check21BatForwardDataAccessRegistry());
        public static Check21BatForwardDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private Check21BatForwardDataAccessRegistry() { }

        public void InitializeFactory(ICheck21BatForwardDataAccessFactory factory)
        {
            _factory = factory;
        }

        public ICheck21BatForwardDataAccessFactory GetService()
        {
            // Without InitializeFactory, a new default factory is made on every call; only an
            // injected factory is reused.
            return _factory == null ? new Check21BatForwardDataAccessFactory() : _factory;
        }
    }

    #region Check21BatForwardDataAccessFactory
    internal class Check21BatForwardDataAccessFactory : ICheck21BatForwardDataAccessFactory
    {
        public ICheck21BatForwardDataAccess Create(string dataSource)
        {
            return new Check21BatForwardAccess(dataSource);
        }
    }
    #endregion

    #region Check21BatForwardAccess
    public class Check21BatForwardAccess : DataAccessBase, ICheck21BatForwardDataAccess
    {
        /// <summary>
        /// Built once per type and shared by every instance; the single Value placeholder takes the
        /// batch number passed to Execute.
        /// </summary>
        private static IQuery _itemQuery = Select.From<check21batforward>().Where.Column(check21batforward.Columns.BATCHNUM).Equals.Value.EndQuery;

        static IModifierQuery<check21batforward> _removeCheck21BatForward = Meldanix.Data.Delete<check21batforward>.Where.Column(check21batforward.Columns.BATCHNUM).Equals.Value.EndQuery;

        public Check21BatForwardAccess(string dataSourceName) : base(dataSourceName) { }

        public check21batforward SelectCheck21BatForward(long batchNum)
        {
            return _itemQuery.Execute<check21batforward>(NewDataOperation(), new object[] { batchNum });
        }

        public void UpdateCheck21BatForward(check21batforward data)
        {
            WhereClause where = new WhereClause();
            where.Add(check21batforward.Columns.BATCHNUM, data.batchnum);

            // Updates the row whose batch number equals data.batchnum, so changing that field on
            // data changes which row is written.
            NewDataOperation().Update(data, where);
        }

        public bool Delete(long _batchnum)
        {
            _removeCheck21BatForward.Execute(NewDataOperation(), new object[] { _batchnum });
            // Returns true once Execute returns without throwing; how many rows were removed is
            // not checked.
            return true;
        }
    }
    #endregion 

}
