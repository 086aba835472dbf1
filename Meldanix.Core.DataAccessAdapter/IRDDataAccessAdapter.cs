/*
 * Wraps an IRD context behind the IIRDDataAccess interface for one data source, which the factory
 * builds from the data source name when no context is given. Each adapter method forwards to the
 * context, adds any fixed arguments, and converts list results into DataObjectList<check21endorse>
 * using the stored data source name.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.IRD;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
    public class IRDDataAccessAdapterFactory : IIRDDataAccessFactory
    {
        public IIRDDataAccess Create(string dataSourceName)
        {
            // Builds the context from the same name, so the adapter and its context point at one
            // data source.
            return Create(dataSourceName, IRDContext.Create(dataSourceName));
        }

        public IIRDDataAccess Create(string dataSourceName, IIRDContext context)
        {
            return new IRDDataAccessAdapter(dataSourceName, context);
        }
    }

    public class IRDDataAccessAdapter : IIRDDataAccess
    {
        private string _dataSourceName;
        private IIRDContext _context;

        /// <summary>
        /// Internal, so code outside this assembly gets instances through the factory.
        /// </summary>
        internal IRDDataAccessAdapter(string dataSourceName, IIRDContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Retrieves check21data for the fields shared between regular checks and forms
        /// </summary>
        /// <param name="itemNum"></param>
        /// <returns></returns>
        public check21data SelectCheck21ForItem(long itemNum)
        {
            return _context.SelectCheck21ForItem(itemNum);
        }

        /// <summary>
        /// Retrieves check21config for the Check21 brandings configured for a branch
        /// </summary>
        /// <returns></returns>
        public check21config SelectCheck21ConfigData()
        {
            return _context.SelectCheck21ConfigData();
        }

        public check21endorse GetTruncationEndorsement(long itemnum)
        {
            // The context always receives the literal "Y" as its second argument; callers cannot
            // choose another value.
            return _context.GetTruncationEndorsement(itemnum, "Y");
        }

        public DataObjectList<check21endorse> GetSubsequentEndorsements(long itemnum)
        {
            // The context is called with a fixed 0, and its result is converted using the
            // adapter's data source name.
            return _context.GetSubsequentEndorsements(itemnum, 0).ConvertTo<check21endorse, DataObjectList<check21endorse>>(_dataSourceName);
        }

        public DataObjectList<check21endorse> GetBankOfFirstDeposit(long itemnum, IRDBankType type)
        {
            // The enum is cast to int, because the context takes the bank type as a number.
            return _context.GetBankOfFirstDeposit(itemnum, (int)type).ConvertTo<check21endorse, DataObjectList<check21endorse>>(_dataSourceName);
        }
    }
}
