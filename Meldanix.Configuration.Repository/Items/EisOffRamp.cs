/*
 * Wraps an eisofframp row as a repository item for an off-ramp connection. Configuration, contract
 * data and credentials are not written at once: UpdateConfiguration, UpdateMetadata,
 * UpdateAuthentication and ClearAuthentication keep the new values as pending state and raise
 * change flags through SetDataObjectProperty. Any modification queues an UpdateEisOffRampCommand.
 * Before serialization, a pending configuration provider writes its output into offrampcfgblob.
 * After a save, the pending values are dropped, the effective username is copied into item data,
 * and the authentication state returns to Unchanged. Static helpers create, delete, find and
 * name-check off-ramps.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Describes an "Off-ramp" connection to an external system
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISOffRamp)]
    public class EisOffRamp : RepositoryItem<eisofframp>, IXMLConfigRepositoryItem
    {
        /// <summary>
        /// This is the key of the item-data property that holds the saved username. UserName reads
        /// it in the Unchanged state, and OnRepositorySavedOverrideAsync writes it after each save.
        /// </summary>
        private const string UsernamePropName = "_username";
        /// <summary>
        /// Holds the contract passed to CreateAsync. GetContractBlobAsync reads it only while the
        /// item is new and no pending contract exists.
        /// </summary>
        private string? _contractData;
        /// <summary>
        /// UpdateConfiguration sets this field, and a save clears it. Both serialization paths
        /// dereference it whenever HasUpdatedConfiguration is true.
        /// </summary>
        private IConfigurationProvider? _configurationProvider;

        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EisOffRamp(
            Repository repository,
            Common.Core.Repository.RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(
                  repository,
                  itemType,
                  itemData,
                  eisofframp.Columns.EISOFFRAMPNUM,
                  eisofframp.Columns.OFFRAMPNAME)
        { }

        /// <inheritdoc />
        public interface IConfigurationProvider
        {
            // does not very in behavior for external use, but is an internal intermediate step
            // for saving.
            Task<string> SerializeConfigurationAsync();
        }

        /// <inheritdoc />
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Saves to, or reads from, the  <see cref="OffRampName"/> property.
            /// </summary>
            public static new readonly PropertyChangedEventArgs OffRampName
                = PropertyHelper.CreateEventArg<EisOffRamp, string>(o => o.OffRampName);

            /// <summary>
            /// Saves to, or reads from, the  <see cref="Description"/> property.
            /// </summary>
            public static new readonly PropertyChangedEventArgs Description
                = PropertyHelper.CreateEventArg<EisOffRamp, string>(o => o.Description);

            /// <summary>
            /// Read from the <see cref="HasUpdatedConfiguration"/> property.
            /// </summary>
            public static new readonly PropertyChangedEventArgs HasUpdatedConfiguration
                = PropertyHelper.CreateEventArg<EisOffRamp, bool>(o => o.HasUpdatedConfiguration);

            /// <summary>
            /// Read from the <see cref="AuthenticationState"/> property.
            /// </summary>
            public static new readonly PropertyChangedEventArgs AuthenticationState
                = PropertyHelper.CreateEventArg<EisOffRamp, OffRampAuthenticationState>(o => o.AuthenticationState);

            /// <summary>
            /// Read from the <see cref="HasUpdatedContract"/> property.
            /// </summary>
            public static new readonly PropertyChangedEventArgs HasUpdatedContract
                = PropertyHelper.CreateEventArg<EisOffRamp, bool>(o => o.HasUpdatedContract);
        }

        /// <summary>
        /// Unchanged means UserName comes from the saved property. Modified means pending
        /// credentials are in use. Cleared means credentials were removed, so UserName returns an
        /// empty string.
        /// </summary>
        public enum OffRampAuthenticationState
        {
            Unchanged,
            Modified,
            Cleared
        }


        /// <summary>
        /// Every modification queues the same UpdateEisOffRampCommand, whatever the change type or
        /// property name.
        /// </summary>
        protected override Task OnModifiedOverrideAsync(
            ChangeType changeType,
            string propertyName,
            CancellationToken cancellation)
        {
            return this.Repository.ExecuteCommandAsync(new UpdateEisOffRampCommand(this), cancellation);
        }

        /// <summary>
        /// The base handler runs first, then the pending state is reset in a fixed order.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            _configurationProvider = null;
            PendingContractData = string.Empty;

            HasUpdatedConfiguration = false;
            HasUpdatedContract = false;

            // This must run before PendingUsername is cleared below. In the Modified state,
            // UserName returns PendingUsername, so storing it here persists the new name. In the
            // Cleared state it stores an empty string.
            this.RepositoryItemData.SetProperty(UsernamePropName, this.UserName);

            // Pending credentials exist only in the Modified state. In the Cleared state,
            // ClearAuthentication has already disposed them.
            if (AuthenticationState == OffRampAuthenticationState.Modified)
            {
                PendingUsername = null;
                PendingPassword?.Dispose();
                PendingPassword = null;
            }

            AuthenticationState = OffRampAuthenticationState.Unchanged;
        }

        /// <inheritdoc />
        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            // With no pending configuration, offrampcfgblob stays as loaded.
            if (this.HasUpdatedConfiguration)
            {
                // Serializing the configuration is asynchronous, so the configuration provider does it here
                //  and the result is assigned to the configuration blob before the item itself is serialized.
                this.dataObject.offrampcfgblob =
                    await this._configurationProvider!.SerializeConfigurationAsync();
            }
        }

#region Subordinate Item Properties
        public string OffRampName
        {
            get => this.dataObject.offrampname;
            // Name and Description both pass the old value, the new value, a current-culture
            // comparison, an assignment delegate and the BindingEventArgs entry that names the
            // property.
            set => this.SetDataObjectProperty(this.dataObject.offrampname, value, StringComparison.CurrentCulture,
                v => this.dataObject.offrampname = v, EisOffRamp.BindingEventArgs.OffRampName);
        }

        public string Description
        {
            get => this.dataObject.description;
            set => this.SetDataObjectProperty(this.dataObject.description, value, StringComparison.CurrentCulture,
                v => this.dataObject.description = v, EisOffRamp.BindingEventArgs.Description);
        }

        /// <summary>
        /// These values are read straight from the row's offramptype and flags columns and cast to
        /// their enum types.
        /// </summary>
        public EisOffRampType OffRampType => (EisOffRampType)this.dataObject.offramptype;

        public bool SupportsAuthentication => this.OffRampFlags.HasFlag(EisOffRampFlags.SupportsAuthentication);

        public bool HasSchemas => this.OffRampFlags.HasFlag(EisOffRampFlags.HasSchemas);

        public string UserName
        {
            get
            {
                // For example, after UpdateAuthentication("svc", pw) this returns "svc". After
                // ClearAuthentication it returns an empty string. Once saved, it returns whatever
                // was stored under UsernamePropName, or an empty string if nothing was stored.
                switch (this.AuthenticationState)
                {
                    case OffRampAuthenticationState.Unchanged:
                        return this.RepositoryItemData.GetProperty(UsernamePropName, string.Empty);
                    case OffRampAuthenticationState.Modified:
                        return this.PendingUsername!;
                    case OffRampAuthenticationState.Cleared:
                        return string.Empty;
                    default:
                        // Reached only for a value outside the three named states, such as an
                        // out-of-range integer cast to the enum.
                        throw new Exception($"Unhandled AuthenticationState {this.AuthenticationState}");
                }
            }
        }

        /// <summary>
        /// UpdateAuthentication sets these credentials. They are disposed and set to null either
        /// after a save in the Modified state or by ClearAuthentication.
        /// </summary>
        internal string? PendingUsername { get; private set; }
        internal SecureString? PendingPassword { get; private set; }

        /// <summary>
        /// Configuration-related properties
        /// </summary>
        public bool HasUpdatedConfiguration { get; private set; }
        public bool HasUpdatedContract { get; private set; }

        /// <summary>
        /// UpdateMetadata sets this value, and a save resets it to an empty string.
        /// GetContractBlobAsync treats a whitespace-only value as absent.
        /// </summary>
        internal string? PendingContractData { get; private set; }
        public OffRampAuthenticationState AuthenticationState { get; private set; }
#endregion

        private EisOffRampFlags OffRampFlags => (EisOffRampFlags)this.dataObject.flags;
#region Subordinate Item Methods
        /// <summary>
        /// The provider is stored before the flag is raised, so the provider is already present
        /// once HasUpdatedConfiguration reads true.
        /// </summary>
        public void UpdateConfiguration(IConfigurationProvider configProvider)
        {
            _configurationProvider = configProvider;
            this.SetDataObjectProperty(HasUpdatedConfiguration, true,
                                       v => this.HasUpdatedConfiguration = v,
                                       BindingEventArgs.HasUpdatedConfiguration);
        }

        /// <summary>
        /// The contract is kept only in memory. GetContractBlobAsync returns it ahead of any stored
        /// or creation-time contract.
        /// </summary>
        public void UpdateMetadata(string contractData)
        {
            PendingContractData = contractData;
            SetDataObjectProperty(HasUpdatedContract, true,
                                  v => HasUpdatedContract = v,
                                  BindingEventArgs.HasUpdatedContract);
        }

        /// <summary>
        /// The state is cast to long to pass through SetDataObjectProperty, and the delegate casts
        /// it back to the enum. A null username or password is accepted and stored as pending.
        /// </summary>
        public void UpdateAuthentication(string? username, SecureString? password)
        {
            PendingUsername = username;
            PendingPassword = password;
            this.SetDataObjectProperty((long) this.AuthenticationState, (long) OffRampAuthenticationState.Modified,
                                       v => this.AuthenticationState = (OffRampAuthenticationState) v,
                                       BindingEventArgs.AuthenticationState);
        }

        public void ClearAuthentication()
        {
            // Only credentials set by UpdateAuthentication are released here.
            if (AuthenticationState == OffRampAuthenticationState.Modified)
            {
                PendingUsername = null;
                PendingPassword?.Dispose();
                PendingPassword = null;
            }

            // The row's eisextrnalauthnum is reset to 0 directly, outside SetDataObjectProperty.
            dataObject.eisextrnalauthnum = 0;

            this.SetDataObjectProperty((long) this.AuthenticationState, (long) OffRampAuthenticationState.Cleared,
                                       v => this.AuthenticationState = (OffRampAuthenticationState) v,
                                       BindingEventArgs.AuthenticationState);
        }

        /// <summary>
        /// Reads the config blob from the repository item.
        /// </summary>
        /// <returns>a string containing the XML serialized off-ramp configuration.</returns>
        public async Task<string> GetConfigBlobAsync()
        {
            // If we've already pended an update to the configuration, we'll want to
            //  populate this blob data with that pending configuration.

            if (this.HasUpdatedConfiguration)
            {
                return await this._configurationProvider!.SerializeConfigurationAsync();
            }

            // With no pending configuration, the blob loaded from the row is returned.
            return dataObject.offrampcfgblob;
        }

        /// <summary>
        /// Retrieves the binary XML contract data (i.e. the WSDL and XSD) as a string.
        /// </summary>
        /// <returns>an XML string containing the contract data.</returns>
        public async Task<string> GetContractBlobAsync()
        {
            // The lookup order is as follows. A new item returns the pending contract, falling
            // back to the creation-time contract. A saved item returns the pending contract, else
            // the server copy if a blob number is set, else an empty string.
            if (this.IsNew)
            {
                if (!string.IsNullOrWhiteSpace(PendingContractData))
                    return PendingContractData;

                // we don't have an assigned OffRampContractBlobNum, so all we have is the contract supplied at creation
                return this._contractData!;
            }

            if (!string.IsNullOrWhiteSpace(PendingContractData))
                return PendingContractData;

            // A blob number of 0 or less means no contract is stored on the server, so no server
            // call is made.
            if (dataObject.offrampcontractblobnum > 0)
            {
                return await this.Repository.ServerMethods.EIS.GetOffRampConfigAsync(
                    this.dataObject.offrampcontractblobnum);
            }

            return string.Empty;
        }
#endregion

#region Static Methods
        /// <summary>
        /// For example, with matches [A] and ignoreItem A the result is false, because only
        /// ignoreItem matches. With matches [A, B] and ignoreItem A the result is true. With no
        /// matches, or matches [A] and no ignoreItem, the results are false and true respectively.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(
            Repository repository,
            RepositoryItem ignoreItem,
            string name,
            CancellationToken cancellation)
        {
            // use TryGetItems so failures to match return an empty list rather than throw RepositoryItemNotFound
            var matches = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISOffRamp, cancellation);

            // False if there are no matches period OR if ignoreItem is supplied and all matches are equal to ignoreItem
            return matches.Length > 0 && (ignoreItem == null || matches.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// The flags are written as long and the type as int into the new row, and the
        /// configuration goes directly into offrampcfgblob. The contract is kept only in
        /// _contractData, set after OnCreated and before the item is added to the repository.
        /// </summary>
        internal static async Task<EisOffRamp> CreateAsync(Repository repository, string name, string description,
                                                           EisOffRampType offrampType, string configuration,
                                                           string contract, EisOffRampFlags flags,
                                                           CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var offRampObject = new eisofframp
            {
                eisofframpnum = repository.AllocateNewID(RepositoryItemType.EISOffRamp),
                offrampname = name,
                description = description,
                offramptype = (int)offrampType,
                offrampcfgblob = configuration,
                flags = (long)flags,
            };

            itemData.AddDataObject(offRampObject, string.Empty);

            var offRamp = await RepositoryItemFactory.CreateAsync<EisOffRamp>(
                repository, RepositoryItemType.EISOffRamp, itemData, cancellation);
            offRamp.OnCreated();

            // Hack to avoid having to load big blobs in a server method
            offRamp._contractData = contract;


            await repository.AddRepositoryItemAsync(offRamp);

            return offRamp;
        }

        /// <summary>
        /// Only the off-ramp item itself is removed. No descendants are collected.
        /// </summary>
        internal static async Task DeleteAsync(EisOffRamp offramp)
        {
            await offramp.Repository.RemoveRepositoryItemAsync(offramp);
        }

        public static async Task<RepositoryItemList<EisOffRamp>> GetAllOffRampsAsync(Repository repository, CancellationToken cancellation)
        {
            return await repository.GetAllItemsAsync<EisOffRamp>(RepositoryItemType.EISOffRamp, cancellation);
        }

        /// <summary>
        /// This blocks on FromIDAsync without cancellation, via AsyncUtils.RunSynchronously.
        /// </summary>
        public static EisOffRamp FromID(Repository repository, ItemID id)
        {
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }

        /// <summary>
        /// The lookup goes through TryGetRepositoryItemAsync.
        /// </summary>
        public static Task<EisOffRamp> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<EisOffRamp>(id, cancellation);
        }


#endregion


        #region IXMLConfigRepositoryItem Members

        /// <summary>
        /// Off-ramps report 0 for every XSD and XSLT id this interface exposes.
        /// </summary>
        public long XsdID => 0;
        public long ReplyXsdID => 0;
        public long RawReplyXsdID => 0;
        public long ReplyXsltID => 0;
        public long XsltID => 0;
        /// <summary>
        /// Returns the full off-ramp list, with no cancellation token available to callers.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
        {
            return (await EisOffRamp.GetAllOffRampsAsync(this.Repository, CancellationToken.None));
        }
        #endregion
    }
}
