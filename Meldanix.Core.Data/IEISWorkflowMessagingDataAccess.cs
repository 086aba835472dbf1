/*
 * Maps message type to portfolio relation IDs and relations to portfolio type IDs, reads
 * eismsgitemcfgblob rows through TryGetBlobData, and returns the database time.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Data {
    public interface IEISWorkflowMessagingDataAccess {
        long[] GetPortfolioRelationIDs(long messageTypeID);

        long[] GetPortfolioTypeIDs(long portfolioRelationID);

        bool TryGetBlobData(long blobID, out eismsgitemcfgblob[] blobList);

        DateTime GetDatabaseDateTime();
    }
}
