/*
 * Chooses whether processing runs per document or over the whole batch.
 */
namespace Meldanix.Core.Batch.Routing.Processors
{
    public enum ProcessSettings
    {
        Unknown = -1,
        ProcessDocumentsSeparately = 0,
        ProcessEntireBatch = 1,
    }
}
