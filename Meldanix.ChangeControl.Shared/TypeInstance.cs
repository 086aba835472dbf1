using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// One item of a package as its type definition sees it: the item's base row and the rows
    /// associated with it.
    /// </summary>
    public class TypeInstance {
        public TypeInstance(PackageRow baseObject, IETypeDefinitionBase typeDefinition)
            : this(baseObject, typeDefinition, Enumerable.Empty<PackageRow>()) { }

        public TypeInstance(PackageRow baseObject, IETypeDefinitionBase typeDefinition, IEnumerable<PackageRow> associatedObjects) {
            BaseObject = baseObject;
            TypeDefinition = typeDefinition;
            AssociatedObjects = associatedObjects.ToList();
        }

        public PackageRow BaseObject { get; }

        public IETypeDefinitionBase TypeDefinition { get; }

        /// <summary>The item's rows other than its base row.</summary>
        public IEnumerable<PackageRow> AssociatedObjects { get; }

        /// <summary>
        /// The items that scope this one in the package; the package view that builds the item
        /// sets them (<see cref="Import.IPackageItemView.GetScopeParents"/>).
        /// </summary>
        public IEnumerable<TypeInstance> Parents { get; set; } = Enumerable.Empty<TypeInstance>();

        public bool IsScopeRequired => TypeDefinition.GetScopeDefinition(this).IsRequired;

        public Guid BaseObjectGuid => BaseObject.GlobalId;

        public MigrationItemType BusinessObjectDefinitionType => TypeDefinition.GetTypeID();

        public string InstanceName => GetNameInstance().Display;

        public Name GetNameInstance() => TypeDefinition.GetInstanceName(this);

        public Restrictions GetNameRestrictions() => TypeDefinition.GetInstanceNameRestrictions(this);

        /// <summary>The base row first, then the associated rows.</summary>
        public IEnumerable<PackageRow> GetAllPackageObjects() => new[] { BaseObject }.Concat(AssociatedObjects);

        /// <summary>The item's rows of the table (its name compared without regard to case).</summary>
        public IEnumerable<PackageRow> GetTable(string tableName) =>
            GetAllPackageObjects().Where(row => string.Equals(row.TableName, tableName, StringComparison.OrdinalIgnoreCase));

        /// <summary>The column's values, as text, in the item's rows of the table that have it.</summary>
        public IEnumerable<string> GetValues(string tableName, string columnName) =>
            GetTable(tableName).Where(row => row.Data.ContainsColumn(columnName)).Select(row => row.Data.GetColumnAsString(columnName));
    }
}
