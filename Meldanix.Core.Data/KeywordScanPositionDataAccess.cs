/*
 * Reads and writes keyword scan positions and UF keyword positions, which hang off a link row in
 * userxsqxitmtyp keyed by user, queue, item type and context type. Keyword positions
 * (userxsqxitmtypkwpos) are looked up under context type 0, and UF positions (userxsqxitmtypeuf)
 * under context type 1. A caller first gets or saves a link, and that link's userxsqxitmtypnum
 * then keys each position row. Removing a keyword position deletes the link once no keyword
 * positions remain, while removing a UF position deletes its context-type-1 link directly. Each
 * database step in these methods requests its own NewDataOperation().
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides access to the user x queue x itemTypePair x contextType table in the database. 
    /// </summary>
    public class KeywordScanPositionDataAccess : DataAccessBase, IKeywordScanPositionDataAccess
    {
        /// <summary>
        /// Constructor of KeywordScanPositionDataAccess 
        /// </summary>
        /// <param name="datasourceName">data source name</param>
        public KeywordScanPositionDataAccess(String datasourceName) : base(datasourceName)
        {
            _session = null;
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Overload used by the factory when a Session is available. The data source name for both
        /// the base class and the field is read from the session, so a null session throws here.
        /// </summary>
        internal KeywordScanPositionDataAccess(Session session) : base(session.DataSourceName)
        {
            this._session = session;
            this._datasourceName = session.DataSourceName; 
        }

        /// <summary>
        /// Return list of scan positions based on the itemtypepair link
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="queueNum"></param>
        /// <param name="itemTypeNum"></param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetKeywordScanPositions(long userNum, long queueNum, long itemTypeNum)
        {
            // The trailing 0 binds the context-type placeholder, so only links with context type 0
            // match. The four values bind in order to user, queue, item type and context type in
            // _getKeywordPositionsQuery.
            IEnumerable<AggregateDataObject> keywordPositionList = _getKeywordPositionsQuery.ExecuteList(NewDataOperation(), userNum, queueNum, itemTypeNum, 0);

            return keywordPositionList;
        }
        
        /// <summary>
        /// Looks up the link row that matches all four keys. SaveKeywordScanPositionLink treats a
        /// null result as meaning no link exists yet.
        /// </summary>
        public userxsqxitmtyp GetKeywordScanPositionLink(long userNum, long queueNum, long itemTypeNum, long contextType)
        {
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtyp.Columns.USERNUM, userNum);
            wc.Add(userxsqxitmtyp.Columns.QUEUENUM, queueNum);
            wc.Add(userxsqxitmtyp.Columns.ITEMTYPENUM, itemTypeNum);
            wc.Add(userxsqxitmtyp.Columns.CONTEXTTYPE, contextType);

            return NewDataOperation().Select<userxsqxitmtyp>(wc);
        }

        /// <summary>
        /// Ensures a link row exists for the four keys carried by positionLink. When none matches,
        /// the caller's object is inserted as it is. When one matches, nothing is written to the
        /// database and the existing row's other columns are kept.
        /// </summary>
        public void SaveKeywordScanPositionLink(userxsqxitmtyp positionLink)
        {
            userxsqxitmtyp userxLink = GetKeywordScanPositionLink(positionLink.usernum, positionLink.queuenum, positionLink.itemtypenum, positionLink.contexttype);

            if (userxLink == null)
            { // Insert new link
                NewDataOperation().Insert(positionLink);
            }
            else
            {
                // The caller's object takes the existing row's link id.
                positionLink.userxsqxitmtypnum = userxLink.userxsqxitmtypnum;
            }
        }

        /// <summary>
        /// Inserts/Updates the keyword scan position data
        /// </summary>
        public bool SaveKeywordScanPosition(KeywordScanPosition ksp)
        {
            // A position row is identified by its link id plus its key type, so this method keeps
            // one row per key type per link. It updates the row if one exists and inserts
            // otherwise. It returns true only when the update changed at least one row or the
            // insert succeeded.
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM, ksp.PositionLinkID);
            wc.Add(userxsqxitmtypkwpos.Columns.KEYTYPENUM, ksp.KeyTypeNum);

            if (NewDataOperation().SelectCount<KeywordScanPosition>(wc) > 0)
            {
                return 0 < NewDataOperation().Update(ksp, wc);
            }
            else // Item doesnt exists, then we need to insert it
            {
                return NewDataOperation().Insert(ksp);
            }
        }

        /// <summary>
        /// Deletes the position for one key type under a link. The link is checked for remaining
        /// positions only after a successful delete, so a false return leaves the link untouched.
        /// </summary>
        public bool RemoveKeywordScanPosition(long positionLinkID, long keyTypeNum)
        {
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM, positionLinkID);
            wc.Add(userxsqxitmtypkwpos.Columns.KEYTYPENUM, keyTypeNum);

            if (NewDataOperation().Delete<userxsqxitmtypkwpos>(wc))
            {
                // If this was the last keyword scan position for this link, the link is removed too.
                CheckAndRemovePositionLink(positionLinkID);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts the positions that still point at positionLinkID and deletes the link only when
        /// that count is zero. Example: removing key type 5 from a link that also has key type 7
        /// keeps the link, and removing 7 afterwards deletes it.
        /// </summary>
        private void CheckAndRemovePositionLink(long positionLinkID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM, positionLinkID);
            if(NewDataOperation().SelectCount<userxsqxitmtypkwpos>(wc) == 0)
            {
                // There are no more positions for this link, so we should remove the position link
                wc = new WhereClause();
                // A fresh clause is needed because the link table is filtered on its own
                // USERXSQXITMTYPNUM column, not on the position table's.
                wc.Add(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM, positionLinkID);
                NewDataOperation().Delete<userxsqxitmtyp>(wc);
            }
        }

        public AggregateDataObject GetUFKeywordPosition(long userNum, long queueNum, long itemTypeNum)
        {
            // Uses the same joined shape as the keyword query, but against userxsqxitmtypeuf with
            // context type 1. Execute yields a single aggregate row rather than a list.
            AggregateDataObject ufPosition = _getUFKeywordPositionQuery.Execute(NewDataOperation(), userNum, queueNum, itemTypeNum, 1);

            return ufPosition; //return the entire object to the caller and they can get a typed object "userxsqxitmtypeuf" but they can also get the joined columns for the userxlinkid
        }

        /// <summary>
        /// Keeps one UF row per link. The filter uses only the link id, so an existing row gets the
        /// new form number whatever its old one was. Otherwise a row is inserted.
        /// </summary>
        public bool SaveUFKeywordPosition(long positionLink, long formNum)
        {
            //first check if the record already exists
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM, positionLink);

            userxsqxitmtypeuf objToSave = new userxsqxitmtypeuf();
            objToSave.ufformnum = formNum;
            objToSave.userxsqxitmtypnum = positionLink;

            if (NewDataOperation().SelectCount<userxsqxitmtypeuf>(wc) > 0)
            {
                return 0 < NewDataOperation().Update(objToSave, wc);
            }
            else
            {
                return NewDataOperation().Insert(objToSave);
            }
        }

        /// <summary>
        /// The UF row must match both the link id and the form number. On success the link is
        /// deleted under context type 1 without counting other dependents. The result then comes
        /// from that second delete, so it can be false even though the UF row was removed.
        /// </summary>
        public bool RemoveUFKeywordPosition(long positionLinkID, long formNum)
        {
            WhereClause wc = new WhereClause();
            wc.Add(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM, positionLinkID);
            wc.Add(userxsqxitmtypeuf.Columns.UFFORMNUM, formNum);

            if (NewDataOperation().Delete<userxsqxitmtypeuf>(wc))
            {
                wc = new WhereClause();
                wc.Add(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM, positionLinkID);
                wc.Add(userxsqxitmtyp.Columns.CONTEXTTYPE, 1); // type 1 is UF context type
                return NewDataOperation().Delete<userxsqxitmtyp>(wc);
            }

            return false;
        }

        #region Private/Protected Fields

        /// <summary>
        /// Built once and shared by all instances. It joins each keyword position to its link and
        /// filters on the link's user, queue, item type and context type, with the four Value
        /// placeholders bound in that order.
        /// </summary>
        private static readonly IQuery _getKeywordPositionsQuery =
                Select.From<userxsqxitmtypkwpos>().
                    InnerJoin<userxsqxitmtyp>().On.Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).
                Where.
                    Column(userxsqxitmtyp.Columns.USERNUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.QUEUENUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.ITEMTYPENUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value.
            EndQuery;

        /// <summary>
        /// Has the same filters as _getKeywordPositionsQuery, but returns UF rows joined to their
        /// link. GetUFKeywordPosition binds context type 1.
        /// </summary>
        private static readonly IQuery _getUFKeywordPositionQuery =
                Select.From<userxsqxitmtypeuf>().
                    InnerJoin<userxsqxitmtyp>().On.Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Column(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM).
                Where.
                    Column(userxsqxitmtyp.Columns.USERNUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.QUEUENUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.ITEMTYPENUM).Equals.Value.
                And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value.
            EndQuery;

        private string _datasourceName;
        /// <summary>
        /// Set by the constructors, and left null when the object is built from a data source name.
        /// </summary>
        private Session _session;
        #endregion
    }
}
