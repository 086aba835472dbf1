using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Commands.EISMessaging;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for one XSLT transformation, scoped under the message item type whose number
    /// it stores; edits are pushed to the repository as update commands.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISMsgItemTransformation)]
    [RepositoryItemScopedTo(RepositoryItemType.EISMessageItemType)]
    public class EISMsgItemTransformation : RepositoryItem<eismsgitemtrnsfrm>, IEISMessageItemTypeScope,
        IXMLConfigRepositoryItem
    {
        #region BindingEvents

        /// <remarks>
        ///     Making these event fields public is easily misused; care should be taken
        ///     when invoking the event since other subscribers will also be notified.
        ///     Consider moving this logic within a protected method.
        /// </remarks>
        /// <note>
        ///     We don't want these to be a single event because we don't want events to be fired all the time
        ///     if the user enters data into more than a couple of textboxes
        /// </note>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs TransformationName =
                PropertyHelper.CreateEventArg<EISMsgItemTransformation, string>(o => o.TransformationName);

            public static readonly PropertyChangedEventArgs TargetMsgItemTypeID =
                PropertyHelper.CreateEventArg<EISMsgItemTransformation, long>(o => o.TargetMsgItemTypeID);
        }

        #endregion

        /// <summary>
        /// Pending XSLT content set through SetXSLTData; it stays null until then and is cleared
        /// again after every repository save.
        /// </summary>
        private string _newXsltData;
        /// <summary>
        /// Returned by the XSD and reply ID properties, which have no meaning for a transformation.
        /// </summary>
        private const long defaultID = -1;

        public EISMsgItemTransformation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismsgitemtrnsfrm.Columns.EISMSGITEMTRFMNUM,
                eismsgitemtrnsfrm.Columns.XSLTBLOBNAME)
        {
        }

        #region API

        public EISMessageItemType EISMessageItemType
        {
            // Blocks the calling thread until the parent lookup completes; prefer
            // GetEISMessageItemTypeAsync from async code.
            get { return AsyncUtils.RunSynchronously(() => GetEISMessageItemTypeAsync(CancellationToken.None)); }
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            var scopeParent = await GetEISMessageItemTypeAsync(cancellation);
            // An unresolved parent and a stored parent number of None both give an empty scope
            // rather than a list holding an invalid ID.
            if (scopeParent == null || EISMessageItemTypeID == ItemID.None)
            {
                return ScopedToIdList.Empty;
            }

            return new ScopedToIdList(EISMessageItemTypeID);
        }

        public bool IsOrphaned()
        {
            // True when the repository links this item to no message item type, whatever parent
            // number the data object stores.
            return !GetParents(RepositoryItemType.EISMessageItemType).Any();
        }

        /// <summary>
        ///     Retrieves the ID of the EISMessageItemType for which this transformation is mapped.
        /// </summary>
        /// <returns>Returns the EISMESSAGEITEMTYPENUM.</returns>
        public ItemID EISMessageItemTypeID
        {
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessageItemType, dataObject.eismsgitemtypenum); }
        }

        public override Task<string> GetDisplayNameAsync()
        {
            if (IsDirty)
            {
                // The trailing asterisk marks unsaved changes, including pending XSLT data set
                // through SetXSLTData.
                return Task.FromResult(TransformationName + " *");
            }

            return Task.FromResult(TransformationName);
        }

        public string TransformationName
        {
            get { return dataObject.xsltblobname; }
            set
            {
                // The name is compared case-sensitively under the current culture, so a change of
                // case alone counts as a modification.
                SetDataObjectProperty(dataObject.xsltblobname, value, StringComparison.CurrentCulture,
                    v => { dataObject.xsltblobname = v; }, BindingEventArgs.TransformationName);
            }
        }

        /// <summary>
        ///     Retrieves the EISMB XSLT Blob Database ID.
        /// </summary>
        /// <returns>Returns the XSLTBLOBNUM.</returns>
        public long XsltID
        {
            get { return dataObject.xsltblobnum; }
        }

        /// <summary>
        ///     Retrieves the EISMSGITEMTRFMNUM from the database.
        /// </summary>
        /// <returns></returns>
        public long TransformationID
        {
            get { return dataObject.eismsgitemtrfmnum; }
        }

        public long TargetMsgItemTypeID
        {
            get { return dataObject.targeteismsgitemtypenum; }
            set
            {
                SetDataObjectProperty(dataObject.targeteismsgitemtypenum, value,
                    v => { dataObject.targeteismsgitemtypenum = v; }, BindingEventArgs.TargetMsgItemTypeID);
            }
        }

        /// <summary>
        ///     Retrieves the Data to be used for a new XSLT.
        /// </summary>
        /// <returns>Returns the pending XSLT Data.</returns>
        public string PendingXsltData
        {
            get { return _newXsltData; }
        }

        /// <summary>
        ///     Not used by MessagingStudio.  MessageItemTransformations do not have an xsdid.
        /// </summary>
        public long XsdID
        {
            get { return defaultID; }
        }

        /// <summary>
        ///     Not used by MessagingStudio.  MessageItemTransformations do not have an replyxsdid.
        /// </summary>
        public long ReplyXsdID
        {
            get { return defaultID; }
        }

        /// <summary>
        ///     Not used by MessagingStudio.  MessageItemTransformations do not have an rawreplyxsdid.
        /// </summary>
        public long RawReplyXsdID
        {
            get { return defaultID; }
        }

        /// <summary>
        ///     Not used by MessagingStudio.  MessageItemTransformations do not have an replyxsltid.
        /// </summary>
        public long ReplyXsltID
        {
            get { return defaultID; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs on every modification, so each property change queues another update command for
        /// this item.
        /// </summary>
        protected override async Task OnModifiedOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            await Repository.ExecuteCommandAsync(new UpdateEISMessageItemTransformationCommand(this), cancellation);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // The base handler runs first; the pending data is cleared only after it completes.
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            // now that the _newXsltData has been saved to the db, reset the newXsltData to null, since we don't need to
            // support saving it again
            _newXsltData = null;
            // Reassigns the name the data object already holds. Because the value is unchanged, no
            // modification should be raised.
            TransformationName = dataObject.xsltblobname;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Creates a new transformation.
        /// </summary>
        /// <remarks>
        ///     Since RepositoryItem no longer has a default constructor we can't mock this class, this is test method is needed
        ///     for unit testing purposes.
        /// </remarks>
        internal static async Task<EISMsgItemTransformation> CreateAsync(Repository repository, EISMessageItemType eisMessageItemType,
            string msgItemTypeXFormationName, CancellationToken cancellation, ItemID SelectedTargetMsgItemTypeID)
        {
            // The new item starts with XSLT blob number 0 and a freshly allocated ID; the name is
            // stored as given, without a uniqueness check here.
            var repositoryItemData = new RepositoryItemData();
            var dataObject = new eismsgitemtrnsfrm
            {
                eismsgitemtrfmnum = repository.AllocateNewID(RepositoryItemType.EISMsgItemTransformation),
                eismsgitemtypenum = eisMessageItemType.ID.DatabaseID,
                xsltblobname = msgItemTypeXFormationName,
                xsltblobnum = 0,
                targeteismsgitemtypenum = SelectedTargetMsgItemTypeID.DatabaseID,
            };


            repositoryItemData.AddDataObject(dataObject);
            repositoryItemData.SetProperty(RepositoryPropertyIDs.CanConfigure, true);

            var eisMsgItemTypeTransformation = await RepositoryItemFactory.CreateAsync<EISMsgItemTransformation>(repository, RepositoryItemType.EISMsgItemTransformation,
                repositoryItemData, cancellation);
            // OnCreated runs before the item is added to the repository, so the item is already
            // marked as created when the repository first sees it.
            eisMsgItemTypeTransformation.OnCreated();
            await repository.AddRepositoryItemAsync(eisMsgItemTypeTransformation);
            return eisMsgItemTypeTransformation;
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository,
            IEnumerable<ItemID> msgItemTypeIDList,
            RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            // Only the first ID in msgItemTypeIDList is searched; any later IDs are ignored. An
            // empty list passes the default ItemID to FromIDAsync. Names are compared ignoring
            // case and culture, so "Map" and "MAP" collide.
            var xFormations = (await (await EISMessageItemType.FromIDAsync(repository, msgItemTypeIDList.FirstOrDefault(), cancellation))
                .GetDecendantsAsync(new[] { RepositoryItemType.EISMsgItemTransformation }, cancellation))
                .Select(rp => rp as EISMsgItemTransformation)
                .Where(xFormation =>
                    string.Equals(xFormation.TransformationName, name, StringComparison.InvariantCultureIgnoreCase));

            // The query is lazy, so each Any call re-runs the filter. The null test can never be
            // true, because Where does not return null.
            if (xFormations == null || !xFormations.Any())
            {
                return false;
            }

            // if ignoreItem is null, then this is likely a create, so we want the names to be unique
            if (ignoreItem == null)
            {
                // With no item to exclude, any match counts, so a create cannot reuse an existing
                // name.
                return true;
            }

            // this operation was changing the number so we're ignoring the original item
            return xFormations.Any(o => o.ID != ignoreItem.ID);
        }

        public Task<EISMessageItemType> GetEISMessageItemTypeAsync(CancellationToken cancellation)
        {
            return EISMessageItemType.FromIDAsync(Repository, EISMessageItemTypeID, cancellation);
        }

        /// <summary>
        /// Does nothing when the parent cannot be resolved: the item is then neither detached nor
        /// removed from the repository.
        /// </summary>
        internal static async Task DeleteAsync(EISMsgItemTransformation _xFormation)
        {
            var repo = _xFormation.Repository;
            var msgItemTypeParent = await _xFormation.GetEISMessageItemTypeAsync(CancellationToken.None);

            if (msgItemTypeParent != null)
            {
                // Detaching only when the parent still lists the transformation avoids detaching
                // an item twice.
                if (msgItemTypeParent.Transformations.Contains(_xFormation))
                {
                    await msgItemTypeParent.DetachTransformationAsync(_xFormation);
                }
                await repo.RemoveRepositoryItemAsync(_xFormation);
            }
        }

        /// <summary>
        /// Sets the Data to be used for a new XSLT.
        /// </summary>
        /// <param name="pendingXSLTData">Data to set the XSLT content to.</param>
        public void SetXSLTData(string pendingXSLTData)
        {
            _newXsltData = pendingXSLTData;
            // Marks the item dirty without raising a property change, so the new data is written
            // on the next repository save.
            SetIsDirty(true);
        }

        public static Task<RepositoryItemList<EISMsgItemTransformation>> GetAllMessageItemTransformationsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<EISMsgItemTransformation>(RepositoryItemType.EISMsgItemTransformation, cancellation);
        }

        public async Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
        {
            return await GetAllMessageItemTransformationsAsync(Repository, CancellationToken.None);

        }

        #endregion
    }
}
