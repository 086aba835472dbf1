namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a searchable list of WorkView actions.
    /// </summary>
    public sealed class ActionList : NameOnlySearchableIndexedList<Action>
    {
        /// <summary>
        /// The internal constructor means only library code can create an action list.
        /// </summary>
        internal ActionList() {}

    }
}
