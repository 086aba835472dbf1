using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An interface that should be implemented by any repository item which has user
    /// group access controls set up for it, but also has rights.
    /// </summary>
    public interface IUserGroupAccessWithRights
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
        /// Gets a list of user groups and their assigned permissions that have 
        /// access to this portfolio.
        /// </summary>
        IEnumerable<UserGroupWithRights> UserGroupsWithAccess { get; }
    }

    /// <summary>
    /// An interface that should be implemented by any portfolio which has user
    /// group access controls set up for it. We pass in the ApplicationPortfolioRight.
    /// </summary>
    /// <remarks>
    /// Basically, any enum that is a flags-based enum and has the "AllRightsTurnedOn"
    /// enum value defined in it.
    /// </remarks>
    public interface IUserGroupAccessWithRights<T> : IUserGroupAccessWithRights
        where T : struct, System.IConvertible   
    {
        /// <summary>
        /// Gets a list of user groups and their assigned permissions that have 
        /// access to this portfolio.
        /// </summary>
        new IEnumerable<UserGroupWithRights<T>> UserGroupsWithAccess { get; }

        /// <summary>
        /// Attaches a user group and the specified right to this portfolio.
        /// </summary>
        /// <param name="userGroup">The User Group Authentication Info.</param>
        /// <param name="rights">The right to assign to the user group.</param>
        Task<UserGroupWithRights<T>> AttachUserGroupAsync(UserGroup userGroup, T rights);

        /// <summary>
        /// Detaches the user group from this application portfolio.
        /// </summary>
        /// <param name="userGroup">The user group to detach from the portfolio.</param>
        Task DetachUserGroupAsync(UserGroup userGroup);

        /// <summary>
        /// Gets the repository.
        /// </summary>
        /// <value>The repository.</value>
        Repository Repository { get; }
    }
}
