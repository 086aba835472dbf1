/*
 * Manages keyword scan positions scoped by user, queue and item type. A FenteLor.userxsqxitmtyp
 * link row exists per context type. Keyword positions hang off that link and are removed by link
 * ID and keyword type. A UF position is attached by link and form number.
 */
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;

namespace Meldanix.Core.Data {
    public interface IKeywordScanPositionDataAccess {
        IEnumerable<AggregateDataObject> GetKeywordScanPositions(long userNum, long queueNum, long itemTypeNum);

        FenteLor.userxsqxitmtyp GetKeywordScanPositionLink(long userNum, long queueNum, long itemTypeNum, long contextType);

        void SaveKeywordScanPositionLink(FenteLor.userxsqxitmtyp positionLink);

        bool SaveKeywordScanPosition(KeywordScanPosition ksp);

        bool RemoveKeywordScanPosition(long positionLinkID, long keyTypeNum);

        AggregateDataObject GetUFKeywordPosition(long userNum, long queueNum, long itemTypeNum);

        bool SaveUFKeywordPosition(long positionLink, long formNum);

        bool RemoveUFKeywordPosition(long positionLinkID, long formNum);
    }
}
