using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides access to batch forward information pertaining to Check 21 batches.
    /// </summary>
    public interface ICheck21BatForwardContext
    {
        /// <summary>
        /// Returns the Check 21 batch forward data for the given batch.
        /// </summary>
        check21batforward SelectCheck21BatForward(long batchNum);

        /// <summary>
        /// Updates a check 21 batch forward. 
        /// </summary>
        /// <param name="check21BatForward"></param>
        /// <returns></returns>
        long UpdateCheck21BatForward(check21batforward check21BatForward);

        /// <summary>
        /// Deletes all Check21 Batch Forward Data for the given batch.
        /// </summary>
        /// <param name="batchNum">The batch to query on</param>
        /// <returns>units affected</returns>
        long Delete(long batchNum);
    }
}
