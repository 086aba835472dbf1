namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Fixed IDs the batch code compares stored values with.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The system document type groups (doctypegroup IDs); Unindexed holds the documents a
        /// scan leaves unindexed, the group the scan queue export treats as system documents.
        /// </summary>
        public enum SystemDocumentTypeGroup : long
        {
            Unindexed = 1,
        }
    }
}
