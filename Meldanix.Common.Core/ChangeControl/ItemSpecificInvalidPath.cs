using System;
using System.Globalization;
using Meldanix.ChangeControl.Shared;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>A package item's file path that could not be used: the item, what kind of failure, and the path.</summary>
    public class ItemSpecificInvalidPath : ILogEvent {
        public enum ErrorSubType {
            Unknown,
            Path
        }

        public ItemSpecificInvalidPath(Name name, MigrationItemType businessObjectDefinitionType, Guid baseObjectGuid, ErrorSubType subType, string path) {
            Name = name;
            BusinessObjectDefinitionType = businessObjectDefinitionType;
            BaseObjectGuid = baseObjectGuid;
            SubType = subType;
            Path = path;
        }

        public Name Name { get; }

        public MigrationItemType BusinessObjectDefinitionType { get; }

        public Guid BaseObjectGuid { get; }

        public ErrorSubType SubType { get; }

        public string Path { get; }

        /// <summary>The item's type and name, the kind of failure and the path.</summary>
        public string GetMessage(CultureInfo culture) {
            return string.Format(culture, "{0} '{1}': {2} '{3}'", BusinessObjectDefinitionType.GetTranslatedString(culture),
                Name == null ? string.Empty : Name.Display, SubType.GetTranslatedString(culture), Path);
        }
    }
}
