/*
 * Passes Check21 batch forward reads, updates and deletes straight to an
 * ICheck21BatForwardContext.
 */
using Meldanix.Core.Check21;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class Check21BatForwardDataAccessAdapter : ICheck21BatForwardDataAccess
    {
        private string _dataSourceName;
        private ICheck21BatForwardContext _context;

        internal Check21BatForwardDataAccessAdapter(string dataSource, ICheck21BatForwardContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        /// <summary>
        /// Returns the context's row without conversion.
        /// </summary>
        public check21batforward SelectCheck21BatForward(long batchNum)
        {
            return _context.SelectCheck21BatForward(batchNum);
        }

        public void UpdateCheck21BatForward(check21batforward data)
        {
            _context.UpdateCheck21BatForward(data);
        }

        /// <summary>
        /// Returns true whenever the context call returns without throwing; the result does not
        /// reflect how many rows were deleted.
        /// </summary>
        public bool Delete(long batchnum)
        {
            _context.Delete(batchnum);
            return true;
        }
    }
}
