using System;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// The ID an item had in the export, by item type; the key of the import's ID mappings.
    /// </summary>
    public sealed class ImportId : IEquatable<ImportId>
    {
        private readonly RepositoryItemType _type;
        private readonly long _id;

        public ImportId(RepositoryItemType type, long id)
        {
            _type = type;
            _id = id;
        }

        /// <summary>Gets the item type.</summary>
        public RepositoryItemType Type => _type;

        /// <summary>Gets the ID in the export.</summary>
        public long ID => _id;

        /// <summary>Gets the ID in the export: the item's database ID on the exporting site.</summary>
        public long DatabaseId => _id;

        public bool Equals(ImportId other) => other != null && other._type.Equals(_type) && other._id == _id;

        public override bool Equals(object obj) => Equals(obj as ImportId);

        public override int GetHashCode() => _type.GetHashCode() * 397 ^ _id.GetHashCode();

        public override string ToString() => _type + ":" + _id;
    }
}
