/*
 * Manages identity provider profiles kept in the fpaidpprofiles table. Each editable string
 * property reads its column directly and sends writes through SetDataObjectProperty along with a
 * static change event argument from BindingEventArgs. CreateAsync builds a new row with a freshly
 * allocated ID, wraps it in item data, makes the item through the factory and adds it to the
 * repository; DeleteAsync removes it again. Changes to an existing profile are saved through the
 * modification override, which runs an UpdateFpaIdpProfileCommand.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.FpaIdpProfile)]
    public class FpaIdpProfile : RepositoryItem<fpaidpprofiles>
    {
        /// <summary>
        /// As an obsolete error, this constructor cannot be called directly; CreateAsync below goes
        /// through RepositoryItemFactory.CreateAsync instead.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public FpaIdpProfile(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, fpaidpprofiles.Columns.IDPPROFILENUM, fpaidpprofiles.Columns.IDPPROFILENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// IDPPROFILENUM is paired with idpprofilenum and IDPPROFILENAME with idpprofilename; these
        /// four delegates are the only link between the base class and those fields.
        /// </summary>
        private static readonly Func<fpaidpprofiles, long> fnGetID = o => o.idpprofilenum;

        private static readonly Action<fpaidpprofiles, long> fnSetID = (o, v) => { o.idpprofilenum = v; };

        private static readonly Func<fpaidpprofiles, string> fnGetName = o => o.idpprofilename;

        private static readonly Action<fpaidpprofiles, string> fnSetName = (o, v) => { o.idpprofilename = v; };

        /// <summary>Identity provider base URL</summary>
        public string Issuer
        {
            get => dataObject.idpbaseurl;
            // SetDataObjectProperty receives the current value, the new value, the comparison to
            // use, a setter lambda and the event argument for this property; whether and when the
            // setter runs is up to that method.
            set => SetDataObjectProperty(
                dataObject.idpbaseurl,
                value,
                StringComparison.CurrentCulture,
                v => dataObject.idpbaseurl = v,
                BindingEventArgs.Issuer);
        }

        /// <summary>Identity provider tenant name</summary>
        public string TenantName
        {
            get => dataObject.idptenantname;
            set => SetDataObjectProperty(
                dataObject.idptenantname,
                value,
                StringComparison.CurrentCulture,
                v => dataObject.idptenantname = v,
                BindingEventArgs.TenantName);
        }

        /// <summary>Identity provider client ID</summary>
        public string ClientId
        {
            get => dataObject.idpclientid;
            set => SetDataObjectProperty(
                dataObject.idpclientid,
                value,
                StringComparison.CurrentCulture,
                v => dataObject.idpclientid = v,
                BindingEventArgs.ClientId);
        }

        /// <summary>Identity provider client secret</summary>
        public string ClientSecret
        {
            get => dataObject.idpclientsecret;
            // This one passes StringComparison.InvariantCulture, while the other four properties
            // pass CurrentCulture.
            set => SetDataObjectProperty(
                dataObject.idpclientsecret,
                value,
                StringComparison.InvariantCulture,
                v => dataObject.idpclientsecret = v,
                BindingEventArgs.ClientSecret);
        }

        /// <summary>Identity provider requested scopes; space separated</summary>
        public string Scopes
        {
            get => dataObject.idpscopes;
            set => SetDataObjectProperty(
                dataObject.idpscopes,
                value,
                StringComparison.CurrentCulture,
                v => dataObject.idpscopes = v,
                BindingEventArgs.Scopes);
        }

        /// <summary>
        /// Looks up the profile through the repository's Try method.
        /// </summary>
        public static Task<FpaIdpProfile> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<FpaIdpProfile>(id, cancellation);
        }

        public static Task<RepositoryItemList<FpaIdpProfile>> GetFpaIdpProfilesAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<FpaIdpProfile>(RepositoryItemType.FpaIdpProfile, cancellation);
        }

        /// <summary>
        /// Steps run in a fixed order: allocate the ID and build the row, wrap it, make the item,
        /// then add it to the repository. The item is only in the repository after
        /// AddRepositoryItemAsync finishes.
        /// </summary>
        internal static async Task<FpaIdpProfile> CreateAsync(Repository repository, string name, string issuer, string tenantName, string clientId, string clientSecret, string scopes, CancellationToken cancellation)
        {
            // The caller supplies the seven profile fields; initvectordata, cryptotype and flags
            // are always set to the fixed values shown.
            var dbObject = new fpaidpprofiles
            {
                idpprofilenum = repository.AllocateNewID(RepositoryItemType.FpaIdpProfile),
                idpprofilename = name,
                idpbaseurl = issuer,
                idptenantname = tenantName,
                idpclientid = clientId,
                idpclientsecret = clientSecret,
                idpscopes = scopes,
                initvectordata = string.Empty,
                cryptotype = 0,
                flags = 0,
            };

            var itemData = new RepositoryItemData();
            // The row is wrapped in item data so the factory can build the typed item around it.
            itemData.AddDataObject(dbObject);

            var fpaIdpProfile = await RepositoryItemFactory.CreateAsync<FpaIdpProfile>(repository, RepositoryItemType.FpaIdpProfile, itemData, cancellation);

            // If the add fails, the exception reaches the caller and the profile created above is
            // not returned.
            await repository.AddRepositoryItemAsync(fpaIdpProfile);

            return fpaIdpProfile;
        }

        /// <summary>
        /// Removes the profile from the repository it was loaded from, using the item's own
        /// Repository.
        /// </summary>
        internal static Task DeleteAsync(FpaIdpProfile fpaIdpProfile)
        {
            return fpaIdpProfile.Repository.RemoveRepositoryItemAsync(fpaIdpProfile);
        }

        /// <summary>
        /// changeType and propertyName are not used: every change to an existing profile executes
        /// one update command that carries the whole profile.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateFpaIdpProfileCommand(this), cancellation);
        }

        #region BindingEventArgs

        /// <summary>
        /// Holds one event argument per editable property; the setters above pass these to
        /// SetDataObjectProperty.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs()
            { }

            /// <summary>
            /// Each argument is created once from a property lambda, so it follows the property's
            /// name instead of a typed string.
            /// </summary>
            public static readonly PropertyChangedEventArgs
                Issuer = PropertyHelper.CreateEventArg<FpaIdpProfile, string>(o => o.Issuer);

            public static readonly PropertyChangedEventArgs
                TenantName = PropertyHelper.CreateEventArg<FpaIdpProfile, string>(o => o.TenantName);

            public static readonly PropertyChangedEventArgs
                ClientId = PropertyHelper.CreateEventArg<FpaIdpProfile, string>(o => o.ClientId);

            public static readonly PropertyChangedEventArgs
                ClientSecret = PropertyHelper.CreateEventArg<FpaIdpProfile, string>(o => o.ClientSecret);

            public static readonly PropertyChangedEventArgs
                Scopes = PropertyHelper.CreateEventArg<FpaIdpProfile, string>(o => o.Scopes);
        }

        #endregion
    }
}
