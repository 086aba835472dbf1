using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.ImageProcessing.Data
{
    /// <summary>
    /// Reads Data in and out of Image Processing Config Tables
    /// </summary>
    public interface IImageProcessingConfigDataAccess
    {
        /// <summary>
        /// Gets all of the image processors configured for the given queue num
        /// </summary>
        /// <param name="queueId"></param>
        /// <returns></returns>
        DataObjectList<ImageProcessingConfig> GetOrderedImageProcessorConfigsByQueue(long queueId);

        /// <summary>
        /// Gets the total count of configured image processors for a given queue
        /// </summary>
        /// <param name="queueID">The queue ID to get the count for</param>
        /// <returns>The total number of configured image processors for the queue</returns>
        long GetImageProcessQueueCount(long queueID);

        /// <summary>
        /// Inserts a list of ImageProcessingConfigs. The items are inserted in the order they are in the list.
        /// </summary>
        /// <param name="configs">The ImageProcessingConfigs</param>
        void InsertImageProcessConfigList(IList<ImageProcessingConfig> configs);
    }
}
