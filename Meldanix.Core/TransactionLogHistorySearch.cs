using Meldanix.Core.Data;
using Meldanix.Common;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// Transaction Log History Search
    /// </summary>
    public class TransactionLogHistorySearch
    {
        /// <summary>
        /// Passed on to each data-access object, which is created fresh for every search.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Constructor with session object input.
        /// </summary>
        /// <param name="session">Session object</param>
        /// <remarks>No server call is issued upon creation of this class instance</remarks>
        public TransactionLogHistorySearch(Session session)
        {
            this._session = session;
        }

        /// <summary>
        /// Searches OnBase for relevant transaction log history information.
        /// </summary>
        /// <param name="searchDetail">TransactionLogHistorySearchDetail instance that defines what search paramters to use on the History Log.</param>
        /// <returns>A results object containing any transaction types filtered from the search detail request.</returns>
        public TransactionLogHistoryResults Execute(TransactionLogHistorySearchDetail searchDetail)
        {
            // A new data-access object is created for each call, so searches do not share state.
            TransactionLogHistoryDataAccess dataAccess = new TransactionLogHistoryDataAccess(this._session);
			return dataAccess.Execute(searchDetail);
        }


        /// <summary>
        /// Runs the compliance search with no detail object, so no date, user, document or folder
        /// criteria are supplied from here.
        /// </summary>
        public TransactionLogHistoryResults ExecutePS880()
        {
            TransactionLogHistoryDataAccess dataAccess = new TransactionLogHistoryDataAccess(this._session);
            return dataAccess.ExecutePS880();
        }
    }
}
