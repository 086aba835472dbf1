/*
 * Wraps an rmusersecurityattribute data object as a repository item that ties a token name to a
 * user group and carries a value, rights and a sequence number. Setters route changes through
 * SetDataObjectProperty with the nested BindingEventArgs entry. For an existing item, every change
 * queues an update repository command. CreateAsync fills the initial row, builds the item through
 * the factory, adds it to the repository and queues a create command; DeleteAsync removes it and
 * queues a delete command.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using OnBaseItems = Meldanix.Configuration.Repository.Items;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers; //Don't remove, used only if [BindingEventArgs] present.
using Meldanix.WorkView;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Keyed by usersecurityattributeid and named by tokenname, per the base constructor call.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemType.WVUserGroupSecurityAttribute)]
    public class WVUserGroupSecurityAttribute : RepositoryItem<rmusersecurityattribute>
    {
        #region public properties

        #region database fields

        /// <summary>
        /// Has no setter, so the group comes only from the row, where CreateAsync puts the
        /// userGroupID it was given.
        /// </summary>
        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }
        }

        public string Value
        {
            get { return dataObject.datavalue; }
            set
            {
                // Uses the SetDataObjectProperty overload that takes a StringComparison and passes
                // current-culture comparison for the old and new value.
                SetDataObjectProperty(dataObject.datavalue,
                                      value,
                                      StringComparison.CurrentCulture,
                                      v => dataObject.datavalue = v,
                                      BindingEventArgs.Value);
            }
        }

        /// <summary>
        /// Rights are a long column cast to the enum on read and widened back to long on write.
        /// </summary>
        public UserSecurityAttributeRights UserGroupRights
        {
            get { return (UserSecurityAttributeRights)dataObject.rights; }
            set
            {
                SetDataObjectProperty(dataObject.rights,
                                      (long)value,
                                      v => dataObject.rights = v,
                                      BindingEventArgs.UserGroupRights);
            }
        }

        /// <summary>
        /// Raw sequenceid column; CreateAsync does not set it.
        /// </summary>
        public long Sequence
        {
            get { return dataObject.sequenceid; }
            set
            {
                SetDataObjectProperty(dataObject.sequenceid,
                                      value,
                                      v => dataObject.sequenceid = v,
                                      BindingEventArgs.Sequence);
            }
        }

        #endregion database fields

        #endregion public properties

        #region public static methods

        /// <summary>
        /// Every security attribute in the repository, found by the generic lookup by item type.
        /// </summary>
        public static Task<RepositoryItemList<WVUserGroupSecurityAttribute>> GetSecurityAttributesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVUserGroupSecurityAttribute>(RepositoryItemType.WVUserGroupSecurityAttribute);
        }

        /// <summary>
        /// Returns null when TryGetRepositoryItem finds no matching item.
        /// </summary>
        public static WVUserGroupSecurityAttribute FromID(Repository repository, ItemID id)
        {
            WVUserGroupSecurityAttribute item;

            if (repository.TryGetRepositoryItem(id, out item))
            {
                return item;
            }

            return null;
        }

        public static async Task<WVUserGroupSecurityAttribute> CreateAsync(Repository repository, string name, long userGroupID, CancellationToken cancellation)
        {
            // Setup initial values for the database
            RepositoryItemData itemData = new RepositoryItemData();
            // Only the ID, group and token name are set; value, rights and sequence keep the data
            // object's defaults.
            itemData.AddDataObject(
                new rmusersecurityattribute()
                {
                    usersecurityattributeid = repository.AllocateNewID(RepositoryItemType.WVUserGroupSecurityAttribute),
                    usergroupnum = userGroupID,
                    tokenname = name
                });

            // The factory builds the item because calling the constructor directly is a compile
            // error.
            WVUserGroupSecurityAttribute attrib = await Helpers.RepositoryItemFactory.CreateAsync<WVUserGroupSecurityAttribute>(repository, RepositoryItemType.WVUserGroupSecurityAttribute, itemData, cancellation);

            // Marked created and added to the repository before the create command is queued.
            attrib.OnCreated();

            await repository.AddRepositoryItemAsync(attrib);
            await attrib.AddCreateItemRepositoryCommandAsync();

            return attrib;
        }

        /// <summary>
        /// Removes the item from the repository first, then queues the delete command.
        /// </summary>
        public static async void DeleteAsync(WVUserGroupSecurityAttribute attrib)
        {
            await attrib.Repository.RemoveRepositoryItemAsync(attrib);
            await attrib.AddDeleteItemRepositoryCommandAsync();
        }

        #endregion public static methods

        #region protected methods

        /// <summary>
        /// Any change to an existing attribute queues an update command. The change type and
        /// property name are not used.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(
            ChangeType changeType,
            string propertyName,
            CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }
        #endregion

        #region private constructors

        /// <summary>
        /// Obsolete with the error flag, so only the factory can build instances. The base receives
        /// the ID and name columns and the accessors below.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVUserGroupSecurityAttribute(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(
                repository,
                itemType,
                itemData,
                rmusersecurityattribute.Columns.USERSECURITYATTRIBUTEID,
                rmusersecurityattribute.Columns.TOKENNAME,
                fnGetID, fnSetID,
                fnGetName, fnSetName)
        {
        }

        #endregion private constructors

        #region private properties

        /// <summary>
        /// Accessors the base uses to read and write the ID and name on the data object.
        /// </summary>
        private static readonly Func<rmusersecurityattribute, long> fnGetID
            = (o) => { return o.usersecurityattributeid; };

        private static readonly Action<rmusersecurityattribute, long> fnSetID
            = (o, v) => { o.usersecurityattributeid = v; };

        private static readonly Func<rmusersecurityattribute, string> fnGetName
            = (o) => { return o.tokenname; };

        private static readonly Action<rmusersecurityattribute, string> fnSetName
            = (o, v) => { o.tokenname = v; };

        #endregion private properties

        #region BindingEventArgs

        /// <summary>
        /// Shared change-event arguments, one per editable property, handed to
        /// SetDataObjectProperty by the setters above.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            #region public

            #region Sequence

            public static readonly System.ComponentModel.PropertyChangedEventArgs Sequence
                = PropertyHelper.CreateEventArg<WVUserGroupSecurityAttribute, long>(o => o.Sequence);

            #endregion Sequence

            #region UserGroupRights

            public static readonly System.ComponentModel.PropertyChangedEventArgs UserGroupRights
                = PropertyHelper.CreateEventArg<WVUserGroupSecurityAttribute, UserSecurityAttributeRights>(o => o.UserGroupRights);

            #endregion UserGroupRights

            #region Value

            public static readonly System.ComponentModel.PropertyChangedEventArgs Value
                = PropertyHelper.CreateEventArg<WVUserGroupSecurityAttribute, string>(o => o.Value);

            #endregion Value

            #region protected & private

            #endregion protected & private

            #endregion public
        }
        #endregion
    }
}
