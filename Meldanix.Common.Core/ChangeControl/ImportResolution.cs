using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The user's import decision for one package item: what to do with it and, when it is mapped
    /// or replaced, the target item.
    /// </summary>
    public class ImportResolution {
        public ImportResolution(Guid sourceItemID, ImportAction action, Guid mappedItemID, MapTargetIdentifier mappedItem) {
            SourceItemID = sourceItemID;
            Action = action;
            MappedItemID = mappedItemID;
            MappedItem = mappedItem;
        }

        public Guid SourceItemID { get; }

        public ImportAction Action { get; }

        public Guid MappedItemID { get; }

        public MapTargetIdentifier MappedItem { get; }
    }
}
