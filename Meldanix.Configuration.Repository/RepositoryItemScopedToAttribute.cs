using System;

using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// This attribute communicates the potential parent <see cref="RepositoryItemType" /> in
    /// which a child repository item can reside.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RepositoryItemScopedToAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes an instance of the <see cref="RepositoryItemScopedToAttribute"/> class, specifying
        /// the <see cref="RepositoryItemType"/> requirement.
        /// </summary>
        public RepositoryItemScopedToAttribute(RepositoryItemType itemType)
        {
            // The attribute may be applied several times, so one item class can list several
            // allowed parent types.
            ItemType = itemType;
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="Common.Core.Repository.RepositoryItemType" /> required for this <see cref="RepositoryItemScopedToAttribute" /> to represent.
        /// </summary>
        /// <value>
        /// The <see cref="Common.Core.Repository.RepositoryItemType" /> required for this <see cref="RepositoryItemScopedToAttribute" /> to represent.
        /// </value>
        public RepositoryItemType ItemType { get; private set; }

        #endregion
    }
}
