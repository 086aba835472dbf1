namespace Meldanix.Data.DataProvider.QueryBuilder {
    using System.Collections.Generic;
    /// <summary>
    /// The queue is consumed in order; a wrong count or type throws instead of producing a partial
    /// copy.
    /// </summary>
    internal interface IDynamicWhereParameterCondition {
        /// <summary>
        /// Create a new where item having the same implementation as the receiver, but replace all dynamic
        /// values with values from the queue. Will throw an exception if the queue contains the wrong number
		/// or wrong types of values, based on the receiver.
        /// </summary>
        /// <param name="queue">Queue of values to replace</param>
        /// <returns>IWhereItem with the dynamic values replaced from the queue</returns>
        IWhereItem CopyWithConstantValue(Queue<object> queue);
    }
}
