using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An interface that should be implemented by any repository item which has user
    /// group access controls set up for it.
    /// </summary>
    public interface IUserGroupAccess
    {
        /// <summary>
        /// Raised when a user group is attached to this item.
        /// </summary>
        event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        /// <summary>
        /// Raised when a user group is detached from this item.
        /// </summary>
        event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Gets the list of user groups that have access to this item.
        /// </summary>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation);

        /// <summary>
        /// Attaches a user group to this item.
        /// </summary>
        /// <param name="userGroup">The user group to attach.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation);

        /// <summary>
        /// Detaches a user group from this item.
        /// </summary>
        /// <param name="userGroup">The user group to detach.</param>
        /// <param name="cancellation">A cancellation token that can be used to cancel the operation.</param>
        Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation);

        /// <summary>
        /// Gets the repository associated to this item.
        /// </summary>
        Repository Repository { get; }
    }
}
