/*
 * Gives callers access to check21indforward rows for one named data source. The factory either
 * builds a context from that name or takes one that is passed in. The adapter passes each select,
 * update and insert straight to that context and returns the context's result unchanged.
 */
using Meldanix.Core.Check21;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class Check21IndForwardAccessAdapterFactory : ICheck21IndForwardAccessFactory
    {
        public ICheck21IndForwardAccess Create(string dataSourceName)
        {
            // Builds the default context from the same name that the adapter is given, so both
            // refer to one data source.
            return Create(dataSourceName, Check21IndForwardContext.Create(dataSourceName));
        }

        public ICheck21IndForwardAccess Create(string dataSourceName, ICheck21IndForwardContext context)
        {
            return new Check21IndForwardAccessAdapter(dataSourceName, context);
        }
    }

    internal class Check21IndForwardAccessAdapter : ICheck21IndForwardAccess
    {
        private string _dataSourceName;
        private ICheck21IndForwardContext _context;

        internal Check21IndForwardAccessAdapter(string dataSourceName, ICheck21IndForwardContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Returns the context's row as it is, with no ConvertTo step.
        /// </summary>
        public check21indforward SelectCheck21IndForward(long itemNum)
        {
            return _context.SelectCheck21IndForward(itemNum);
        }

        public void UpdateCheck21IndForward(check21indforward data)
        {
            _context.UpdateCheck21IndForward(data);
        }

        /// <summary>
        ///     Inserts a new item into the [Check21IndForward] Table.
        /// </summary>
        /// <returns>
        ///     Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        public bool Insert(check21indforward check21IndForward)
        {
            // The true or false result comes directly from the context's insert.
            return _context.InsertCheck21IndForward(check21IndForward);
        }
    }
}
