/*
 * Outcomes of importing data; Failed is the default, zero, value.
 */
namespace Meldanix.Common.DataCapture.Configuration
{
    public enum DataImportResult
    {
        Failed,
        Added,
        Updated,
        New,
        UpdateNotNeeded,
    }
}
