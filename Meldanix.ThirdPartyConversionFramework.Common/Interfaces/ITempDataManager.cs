/*
 * Hands out temporary files by extension, takes existing paths into management, and wraps a stream
 * as MemoryContent.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using System.IO;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public interface ITempDataManager
    {
        FileContent GetTempFile(string extension);

        void ManageTempFile(string filepath);

        MemoryContent EnsureCleanupOfStream(Stream stream);
    }
}
