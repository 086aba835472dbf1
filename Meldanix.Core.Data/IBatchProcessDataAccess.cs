/*
 * Batch process persistence: list processors, generate a batch number, load a batch by ID, and
 * update or insert one.
 */
using Meldanix.Core.Batch;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    public interface IBatchProcessDataAccess
    {
        DataObjectList<parsefiledesc> GetBatchProcessors();

        long GenerateBatchNumber();

        Batch.BatchProcess GetBatchByID(long batchID);

        long Update(Batch.BatchProcess batchProcess);

        bool Insert(Batch.BatchProcess batchProcess);
    }
}
