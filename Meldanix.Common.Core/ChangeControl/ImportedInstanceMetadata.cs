/*
 * Records one item an import changed, as gathered in a ProcessReport's Modifications: its type,
 * visibility, action, package, name, the child rows it replaced and the columns it changed.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportedInstanceMetadata {
        public bool IsVisible { get; set; }
        public long TypeID { get; set; }
        public string TypeName { get; set; }
        public ImportAction Action { get; set; }
        /// <summary>The item of the target system that the package item was imported onto.</summary>
        public (long ID, Name Name) MappedItem { get; set; }
        public long PackageID { get; set; }
        public Name InstanceName { get; set; }
        /// <summary>
        /// Both lists start empty, so callers can add to them at once, but a setter can still
        /// replace them with null.
        /// </summary>
        public List<DatabaseRow> ReplacedChildren { get; set; } = new List<DatabaseRow>();
        public List<ModifiedColumn> ModifiedColumns { get; set; } = new List<ModifiedColumn>();
    }
}
