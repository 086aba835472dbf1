/*
 * Reads workflow messaging setup through an injected context: portfolio relation IDs for a message
 * type, portfolio type IDs for a relation, configuration blob rows, and the database clock. Each
 * lookup copies the context's rows into a HashSet, so a value that repeats is kept once, and then
 * returns the set as an array. The adapter keeps no state besides what its constructor receives,
 * so its methods can be called in any order.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for EISWorkflowMessagingDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class EISWorkflowMessagingDataAccessAdapter : IEISWorkflowMessagingDataAccess
    {
        #region Class Member Declarations
        private string _dataSourceName;
        /// <summary>
        /// Every read in this class goes through this context. The class does no querying of its
        /// own.
        /// </summary>
        private IEISWorkflowMessagingContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal EISWorkflowMessagingDataAccessAdapter(string dataSourceName, IEISWorkflowMessagingContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetPortfolioRelationIDs
        /// </summary>
        public long[] GetPortfolioRelationIDs(long messageTypeID)
        {
            // If the relation rows carry IDs 4, 9, 4, the result has two entries, 4 and 9. The
            // order follows the set's enumeration and is not sorted.
            HashSet<long> portfolioRelationIDs = new HashSet<long>();
            foreach (portfoliorelation portfolioRelation in _context.GetPortfolioRelationIDs(messageTypeID, 6L))
            {
                portfolioRelationIDs.Add(portfolioRelation.portfoliorelnum);
            }
            return portfolioRelationIDs.ToArray();
        }
           
        /// <summary>
        /// Method GetPortfolioTypeIDs
        /// </summary>
        public long[] GetPortfolioTypeIDs(long portfolioRelationID)
        {
            // This has the same dedup as above, but it collects portfoliotypenum from the
            // cross-relation rows.
            HashSet<long> portfolioRelationIDs = new HashSet<long>();
            foreach (portfolioxrelations portfolioRelation in _context.GetPortfolioTypeIDs(portfolioRelationID))
            {
                portfolioRelationIDs.Add(portfolioRelation.portfoliotypenum);
            }
            return portfolioRelationIDs.ToArray();
        }

        /// <summary>
        /// Method TryGetBlobData
        /// </summary>
        public bool TryGetBlobData(long blobID, out eismsgitemcfgblob[] blobList)
        {
            // Duplicates are dropped only when the blob type's own equality reports two rows as
            // equal.
            HashSet<eismsgitemcfgblob> blobCollection = new HashSet<eismsgitemcfgblob>();
            foreach (eismsgitemcfgblob blob in _context.TryGetBlobData(blobID))
            {
                blobCollection.Add(blob);
            }
            blobList = blobCollection.ToArray();
            
            return blobList != null;
        }

        #endregion Methods

        /// <summary>
        /// This methods returns the database server datetime time.
        /// </summary>
        /// <returns>datetime</returns>
        public DateTime GetDatabaseDateTime()
        {
            // This returns the DateTime part of the context's value, so the reading comes from the
            // database side rather than this machine.
            return _context.GetDatabaseDateTime().DateTime;
        }
    }
    
}
