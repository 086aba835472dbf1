namespace Meldanix.Data.DataProvider.QueryBuilder {
    using System.Collections.Generic;
    /// <summary>
    /// The queue is shared across items and consumed in order; each copy removes only the values it
    /// uses.
    /// </summary>
    internal interface IDynamicJoinParameterCondition {
        /// <summary>
        /// Create a new join item having the same implementation as the receiver, but replace all dynamic
        /// values with values from the queue. Will throw an exception if the queue contains the wrong number
		/// or wrong types of values, based on the receiver.
        /// </summary>
        /// <param name="queue">Queue of values to replace</param>
        /// <returns>IJoinItem with the dynamic values replaced from the queue</returns>
        IJoinItem CopyWithConstantValue(Queue<object> queue);
    }
}
