using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for a file-sharing service profile, backed by one sharebaseprofile row keyed
    /// by sbprofilenum and named by profilename. Property setters go through SetDataObjectProperty,
    /// and a change to an existing item is pushed out as an UpdateShareBaseProfileCommand.
    /// </summary>
    [RepositoryItem(RepositoryItemType.ShareBaseProfile)]
    public class ShareBaseProfile : RepositoryItem<FenteLor.sharebaseprofile>
    {
        #region Accessors

        /// <summary>
        /// Binding event arguments for 
        /// <see cref="ShareBaseProfile"/> properties.
        /// </summary>
        public new class BindingEventArgs :
            RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The DefaultLibraryID property.
            /// </summary>
            static public readonly PropertyChangedEventArgs DefaultLibraryID =
                PropertyHelper.CreateEventArg<ShareBaseProfile, long>(
                    o => o.DefaultLibraryID);

            /// <summary>
            /// The AuthToken property.
            /// </summary>
            static public readonly PropertyChangedEventArgs AuthToken =
                PropertyHelper.CreateEventArg<ShareBaseProfile, string>(
                    o => o.AuthToken);

            /// <summary>
            /// The ShareBaseURL property.
            /// </summary>
            static public readonly PropertyChangedEventArgs URL =
                PropertyHelper.CreateEventArg<ShareBaseProfile, string>(
                    o => o.URL);

            /// <summary>
            /// The WebhookURL property.
            /// </summary>
            static public readonly PropertyChangedEventArgs WebhookURL =
                PropertyHelper.CreateEventArg<ShareBaseProfile, string>(
                    o => o.WebhookURL);
        }

        #endregion Accessors

        #region Properties

        /// <summary>
        /// Property to access the authentication token.
        /// </summary>
        public string AuthToken
        {
            get
            {
                return this.dataObject.authtoken;
            }
            set
            {
                // The comparison is culture-sensitive and case-sensitive, so a value that differs
                // only in case still counts as a change and raises the AuthToken notification.
                SetDataObjectProperty(this.dataObject.authtoken,
                    value,
                    StringComparison.CurrentCulture,
                    (v) => this.dataObject.authtoken = v,
                    BindingEventArgs.AuthToken);
            }
        }

        /// <summary>
        /// Property to access the ShareBase URL.
        /// </summary>
        public string URL
        {
            get
            {
                return this.dataObject.sharebaseurl;
            }
            set
            {
                // Same culture-sensitive comparison as AuthToken; the binding argument is named
                // URL, not ShareBaseURL, so listeners must match on URL.
                SetDataObjectProperty(this.dataObject.sharebaseurl,
                    value,
                    StringComparison.CurrentCulture,
                    (v) => this.dataObject.sharebaseurl = v,
                    BindingEventArgs.URL);
            }
        }

        /// <summary>
        /// Webhook URL
        /// </summary>
        public string WebhookURL
        {
            get
            {
                return this.dataObject.webhookurl;
            }
            set
            {
                SetDataObjectProperty(this.dataObject.webhookurl,
                    value,
                    StringComparison.CurrentCulture,
                    (v) => this.dataObject.webhookurl = v,
                    BindingEventArgs.WebhookURL);
            }
        }

        /// <summary>
        /// Gets or sets the Default Library ID
        /// </summary>
        public long DefaultLibraryID
        {
            get
            {
                return this.dataObject.defaultlibraryid;
            }
            set
            {
                // Numeric overload with no comparison mode; a change is detected by plain value
                // inequality.
                SetDataObjectProperty(this.dataObject.defaultlibraryid,
                    value,
                    (v) => this.dataObject.defaultlibraryid = v,
                    BindingEventArgs.DefaultLibraryID);
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a <see cref="ShareBaseProfile"/>.
        /// </summary>
        /// <param name="repository">
        /// Repository the shareBase profile is part of.
        /// </param>
        /// <param name="itemType">
        /// The type of the Repository Item. To create a ShareBase profile we must 
        /// specify <see cref="RepositoryItemType.ShareBaseProfile"/>.
        /// </param>
        /// <param name="itemData">
        /// This is the object that contains all the data squared away, ready
        /// for initialization.
        /// </param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public ShareBaseProfile(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                  FenteLor.sharebaseprofile.Columns.SBPROFILENUM,
                  FenteLor.sharebaseprofile.Columns.PROFILENAME,
                  fnGetID, fnSetID, fnGetName, fnSetName)
        {
        } // End Constructor.

        #endregion Constructors

        #region Create and Remove

        /// <summary>
        /// Builds the data object with a freshly allocated ID, wraps it through the factory, and
        /// only then registers it with the repository. The item must come from
        /// RepositoryItemFactory because the public constructor is marked obsolete as an error. No
        /// argument is validated here: a null name, token or URL is stored as given.
        /// </summary>
        internal static async Task<ShareBaseProfile> CreateAsync(Repository repository, string name, long libID, string token, string url1, string webhookURL, long flags1, CancellationToken cancellation)
        {

            // The ID is allocated before the item exists, so an ID is used up even if the factory
            // call later fails or is cancelled.
            sharebaseprofile dataObject = new sharebaseprofile
            {
                sbprofilenum = repository.AllocateNewID(RepositoryItemType.ShareBaseProfile),
                profilename = name,
                defaultlibraryid = libID,
                authtoken = token,
                sharebaseurl = url1,
                webhookurl = webhookURL,
                flags = flags1
            };

            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);

            // Cancellation is honoured only up to this point; AddRepositoryItemAsync takes no
            // token, so once creation succeeds the add always runs.
            ShareBaseProfile sbProfile = await RepositoryItemFactory.CreateAsync<ShareBaseProfile>(repository, RepositoryItemType.ShareBaseProfile, itemData, cancellation);
            await repository.AddRepositoryItemAsync(sbProfile);

            return sbProfile;
        }

        /// <summary>
        /// Deletes the item from the database.
        /// </summary>
        internal static Task DeleteAsync(ShareBaseProfile sbProfile)
        {
            // Removal is delegated to the repository; this method adds no checks of its own.
            return sbProfile.Repository.RemoveRepositoryItemAsync(sbProfile);
        }

        #endregion Create and Remove

        #region Static Methods

        /// <summary>
        /// Retrieves all the active repository items of type 
        /// <see cref="RepositoryItemType.ShareBaseProfile"/>. This does not 
        /// include items that have been deactivated.
        /// </summary>
        /// <param name="repository">
        /// Repository to get the shareBase profile from.
        /// </param>
        /// <param name="cancellation">Token to cancel the operation</param>
        /// <returns>
        /// A <see cref="RepositoryItemList{T}"/> of all the active
        /// <see cref="ShareBaseProfile"/>.
        /// </returns>
        public static Task<RepositoryItemList<ShareBaseProfile>> GetShareBaseProfilesAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<ShareBaseProfile>(RepositoryItemType.ShareBaseProfile, cancellation);
        }

        /// <summary>
        /// Retrieves the shareBase profile based on its Database ID. This can
        /// also
        /// be used to return a value that has been removed or can be called
        /// using
        /// another thread while the repository is updating while would be
        /// likely
        /// during calls to GetRepositoryItemDataAsync.
        /// </summary>
        /// <param name="repository">
        /// Repository to get the shareBase profile from.
        /// </param>
        /// <param name="id">The ItemID of the Repository Item to retrieve.</param>
        /// <returns>
        /// A <see cref="ShareBaseProfile"/>.
        /// </returns>
        public static ShareBaseProfile FromID(Repository repository, ItemID id)
        {
            ShareBaseProfile profile;
            // Returns null rather than throwing when the ID is not found.
            if (repository.TryGetRepositoryItem(id, out profile))
            {
                return profile;
            }
            return null;
        }

        #endregion Static Methods

        #region Modification Command

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change to an existing profile, whatever the changeType or propertyName, queues
            // one full update command for the whole profile.
            return this.Repository.ExecuteCommandAsync(new UpdateShareBaseProfileCommand(this), cancellation);
        }
        #endregion Modification Command

        #region Private Functions

        /// <summary>
        /// Function to retrieve the ID from the
        /// <see cref="FenteLor.sharebaseprofile"/> object.
        /// </summary>
        static readonly Func<FenteLor.sharebaseprofile, long> fnGetID =
            (o) => o.sbprofilenum;

        /// <summary>
        /// Function to set the ID from the 
        /// <see cref="FenteLor.sharebaseprofile"/> object.
        /// </summary>
        static readonly Action<FenteLor.sharebaseprofile, long> fnSetID =
           (o, v) => o.sbprofilenum = v;

        /// <summary>
        /// Function to retrieve the name from the 
        /// <see cref="FenteLor.sharebaseprofile"/> object.
        /// </summary>
        static readonly Func<FenteLor.sharebaseprofile, string> fnGetName =
            (o) => o.profilename;

        /// <summary>
        /// Function to set the name from the 
        /// <see cref="FenteLor.sharebaseprofile"/> object.
        /// </summary>
        static readonly Action<FenteLor.sharebaseprofile, string> fnSetName =
           (o, v) => o.profilename = v;

        #endregion
    }
} // end of namespace
