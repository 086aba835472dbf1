/*
 * Archives a report stream with a description and returns a numeric identifier.
 */
using System.IO;

namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IReportArchiver
    {
        long ArchiveReportStream(Stream stream, string description);
    }
}
