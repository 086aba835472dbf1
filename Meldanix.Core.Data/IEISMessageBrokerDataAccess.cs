/*
 * Maps a project to message type IDs and message types to operation IDs, reads blob rows through a
 * Try method with an out array, and returns the database time.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Data {
    public interface IEISMessageBrokerDataAccess {
        long[] GetMessageTypeIDs(long projectID);

        long[] GetMBOperationIDs(long msgTypeID);

        bool TryGetBlobData(long blobID, out eismbblobdata[] blobList);

        DateTime GetDatabaseDateTime();
    }
}
