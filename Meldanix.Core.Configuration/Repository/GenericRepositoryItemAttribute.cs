namespace Meldanix.Core.Configuration.Repository
{
    using System;
    using Meldanix.Common.Core.Repository;

    /// <summary>
    /// Defines a single type of item in the repository.
    /// This is for development of in-house non-configuration repository items.
    /// </summary>
    internal class GenericRepositoryItemAttribute : RepositoryItemAttribute
    {
        /// <summary>
        /// Passes everything to the base attribute unchanged; it exists so these items can be told
        /// apart by attribute type.
        /// </summary>
        public GenericRepositoryItemAttribute(
            string idColumnName,
            string nameColumnName,
            RepositoryItemTypeGroup itemGroup,
            RepositoryItemType itemType,
            Type dataObjectType)
            : base(itemGroup, itemType, dataObjectType, idColumnName, nameColumnName)
        {
        }
    }
}
