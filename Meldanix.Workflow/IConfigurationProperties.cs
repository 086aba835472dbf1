using Meldanix.Common.Core.Configuration;

namespace Meldanix.Workflow
{
    /// <summary>
    /// The configuration properties (name and value rows) of a workflow item: a task, a queue, a
    /// transition, a task list or an approval condition.
    /// </summary>
    public interface IConfigurationProperties
    {
        /// <summary>Gets a value indicating whether the property is set.</summary>
        bool Contains(string name);

        /// <summary>Gets the property as a number, or the default when it is not set or no number.</summary>
        long GetPropertyAsLong(string name, long defaultValue = 0);

        /// <summary>Gets the property as text, or the default when it is not set.</summary>
        string GetPropertyAsString(string name, string defaultValue = null);

        /// <summary>Gets the property as an item ID (its row holds the item type and database ID), or the default.</summary>
        ItemID GetPropertyAsItemID(string name, ItemID defaultValue);

        /// <summary>Gets the property's value, or null when it is not set.</summary>
        object this[string name] { get; }
    }
}
