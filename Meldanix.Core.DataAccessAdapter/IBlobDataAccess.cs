/*
 * Declares blob operations keyed by a long blob number, typed by a DataObject that has a
 * parameterless constructor.
 */
using Meldanix.Data;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.DataAccessAdapter
{
  public interface IBlobDataAccess<T> where T : DataObject, new()
  {
    Stream ReadBlob(long blobNum);
    IEnumerable<long> GetAllBlobNums();
    void UpdateBlob(Stream stream, long blobNum);
    /// <summary>
    /// Returns the number given to the new blob, which later read, update and delete calls take as
    /// blobNum.
    /// </summary>
    long InsertBlob(Stream stream);
    void DeleteBlob(long blobNum);
  }
}
