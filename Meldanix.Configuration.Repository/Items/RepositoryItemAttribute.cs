using System;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Provides attributes for a <see cref="RepositoryItem" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal class RepositoryItemAttribute : Attribute
    {
        private readonly RepositoryItemType _repositoryItemType;
        /// <summary>
        /// OwnedBy stays at the enum default unless it is set in the attribute usage.
        /// </summary>
        private RepositoryItemOwnership _ownedBy;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryItemAttribute"/> class. 
        /// </summary>
        /// <param name="repositoryItemType">The <see cref="RepositoryItemType"/></param>
        public RepositoryItemAttribute(RepositoryItemType repositoryItemType)
        {
            _repositoryItemType = repositoryItemType;
        }

        /// <summary>
        /// Gets the <see cref="RepositoryItemType"/>.
        /// </summary>
        public RepositoryItemType RepositoryItemType
        {
            get { return _repositoryItemType; }
        }

        /// <summary>
        /// Sets the ownership type for this repository item.  See <see cref="RepositoryItemOwnership"/>
        /// </summary>
        public RepositoryItemOwnership OwnedBy
        {
            get { return _ownedBy; }
            set { _ownedBy = value; }
        }
    }
}
