namespace Meldanix.Common.Core
{
    /// <summary>
    /// The display text of a batch status, as status steps and their action mappings name it.
    /// </summary>
    public static class BatchStatusConverter
    {
        /// <summary>
        /// The status's name; a number that no status carries is given as that number.
        /// </summary>
        public static string GetStatusString(BatchStatus status)
        {
            return status.ToString();
        }
    }
}
