/*
 * Declares reads and writes for position records tied to a user, queue, item type and context
 * type. The link record, userxsqxitmtyp, is fetched or saved by those four keys. The later calls
 * take a positionLinkID and, for single userxsqxitmtypkwpos rows, a keyTypeNum. A second group
 * handles userxsqxitmtypeuf records with the same four keys. Inserts return bool, while updates,
 * counts and removals return long.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IKeywordScanPositionContext. This interface is used to abstract OpenContext' Keyword Scan Position data access layer down to a series of static queries.
    /// </summary>
    public interface IKeywordScanPositionContext
    {
        IEnumerable<AggregateDataObject> GetKeywordScanPositions(long userNum, long queueNum, long itemTypeNum, long contextType);

        userxsqxitmtyp GetKeywordScanPositionLink(long userNum, long queueNum, long itemTypeNum, long contextType);

        void SaveKeywordScanPositionLink(userxsqxitmtyp positionLink);

        long GetKeywordScanPositionCount(long positionLinkID, long keyTypeNum);

        long UpdateKeywordScanPosition(userxsqxitmtypkwpos userXsqxitmTypkwpos);

        bool InsertKeywordScanPosition(userxsqxitmtypkwpos userXsqxitmTypkwpos);

        long RemoveKeywordScanPosition(long positionLinkID, long keyTypeNum);

        long RemovePositionLink(long positionLinkID);

        long CheckPositionLinkCount(long positionLinkID);

        //UserForm
        AggregateDataObject GetUFKeywordPosition(long userNum, long queueNum, long itemTypeNum, long contextType);

        bool InsertUFKeywordPosition(userxsqxitmtypeuf userXsqxitmTypeuf);

        long UpdateUFKeywordPosition(userxsqxitmtypeuf userXsqxitmTypeuf);

        long CheckUFKeywordPositionCount(long positionLink);

        /// <summary>
        /// DeleteUFKeywordPosition narrows by formNum, while RemoveUFKeywordPosition below narrows
        /// by contextType. Both take the positionLinkID first.
        /// </summary>
        long DeleteUFKeywordPosition(long positionLinkID, long formNum);

        long RemoveUFKeywordPosition(long positionLinkID, long contextType);
    }
}
