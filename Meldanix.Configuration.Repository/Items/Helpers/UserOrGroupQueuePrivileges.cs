/*
 * Wraps one user or user group together with its queue privileges, kept as a QueuePrivileges bit
 * mask in a long. Instances come either from a known QueuePrivileges value or, through
 * CreateAsync, from a stored element whose "ID" names the user or group and whose "Privs" holds
 * the mask. Each boolean property reads or writes one QueuePrivileges flag in that shared mask,
 * and the internal Privs property reads or replaces the whole mask at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class UserOrGroupQueuePrivileges
    {
        /// <summary>
        /// Kept as a long rather than QueuePrivileges so that the FlagUtility calls can work on it
        /// directly.
        /// </summary>
        private long _privs;
        private readonly RepositoryItem _userOrUserGroup;

        public UserOrGroupQueuePrivileges(RepositoryItem userOrUserGroup, QueuePrivileges priv)
        {
            _userOrUserGroup = userOrUserGroup;
            _privs = (long)priv;
        }

        /// <summary>
        /// Private, so element-based construction goes through CreateAsync, which resolves the user
        /// or group first.
        /// </summary>
        private UserOrGroupQueuePrivileges(RepositoryItem userOrUserGroup, Element element)
        {
            _userOrUserGroup = userOrUserGroup;
            // A null "Privs" value converts to 0, giving no privileges; a value Convert cannot
            // read as a number throws.
            _privs = Convert.ToInt64(element["Privs"]);
        }

        public static async Task<UserOrGroupQueuePrivileges> CreateAsync(
            Repository repository, RepositoryItemType itemType, Element element)
        {
            ItemID id = Utility.GetPropertyAsItemID(itemType, element, "ID");
            // Uses CancellationToken.None, so this lookup cannot be cancelled; its result is
            // stored as is, without a check.
            RepositoryItem userOrUserGroup = await repository.TryGetRepositoryItemAsync<RepositoryItem>(id, CancellationToken.None);
            return new UserOrGroupQueuePrivileges(userOrUserGroup, element);
        }

        public RepositoryItem UserOrUserGroup { get { return _userOrUserGroup; } }
        public bool LoadBalancingAdministration
        {
            // Each getter and setter pair below works the same way: the setter stores the mask
            // FlagUtility returns, so setting one property does not touch the other flags.
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.LoadBalancingAdministration); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.LoadBalancingAdministration, value); }
        }
        public bool SeeOtherUsersDocuments
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.SeeOtherUsersDocuments); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.SeeOtherUsersDocuments, value); }
        }
        public bool ExecuteSystemWork
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.ExecuteSystemWork); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.ExecuteSystemWork, value); }
        }
        public bool ExecuteTimerWork
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.ExecuteTimerWork); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.ExecuteTimerWork, value); }
        }
        public bool AdHocRouting
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.AdHocRouting); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.AdHocRouting, value); }
        }
        public bool OverrideAutoFeed
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.OverrideAutoFeed); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.OverrideAutoFeed, value); }
        }
        public bool OwnershipAdministration
        {
            get { return FlagUtility.IsFlagSet<QueuePrivileges>(_privs, QueuePrivileges.OwnershipAdministration); }
            set { _privs = FlagUtility.SetFlag<QueuePrivileges>(_privs, QueuePrivileges.OwnershipAdministration, value); }
        }

        internal QueuePrivileges Privs
        {
            get { return (QueuePrivileges)_privs; }
            // Replaces every flag at once, unlike the single-flag properties above.
            set { _privs = (long)value; }
        }
    }
}
