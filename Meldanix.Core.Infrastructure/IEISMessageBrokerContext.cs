/*
 * Declares lookups of message broker types by project and by message type, blob data by blob ID,
 * and the database time as a DateTimeOffset.
 */
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IEISMessageBrokerContext
    {
        IEnumerable<eismbmsgtype> GetMessageTypeIDs(long projectID);
        IEnumerable<eismbmsgtype> GetMBOperationIDs(long msgTypeID);
        IEnumerable<eismbblobdata> TryGetBlobData(long blobID);
        DateTimeOffset GetDatabaseDateTime();
    }
}
