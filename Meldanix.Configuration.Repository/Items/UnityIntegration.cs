using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// A unity integration repository item.
    /// </summary>
    [RepositoryItem(RepositoryItemType.UnityIntegration)]
    [RepositoryItemDataObject(typeof(unityappinfo), "unityappnum", RepositoryItemType.UnityIntegration)]
    public class UnityIntegration : RepositoryItem<unityappinfo>
    {
        /// <summary>
        /// Binding event arguments for <see cref="UnityIntegration"/>
        /// properties.
        /// </summary>
        public new class BindingEventArgs :
            RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The <see cref="Description"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<UnityIntegration, string>(i => i.Description);
            /// <summary>
            /// The <see cref="Status"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Status = PropertyHelper.CreateEventArg<UnityIntegration, IntegrationStatuses>(i => i.Status);
            /// <summary>
            /// The <see cref="Owner"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Owner = PropertyHelper.CreateEventArg<UnityIntegration, User>(i => i.Owner);
            /// <summary>
            /// The <see cref="IdentityName"/> property.
            /// </summary>
            public static readonly PropertyChangedEventArgs IdentityName = PropertyHelper.CreateEventArg<UnityIntegration, string>(i => i.IdentityName);
        }

        /// <summary>
        /// Cached owner; it is cleared whenever OwnerID changes so the next read looks the owner up
        /// again.
        /// </summary>
        private User _owner;

        /// <summary>
        /// The default <see cref="UnityIntegration"/> database ID.
        /// </summary>
        public const long DEFAULT_ID = 1L;

        /// <summary>
        /// The maximum length of the <see cref="UnityIntegration"/> name.
        /// </summary>
        public const int MAX_NAME_LENGTH = 255;

        /// <summary>
        /// The maximum length of the <see cref="UnityIntegration"/> description.
        /// </summary>
        public const int MAX_DESCRIPTION_LENGTH = 255;

        /// <summary>
        /// The maximum length of the <see cref="UnityIntegration"/> identity name.
        /// </summary>
        public const int MAX_IDENTITY_NAME_LENGTH = 255;

        private static readonly Func<unityappinfo, long> GET_ID =
            u => u.unityappnum;
        private static readonly Action<unityappinfo, long> SET_ID =
                (u, id) => u.unityappnum = id;

        /// <summary>
        /// ID 1 is the default integration; it always shows a localized name no matter what is
        /// stored. Other names are trimmed on read, so a null stored name throws here.
        /// </summary>
        private static readonly Func<unityappinfo, string> GET_NAME =
          u => u.unityappnum == 1L ?
              Strings.GetString("STR_OS_DEFAULT_INTEGRATION_NAME") :
              u.unityappname.Trim();
        /// <summary>
        /// Names are trimmed before storage, so leading or trailing spaces never reach the
        /// database. A null name throws.
        /// </summary>
        private static readonly Action<unityappinfo, string> SET_NAME =
            (u, name) => u.unityappname = name.Trim();

        /// <summary>
        /// When set to false, modifications still apply in memory, but no update command is queued
        /// for them.
        /// </summary>
        private bool _isValid = true;

        /// <summary>
        /// Initializes a new instance of <see cref="UnityIntegration"/>.
        /// </summary>
        /// <param name="repository">The repository to which the
        /// <see cref="UnityIntegration"/> belongs.</param>
        /// <param name="itemType">The type of repository item, in this case
        /// a <see cref="RepositoryItemType.UnityIntegration"/>.</param>
        /// <param name="itemData">The data of this repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public UnityIntegration(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, unityappinfo.Columns.UNITYAPPNUM, unityappinfo.Columns.UNITYAPPNAME,
                  GET_ID, SET_ID, GET_NAME, SET_NAME)
        {
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get => this.dataObject.unityappdesc;
            set
            {
                this.SetDataObjectProperty(this.Description, value, StringComparison.CurrentCulture,
                    (desc) => this.dataObject.unityappdesc = desc,
                    BindingEventArgs.Description);
            }
        }

        /// <summary>
        /// Gets or sets the status of the integration.
        /// </summary>
        public IntegrationStatuses Status
        {
            get => (IntegrationStatuses)this.dataObject.unityappstatus;
            set
            {
                // The default integration must stay enabled, and this guard also blocks Delete and
                // Reactivate paths that would disable it.
                if (this.IsDefault && value == IntegrationStatuses.Disabled)
                {
                    throw new ArgumentException("The default integration cannot be disabled.", nameof(value));
                }
                // The status is compared as a long, so setting the current value again raises no
                // change.
                this.SetDataObjectProperty(
                    (long)this.Status, (long)value,
                    (status) => this.dataObject.unityappstatus = status,
                    BindingEventArgs.Status);
            }
        }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        public User Owner
        {
            get
            {
                if (this._owner == null)
                {
                    this._owner = User.FromID(this.Repository, this.GetDataObjectPropertyAsItemID(
                        RepositoryItemType.User, this.OwnerID));
                }
                return this._owner;
            }
        }

        /// <summary>
        /// Gets or sets the owner ID.
        /// </summary>
        public long OwnerID
        {
            get => this.dataObject.usernum;
            set
            {
                // The callback stores the outer value rather than its own argument, and resets the
                // cached owner. The notification is raised for Owner, not OwnerID.
                this.SetDataObjectProperty(this.OwnerID, value,
                    ownerID => { this.dataObject.usernum = value; this._owner = null; },
                    BindingEventArgs.Owner);
            }
        }

        /// <summary>
        /// Gets the identity name.
        /// </summary>
        public string IdentityName
        {
            get => this.dataObject.identityname;
            set
            {
                // The default integration may have only a null or empty identity name. The
                // comparison is ordinal, so a change in case alone counts as a change.
                if (this.IsDefault && !string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("The default integration must have an empty identity name.", nameof(value));
                }
                this.SetDataObjectProperty(this.IdentityName, value, StringComparison.Ordinal,
                    identityName => this.dataObject.identityname = identityName,
                    BindingEventArgs.IdentityName);
            }
        }

        /// <summary>
        /// Gets whether this is the default integration.
        /// </summary>
        public bool IsDefault => this.ID.DatabaseID == DEFAULT_ID;

        /// <summary>
        /// Gets whether the repository supports items created time and last
        /// modified time.
        /// </summary>
        public override bool SupportCreatedAndLastModifiedInfo => true;

        /// <summary>
        /// Asynchronously creates a new unity integration and adds it to the repository.
        /// </summary>
        /// <param name="repository">The repository to which the new integration will belong.</param>
        /// <param name="name">The name of the new unity integration.</param>
        /// <param name="description">The description of the new unity integration.</param>
        /// <param name="status">The status of the new unity integration.</param>
        /// <param name="identity">The identity of the new unity integration.</param>
        /// <param name="cancellation">A cancellation token.</param>
        /// <returns>A task whose result is a new unity integration.</returns>
        public static async Task<UnityIntegration> CreateAsync(Repository repository, string name, string description, IntegrationStatuses status, string identity, CancellationToken cancellation)
        {
            // Checks run before any ID is allocated, so an invalid request uses up no ID. The name
            // must contain more than whitespace, a status of 0 (Unknown) is refused, and an
            // identity is required. The description is not checked.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Name cannot be empty.", nameof(name));
            }
            if ((long)status == 0L)
            {
                throw new ArgumentException("Status cannot be 'Unknown'.", nameof(status));
            }
            if (string.IsNullOrWhiteSpace(identity))
            {
                throw new ArgumentException("Identity cannot be empty.", nameof(identity));
            }

            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject( new unityappinfo
            {
                unityappnum = repository.AllocateNewID(RepositoryItemType.UnityIntegration),
                unityappname = name,
                unityappdesc = description,
                unityappstatus = (long)status,
                identityname = identity,
                usernum = repository.CurrentUser.DatabaseID
            });

            UnityIntegration integration = await RepositoryItemFactory.CreateAsync<UnityIntegration>(repository, RepositoryItemType.UnityIntegration, itemData, cancellation);
            // The item is added to the repository first, then the create command is queued, and
            // the created event is raised last.
            await repository.AddRepositoryItemAsync(integration);


            await integration.AddCreateItemRepositoryCommandAsync();

            integration.OnCreated();

            return integration;
        }

        /// <inheritdoc/>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Changes are persisted only while the item is valid; see SetValidity.
            if (this._isValid)
            {
                return this.AddUpdateItemRepositoryCommandAsync();
            }
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        protected override Task OnModifiedOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            if (this._isValid)
            {
                return this.AddUpdateItemRepositoryCommandAsync();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Deletes this unity integration. How subsequent interactions are
        /// handled is implementation-specific.
        /// </summary>
        public void Delete()
        {
            // Deleting only marks the item as disabled, so the row remains; on the default
            // integration this throws.
            this.Status = IntegrationStatuses.Disabled;
        }

        /// <summary>
        /// Sets whether this unity integration is valid.
        /// </summary>
        /// <param name="isValid">If false, any changes to this
        /// <see cref="UnityIntegration"/> will be ignored by the database.</param>
        public void SetValidity(bool isValid)
        {
            this._isValid = isValid;
        }

        /// <summary>
        /// Gets all unity integrations.
        /// </summary>
        /// <param name="repository">The repository to which the integrations belong.</param>
        /// <returns>A task whose result is a list of <see cref="UnityIntegration"/>.</returns>
        public static Task<RepositoryItemList<UnityIntegration>> GetAllIntegrationsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<UnityIntegration>(RepositoryItemType.UnityIntegration);
        }

        /// <summary>
        /// Gets all enabled unity integrations.
        /// </summary>
        /// <param name="repository">The repository to which the integrations belong.</param>
        /// <param name="cancellation">A cancellation token.</param>
        /// <returns>A task whose result is an enumerable of <see cref="UnityIntegration"/>.</returns>
        public static async Task<IEnumerable<UnityIntegration>> GetAllEnabledIntegrationsAsync(Repository repository, CancellationToken cancellation)
        {
            // Disabled items are left out; Activated and Deactivated both count as enabled.
            return (await repository.GetAllItemsAsync<UnityIntegration>(RepositoryItemType.UnityIntegration, cancellation))
                .Where(ui => ui.Status == IntegrationStatuses.Activated || ui.Status == IntegrationStatuses.Deactivated);
        }

        /// <summary>
        /// Gets a unity integration by specifying its database ID.
        /// </summary>
        /// <param name="repository">The repository to which the integration belongs.</param>
        /// <param name="id">The ID of the integration to get.</param>
        /// <returns>The unity integration with the specified ID.</returns>
        public static UnityIntegration FromID(Repository repository, ItemID id)
        {
            // Gives null when the ID is not found; the result of TryGetRepositoryItem is not
            // checked.
            repository.TryGetRepositoryItem(id, out UnityIntegration integration);
            return integration;
        }

        /// <summary>
        /// Gets a unity integration by specifying its name.
        /// </summary>
        /// <param name="repository">The repository to which the integration belongs.</param>
        /// <param name="name">The name of the integration to get.</param>
        /// <returns>The unity integration with the specified name.</returns>
        public static UnityIntegration FromName(Repository repository, string name)
        {
            repository.TryGetFirstItem(name, RepositoryItemType.UnityIntegration, out UnityIntegration integration);
            return integration;
        }

        /// <summary>
        /// Gets the default unity integration.
        /// </summary>
        /// <param name="repository">The repository to which the default integration belongs.</param>
        /// <returns>The default unity integration.</returns>
        public static UnityIntegration GetDefault(Repository repository)
        {
            // Can return null if the repository holds no item with ID 1.
            return UnityIntegration.FromID(repository, new ItemID(RepositoryItemType.UnityIntegration, DEFAULT_ID));
        }

        /// <summary>
        /// Reactivates a unity integration.
        /// </summary>
        /// <param name="integration">The unity integration to reactivate.</param>
        public static void Reactivate(UnityIntegration integration)
        {
            integration.Status = IntegrationStatuses.Activated;
        }
    }
}
