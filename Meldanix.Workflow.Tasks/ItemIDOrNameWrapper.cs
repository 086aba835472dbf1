using System;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// Names an item of a task configuration either by its ID (FieldType ID) or by the name of a
    /// field of another kind.
    /// </summary>
    [Serializable]
    public class ItemIDOrNameWrapper : IItemIDOrNameWrapper
    {
        public ItemIDOrNameWrapper(ItemID itemID)
        {
            FieldType = FieldType.ID;
            WrappedItemID = itemID;
        }

        public ItemIDOrNameWrapper(FieldType fieldType, string name)
        {
            FieldType = fieldType;
            Name = name;
        }

        public FieldType FieldType { get; }

        public ItemID WrappedItemID { get; }

        /// <summary>The field's name when the item is not named by its ID.</summary>
        public string Name { get; }
    }
}
