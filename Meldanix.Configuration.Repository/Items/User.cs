using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a user's account.
    /// </summary>
    [RepositoryItem(RepositoryItemType.User)]
    public class User : RepositoryItem_Object<User.UserAccountData>, IUserRepositoryItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The data for the repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public User(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, fnSetID, fnSetName)
        { }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        public string RealName
        {
            get
            {
                // A null, empty or whitespace-only real name falls back to the account name.
                var name = dataObject.RealName;
                return string.IsNullOrWhiteSpace(name)
                    ? Name
                    : name;
            }
        }

        /// <summary>
        /// Gets the real name of the user depending on the repository configuration asynchronously.
        /// </summary>
        /// <returns>The real name if <see cref="Repository.UseUserRealNames"/> is set, otherwise the account name.</returns>
        public async Task<string> GetRealNameAsync()
        {
            // Same fallback as RealName: a blank real name yields the account name, fetched
            // asynchronously.
            var name = dataObject.RealName;
            return string.IsNullOrWhiteSpace(name)
                ? await GetNameAsync().ConfigureAwait(false)
                : name;
        }

        /// <inheritdoc/>
        public override Task<string> GetDisplayNameAsync()
        {
            // The repository setting decides which name is shown; when it is off the real name is
            // never used here, even if set.
            return Repository.UseUserRealNames
                ? GetRealNameAsync()
                : GetNameAsync();
        }

        /// <summary>
        /// Gets a value indicating that this is an institutional super user.
        /// </summary>
        public bool IsInstitutionalSuperUser
        {
            get
            {
                var id = dataObject.ID;
                var flags = dataObject.LicenseFlag;
                var institutionId = dataObject.Institution;

                // Level 1 is checked first, so even the built-in administrator, manager and
                // service accounts are not institutional super users there.
                if (Repository.InstitutionLevel == InstitutionLevel.Level1)
                {
                    return false;
                }

                // The built-in administrator and manager ids count as super users on every level
                // above 1, whatever their flags or institution.
                if (id == (long)SpecialUserID.Manager || id == (long)SpecialUserID.Administrator )
                {
                    return true;
                }

                // Service accounts are super users on every level above 1, checked before the
                // level-specific rules.
                if (FlagUtility.IsFlagSet(flags, LicenseFlags.ServiceAccount))
                {
                    return true;
                }

                // On level 2 only the institution value decides; the InstitutionalSuperUser flag
                // is ignored there. For example, institution 99 gives true and institution 5 gives
                // false.
                if (Repository.InstitutionLevel == InstitutionLevel.Level2)
                {
                    return institutionId == Level2SuperUserID;
                }

                // On level 3 the license flag alone grants the role; any other level value reaches
                // the final false.
                if (Repository.InstitutionLevel == InstitutionLevel.Level3 && FlagUtility.IsFlagSet(flags, LicenseFlags.InstitutionalSuperUser))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the institution id that is assigned to this user.
        /// </summary>
        public ItemID InstitutionID
        {
            get 
            { 
                // Zero means no institution is assigned and maps to ItemID.None rather than an id
                // of type Institution with value 0.
                var institutionID = dataObject.Institution;
                return institutionID == 0L
                    ? ItemID.None
                    : new ItemID(RepositoryItemType.Institution, institutionID);
            }
        }

        /// <summary>
        /// Gets a value that this is deactivated user.
        /// </summary>
        public bool IsDeactivated => FlagUtility.IsFlagSet(dataObject.LicenseFlag, LicenseFlags.DeactivatedUser);

        /// <summary>
        /// Gets a value that this is a user service account.
        /// </summary>
        public bool IsServiceAccount => FlagUtility.IsFlagSet(dataObject.LicenseFlag, LicenseFlags.ServiceAccount);

        /// <summary>
        /// Gets a list of all users.
        /// </summary>
        /// <param name="repository">The repository</param>
        /// <param name="includeDeactivedUsers">True to include users that have been deactivated.</param>
        /// <returns>A list of users</returns>
        public static async Task<RepositoryItemList<User>> GetUsersAsync(Repository repository, bool includeDeactivedUsers = false)
        {
            // All users are loaded first; deactivated ones are filtered afterwards in memory.
            RepositoryItemList<User> users = await repository.GetAllItemsAsync<User>(RepositoryItemType.User).ConfigureAwait(false);
            if (includeDeactivedUsers)
            {
                return users;
            }

            // The filtered result is a new list, so the repository's own list is not altered.
            return new RepositoryItemList<User>(users.Where(o => !o.IsDeactivated));
        }

        /// <summary>
        /// Returns the user with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The user id.</param>
        /// <returns>If the user exists, the user object; otherwise, null.</returns>
        public static User FromID(Repository repository, ItemID id)
        {
            // Blocks the calling thread until the async lookup completes, with no way to cancel
            // it.
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }

        /// <summary>
        /// Returns the user with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The user id.</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>If the user exists, the user object; otherwise, null.</returns>
        public static Task<User> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
            => repository.TryGetRepositoryItemAsync<User>(id, cancellation);

        /// <summary>
        /// Passed to the base constructor so it can write id and name into the data object.
        /// </summary>
        private static readonly Action<UserAccountData, long> fnSetID = (o, v) => o.ID = v;
        private static readonly Action<UserAccountData, string> fnSetName = (o, v) => o.Name = v;

        /// <summary>
        /// A wrapper class to interact with a usergrouptable's ID and name.
        /// </summary>
        public class UserAccountData : IDataIndexed, IDataIndexedById, IDataIndexedByName
        {
            /// <summary>
            /// Gets and sets the ID associated with this user account.
            /// </summary>
            public long ID
            {
                get;
                set;
            }

            /// <summary>
            /// Gets and sets the name associated with this user account.
            /// </summary>
            public string Name
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the real name associated with this user account.
            /// </summary>
            public string RealName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the license flag associated with this user account.
            /// </summary>
            public long LicenseFlag
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the institution ID associated with this user account.
            /// This may be 0L only if the institution level is 1.
            /// </summary>
            public long Institution
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Flags used in the LicenseFlag field
        /// </summary>
        [Flags]
        public enum LicenseFlags : long
        {
            /// <summary>
            /// 0x0000000000000100
            /// </summary>
            InstitutionalSuperUser = (long)2L << 7,

            /// <summary>
            /// 0x0000000000010000
            /// </summary>
            ServiceAccount = (long)2L << 15,

            /// <summary>
            /// OR 0x0000000000000002
            /// </summary>
            DeactivatedUser = (long)2L << 0
        }

        /// <summary>
        /// Special system user IDs
        /// </summary>
        public enum SpecialUserID : long
        {
            /// <summary>
            /// The administrator user ID
            /// </summary>
            Administrator = 1,

            /// <summary>
            /// The manager user ID
            /// </summary>
            Manager = 2,

            /// <summary>
            /// The system account
            /// </summary>
            InternalSystem = 3
        }

        /// <summary>
        /// The super user ID with full permissions on institution level 2
        /// </summary>
        public const long Level2SuperUserID = 99L;
    }
}
