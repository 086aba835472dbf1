using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A log event for an item whose file path is invalid: the item's name, definition type and
    /// base object guid, what is wrong with the path, and the path itself.
    /// </summary>
    public class ItemSpecificInvalidPath {
        /// <summary>What is wrong with the path.</summary>
        public enum ErrorSubType {
            Unknown,
            Path
        }

        public ItemSpecificInvalidPath(object name, object businessObjectDefinitionType, object baseObjectGuid, ErrorSubType subType, string path) {
            Name = name;
            BusinessObjectDefinitionType = businessObjectDefinitionType;
            BaseObjectGuid = baseObjectGuid;
            SubType = subType;
            Path = path;
        }

        public object Name { get; }

        public object BusinessObjectDefinitionType { get; }

        public object BaseObjectGuid { get; }

        public ErrorSubType SubType { get; }

        public string Path { get; }
    }
}
