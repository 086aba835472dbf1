using Meldanix.Common.Core.Configuration;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// A task configuration value that names an item either by its ID or by its name (the
    /// DisplayItems of a form task).
    /// </summary>
    public interface IItemIDOrNameWrapper
    {
        /// <summary>ID when the item is named by its ID; else the kind of field the name is.</summary>
        FieldType FieldType { get; }

        /// <summary>The item's ID when <see cref="FieldType"/> is ID; else null.</summary>
        ItemID WrappedItemID { get; }
    }
}
