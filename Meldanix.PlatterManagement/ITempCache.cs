/*
 * Opens a temp cache file stream for reading or writing, optionally encrypted.
 */
using System.IO;

namespace Meldanix.PlatterManagement
{
    public interface ITempCache
    {
        Stream OpenFile(long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted);
    }
}
