using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>Represents an EIS Message Item Type XPath Repository Item.</summary>
    [RepositoryItemAttribute(RepositoryItemType.EISMessageItemTypeXPath)]
    [RepositoryItemScopedToAttribute(RepositoryItemType.EISMessageItemType)]
    public class EISMessageItemTypeXPath : RepositoryItem<eismsgitemxpath>, IEISMessageItemTypeScope
    {
        /// <summary>
        /// The expression text comes from the item data property "Expression", not from the data
        /// object. These three fields cache it lazily until the next save.
        /// </summary>
        private string _pendingExpression;
        private string _savedExpression;
        private bool _xpathExpressionLoaded;
        private const string EXPRESSION_PROP_NAME = "Expression";

        /// <summary>
        /// Bit values stored in the item's flags column.
        /// </summary>
        public enum Flags : long
        {
            IgnoreNamespaces = 0x1
        }

        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs MsgItemTypeXPathName = PropertyHelper.CreateEventArg<EISMessageItemTypeXPath, string>(o => o.MessageItemTypeXPathName);
            public static readonly PropertyChangedEventArgs MsgItemTypeXPathExpression = PropertyHelper.CreateEventArg<EISMessageItemTypeXPath, string>(o => o.MessageItemTypeXPath);
            public static readonly PropertyChangedEventArgs MsgItemTypeXPathFlagValue = PropertyHelper.CreateEventArg<EISMessageItemTypeXPath, long>(o => o.MsgItemTypeXPathFlagValue);
            public static readonly PropertyChangedEventArgs MsgItemTypeExpressionBlobNum = PropertyHelper.CreateEventArg<EISMessageItemTypeXPath, long>(o => o.MessageItemTypeExpressionBlobNum);
            
        }

        public EISMessageItemTypeXPath(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismsgitemxpath.Columns.EISMSGITEMXPTHNUM, eismsgitemxpath.Columns.XPATHNAME)
        {
        }


        /// <summary>
        /// Returns whether or not the specified name is already in use on the specified EISMessageItemType
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="msgItemTypeID">The message item type to inspect.</param>
        /// <param name="ignoreItem">The item to ignore checking for.</param>
        /// <param name="name">The name to look for.</param>
        /// <param name="cancellation">The cancellation.</param>
        public static async Task<bool> IsNameInUseAsync(Repository repository, ItemID msgItemTypeID, RepositoryItem ignoreItem, string name, System.Threading.CancellationToken cancellation)
        {
            EISMessageItemType msgItemType = await EISMessageItemType.FromIDAsync(repository, msgItemTypeID, cancellation);
            // Each descendant is cast with "as", so any item that is not an XPath becomes null and
            // would throw when its name is read in the filter.
            var results = (await msgItemType.GetDecendantsAsync(RepositoryItemType.EISMessageItemTypeXPath, cancellation)).Select(rp => rp as EISMessageItemTypeXPath)
                .Where(msgItemTypeXPath => string.Equals(msgItemTypeXPath.MessageItemTypeXPathName, name, StringComparison.InvariantCultureIgnoreCase));
            // The name is reported in use only if some match is not ignoreItem. An item renamed to
            // its own name, even with different case, therefore passes.
            return results != null && results.Any() && (ignoreItem == null || results.Any(o => o.ID != ignoreItem.ID));
        }


        /// <summary>
        /// Maps an item type ID to an EIS Message Item Type XPath.
        /// </summary>
        /// <param name="repository">The repository to query from.</param>
        /// <param name="id">The XPath to find.</param>
        public static Task<EISMessageItemTypeXPath> FromIDAsync(Repository repository, ItemID id)
        {
            return repository.TryGetRepositoryItemAsync<EISMessageItemTypeXPath>(id);
        }
        
        /// <summary>
        /// The EIS message item type that owns this XPath.
        /// </summary>
        public EISMessageItemType EISMessageItemType 
        {
            get 
            {
                return AsyncUtils.RunSynchronously(() => GetEISMessageItemTypeAsync(System.Threading.CancellationToken.None));
            }
        }

        public Task<EISMessageItemType> GetEISMessageItemTypeAsync(System.Threading.CancellationToken cancellation)
        {
            return EISMessageItemType.FromIDAsync(this.Repository, EISMessageItemTypeID, cancellation);
        }

        /// <summary>
        /// Get the EIS message item type ID.
        /// </summary>
        public ItemID EISMessageItemTypeID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessageItemType, dataObject.eismsgitemtypenum);
            }
        }

        /// <summary>
        /// The string to show in the UI.
        /// </summary>
        public override Task<string> GetDisplayNameAsync()
        {
            if (IsDirty)
                return Task.FromResult(this.MessageItemTypeXPathName + " *");
            else
                return Task.FromResult(MessageItemTypeXPathName);
        }

        /// <summary>
        /// Gets the name of this EIS Message Item Type Xpath.
        /// </summary>
        public string XpathName
        {
            get
            {
                // Blocks on GetDisplayNameAsync, so this returns the display form, including the "
                // *" suffix while the item is dirty, not the bare name.
                return GetDisplayNameAsync().Result;
            }
        }

        /// <summary>
        /// Gets or sets the name of this EIS Message Item Type Xpath.
        /// </summary>
        public string MessageItemTypeXPathName
        {
            get
            {
                return dataObject.xpathname;
            }
            set 
            {
                this.SetDataObjectProperty(dataObject.xpathname, value, StringComparison.CurrentCulture,
                    v => { dataObject.xpathname = v; }, BindingEventArgs.MsgItemTypeXPathName);
            }
        }

        /// <summary>
        /// Gets or sets the Xpath expression associated with this EIS Message Item Type Xpath.
        /// </summary>
        public string MessageItemTypeXPath
        {
            get
            {
                return dataObject.eisxpath;
            }
            set
            {
                this.SetDataObjectProperty(dataObject.eisxpath, value, StringComparison.CurrentCulture,
                    v => { dataObject.eisxpath = v; }, BindingEventArgs.MsgItemTypeXPathExpression);
            }
        }

        /// <summary>
        /// Get the eismessageitemxpthnum of this Message Item Type Xpath.
        /// </summary>
        public long MessageItemTypeXPathID
        {
            get
            {
                return dataObject.eismsgitemxpthnum;
            }
        }
   
        public bool IgnoreNamespaces
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, Flags.IgnoreNamespaces);
            }
            set 
            {
               // Only the IgnoreNamespaces bit is changed and any other bits are kept, e.g. flags
               // 0x2 with the value true gives 0x3.
               MsgItemTypeXPathFlagValue = FlagUtility.SetFlag(dataObject.flags, Flags.IgnoreNamespaces, value);
            }
        }
        /// <summary>
        /// Get or set the property Flag value to use with the MessageItemTypeXPath for this item.
        /// </summary>
        public long MsgItemTypeXPathFlagValue
        {
            get
            {
                return dataObject.flags;
            } 
            set
            {
                this.SetDataObjectProperty(dataObject.flags, value, 
                    v => { dataObject.flags = v; }, BindingEventArgs.MsgItemTypeXPathFlagValue);
                // Raises a second notification by member name, in addition to the one sent through
                // SetDataObjectProperty.
                OnPropertyChanged(nameof(MsgItemTypeXPathFlagValue));
            }
        }

        public string CurrentExpression
        {
            get
            {
                // The first read loads the saved copy from the item data, and the pending copy too
                // unless an edit is already pending.
                // Later reads return the cached value until a save resets it.
                if (!_xpathExpressionLoaded)
                {
                    string pending = _pendingExpression;
                    loadXPathExpressionFromServer();
                    if (pending != null)
                        _pendingExpression = pending;
                }

                return _savedExpression;
            }
        }

        /// <summary>
        /// Gets or sets the edited (unsaved) XPath expression
        /// </summary>
        public string PendingExpression
        {
            get
            {
                // The load is skipped if a pending value was already set, so a load cannot
                // overwrite an unsaved edit. A null or empty pending value still triggers a load,
                // and the load replaces it with the stored expression.
                if (!_xpathExpressionLoaded && string.IsNullOrEmpty(_pendingExpression))
                {
                    loadXPathExpressionFromServer();
                }

                return _pendingExpression;
            }
            set
            {
                if (!string.Equals(_pendingExpression, value, StringComparison.InvariantCulture))
                {
                    _pendingExpression = value;
                    // Setting the blob number to -1 marks the stored expression blob as superseded
                    // and makes the item dirty through SetDataObjectProperty. Setting the same
                    // text again, compared by ordinal-like invariant comparison, does nothing.
                    this.MessageItemTypeExpressionBlobNum = -1;
                }
            }
        }

        /// <summary>
        /// Get or set the MessageItemTypeXPathExpression value to use with the MessageItemTypeXPath for this item.
        /// </summary>
        public long MessageItemTypeExpressionBlobNum
        {
            get
            {
                return dataObject.expressionblobnum;
            }
            set
            {
                this.SetDataObjectProperty(dataObject.expressionblobnum, value,
                    v => { dataObject.expressionblobnum = v; }, BindingEventArgs.MsgItemTypeExpressionBlobNum);
            }
        }

        /// <summary>
        /// Get the scoped to associated with an EISMessageItemTypeXPath Object.
        /// Implementation of IScope interface.
        /// </summary>
        /// <returns>Scoped to associated with the calling EISMessageItemTypeXPath Object</returns>
        public async Task<ScopedToIdList> GetScopedToAsync(System.Threading.CancellationToken cancellation)
        {
            EISMessageItemType eisMsgItemType = await GetEISMessageItemTypeAsync(cancellation);
            // The scope is empty when the owner is missing or the stored ID resolves to
            // ItemID.None; otherwise it is that single owning type.
            if (eisMsgItemType == null || EISMessageItemTypeID == ItemID.None)
            {
                return ScopedToIdList.Empty;
            }
            else
            {
                return new ScopedToIdList(EISMessageItemTypeID);
            }
        }

        public bool IsOrphaned()
        {
            return !this.GetParents(RepositoryItemType.EISMessageItemType).Any();
        }

        #region Creation/Deletion

        /// <summary>
        /// Create an XPath Item
        /// </summary>
        internal static async Task<EISMessageItemTypeXPath> CreateAsync(Repository repository, EISMessageItemType eisMessageItemType, string messageItemTypeXPathName, string XPath, long newFlags, System.Threading.CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            // Unlike PendingExpression, the XPath is written straight into the data object's
            // eisxpath field. expressionblobnum is left at its default.
            var eisaapMsgItemXPathObj = new eismsgitemxpath()
            {
                eismsgitemxpthnum = repository.AllocateNewID(RepositoryItemType.EISMessageItemTypeXPath),
                eismsgitemtypenum = eisMessageItemType.ID.DatabaseID,
                xpathname = messageItemTypeXPathName,
                flags = newFlags,
                eisxpath = XPath
            };
            itemData.AddDataObject(eisaapMsgItemXPathObj);
            itemData.SetProperty(nameof(CanConfigure), true);

            EISMessageItemTypeXPath messageItemTypeXPath = await Items.Helpers.RepositoryItemFactory.CreateAsync<EISMessageItemTypeXPath>(repository, RepositoryItemType.EISMessageItemTypeXPath, itemData, cancellation);
            messageItemTypeXPath.OnCreated();
            await repository.AddRepositoryItemAsync(messageItemTypeXPath);
            return messageItemTypeXPath;
        }

        internal static async Task DeleteAsync(EISMessageItemTypeXPath messageItemTypeXPath)
        {
            Repository repos = messageItemTypeXPath.Repository;
            EISMessageItemType msgItemType = await messageItemTypeXPath.GetEISMessageItemTypeAsync(System.Threading.CancellationToken.None);
            if (msgItemType != null)
            {
                // Detaching first removes the XPath from its owner's XPaths collection; only then
                // is it removed from the repository.
                if (msgItemType.XPaths.Contains(messageItemTypeXPath))
                    msgItemType.DetachXPath(messageItemTypeXPath);
                await repos.RemoveRepositoryItemAsync(messageItemTypeXPath);
            }
        }
        #endregion

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, System.Threading.CancellationToken cancellation)
        {
            return this.Repository.ExecuteCommandAsync(new UpdateEISMessageItemTypeXPathCommand(this), cancellation);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // The base save handling runs before the caches are reset, so the next read reloads
            // the expression as it stands after the save.
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            _pendingExpression = null;
            _savedExpression = null;
            _xpathExpressionLoaded = false;
        }

        private void loadXPathExpressionFromServer()
        {
            // A missing property loads as an empty string, so after a load both copies are
            // non-null.
            string expr = RepositoryItemData.GetProperty(EXPRESSION_PROP_NAME, string.Empty);
            _savedExpression = expr;
            _pendingExpression = expr;

            _xpathExpressionLoaded = true;
        }
    }
}
