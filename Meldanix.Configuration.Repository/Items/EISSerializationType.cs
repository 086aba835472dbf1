/*
 * Represents a serialization rule in the configuration repository, backed by an
 * eisserializationrule data object that points at one web-operation item
 * (EISSerializationTypeOperation) through its eisgwoperationnum column. The rule's own row holds
 * the format, target namespace and flags. Its name, display name and canonical name are read from
 * or written to that linked operation, so most name members first look up the operation by
 * EISGWOperationID. CreateAsync fills a new data object, creates the item through
 * RepositoryItemFactory and adds it to the repository. After a save, stored IDs are replaced with
 * database IDs, and any modification runs an update command for the linked operation.
 */
using Meldanix.Common;

using Meldanix.Common.Core.Configuration;

using Meldanix.Common.Core.OnBaseStudio;

using Meldanix.Common.Core.Repository;

using Meldanix.Common.Core.Repository.Items;

using Meldanix.Configuration.Repository.Commands.EISMessaging;

using Meldanix.Configuration.Repository.Events;

using Meldanix.Configuration.Repository.Items.Helpers;

using System;

using System.Collections.Generic;

using System.Linq;

using System.Threading.Tasks;
using System.Threading;
using FenteLor;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items

{

    /// <summary>
    /// Registers the class as the SerializationTypeEntity item and declares that its
    /// eisserializationrule data object refers to a WebOperation item through the eisgwoperationnum
    /// column.
    /// </summary>
    [RepositoryItem(RepositoryItemType.SerializationTypeEntity)]

    [RepositoryItemDataObject(typeof(eisserializationrule), "eisgwoperationnum", RepositoryItemType.WebOperation)]

    public class EISSerializationType : RepositoryItem<eisserializationrule>, IXMLConfigRepositoryItem

    {

        #region Constructors



        /// <summary>
        /// The Obsolete error flag makes any direct constructor call a compile error, so instances
        /// come from RepositoryItemFactory.CreateAsync, as CreateAsync below does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]

        public EISSerializationType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)

            : base(repository, itemType, itemData, eisserializationrule.Columns.EISSERLIZNRULENUM)

        {

        }



        #endregion Constructors

        /// <summary>
        /// Adds nothing to the base initialization and only forwards the cancellation token.
        /// </summary>
        protected internal override Task InitializeAsync(CancellationToken cancellation)
        {
            return base.InitializeAsync(cancellation);
        }

        #region Binding



        /// <summary>
        /// Shared PropertyChangedEventArgs instances handed to SetDataObjectProperty, so each
        /// setter raises its change notification with one cached argument object.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs

        {

            public static readonly System.ComponentModel.PropertyChangedEventArgs SerializationTypeCanonicalName = PropertyHelper.CreateEventArg<EISGWOperation, string>(o => o.CanonicalName);

            public static readonly System.ComponentModel.PropertyChangedEventArgs SerializationFormat = PropertyHelper.CreateEventArg<EISSerializationType, long>(o => o.SerializationFormat);

            public static readonly System.ComponentModel.PropertyChangedEventArgs SerializationTypeFlagValue = PropertyHelper.CreateEventArg<EISSerializationType, long>(o => o.SerializationTypeFlagValue);

            public static readonly System.ComponentModel.PropertyChangedEventArgs TargetNamespace = PropertyHelper.CreateEventArg<EISSerializationType, string>(o => o.TargetNamespace);

        }



        #endregion Binding

        #region Properties
        /// <summary>

        /// gets or sets serialization namespace

        /// </summary>
        public string SerializationTypeCanonicalName

        {

            get

            {

               // Each read looks up the linked operation again, through a synchronous wait on
               // FromIDAsync.
               return EISSerializationTypeOperation.CanonicalName;

            }



            set

            {

                // The value is written to the operation's data object, not to this rule;
                // SetDataObjectProperty gets the old value, the comparison and a setter lambda,
                // and applies the change only if it decides the value differs.
                SetDataObjectProperty(EISSerializationTypeOperation.CanonicalName, value, StringComparison.CurrentCulture, v => EISSerializationTypeOperation.CanonicalName = v, BindingEventArgs.SerializationTypeCanonicalName);

            }

        }



        /// <summary>

        /// gets or sets serialization format used by here

        /// </summary>

        public long SerializationFormat

        {

            get { return dataObject.formattype; }

            set

            {

                // An equal value skips SetDataObjectProperty entirely, so no change notification
                // is raised for it.
                if (SerializationFormat != value)

                {

                    SetDataObjectProperty(dataObject.formattype, value, v => dataObject.formattype = v, BindingEventArgs.SerializationFormat);

                }



            }

        }



        /// <summary>

        /// gets or sets target namespace

        /// </summary>

        public string TargetNamespace

        {

            get

            {

                return dataObject.eisgwnamespace;

            }

            set

            {

                // This check ignores case under the invariant culture, so changing only letter
                // case (for example "urn:A" to "urn:a") leaves the stored namespace as it was;
                // SetDataObjectProperty then compares again using the current culture.
                if (!String.Equals(TargetNamespace, value, StringComparison.InvariantCultureIgnoreCase))

                {

                    SetDataObjectProperty(dataObject.eisgwnamespace, value, StringComparison.CurrentCulture, v => dataObject.eisgwnamespace = v, BindingEventArgs.TargetNamespace);

                }



            }

        }



        /// <summary>

        /// gets if serialization rule is set to "deactivate when used".

        /// </summary>

        public bool IsDeactivateSet

        {

            // True when the Mt_DeactivateAll bit is present in the flags column.
            get { return FlagUtility.IsFlagSet(dataObject.flags, EISMessageTypeFlags.Mt_DeactivateAll); }

        }



        /// <summary>

        /// gets or sets the serialization flag.

        /// </summary>

        public long SerializationTypeFlagValue

        {

            set

            {

                // IsDeactivateSet is computed from the same flags column, so a separate
                // notification is raised for it after the flags are written.
                SetDataObjectProperty(dataObject.flags, value, v => dataObject.flags = v, BindingEventArgs.SerializationTypeFlagValue);

                OnPropertyChanged(nameof(IsDeactivateSet));

            }

            get

            {

                return dataObject.flags;

            }

        }



        #endregion Properties



        #region Methods



        /// <summary>

        /// Gets all serialization types in the repository

        /// </summary>

        /// <param name="repository"></param>

        /// <returns></returns>

        public static Task<RepositoryItemList<EISSerializationType>> GetAllSerializationTypesAsync(Repository repository, CancellationToken cancellation)

        {

            // Returns every item registered under SerializationTypeEntity, not only those linked
            // to a particular operation.
            return repository.GetAllItemsAsync<EISSerializationType>(RepositoryItemType.SerializationTypeEntity, cancellation);
        }



        /// <summary>
        /// Looks up the linked operation by EISGWOperationID on every read, blocking the calling
        /// thread on the async lookup with no cancellation; GetEISSerializationTypeOperationAsync
        /// performs the same lookup but can be awaited and cancelled.
        /// </summary>
        public EISSerializationTypeOperation EISSerializationTypeOperation
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => Configuration.Repository.Items.EISSerializationTypeOperation.FromIDAsync(Repository, EISGWOperationID, CancellationToken.None));
            }
        }

        /// <summary>

        /// Gets operation associated with this serialization type

        /// </summary>

        /// <returns></returns>

        public Task<EISSerializationTypeOperation> GetEISSerializationTypeOperationAsync(CancellationToken cancellation)

        {

            return EISSerializationTypeOperation.FromIDAsync(this.Repository, this.EISGWOperationID, cancellation);

        }



        /// <summary>
        /// Name reads and writes pass through to the linked operation's EISSerializationTypeName,
        /// so renaming a rule changes the operation's weboperationname column.
        /// </summary>
        public string SerializationTypeName
        {
            get
            {
                return this.EISSerializationTypeOperation.EISSerializationTypeName;
            }

            set
            {
                this.EISSerializationTypeOperation.EISSerializationTypeName = value;
            }
        }

        /// <summary>

        /// Gets the name of the Serialization Type associated with this type.  This value is the value of the Operation.

        /// </summary>

        /// <returns></returns>

        public async Task<string> GetSerializationTypeAsync(CancellationToken cancellation)

        {

            // Awaits the linked operation and returns its EISSerializationTypeName.
            return (await this.GetEISSerializationTypeOperationAsync(cancellation)).EISSerializationTypeName;

        }



        /// <summary>
        /// Overridden with an empty body, so a name set through the base class changes nothing on
        /// this item; the name is kept on the linked operation and changed through
        /// SerializationTypeName.
        /// </summary>
        protected override void SetName(string newName)

        {

        }



        /// <summary>

        /// Returns if a serialization type name is in use

        /// </summary>

        /// <param name="repository"></param>

        /// <param name="name"></param>

        /// <returns></returns>

        public async Task<bool> IsSerializationTypeNameInUse(Repository repository, string name, CancellationToken cancellation)

        {

            // Looks the name up among WebOperation items, where serialization type names are
            // stored, and reports true when at least one match comes back; only the parameters are
            // used, not this instance's state.
            var ids = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WebOperation, cancellation);

            if (ids != null && ids.Any())

            {

                return true;

            }

            return false;

        }



        /// <summary>

        /// Checks whether or not the given name is already in use with in this type of item, optionally ignoring the given item.

        /// </summary>

        /// <param name="repository"></param>

        /// <param name="ignoreItem"></param>

        /// <param name="name"></param>

        /// <param name="cancellation"></param>

        /// <returns></returns>

        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)

        {

            var itemList = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WebOperation, cancellation);



            // True when some item has the name, unless the only match is ignoreItem itself.
            // Example: matches with IDs {5} and ignoreItem ID 5 give false; matches {5, 7} give
            // true; with ignoreItem null any match gives true.
            return itemList.Length > 0 && (ignoreItem == null || itemList.Any(o => o.ID != ignoreItem.ID));

        }



        /// <summary>

        /// Gets the Operation ID

        /// </summary>

        public ItemID EISGWOperationID

        {

            get

            {

                // Converts the stored eisgwoperationnum column into an ItemID of type
                // WebOperation.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WebOperation, dataObject.eisgwoperationnum);

            }



        }



        public static Task<EISSerializationType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)

        {

            return repository.TryGetRepositoryItemAsync<EISSerializationType>(id, cancellation);

        }



        public static EISSerializationType FromName(Repository repository, string name)

        {

            // Returns the first SerializationTypeEntity item that matches the name, or null when
            // none does.
            if (repository.TryGetFirstItem<EISSerializationType>(name, RepositoryItemType.SerializationTypeEntity, out EISSerializationType wo))

            {

                return wo;

            }

            return null;

        }



        public override Task<string> GetDisplayNameAsync()

        {

            // The display name is the linked operation's name, so showing this item triggers an
            // operation lookup.
            return this.GetSerializationTypeAsync( CancellationToken.None);

        }



        /// <summary>
        /// The caller supplies an already created operation, and only its database ID is stored,
        /// which links the new rule to it. The steps run in a fixed order: fill the data object,
        /// create the item through the factory, call OnCreated, add it to the repository, then
        /// return it.
        /// </summary>
        internal static async Task<EISSerializationType> CreateAsync(Repository repository, EISSerializationTypeOperation operation, string targetNamespace, EISMessageItemTypeFormat msgFormat, CancellationToken cancellation)

        {

            RepositoryItemData itemData = new RepositoryItemData();

            eisserializationrule dobj = new eisserializationrule()

            {

                eisserliznrulenum = repository.AllocateNewID(RepositoryItemType.SerializationTypeEntity),

                eisgwoperationnum = operation.ID.DatabaseID,

                formattype = (long)msgFormat,

                eisgwnamespace = targetNamespace

            };

            // msgFormat is stored twice: as the formattype number and as a bit set in flags,
            // starting from whatever value the new data object's flags hold.
            dobj.flags = FlagUtility.SetFlag(dobj.flags, msgFormat, true);

            itemData.AddDataObject(dobj);

            itemData.SetProperty("CanConfigure", true);



            var svc = await RepositoryItemFactory.CreateAsync <EISSerializationType>(repository, RepositoryItemType.SerializationTypeEntity, itemData, cancellation);

            svc.OnCreated();

            await repository.AddRepositoryItemAsync(svc);

            return svc;

        }



        internal void DetachEISWebOperation(EISSerializationTypeOperation eisGWWebOperation)

        {

            // When RemoveChild reports failure, an exception is thrown and OnWebOperationDetached
            // is not reached.
            if (!this.Repository.RelationshipManager.RemoveChild(this, eisGWWebOperation, RelationshipKeys.EIS.SerializationType.SerializationTypeOperation))

            {

                throw new Exception(string.Format("There is no serialization type of this name. {0}", eisGWWebOperation.Name));

            }

            OnWebOperationDetached(eisGWWebOperation);

        }



        internal static async Task DeleteAsync(EISSerializationType serializationType)

        {

            var repo = serializationType.Repository;

            // Descendants are copied into an array before removal begins, so removing items does
            // not alter the sequence being looped over; they are removed one at a time, and the
            // serialization type itself goes last.
            var decendants = serializationType.GetDecendants().ToArray();

            foreach (var d in decendants)

            {  

                await repo.RemoveRepositoryItemAsync(d);

            }

            await repo.RemoveRepositoryItemAsync(serializationType);

        }



        public event EventHandler<WeboperationEventArgs> WeboperationAttached;



        protected void OnWebOperationAttached(EISSerializationTypeOperation eisGWWebOperation)

        {

        }



        public event EventHandler<WeboperationEventArgs> WeboperationDetached;



        protected void OnWebOperationDetached(EISSerializationTypeOperation eisGWWebOperation)

        {

        }



        #endregion Methods



        #region Overrides



        /// <summary>
        /// After the base handling, the temporary IDs are replaced with the IDs the database
        /// assigned: the rule number always, the operation number only when it is nonzero.
        /// </summary>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)

        {



            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            dataObject.eisserliznrulenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.SerializationTypeEntity, dataObject.eisserliznrulenum);

            if (dataObject.eisgwoperationnum != 0)

            {

                dataObject.eisgwoperationnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WebOperation, dataObject.eisgwoperationnum);

            }

        }



        /// <summary>
        /// Every modification, whatever the change type or property, runs the update command for
        /// the linked operation rather than for this rule; the operation is resolved synchronously
        /// through the property.
        /// </summary>
        protected override Task OnModifiedOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)

        {

            return Repository.ExecuteCommandAsync(new UpdateEISSerializationTypeOperationCommand(this.EISSerializationTypeOperation), cancellation);

        }



        /// <summary>
        /// Returns true; GetNameAsync below loads the name from the linked operation.
        /// </summary>
        public override bool NameRequiresAsync => true;
        public override async Task<string> GetNameAsync()
        {
            var temp = await GetEISSerializationTypeOperationAsync(CancellationToken.None);
            // When the operation lookup yields null, the name is an empty string rather than an
            // exception.
            if (temp == null)
                return string.Empty;
            return await temp.GetNameAsync();
        }
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            // User groups with access are this item's children under the
            // SerializationType.UserGroup relationship key.
            return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.EIS.SerializationType.UserGroup, cancellation);
        }
       
        /// <summary>
        /// Serialization types carry no XSD or XSLT references, so every ID is 0.
        /// </summary>
        public long XsdID => 0;
        public long ReplyXsdID => 0;
        public long RawReplyXsdID => 0;
        public long ReplyXsltID => 0;
        public long XsltID => 0;

        public async Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
        {
            // Returns all serialization types in the repository, not just this one, using the
            // static query without cancellation.
            return await EISSerializationType.GetAllSerializationTypesAsync(this.Repository, CancellationToken.None);
        }

        public async Task AttachUserGroupAsync(UserGroup userGroup)
        {
            // Both items must belong to the same repository object; otherwise a localized
            // ArgumentException is thrown before anything is linked.
            if (this.Repository != userGroup.Repository)
                throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_REPOSITORY_WARNING", userGroup.Name, this.Name));

            // An ArgumentException follows if the relationship manager does not add the link; the
            // attached event is raised only after a successful add.
            if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.EIS.SerializationType.UserGroup, CancellationToken.None))
                throw new ArgumentException(Strings.GetString("STR_RC_ATTACH_USER_WARNING", this.Name, userGroup.Name));

            OnUserGroupAttached(userGroup);
        }
        public async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            
            // Mirrors AttachUserGroupAsync: an ArgumentException is thrown when the removal fails,
            // and the detached event fires only after a successful removal.
            if (!await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.EIS.SerializationType.UserGroup, CancellationToken.None))
                throw new ArgumentException(string.Format("STR_RC_DETACH_USER_WARNING", this.Name, userGroup.Name));

            OnUserGroupDetached(userGroup);
        }
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        protected void OnUserGroupAttached(UserGroup usergroup)
        {
            // Handlers run synchronously on the caller's thread; with no subscribers nothing
            // happens.
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }


        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        protected void OnUserGroupDetached(UserGroup usergroup)
        {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup));
        }

        #endregion Overrides

    }
}
