using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an EIS Message Item Type <see cref="RepositoryItem"/>.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISMessageItemType)]
    public partial class EISMessageItemType : RepositoryItem<eismsgitemtype>, IUserGroupAccess
    {
        #region BindingEventArgsClass

        /// <summary>
        /// Each field is built once from a property selector so that change notifications for this
        /// item always use the same event argument instance and property name.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            #region Public Fields Members
            public static readonly PropertyChangedEventArgs MessageItemTypeName = PropertyHelper
                .CreateEventArg<EISMessageItemType, string>(o => o.MessageItemTypeName);

            public static readonly PropertyChangedEventArgs XSDName = PropertyHelper
                .CreateEventArg<EISMessageItemType, string>(o => o.XSDName);

            public static readonly PropertyChangedEventArgs XSDRootName = PropertyHelper
                .CreateEventArg<EISMessageItemType, string>(o => o.XSDRootName);

            public static readonly PropertyChangedEventArgs XSDid = PropertyHelper
                .CreateEventArg<EISMessageItemType, long>(o => o.XsdID);

            public static readonly PropertyChangedEventArgs Description = PropertyHelper
                .CreateEventArg<EISMessageItemType, string>(o => o.Description);

            /// <summary>
            /// ArchiveMsgItemAfterNumDays names ArchiveMsgItemAfterNumSecs as well as the days
            /// property, because the days value is derived from the seconds column and both change
            /// together.
            /// </summary>
            public static readonly PropertyChangedEventArgs ArchiveMsgItemAfterNumDays = PropertyHelper
                .CreateEventArg<EISMessageItemType, long>(o => o.ArchiveMsgItemAfterNumDays);

            /// <summary>
            /// ArchiveMsgItemAfterNumDaysType is raised for ArchiveMsgItemType, which is derived
            /// from whether the archive seconds column is zero.
            /// </summary>
            public static readonly PropertyChangedEventArgs ArchiveMsgItemAfterNumDaysType = PropertyHelper
                .CreateEventArg<EISMessageItemType, ArchiveMsgItemTypeEnum>(o => o.ArchiveMsgItemType);

            public static readonly PropertyChangedEventArgs DeleteMsgItemAfterNumDays = PropertyHelper
                .CreateEventArg<EISMessageItemType, long>(o => o.DeleteMsgItemAfterNumDays);

            public static readonly PropertyChangedEventArgs DeleteMsgItemAfterNumDaysType = PropertyHelper
                .CreateEventArg<EISMessageItemType, DeleteMsgItemTypeEnum>(o => o.DeleteMsgItemType);

            public static readonly PropertyChangedEventArgs PurgeMsgItemAfterNumDays = PropertyHelper
                .CreateEventArg<EISMessageItemType, long>(o => o.PurgeMsgItemAfterNumDays);

            public static readonly PropertyChangedEventArgs PurgeMsgItemAfterNumDaysType = PropertyHelper
                .CreateEventArg<EISMessageItemType, PurgeMsgItemTypeEnum>(o => o.PurgeMsgItemType);

            public static readonly PropertyChangedEventArgs AutoNameString = PropertyHelper
                .CreateEventArg<EISMessageItemType, string>(o => o.AutoNameString);

            public static readonly PropertyChangedEventArgs SerializationTypeID = PropertyHelper
                .CreateEventArg<EISMessageItemType, ItemID>(o => o.SerializationTypeID);
            #endregion
        }
        #endregion

        #region Members

        /// <summary>
        /// Do not change underlying values.  Parts of product rely on underlying values.
        /// </summary>
        public enum ArchiveMsgItemTypeEnum
        {
            /// <summary>
            /// The stored value is not this enumeration; AfterCompletion is read back whenever the
            /// seconds column is zero and DaysAfterCompletion whenever it is not.
            /// </summary>
            AfterCompletion = 0,
            DaysAfterCompletion = 1
        } //Fixed enumeration

        /// <summary>
        /// Do not change underlying values.  Parts of product rely on underlying values.
        /// </summary>
        public enum DeleteMsgItemTypeEnum
        {
            AfterCompletion = 0,
            DaysAfterCompletion = 1
        } //Fixed enumeration

        /// <summary>
        /// Do not change underlying values.  Parts of product rely on underlying values.
        /// </summary>
        public enum PurgeMsgItemTypeEnum
        {
            AfterCompletion = 0,
            DaysAfterCompletion = 1
        } //Fixed enumeration

        /// <summary>
        /// Held only in memory until the next repository save, which clears it; null or empty means
        /// no XSD is assigned.
        /// </summary>
        private string _newXsdData;
        /// <summary>
        /// Timing columns are stored in seconds and shown in whole days, so 2 days is stored as
        /// 172800.
        /// </summary>
        private const long NUM_SECONDS_PER_DAY = 86400;
        private const long NUM_SECONDS_PER_MINUTE = 60;

        // Determine if class title is the only dirty property and update
        // the object by names for eISMessageItemTypes
        private bool _isClassTitleDirty = false;
        #endregion

        #region Constructors
		/// <summary>
		/// Creates an instance of a <see cref="EISMessageItemType"/>.
		/// </summary>
		/// <param name="repository">The <see cref="Repository"/> that owns the new item.</param>
		/// <param name="itemType">The <see cref="RepositoryItemType"/> of the <paramref name="itemData"/>.</param>
		/// <param name="itemData">The <see cref="RepositoryItemData"/> containing the data for this repository.</param>
        public EISMessageItemType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismsgitemtype.Columns.EISMSGITEMTYPENUM, eismsgitemtype.Columns.EISMSGITEMTYPENAME)
        {
        }

        /// <summary>
        /// Any property change on this item is turned into an update command run through the
        /// repository.
        /// </summary>
        protected override Task OnModifiedOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new Commands.UpdateEISMessageItemTypeCommand(this), cancellation);
        }

        /// <summary>
        /// The base save handling runs first, then the pending XSD is cleared and the XSD names are
        /// re-raised from the saved data object so bound views see the stored values.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            // Determine if the XSD was updated & reset the values
            _newXsdData = null;
            XSDName = dataObject.xsdname;
            XSDRootName = dataObject.xsdrootname;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Tests whether an EIS Message Item Type name is in use.
        /// </summary>
        /// <param name="repository">The repository in which to check the name's availability.</param>
        /// <param name="ignoreItem">An ObjectImport item that should be ignored in the check.</param>
        /// <param name="name">The name of the Data Type to check.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem,
            string name, CancellationToken cancellation)
        {
            // Returns false for an empty result; when an item is being ignored, true only if some
            // match has a different ID, so renaming an item to its own name is not a conflict.
            RepositoryItem[] items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISMessageItemType, cancellation);

            // Check to see if another item with the same Name is in the repository and if so
            // make sure that the ID is different. A different ID means that another item
            // is already using that Name for another Data Type.
            return (items.Length > 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID)));
        }

        /// <summary>
        /// Sets a local value for the XSD Data so it can be inserted later, when the data type is saved.
        /// <para>
        /// If <paramref name="pendingXSDData"/> is null (or empty), then there is NO XSD assigned.
        /// </para>
        /// </summary>
        /// <param name="pendingXSDData">The XSD data to save.</param>
        public void SetXSDData(string pendingXSDData)
        {
            _newXsdData = pendingXSDData;
        }
        #endregion
        
        /// <summary>
        /// Attempts to load the <see cref="EISMessageItemType"/> with the specified ID.
        /// <para>
        /// If the item is not found within the specified repository, returns <c>null</c>.
        /// </para>
        /// </summary>
        /// <param name="repository">The <see cref="Repository"/>.</param>
        /// <param name="id">The <see cref="ItemID"/>.</param>
        public static EISMessageItemType FromID(Repository repository, ItemID id)
        {
            // Blocks the calling thread until the lookup finishes; a missing item gives null.
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }

		/// <summary>
		/// Attempts to load the <see cref="EISMessageItemType"/> with the specified ID.
		/// <para>
		/// If the item is not found within the specified repository, returns <c>null</c>.
		/// </para>
		/// </summary>
		/// <param name="repository">The <see cref="Repository"/>.</param>
        /// <param name="id">The <see cref="ItemID"/>.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        /// <returns>A <see cref="Task{TResult}"/> representing the asynchronous operation.</returns>
        public static Task<EISMessageItemType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<EISMessageItemType>(id, cancellation);
        }

        /// <summary>
        /// Gets all of the <see cref="EISMessageItemType"/> instances from the repository.
        /// </summary>
        /// <param name="repository">The Repository instance.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public static Task<RepositoryItemList<EISMessageItemType>> GetAllMessageItemTypesAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<EISMessageItemType>(RepositoryItemType.EISMessageItemType, cancellation);
        }

        /// <see cref="RepositoryItem.GetAllRepositoryItemOfThisType"/>
        public async Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
        {
            // Loads every item of this type, not only this one.
            return await GetAllMessageItemTypesAsync(Repository, CancellationToken.None);
        }

        /// <summary>
        ///     Deletes a EISMsgItemTransformation from the EISMessageItemType.
        /// </summary>
        /// <param name="xFormation">EISMsgItemTransformation</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public async Task<bool> DeleteTransformationAsync(EISMsgItemTransformation xFormation, CancellationToken cancellation)
        {
            // The command takes both the transformation and this owner, unlike the mapping and
            // XPath delete commands.
            var cmd = new DeleteEISMessageItemTransformationCommand(xFormation, this);
            await Repository.ExecuteCommandAsync(cmd, cancellation).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Gets an array of <see cref="EISMsgItemTransformation">Transformations</see> that belong to this
        /// <see cref="EISMessageItemType"/>.
        /// </summary>
        public Task<IEnumerable<EISMsgItemTransformation>> GetTransformationsAsync(CancellationToken none)
        {
            return Repository.RelationshipManager.GetChildrenAsync<EISMsgItemTransformation>(this, RelationshipKeys.EIS.MessageItemType.MsgItemTypeTransformation, none);
        }

        /// <summary>
        /// Get all EISMsgItemTransformations in collection.
        /// </summary>
        public IEnumerable<EISMsgItemTransformation> Transformations
        {
            get { return AsyncUtils.RunSynchronously(() => GetTransformationsAsync(CancellationToken.None)); }
        }

        /// <summary>
        /// Get all EISMessageItemTypeMappings in collection.
        /// </summary>
        public IEnumerable<EISMessageItemTypeMapping> Mappings
        {
            get { return AsyncUtils.RunSynchronously(() => GetMappingsAsync(CancellationToken.None)); }
        }

        /// <summary>
        /// Get a list of <see cref="EISMessageItemTypeMapping">Mappings</see> from the database.
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public Task<IEnumerable<EISMessageItemTypeMapping>> GetMappingsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<EISMessageItemTypeMapping>(this, RelationshipKeys.EIS.MessageItemType.MsgItemTypeMapping, cancellation);
        }

        /// <summary>
        /// Deletes all of the EISMessageItemTypeMappings from the database
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public async Task<bool> DeleteAllMappingsAsync(CancellationToken cancellation)
        {
            // Mappings loads the full list synchronously before the loop, so deletions inside the
            // loop do not change the sequence being walked.
            foreach (var mapping in Mappings)
            {
                await DeleteMappingAsync(mapping, cancellation);
            }
            return true;
        }

        /// <summary>
        ///     Deletes a EISMessageItemTypeMapping from the database.
        /// </summary>
        /// <param name="map">A EISMessageItemTypeMapping.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public async Task<bool> DeleteMappingAsync(EISMessageItemTypeMapping map, CancellationToken cancellation)
        {
            var cmd = new DeleteEISMessageItemTypeMappingCommand(map);
            await Repository.ExecuteCommandAsync(cmd, cancellation).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Attaches the mapping.
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        public async Task AttachMappingAsync(EISMessageItemTypeMapping mapping)
        {
            // first check that the mapping's message item type is actually this message item type
            if (await mapping.GetEISMessageItemTypeAsync(CancellationToken.None) != this)
                throw new Exception(string.Format("Mapping {0} does not reference the Message Item Type {1}",
                    mapping.Name, Name));

            // A false result means the relationship already exists, and it is reported as a
            // duplicate.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, mapping, RelationshipKeys.EIS.MessageItemType.MsgItemTypeMapping, CancellationToken.None))
            {
                throw new Exception(string.Format("Duplicate Mapping {0} cannot be inserted under the Message Item Type {1}", mapping.Name, Name));
            }

            // Listeners are notified only after the relationship was added, never on failure.
            OnMappingAttached(mapping);
        }

        /// <summary>
		/// Detaches the message mapping.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public void DetachMapping(EISMessageItemTypeMapping mapping)
        {
            // Removal here is synchronous, unlike user group and transformation detach.
            if (!Repository.RelationshipManager.RemoveChild(this, mapping, RelationshipKeys.EIS.MessageItemType.MsgItemTypeMapping))
            {
                throw new ArgumentException(string.Format("Mapping {0} not found in the Message Item Type {1}", mapping.Name, Name));
            }

            OnMappingDetached(mapping);
        }

        /// <summary>
        /// Occurs when a EISMessageItemTypeMapping is attached to this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<EISMessageItemTypeMapping>> MappingAttached;

        /// <summary>
        /// Called when a EISMessageItemTypeMapping is attached to this instance.
        /// </summary>
        /// <param name="mapping">EISMessageItemTypeMapping</param>
        protected void OnMappingAttached(EISMessageItemTypeMapping mapping)
        {
            if (MappingAttached != null)
                MappingAttached(this, new RepositoryItemEventArgs<EISMessageItemTypeMapping>(mapping));
        }

        /// <summary>
        /// Occurs when a EISMessageItemTypeMapping is detached from this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<EISMessageItemTypeMapping>> MappingDetached;

        /// <summary>
        /// Called when a EISMessageItemTypeMapping is detached from this instance.
        /// </summary>
        /// <param name="mapping">The EISMessageItemTypeMapping.</param>
        protected void OnMappingDetached(EISMessageItemTypeMapping mapping)
        {
            if (MappingDetached != null)
                MappingDetached(this, new RepositoryItemEventArgs<EISMessageItemTypeMapping>(mapping));
        }

        /// <summary>
        /// Get all EISMessageItemTypeXPaths in collection.
        /// </summary>
        public IEnumerable<EISMessageItemTypeXPath> XPaths
        {
            get { return AsyncUtils.RunSynchronously(() => GetXPathsAsync(CancellationToken.None)); }
        }

        /// <summary>
        /// Get a list of <see cref="EISMessageItemTypeXPath"/> from the database.
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public Task<IEnumerable<EISMessageItemTypeXPath>> GetXPathsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<EISMessageItemTypeXPath>(this, RelationshipKeys.EIS.MessageItemType.MsgItemTypeXPath, cancellation);
        }

        /// <summary>
        /// Deletes all of the EISMessageItemTypeXPaths from the database
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public async Task<bool> DeleteAllXPathsAsync(CancellationToken cancellation)
        {
            // The XPath list is loaded once up front, then each entry is deleted through its own
            // command.
            foreach (var xpath in XPaths)
            {
                await DeleteXPathAsync(xpath, cancellation);
            }
            return true;
        }

        /// <summary>
        ///     Deletes a EISMessageItemTypeXPath from the database.
        /// </summary>
        /// <param name="xpath">A EISMessageItemTypeXPath.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public async Task<bool> DeleteXPathAsync(EISMessageItemTypeXPath xpath, CancellationToken cancellation)
        {
            var cmd = new DeleteEISMessageItemTypeXPathCommand(xpath);
            await Repository.ExecuteCommandAsync(cmd, cancellation).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Attaches the XPath.
        /// </summary>
        /// <param name="xpath">The XPath.</param>
        public async Task AttachXPathAsync(EISMessageItemTypeXPath xpath)
        {
            // first check that the xpath's message item type is actually this message item type
            if (await xpath.GetEISMessageItemTypeAsync(CancellationToken.None) != this)
                throw new Exception(string.Format("XPath {0} does not reference the Message Item Type {1}", xpath.Name, Name));

            // A false result means this XPath is already attached under this item.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, xpath, RelationshipKeys.EIS.MessageItemType.MsgItemTypeXPath, CancellationToken.None))
            {
                throw new Exception(string.Format("Duplicate XPath {0} cannot be inserted under the Message Item Type {1}", xpath.Name, Name));
            }

            OnXPathAttached(xpath);
        }

        /// <summary>
        /// Detaches the XPath.
        /// </summary>
        /// <param name="xpath">The XPath.</param>
        public void DetachXPath(EISMessageItemTypeXPath xpath)
        {
            if (!Repository.RelationshipManager.RemoveChild(this, xpath, RelationshipKeys.EIS.MessageItemType.MsgItemTypeXPath))
            {
                throw new ArgumentException(string.Format("XPath {0} not found in the Message Item Type {1}", xpath.Name, Name));
            }

            OnXPathDetached(xpath);
        }

        /// <summary>
        /// Occurs when a EISMessageItemTypeXPath is attached to this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<EISMessageItemTypeXPath>> XPathAttached;

        /// <summary>
        /// Called when a EISMessageItemTypeXPath is attached to this instance.
        /// </summary>
        /// <param name="xpath">EISMessageItemTypeXPath</param>
        protected void OnXPathAttached(EISMessageItemTypeXPath xpath)
        {
            if (XPathAttached != null)
                XPathAttached(this, new RepositoryItemEventArgs<EISMessageItemTypeXPath>(xpath));
        }

        /// <summary>
        /// Occurs when a EISMessageItemTypeXPath is detached from this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<EISMessageItemTypeXPath>> XPathDetached;

        /// <summary>
        /// Called when a EISMessageItemTypeXPath is detached from this instance.
        /// </summary>
        /// <param name="xpath">The EISMessageItemTypeXPath.</param>
        protected void OnXPathDetached(EISMessageItemTypeXPath xpath)
        {
            if (XPathDetached != null)
                XPathDetached(this, new RepositoryItemEventArgs<EISMessageItemTypeXPath>(xpath));
        }

        /// <summary>
        /// Gets the <see cref="UserGroup"/>es that have access to this item.
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            // User groups are stored under the messaging type user group key, not a message item
            // type key.
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.EIS.MessagingType.UserGroup, cancellation);
        }

        public async Task AttachUserGroupAsync(UserGroup userGroup)
        {
            // A user group can be attached only if it belongs to the same repository as this item.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_REPOSITORY_WARNING", userGroup.Name, Name));
            }

            // A false result means the group is already attached; the error uses the localized
            // warning text.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.EIS.MessagingType.UserGroup, CancellationToken.None))
            {
                throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_WARNING", Name, userGroup.Name));
            }

            OnUserGroupAttached(userGroup);
        }

        public async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            // A false result means the group was not attached to this item.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.EIS.MessagingType.UserGroup, CancellationToken.None))
            {
                throw new ArgumentException(Strings.GetString("STR_RC_DETACH_USER_WARNING", Name, userGroup.Name));
            }

            OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Occurs when a User Group is attached to this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        /// <summary>
        /// Called when a User Group is attached to this instance.
        /// </summary>
        /// <param name="usergroup">The attached <see cref="UserGroup"/>.</param>
        protected void OnUserGroupAttached(UserGroup usergroup)
        {
            if (UserGroupAttached != null)
                UserGroupAttached(this, new RepositoryItemEventArgs<UserGroup>(usergroup));

        }

        /// <summary>
        /// Occurs when a User Group is detached from this instance.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Called when a User Group is detached from this instance.
        /// </summary>
        /// <param name="usergroup">The detached <see cref="UserGroup"/>.</param>
        protected void OnUserGroupDetached(UserGroup usergroup)
        {
            if (UserGroupDetached != null)
                UserGroupDetached(this, new RepositoryItemEventArgs<UserGroup>(usergroup));

        }

        /// <summary>
        /// Builds the data object with a newly allocated ID and format, registers the item, then
        /// keeps the XSD blob to be written on the next save.
        /// </summary>
        internal static async Task<EISMessageItemType> CreateAsync(Repository repository,
            string dataTypeName, string xsdName, string xsdRootName, string autoName, EISMessageItemTypeFormat messageItemTypeFormat,
            string xsdBlobData, long serializationRuleNum, long eisOffRampNum, CancellationToken cancellation)
        {
            RepositoryItemData eisMsgItemTypeData = new RepositoryItemData();
            eismsgitemtype dataObj = new eismsgitemtype()
            {
                eismsgitemtypenum = repository.AllocateNewID(RepositoryItemType.EISMessageItemType),
                eismsgitemtypename = dataTypeName,
                xsdname = xsdName,
                xsdrootname = xsdRootName,

                autonamestring = autoName,
                formattype = (long)messageItemTypeFormat,

                eisserliznrulenum = serializationRuleNum,
                eisofframpnum = eisOffRampNum

            };
            // CanConfigure is set on every new item created here.
            eisMsgItemTypeData.AddDataObject(dataObj, "");
            eisMsgItemTypeData.SetProperty("CanConfigure", true);

            EISMessageItemType eisMsgDataType = await
                RepositoryItemFactory.CreateAsync<EISMessageItemType>(repository, RepositoryItemType.EISMessageItemType,
                    eisMsgItemTypeData, cancellation);

            // OnCreated runs before the item is added to the repository.
            eisMsgDataType.OnCreated();

            await repository.AddRepositoryItemAsync(eisMsgDataType);

            // Save the XSD data, it will be used on the next Save()
            eisMsgDataType._newXsdData = xsdBlobData;

            return eisMsgDataType;
        }

        internal static async Task DeleteAsync(EISMessageItemType eisMessageItemType)
        {
            await eisMessageItemType.Repository.RemoveRepositoryItemAsync(eisMessageItemType);
        }

        /// <summary>
        /// Gets or sets the message item type name.
        /// </summary>
        /// <value>The message item type name.</value>
        public string MessageItemTypeName
        {
            get { return dataObject.eismsgitemtypename; }
            set
            {
                SetDataObjectProperty(dataObject.eismsgitemtypename, value, StringComparison.CurrentCulture,
                    v => dataObject.eismsgitemtypename = v, BindingEventArgs.MessageItemTypeName);
            }
        }

        /// <summary>
        /// Gets or sets the message item type description.
        /// </summary>
        /// <value>The message item type description.</value>
        public string Description
        {
            get { return dataObject.description; }
            set
            {
                SetDataObjectProperty(dataObject.description, value, StringComparison.CurrentCulture,
                    v => dataObject.description = v, BindingEventArgs.Description);
            }
        }

        /// <summary>
        /// Gets or sets the xsdname.
        /// </summary>
        /// <value>The name.</value>
        public string XSDName
        {
            get { return dataObject.xsdname; }
            set
            {
                SetDataObjectProperty(dataObject.xsdname, value, StringComparison.CurrentCulture,
                    v => dataObject.xsdname = v, BindingEventArgs.XSDName);
            }
        }

        /// <summary>
        /// Gets or sets the name of the xsd root.
        /// </summary>
        /// <value>The name.</value>
        public string XSDRootName
        {
            get { return dataObject.xsdrootname; }
            set
            {
                SetDataObjectProperty(dataObject.xsdrootname, value, StringComparison.CurrentCulture,
                    v => dataObject.xsdrootname = v, BindingEventArgs.XSDRootName);
            }
        }

        public long XsdID
        {
            get { return dataObject.xsdblobnum; }
            set
            {
                SetDataObjectProperty(dataObject.xsdblobnum, value,
                    v => dataObject.xsdblobnum = v, BindingEventArgs.XSDid);
            }
        }

        /// <summary>
        /// Gets and sets the AutoNameString column in the repository database
        /// </summary>
        public string AutoNameString
        {
            get
            {
                return dataObject.autonamestring;
            }
            set
            {
                // A real change to the auto-name string marks the object names as needing an
                // update; nothing here ever clears that flag.
                if (SetDataObjectProperty(dataObject.autonamestring, value, StringComparison.CurrentCulture,
                    v => dataObject.autonamestring = v, BindingEventArgs.AutoNameString) && !IsClassTitleDirtyAndNeedUpdateObjectNames)
                {
                    IsClassTitleDirtyAndNeedUpdateObjectNames = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if ClassTitle has updated
        /// and requires Object Names update.
        /// Set back to false when object names have been updated.
        /// </summary>
        public bool IsClassTitleDirtyAndNeedUpdateObjectNames
        {
            get
            {
                return _isClassTitleDirty;
            }
            set
            {
                // Only assigns when the value differs; no change notification is raised.
                if (_isClassTitleDirty != value)
                {
                    _isClassTitleDirty = value;
                }
            }
        }

        /// <summary>
        /// Gets the XSD data that was set by SetXSDData.  This data will be saved into the repository
        /// upon saving this data type.
        /// </summary>
        public string PendingXsdData
        {
            get { return _newXsdData; }
        }

        public EISMessageItemTypeFormat MessageFormat
        {
            // The format is stored as a long and cast straight back to the enumeration, so a value
            // with no member is not rejected here.
            get { return (EISMessageItemTypeFormat)dataObject.formattype; }
        }

        public bool IsMessageFormatXml
        {
            get { return (MessageFormat == EISMessageItemTypeFormat.Xml); }
        }

        public bool IsMessageFormatNonXml
        {
            get { return (MessageFormat == EISMessageItemTypeFormat.NonXml); }
        }

        public long SerializationRuleNum
        {
            get { return dataObject.eisserliznrulenum; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ItemID"/> for the <see cref="EISSerializationType"/>
        /// associated with this <see cref="EISMessageItemType"/>.
        /// </summary>
        public ItemID SerializationTypeID
        {
            get
            {
                // Zero in the serialization rule column means no serialization type and yields
                // ItemID.None.
                return dataObject.eisserliznrulenum == 0L
                    ? ItemID.None
                    : GetDataObjectPropertyAsItemID(RepositoryItemType.EISSerializationType, dataObject.eisserliznrulenum);
            }
            set
            {
                SetDataObjectProperty(dataObject.eisserliznrulenum, value,
                                      v => dataObject.eisserliznrulenum = v,
                                      BindingEventArgs.SerializationTypeID);
            }
        }

        public EISSerializationType SerializationType
        {
            get
            {
                // Unlike SerializationTypeID, zero is not mapped to ItemID.None before the lookup.
                return AsyncUtils.RunSynchronously(() => EISSerializationType.FromIDAsync(
                    Repository, GetDataObjectPropertyAsItemID(RepositoryItemType.EISSerializationType,
                    dataObject.eisserliznrulenum), CancellationToken.None));
            }
        }

        public long OffRampNum
        {
            get { return dataObject.eisofframpnum; }
        }

        public ItemID OffRampID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.EISOffRamp, dataObject.eisofframpnum); }
        }

        public EisOffRamp OffRamp
        {
            get { return Meldanix.Configuration.Repository.Items.EisOffRamp.FromID(Repository, OffRampID); }
        }

        /// <summary>
        /// Gets whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable
        {
            get
            {
                // Blocks on the operation list; the item is not editable if any operation for it
                // belongs to a published web project.
                return !EISGWOperation.GetAllOperationsAsync(Repository).Result
                    .Any(op =>
                        op.Category == EISCategoryName.EISMessageItemType
                        && op.ObjectID == DatabaseID
                        && op.EISGWWebService.EISGWWebProject.IsWebProjectPublished);
            }
        }

        /// <summary>
        /// Gets or sets Archive options
        /// </summary>
        public ArchiveMsgItemTypeEnum ArchiveMsgItemType
        {
            get
            {
                return dataObject.archiveafternumsecs == 0 ?
                    ArchiveMsgItemTypeEnum.AfterCompletion : ArchiveMsgItemTypeEnum.DaysAfterCompletion;
            }
            set
            {
                // Keeps the current seconds unless the mode forces a change, so switching to days
                // keeps an existing period of a day or more.
                long NumSecs = dataObject.archiveafternumsecs;

                switch (value)
                {
                    case (ArchiveMsgItemTypeEnum.AfterCompletion):
                        NumSecs = 0;
                        break;
                    case (ArchiveMsgItemTypeEnum.DaysAfterCompletion):
                        // Below one day (0 to 86399 seconds) becomes exactly 86400, so the days
                        // mode never reads back as zero days.
                        if (dataObject.archiveafternumsecs < NUM_SECONDS_PER_DAY)
                            NumSecs = NUM_SECONDS_PER_DAY;
                        break;
                }

                // The days-count notification is raised only when the stored seconds really
                // changed.
                if (SetDataObjectProperty(dataObject.archiveafternumsecs, NumSecs, v => dataObject.archiveafternumsecs = v, BindingEventArgs.ArchiveMsgItemAfterNumDaysType))
                {
                    OnPropertyChanged(BindingEventArgs.ArchiveMsgItemAfterNumDays);
                }
            }
        }

        public long ArchiveMsgItemAfterNumSecs
        {
            get { return dataObject.archiveafternumsecs; }
            set
            {
                // Setting seconds can also flip the mode, since 0 means AfterCompletion, so the
                // mode notification follows too.
                if (SetDataObjectProperty(dataObject.archiveafternumsecs, value, v => dataObject.archiveafternumsecs = v, BindingEventArgs.ArchiveMsgItemAfterNumDays))
                {
                    OnPropertyChanged(BindingEventArgs.ArchiveMsgItemAfterNumDaysType);
                }
            }
        }

        public long ArchiveMsgItemAfterNumDays
        {
            // Integer division rounds down, so 90000 seconds reads as 1 day.
            get { return Convert.ToInt64(ArchiveMsgItemAfterNumSecs / NUM_SECONDS_PER_DAY); }
            // Multiplying by 86400 can overflow a long for very large day counts.
            set { ArchiveMsgItemAfterNumSecs = (value * NUM_SECONDS_PER_DAY); }
        }

        /// <summary>
        /// Gets or sets Delete options
        /// </summary>
        public DeleteMsgItemTypeEnum DeleteMsgItemType
        {
            get
            {
                return dataObject.deleteafternumsecs == 0 ?
                    DeleteMsgItemTypeEnum.AfterCompletion : DeleteMsgItemTypeEnum.DaysAfterCompletion;
            }
            set
            {
                long NumSecs = dataObject.deleteafternumsecs;

                switch (value)
                {
                    case (DeleteMsgItemTypeEnum.AfterCompletion):
                        NumSecs = 0;
                        break;
                    case (DeleteMsgItemTypeEnum.DaysAfterCompletion):
                        // As with archive, a period shorter than one day is raised to 86400
                        // seconds.
                        if (dataObject.deleteafternumsecs < NUM_SECONDS_PER_DAY)
                            NumSecs = NUM_SECONDS_PER_DAY;
                        break;
                }

                if (SetDataObjectProperty(dataObject.deleteafternumsecs, NumSecs, v => dataObject.deleteafternumsecs = v, BindingEventArgs.DeleteMsgItemAfterNumDaysType))
                {
                    OnPropertyChanged(BindingEventArgs.DeleteMsgItemAfterNumDays);
                }
            }
        }

        public long DeleteMsgItemAfterNumSecs
        {
            get
            {
                // Unlike the archive and purge reads, this returns 0 whenever the mode is
                // AfterCompletion; since that mode means the column is 0, the value is the same.
                if (DeleteMsgItemType != DeleteMsgItemTypeEnum.DaysAfterCompletion)
                    return 0;

                return dataObject.deleteafternumsecs;
            }
            set
            {
                if (SetDataObjectProperty(dataObject.deleteafternumsecs, value, v => dataObject.deleteafternumsecs = v, BindingEventArgs.DeleteMsgItemAfterNumDays))
                {
                    OnPropertyChanged(BindingEventArgs.DeleteMsgItemAfterNumDaysType);
                }
            }
        }

        public long DeleteMsgItemAfterNumDays
        {
            // Rounds down; 129600 seconds gives 1 day.
            get { return Convert.ToInt64(DeleteMsgItemAfterNumSecs / NUM_SECONDS_PER_DAY); }
            set { DeleteMsgItemAfterNumSecs = (value * NUM_SECONDS_PER_DAY); }
        }

        /// <summary>
        /// Gets or sets Purge options
        /// </summary>
        public PurgeMsgItemTypeEnum PurgeMsgItemType
        {
            get
            {
                return dataObject.purgeafternumsecs == 0 ?
                    PurgeMsgItemTypeEnum.AfterCompletion : PurgeMsgItemTypeEnum.DaysAfterCompletion;
            }
            set
            {
                long NumSecs = dataObject.purgeafternumsecs;

                switch (value)
                {
                    case (PurgeMsgItemTypeEnum.AfterCompletion):
                        NumSecs = 0;
                        break;
                    case (PurgeMsgItemTypeEnum.DaysAfterCompletion):
                        // As with archive, a period shorter than one day is raised to 86400
                        // seconds.
                        if (dataObject.purgeafternumsecs < NUM_SECONDS_PER_DAY)
                            NumSecs = NUM_SECONDS_PER_DAY;
                        break;
                }

                if (SetDataObjectProperty(dataObject.purgeafternumsecs, NumSecs, v => dataObject.purgeafternumsecs = v, BindingEventArgs.PurgeMsgItemAfterNumDaysType))
                {
                    OnPropertyChanged(BindingEventArgs.PurgeMsgItemAfterNumDays);
                }
            }
        }

        public long PurgeMsgItemAfterNumSecs
        {
            get { return dataObject.purgeafternumsecs; }
            set
            {
                if (SetDataObjectProperty(dataObject.purgeafternumsecs, value, v => dataObject.purgeafternumsecs = v, BindingEventArgs.PurgeMsgItemAfterNumDays))
                {
                    OnPropertyChanged(BindingEventArgs.PurgeMsgItemAfterNumDaysType);
                }
            }
        }

        public long PurgeMsgItemAfterNumDays
        {
            // Rounds down; 86399 seconds reads as 0 days while the mode is still
            // DaysAfterCompletion.
            get { return Convert.ToInt64(PurgeMsgItemAfterNumSecs / NUM_SECONDS_PER_DAY); }
            set { PurgeMsgItemAfterNumSecs = (value * NUM_SECONDS_PER_DAY); }
        }

        /// <summary>
        /// Relationship types not listed here give an empty sequence.
        /// </summary>
        public async override Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            var retVal = Enumerable.Empty<IRepositoryItem>();

            switch (relationshipType)
            {
                // The map relationship returns transformations, not mappings.
                case RepositoryItemRelationshipType.EISMessageItemTypeMap_Child:
                    retVal = await GetTransformationsAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.EISMessageItemTypeXPath_Child:
                    retVal = await GetXPathsAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.EISMessageItemTypeMapping_Child:
                    retVal = await GetMappingsAsync(cancellation);
                    break;
            }

            return retVal;
        }
    }
}
