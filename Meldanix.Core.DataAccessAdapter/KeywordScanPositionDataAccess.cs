using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.DataAccessAdapter
{
    public class KeywordScanPositionDataAccessAdapterFactory : IKeywordScanPositionDataAccessFactory
    {
        public IKeywordScanPositionDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, KeywordScanPositionContext.Create(dataSourceName));
        }
        public IKeywordScanPositionDataAccess Create(string dataSourceName, IKeywordScanPositionContext context)
        {
            return new KeywordScanPositionDataAccessAdapter(dataSourceName, context);
        }

        /// <summary>
        /// Session overloads take only the data source name from the session; the adapter keeps
        /// nothing else from it.
        /// </summary>
        public IKeywordScanPositionDataAccess Create(Session session)
        {
            return Create(session, KeywordScanPositionContext.Create(session.DataSourceName));
        }
        
        public IKeywordScanPositionDataAccess Create(Session session, IKeywordScanPositionContext context)
        {
            return new KeywordScanPositionDataAccessAdapter(session, context);
        }
    }
    
    internal class KeywordScanPositionDataAccessAdapter : IKeywordScanPositionDataAccess
    {
        private string _dataSourceName;
        private Meldanix.Core.Infrastructure.IKeywordScanPositionContext _context;

        internal KeywordScanPositionDataAccessAdapter(string dataSourceName, Meldanix.Core.Infrastructure.IKeywordScanPositionContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }
        internal KeywordScanPositionDataAccessAdapter(Session session, Meldanix.Core.Infrastructure.IKeywordScanPositionContext context)
        {
            _dataSourceName = session.DataSourceName;
            _context = context;
        }

        /// <summary>
        /// Retrieves KeywordScanPosition link for the specified user/queue/itemType combination
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="queueNum"></param>
        /// <param name="itemTypeNum"></param>
        /// <param name="contextType">KeywordScanPosition default is 0</param>
        /// <returns></returns>
        public userxsqxitmtyp GetKeywordScanPositionLink(long userNum, long queueNum, long itemTypeNum, long contextType)
        {
            return _context.GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum, contextType);
            
        }

        /// <summary>
        /// Retrieves all KeywordScanPositions for a user/queue/docType link
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="queueNum"></param>
        /// <param name="itemTypeNum"></param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetKeywordScanPositions(long userNum, long queueNum, long itemTypeNum)
        {
            // Context type 0 selects regular keyword scan positions, the default given for
            // GetKeywordScanPositionLink.
            return _context.GetKeywordScanPositions(userNum, queueNum, itemTypeNum, 0);
        }

        /// <summary>
        /// Retrieves unique fields KeywordScanPosition.
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="queueNum"></param>
        /// <param name="itemTypeNum">form number</param>
        /// <returns></returns>
        public AggregateDataObject GetUFKeywordPosition(long userNum, long queueNum, long itemTypeNum)
        {
            // Context type 1 selects the unique-field position, matching the 1 used when removing
            // it.
            return _context.GetUFKeywordPosition(userNum, queueNum, itemTypeNum, 1);
        }

        /// <summary>
        /// Removes a KeywordScanPosition and then checks the positionLink count in the DB and remove it if there IS none. 
        /// </summary>
        /// <param name="positionLinkID"></param>
        public bool RemoveKeywordScanPosition(long positionLinkID, long keyTypeNum)
        {
            // The link is only checked for removal when at least one position row was deleted;
            // otherwise the link is left as it is and false is returned.
            if (_context.RemoveKeywordScanPosition(positionLinkID, keyTypeNum) > 0)
            {
                CheckAndRemovePositionLink(positionLinkID);
                return true;
            }

            return false;
        }

        public bool RemoveUFKeywordPosition(long positionLinkID, long formNum)
        {
            // The && stops the link removal when no unique-field row was deleted, and the method
            // returns true only if both deletes affect rows.
            return _context.DeleteUFKeywordPosition(positionLinkID, formNum) > 0 && 
                _context.RemoveUFKeywordPosition(positionLinkID, 1) > 0;
        }

        /// <summary>
        /// Saves the keyword Scan Position to the DB.  
        /// </summary>
        /// <param name="ksp"></param>
        /// <returns>Action success</returns>
        public bool SaveKeywordScanPosition(KeywordScanPosition ksp)
        {
            var scannedKey = ksp.As<userxsqxitmtypkwpos>();
            // Existence is decided by the link number and key type pair, so at most one position
            // per key type is kept per link by this path.
            if (_context.GetKeywordScanPositionCount(scannedKey.userxsqxitmtypnum, scannedKey.keytypenum) > 0)
            {
                //already exists, update it instead of adding it
                //SaveKeyword is called for every KSP, even if the keyword hasn't changed
                return _context.UpdateKeywordScanPosition(scannedKey) > 0;
            }

            return _context.InsertKeywordScanPosition(scannedKey);
        }

        /// <summary>
        /// Saves Scan Keywords Position LINK of user/queue/doctype, this information is unique and needed for relational data.
        /// </summary>
        /// <param name="positionLink"></param>
        public void SaveKeywordScanPositionLink(userxsqxitmtyp positionLink)
        {
            // Looks up by user, queue, item type and context type, and saves only when no link
            // exists, so calling this repeatedly does not duplicate the link.
            userxsqxitmtyp userSqitemtyp = GetKeywordScanPositionLink(positionLink.usernum, positionLink.queuenum, positionLink.itemtypenum, positionLink.contexttype);

            if (userSqitemtyp == null)
            {
                _context.SaveKeywordScanPositionLink(positionLink);
            }
        }

        /// <summary>
        /// Saves the Unique Field GUID to the DB.  
        /// </summary>
        /// <param name="positionLink">userxsqxitmtyp int</param>
        /// <param name="formNum"></param>
        /// <returns>Action success</returns>
        public bool SaveUFKeywordPosition(long positionLink, long formNum)
        {
            var scannedKey = new userxsqxitmtypeuf();
            scannedKey.ufformnum = formNum;
            scannedKey.userxsqxitmtypnum = positionLink;

            // Existence is checked by link number alone, so a link keeps one unique-field row and
            // a new form number overwrites the old one.
            if (_context.CheckUFKeywordPositionCount(positionLink) > 0)
            {
                //already exists, update it instead of adding it
                return _context.UpdateUFKeywordPosition(scannedKey) > 0;
            }

            return _context.InsertUFKeywordPosition(scannedKey);
        }

        private void CheckAndRemovePositionLink(long positionLinkID)
        {
            // Removes the link only when no positions still point to it, so shared links survive
            // removal of one position.
            if (_context.CheckPositionLinkCount(positionLinkID) == 0)
            {
                _context.RemovePositionLink(positionLinkID);
            }
        }
    }
}
