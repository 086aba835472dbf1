/*
 * Declares lookups of portfolio relations by message type and message item, portfolio types by
 * relation, blob data by ID, and the database time. TryGetBlobData returns a sequence, not a bool
 * with an out value.
 */
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IEISWorkflowMessagingContext
    {
        IEnumerable<portfoliorelation> GetPortfolioRelationIDs(long messageTypeID, long eisMessageItem);
        IEnumerable<portfolioxrelations> GetPortfolioTypeIDs(long portfolioRelationID);
        IEnumerable<eismsgitemcfgblob> TryGetBlobData(long blobID);
        DateTimeOffset GetDatabaseDateTime();
    }
}
