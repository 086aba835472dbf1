namespace Meldanix.Data.DataProvider.QueryBuilder {
    using System.Collections.Generic;
    /// <summary>
    /// The queue is consumed in order, so items must be copied in the same order their dynamic
    /// values were collected.
    /// </summary>
    internal interface IDynamicHavingParameterCondition {
        /// <summary>
        /// Create a new having item having the same implementation as the receiver, but replace all dynamic
        /// values with values from the queue. Will throw an exception if the queue contains the wrong number
		/// or wrong types of values, based on the receiver.
        /// </summary>
        /// <param name="queue">Queue of values to replace</param>
        /// <returns>IHavingItem with the dynamic values replaced from the queue</returns>
        IHavingItem CopyWithConstantValue(Queue<object> queue);
    }
}
