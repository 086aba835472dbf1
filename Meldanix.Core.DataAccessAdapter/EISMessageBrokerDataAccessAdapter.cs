using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a IEISMessageBrokerDataAccess instance.
    /// </summary>
    public class EISMessageBrokerDataAccessAdapterFactory : IEISMessageBrokerDataAccessFactory
    {
        #region Factory Methods
        /// <summary>
        /// Create method for creating an instance of IEISMessageBrokerDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <returns>An instance of IEISMessageBrokerDataAccess</returns>
        public IEISMessageBrokerDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, EISMessageBrokerContext.Create(dataSourceName));
        }

        /// <summary>
        /// Create method for creating an instance of IEISMessageBrokerDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">InMemory database.</param>
        /// <returns>An instance of IEISMessageBrokerDataAccess</returns>
        public IEISMessageBrokerDataAccess Create(string dataSourceName, IEISMessageBrokerContext context)
        {
            return new EISMessageBrokerDataAccessAdapter(dataSourceName, context);
        }
        #endregion
    }

    /// <summary>
    /// An adapter to communicate with the InMemory database.
    /// Contains unit tested queries against IEISMessageBrokerDataAccess implementation for the EISMessageBroker assembly.
    /// </summary>
    internal class EISMessageBrokerDataAccessAdapter : IEISMessageBrokerDataAccess
    {
        #region Fields
        private string _dataSourceName;
        private IEISMessageBrokerContext _context;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an EISMessageBrokerAdapter.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">InMemory database.</param>
        internal EISMessageBrokerDataAccessAdapter(string dataSourceName, IEISMessageBrokerContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }
        #endregion

        #region IEISMessageBrokerDataAccess implementation

        /// <summary>
        /// Gets a list of distinct message type ids for the project with the given ID
        /// </summary>
        /// <param name="projectID">project id to find the assocaiated message type IDs to</param>
        /// <returns>the ids to the found message types </returns>
        public long[] GetMessageTypeIDs(long projectID)
        {
            // Duplicate message type numbers collapse in the set; the array order is not defined.
            var foundIDs = new HashSet<long>();
            foreach (var eventID in _context.GetMessageTypeIDs(projectID))
            {
                foundIDs.Add(eventID.eismsgtypenum);
            }

            return foundIDs.ToArray();
        }

        /// <summary>
        /// Gets a list of distinct operations ids for the message type with the given ID
        /// </summary>
        /// <param name="msgTypeID">id of the messageType to operations relationship is for</param>
        /// <returns>the ids to the found operations or an empty array if none exist</returns>
        public long[] GetMBOperationIDs(long msgTypeID)
        {
            var foundIDs = new HashSet<long>();
            foreach (var operationID in _context.GetMBOperationIDs(msgTypeID))
            {
                foundIDs.Add(operationID.eisgwoperationnum);
            }

            return foundIDs.ToArray();
        }

        /// <summary>
        /// Attempts to get a blob in the EISMBBLOBDATA table with the specific Blob ID.  
        /// </summary>
        /// <param name="blobID">unique id of the blob data to get.</param>
        /// <param name="blobList">the out parameter of possible EISMBBLOBDATA records associated with the blobID . </param>
        /// <returns>The bool  flag  indicating the success of the attempt to Get the data with the BLOB ID</returns>
        public bool TryGetBlobData(long blobID, out eismbblobdata[] blobList)
        {
            // Blob rows go into a set, so the same object returned twice is kept once; rows that
            // are merely equal in content both stay unless the type defines equality.
            HashSet<eismbblobdata> foundBlobs = new HashSet<eismbblobdata>();
            foreach (eismbblobdata blobItem in _context.TryGetBlobData(blobID))
            {
                foundBlobs.Add(blobItem);
            }

            // ToArray never returns null, so this result is true even when no blob rows are found;
            // callers must check the array length.
            blobList = foundBlobs.ToArray();
            return blobList != null;
        }

        /// <summary>
        /// get dbdatetime
        /// </summary>
        public DateTime GetDatabaseDateTime()
        {
            // Time comes from the database, so comparisons with stored times are not affected by
            // this server's clock.
            return _context.GetDatabaseDateTime().DateTime;
        }
        #endregion
    }
}
