/*
 * Forwards per-item Check21 reads and updates to an ICheck21DataContext, and converts a batch's
 * rows into a Check21DataAccessList.
 */
using Meldanix.Core.Check21;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class Check21DataAccessAdapter : ICheck21DataAccess
    {
        private string _dataSourceName;
        private ICheck21DataContext _context;

        internal Check21DataAccessAdapter(string dataSourceName, ICheck21DataContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        public check21data SelectCheck21ForItem(long itemNum)
        {
            return _context.SelectCheck21ForItem(itemNum);
        }

        /// <summary>
        /// Selects by batch number, not by item number, and converts the rows with the stored data
        /// source name; no session is passed.
        /// </summary>
        public Check21DataAccessList SelectCheck21ForItems(long batchNum)
        {
            return _context.SelectCheck21ForItems(batchNum).ConvertTo<check21data, Check21DataAccessList>(_dataSourceName);
        }

        public void UpdateCheck21ForItem(check21data data)
        {
            _context.UpdateCheck21ForItem(data);
        }
    }
}
