/*
 * Represents a web-operation item holding a serialization type's name, canonical name and flags,
 * plus the category and object it refers to, all in an eisgwoperation data object with optional
 * eisgwopitem keyword rows stored under the "OPITEMS" key. CreateAsync allocates an ID, builds the
 * data object, stamps each keyword row with the new operation number, then creates the item
 * through RepositoryItemFactory and adds it to the repository. The category decides which
 * repository item type ObjectID refers to, and GetCategoryObjectNameAsync uses that to load the
 * referenced item's display name. Changes to an existing item run
 * UpdateEISSerializationTypeOperationCommand.
 */
using Meldanix.Common;

using Meldanix.Common.Core.Configuration;

using Meldanix.Common.Core.OnBaseStudio;

using Meldanix.Common.Core.Repository;

using Meldanix.Common.Core.Repository.Items;

using Meldanix.Configuration.Repository.Commands.EISMessaging;

using Meldanix.Configuration.Repository.Items.Helpers;

using System;

using System.Collections.Generic;


using System.Linq;

using System.Threading;

using System.Threading.Tasks;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items

{
    /// <summary>
    /// Registered as the WebOperation item type, the same type EISSerializationType links to
    /// through its eisgwoperationnum column.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WebOperation)]
    public class EISSerializationTypeOperation : RepositoryItem<eisgwoperation>

    {

        #region Constructors



        /// <summary>
        /// The Obsolete error flag makes direct construction a compile error; items are built
        /// through RepositoryItemFactory.CreateAsync, as CreateAsync below does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]

        public EISSerializationTypeOperation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)

            : base(repository, itemType, itemData, eisgwoperation.Columns.EISGWOPERATIONNUM, eisgwoperation.Columns.WEBOPERATIONNAME)

        {

        }



        #endregion Constructors



        #region Binding



        public class BindingEventArgs : RepositoryItemBindingEventArgs

        {

            public static readonly System.ComponentModel.PropertyChangedEventArgs EISSerializationTypeName = PropertyHelper.CreateEventArg<EISSerializationTypeOperation, string>(o => o.EISSerializationTypeName);

            public static readonly System.ComponentModel.PropertyChangedEventArgs CanonicalName = PropertyHelper.CreateEventArg<EISSerializationTypeOperation, string>(o => o.CanonicalName);

        }



        #endregion Binding



        #region Properties
        /// <summary>

        /// Gets/Sets the name of the operation <para />

        /// changes the value stored in EisGwOperation.weboperationname

        /// </summary>

        public string EISSerializationTypeName

        {

            get

            {

                return dataObject.weboperationname;

            }

            set

            {

                // A serialization type's name is stored here; EISSerializationType reads and
                // writes it through its SerializationTypeName property.
                SetDataObjectProperty(dataObject.weboperationname, value, StringComparison.CurrentCulture, v => dataObject.weboperationname = v, BindingEventArgs.EISSerializationTypeName);

            }

        }



        /// <summary>

        /// Gets/Sets the namespace assigned to the serialization type

        /// </summary>

        public string CanonicalName

        {

            get { return dataObject.canonicalname; }

            // EISSerializationType.SerializationTypeCanonicalName reads and writes this value
            // through the linked operation.
            set { SetDataObjectProperty(dataObject.canonicalname, value, StringComparison.CurrentCulture, v => dataObject.canonicalname = v, BindingEventArgs.CanonicalName); }

        }



        /// <summary>

        /// Gets if the serialization has keywords

        /// </summary>

        public bool HasKeywords

        {

            get

            {

                // True when at least one eisgwopitem row is stored under the OPITEMS key.
                return this.RepositoryItemData.GetDataObjects<eisgwopitem>("OPITEMS").Any();

            }

        }



        /// <summary>

        /// Gets the keywords

        /// </summary>



        public IEnumerable<eisgwopitem> Keywords
        {

            get

            {

                // Returns null, not an empty sequence, when no keyword rows exist, so callers must
                // check for null; when rows exist they are fetched twice, once by HasKeywords and
                // once here.
                if (HasKeywords)

                    return this.RepositoryItemData.GetDataObjects<eisgwopitem>("OPITEMS");



                return null;

            }

        }



        /// <summary>

        /// Gets the category type for the operation for SERIALIZATION TYPE or REDACTION TEMPLATE

        /// </summary>

        public EISCategoryName Category

        {

            get

            {

                // The objecttype column is cast directly to EISCategoryName, so a stored number
                // with no matching member yields an unnamed enum value that matches no case below.
                return (EISCategoryName)dataObject.objecttype;

            }

        }

        public bool IsDocumentObject

        {

            get

            {

                // Document, DocumentType, DocService and Event count as document objects; every
                // other category, srdoc included, gives false.
                switch (Category)

                {

                    case EISCategoryName.Document:

                    case EISCategoryName.DocumentType:

                    case EISCategoryName.DocService:

                    case EISCategoryName.Event:

                        return true;

                }



                return false;

            }

        }



        public bool IsWorkViewObject

        {

            get

            {



                // Only the srdoc category is treated as a WorkView object.
                return Category == EISCategoryName.srdoc;

            }

        }



        /// <summary>

        /// Gets the document object ID for SERIALIZATION TYPE or REDACTION TEMPLATE

        /// </summary>

        public long ObjectID

        {

            get

            {

                return dataObject.objectid;

            }

        }



        /// <summary>

        /// Gets sub object id value for SERIALIZATION TYPE or REDACTION TEMPLATE

        /// </summary>

        public long SubObjectID

        {

            get

            {

                return dataObject.subobjectid;

            }

        }



        /// <summary>

        /// Gets the category item name.  <para />

        /// This value may be empty if the item cannot be found in the repository.

        /// </summary>

        public NotifyTaskCompletion<string> CategoryObjectNameAsync

        {

            // Each read starts a new name lookup wrapped in a new NotifyTaskCompletion, so
            // repeated reads repeat the repository query.
            get { return new NotifyTaskCompletion<string>(GetCategoryObjectNameAsync(CancellationToken.None)); }

        }

        /// <summary>
        /// Gets the value of internal datafield Flags.
        /// </summary>
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }

        }

        #endregion Properties



        #region Methods

        /// <summary>

        /// creates a new serialization type operation

        /// </summary>

        /// <param name="repository"></param>

        /// <returns></returns>

        internal static async Task<EISSerializationTypeOperation> CreateAsync(Repository repository, string canoncialName, string displayName,

            long objectType, long objectID, long subobjectID,

            IEnumerable<eisgwopitem> operationItemList, SerializationTypeSource source,

            CancellationToken cancellation)
        {

            // The new operation starts at version 1 with flags 4, before the optional Content
            // Composer bit is added.
            RepositoryItemData itemData = new RepositoryItemData();

            eisgwoperation dobj = new eisgwoperation()

            {

                eisgwoperationnum = repository.AllocateNewID(RepositoryItemType.WebOperation),

                eisgwversion = 1,

                weboperationname = displayName,

                canonicalname = canoncialName,

                flags = 4,

                objecttype = objectType,

                objectid = objectID,

                subobjectid = subobjectID,

            };
            // Only the ContentComposer source adds the ContentComposerSerialization bit; every
            // other source keeps the initial flags.
            if (source == SerializationTypeSource.ContentComposer)
                dobj.flags = Meldanix.Workflow.Shared.FlagUtility.SetFlag(dobj.flags, EISGWOperationFlags.ContentComposerSerialization, true);

            itemData.AddDataObject(dobj);



            // Keyword rows are optional; a null or empty list adds no OPITEMS rows to the item
            // data.
            if (operationItemList != null && operationItemList.Any())

            {

                foreach (var item in operationItemList)

                {

                    // Each row is linked to the new operation by setting its eisgwoperationnum
                    // before the rows are added to the item data.
                    item.eisgwoperationnum = dobj.eisgwoperationnum;

                }



                itemData.AddDataObjects(operationItemList, "OPITEMS");

            }

            itemData.SetProperty("CanConfigure", true);



            // OnCreated runs on the created item before it is added to the repository, the same
            // order EISSerializationType.CreateAsync follows.
            var serOp = await RepositoryItemFactory.CreateAsync <EISSerializationTypeOperation>(repository, RepositoryItemType.WebOperation, itemData, cancellation);



            serOp.OnCreated();



            await repository.AddRepositoryItemAsync(serOp);




            return serOp;

        }



        internal static void Delete(EISSerializationTypeOperation webOperation)

        {

            

        }



        public static Task<RepositoryItemList<EISSerializationTypeOperation>> GetAllOperationsAsync(Repository repository)

        {

            // Returns every WebOperation item; this overload passes no cancellation token.
            return repository.GetAllItemsAsync<EISSerializationTypeOperation>(RepositoryItemType.WebOperation);

        }



        public static Task<EISSerializationTypeOperation> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)

        {

            return repository.TryGetRepositoryItemAsync<EISSerializationTypeOperation>(id, cancellation);

        }



        public static EISSerializationTypeOperation FromName(Repository repository, string name)

        {

            // Returns the first WebOperation item matching the name, or null when none does.
            if (repository.TryGetFirstItem<EISSerializationTypeOperation>(name, RepositoryItemType.WebOperation, out EISSerializationTypeOperation wo))

            {

                return wo;

            }

            return null;

        }



        private async Task<string> GetCategoryObjectNameAsync(CancellationToken cancellation)

        {

            ItemID objId = null;

            // Maps the category to the repository type that ObjectID refers to: Document and
            // DocService to Document, Event to Event, srdoc to WorkView. DocumentType and any
            // other category leave objId null, giving an empty name.
            switch (Category)

            {

                case EISCategoryName.Document:

                case EISCategoryName.DocService:

                    objId = new ItemID(RepositoryItemType.Document, ObjectID);

                    break;

                case EISCategoryName.Event:

                    objId = new ItemID(RepositoryItemType.Event, ObjectID);

                    break;

                case EISCategoryName.srdoc:

                    objId = new ItemID(RepositoryItemType.WorkView, ObjectID);

                    break;

            }



            if (objId != null)

            {

                // An ID that does not resolve to an item gives an empty name rather than an error,
                // as the property summary states.
                var obj = await this.Repository.TryGetRepositoryItemAsync<IRepositoryItem>(objId, cancellation);

                if (obj != null)

                {

                    return await obj.GetDisplayNameAsync();

                }

            }

            return string.Empty;

        }



        /// <summary>

        /// Checks whether or not the given name is already in use with in this type of item, optionally ignoring the given item.

        /// </summary>

        /// <param name="repository"></param>

        /// <param name="webServiceIDList">list of items to ignore</param>

        /// <param name="ignoreItem"></param>

        /// <param name="name"></param>

        /// <param name="cancellation"></param>

        /// <returns></returns>

        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> webServiceIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation)

        {

            // Unlike the serialization-type version, this also passes webServiceIDList to the
            // repository search. The result is true when any match exists whose ID differs from
            // ignoreItem, or when any match exists and ignoreItem is null.
            var itemList = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WebOperation, webServiceIDList, cancellation);



            return itemList.Length > 0 && (ignoreItem == null || itemList.Any(o => o.ID != ignoreItem.ID));

        }

        #endregion Methods



        #region Overrides



        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)

        {

            // Only modifications of an existing item run the update command here;
            // EISSerializationType runs the same command for its linked operation from its own
            // modifications.
            return Repository.ExecuteCommandAsync(new UpdateEISSerializationTypeOperationCommand(this), cancellation);

        }



        #endregion Overrides

        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // Does nothing extra on refresh and returns an already completed task.
            return Task.CompletedTask;
        }

        #region Schema



        public event EventHandler SchemaChanged;



        private void OnSchemaChanged()

        {

            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var e = SchemaChanged;

            if (e != null)

            {

                e(this, EventArgs.Empty);

            }

        }



        #endregion Schema



    }
}
