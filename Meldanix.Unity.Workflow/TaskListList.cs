namespace Meldanix.Unity.Workflow
{
    /// <summary>Represents a collection of Meldanix task lists.</summary>
    public sealed class TaskListList : SearchableIndexedList<TaskList>
    {
        /// <summary>
        /// The constructor is internal, so callers receive these lists from the library and never
        /// create them directly.
        /// </summary>
        internal TaskListList()
        {
        }
    }
}
