/*
 * Stores and reads a hash string keyed by item, revision and file type numbers.
 */
using System;

namespace Meldanix.Core.Data {
    public interface IDocumentHashingDataAccess {
        
        void InsertOrUpdateHash(long ItemNum, long RevNum, long FileTypeNum, long UserNum, DateTime Date, string Hash);

        string GetHash(long ItemNum, long RevNum, long FileTypeNum);

    }
}
