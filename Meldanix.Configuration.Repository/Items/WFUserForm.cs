/*
 * Models a workflow user form as a repository item scoped to a lifecycle and backed by a wfform
 * row, whose flags, path and item number columns describe where the form is stored. Property
 * setters pass through SetDataObjectProperty with a matching BindingEventArgs entry, and any
 * change to an existing form issues an UpdateWFUserFormCommand. CreateAsync fills a new row,
 * builds the item through RepositoryItemFactory and adds it to the repository, while copies go
 * through AddWFUserFormCommand and a CopyContext. After a repository save, the lifecycle scope is
 * remapped to its updated database ID.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using static Meldanix.Configuration.Repository.Items.Helpers.PropertyHelper;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.WFUserForm)]
    [RepositoryItemScopedTo(RepositoryItemType.WFLifeCycle)]
    public class WFUserForm :
        RepositoryItem<wfform>,
        ILifeCycleScope
    {
        /// <summary>
        /// Obsolete with error set to true, so direct construction fails to compile. The two column
        /// names and the four static delegates let the base class read and write formnum and
        /// formname generically.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFUserForm(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData, wfform.Columns.FORMNUM, wfform.Columns.FORMNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <inheritdoc/>
        public ItemID LifeCycleID
        {
            // The raw scope column holds the lifecycle's database number, and here it is turned
            // into a WFLifeCycle ItemID. The setter stores the value back into the same column.
            get => GetDataObjectPropertyAsItemID(RepositoryItemType.WFLifeCycle, dataObject.scope);
            set => SetDataObjectProperty(
                dataObject.scope,
                value,
                v => dataObject.scope = v,
                BindingEventArgs.LifeCycleID);
        }

        /// <summary>
        /// The lifecycle this item is defined on.
        /// </summary>
        /// <seealso cref="LifeCycleID"/>
        public WFLifeCycle LifeCycle => WFLifeCycle.FromID(Repository, LifeCycleID);

        /// <inheritdoc cref="LifeCycle"/>
        public Task<WFLifeCycle> GetLifeCycleAsync(CancellationToken cancellation = default) =>
            WFLifeCycle.FromIDAsync(Repository, LifeCycleID, cancellation);

        /// <summary>
        /// The physical location of the form file. It can be stored either on the database via <see cref="HtmlFormDocId"/> or on the file system via <see cref="PathToFile"/>.
        /// </summary>
        public UserFormLocation FormLocationType
        {
            // AttachToDocument takes precedence and gives ImaTable. In every other case LocalFile
            // is returned, whether or not IsLocalFile is set.
            get => FlagUtility.IsFlagSet(dataObject.flags, WfFormFlags.AttachToDocument)
                    ? UserFormLocation.ImaTable
                    : (FlagUtility.IsFlagSet(dataObject.flags, WfFormFlags.IsLocalFile)
                            ? UserFormLocation.LocalFile
                            : UserFormLocation.LocalFile);

            set
            {
                // Both location bits are cleared first so that at most one is set afterwards. For
                // example, flags with both bits set and value ImaTable end with only
                // AttachToDocument set, and all other bits are left unchanged.
                var uselocalflag = dataObject.flags & ~(long)(WfFormFlags.IsLocalFile | WfFormFlags.AttachToDocument); // clear flags

                switch (value)
                {
                    case UserFormLocation.LocalFile:
                        uselocalflag |= (long)WfFormFlags.IsLocalFile;
                        break;
                    case UserFormLocation.ImaTable:
                        uselocalflag |= (long)WfFormFlags.AttachToDocument;
                        break;
                    // Any other enum value leaves flags untouched and skips SetDataObjectProperty
                    // entirely.
                    default:
                        return;
                }

                SetDataObjectProperty(
                    dataObject.flags,
                    uselocalflag,
                    v => dataObject.flags = v,
                    BindingEventArgs.FormLocationType);
            }
        }

        /// <summary>
        /// The file path (LocalFile only).
        /// </summary>
        public string PathToFile
        {
            get => dataObject.pathtofile;
            set => SetDataObjectProperty(
                dataObject.pathtofile,
                value,
                StringComparison.Ordinal,
                v => dataObject.pathtofile = v,
                BindingEventArgs.PathToFile);
        }

        /// <summary>
        /// The Doc Id that contains the form (ImaTable only).
        /// </summary>
        public long HtmlFormDocId
        {
            get => dataObject.itemnum;
            set => SetDataObjectProperty(
                dataObject.itemnum,
                value,
                v => dataObject.itemnum = v,
                BindingEventArgs.HtmlFormDocId);
        }

        /// <inheritdoc/>
        public Task<bool> IsOrphanedAsync()
        {
            // Since the 'scope' of this user item is actually
            // the life cycle item (which is also its parent),
            // it's never considered orphaned
            return Task.FromResult(false);
        }

        /// <inheritdoc/>
        public WFScopeType ScopeType => WFScopeType.None;

        /// <inheritdoc/>
        public Task<ScopedToIdList> GetScopedToAsync( CancellationToken cancellation )
        {
            // A null or None lifecycle gives an empty list. Otherwise the list holds just the
            // lifecycle ID.
            if ( (LifeCycleID == null) || (LifeCycleID == ItemID.None) )
                return Task.FromResult(ScopedToIdList.Empty);

            return Task.FromResult(new ScopedToIdList(LifeCycleID));
        }

        /// <inheritdoc/>
        public async Task<ILifeCycleScope> CopyAsync( WFLifeCycle toLifeCycle, CopyContext context )
        {
            // Starts from this form's name and makes it unique among user forms of the target
            // lifecycle, then delegates to the named overload.
            var name = await GetNameAsync();
            var toScope = toLifeCycle;
            var newName = await CreateUniqueNameAsync(Repository, toLifeCycle, name, CancellationToken.None);
            return await CopyAsync( toScope, newName, context );
        }

        /// <inheritdoc/>
        public async Task<ILifeCycleScope> CopyAsync( WFLifeCycle toLifeCycle, string name, CopyContext context )
        {
            // If this form was already copied within the same context, that earlier copy is
            // returned instead of adding a second form.
            if ( context.TryGetNewItem(this, out WFUserForm newItem) )
            {
                return newItem;
            }

            var addParams = new AddWFUserFormCommand( name, toLifeCycle?.ID );
            await Repository.ExecuteCommandAsync( addParams );

            var newUserForm = addParams.UserForm;
            // The source-to-copy pair is recorded in the context before any properties are copied,
            // so later lookups in this context find the new form.
            await context.AddAsync( this, newUserForm );

            // Copy form
            newUserForm.FormLocationType = this.FormLocationType;
            // Both PathToFile and HtmlFormDocId are copied whatever the location type is, so the
            // copy also keeps the value of the location that is not in use.
            newUserForm.PathToFile = this.PathToFile;
            newUserForm.HtmlFormDocId = this.HtmlFormDocId;

            return newUserForm;
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, the scope is replaced with the ID that GetUpdatedDatabaseIDAsync
            // reports for the lifecycle, so it points at the lifecycle's post-save database ID.
            // configversion is then set back to 0.
            dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WFLifeCycle, dataObject.scope);
            dataObject.configversion = 0;
        }

        #region Creation and Retrieval

        internal static async Task<WFUserForm> CreateAsync(Repository repository, string name, ItemID scopeID, CancellationToken cancellation)
        {
            // A None scope is stored as 0. pathtofile starts as an empty string rather than null,
            // and the form number comes from the repository's ID allocator.
            var dbItem = new wfform
            {
                formnum = repository.AllocateNewID(RepositoryItemType.WFUserForm),
                formname = name,
                scope = scopeID == ItemID.None ? 0 : scopeID.DatabaseID,
                pathtofile = string.Empty
            };

            var item_data = new RepositoryItemData();
            item_data.AddDataObject(dbItem, string.Empty);

            // The factory builds the item from the single wfform data object. OnCreated is called
            // on it before the repository adds it.
            var userform = await RepositoryItemFactory.CreateAsync<WFUserForm>(repository, RepositoryItemType.WFUserForm, item_data, cancellation);
            userform.OnCreated();

            await repository.AddRepositoryItemAsync(userform);

            return userform;
        }

        internal static Task DeleteAsync(WFUserForm userForm)
        {
            return userForm.Repository.RemoveRepositoryItemAsync(userForm);
        }

        #endregion

        #region Data access functions (delegates)

        private static readonly Func<wfform, long> fnGetID = o => o.formnum;
        private static readonly Action<wfform, long> fnSetID = (o, v) => o.formnum = v;

        private static readonly Func<wfform, string> fnGetName = o => o.formname;
        private static readonly Action<wfform, string> fnSetName = (o, v) => o.formname = v;

        #endregion

        #region Helper Methods

        public static Task<RepositoryItemList<WFUserForm>> GetUserFormsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WFUserForm>( RepositoryItemType.WFUserForm );
        }

        private static Task<string> CreateUniqueNameAsync(
            Repository repository,
            WFLifeCycle lifeCycle,
            string startingName,
            CancellationToken cancellation)
        {
            // Generated names are capped at 50 characters and checked for uniqueness within the
            // given lifecycle. A null lifecycle passes a null scope ID.
            const int maxNameLength = 50;
            return RepositoryUtils.CreateUniqueNameAsync(repository, RepositoryItemType.WFUserForm,
                lifeCycle?.ID, maxNameLength, startingName, cancellation);
        }

        #endregion

        #region Binding Event Args
        /// <summary>
        /// Each entry names one property through an expression, and that property's setter hands it
        /// to SetDataObjectProperty.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs LifeCycleID = CreateEventArg<WFUserForm, ItemID>(o => o.LifeCycleID);
            public static readonly PropertyChangedEventArgs FormLocationType = CreateEventArg<WFUserForm, UserFormLocation>(o => o.FormLocationType);
            public static readonly PropertyChangedEventArgs PathToFile = CreateEventArg<WFUserForm, string>(o => o.PathToFile);
            public static readonly PropertyChangedEventArgs HtmlFormDocId = CreateEventArg<WFUserForm, long>(o => o.HtmlFormDocId);
        };
        #endregion

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change to an existing form sends a full UpdateWFUserFormCommand for this item,
            // whichever property changed.
            return Repository.ExecuteCommandAsync(new UpdateWFUserFormCommand(this), cancellation);
        }

        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            var result = new ValidationResultImpl();

            // The checks depend on location type and exclude each other, so at most one warning is
            // added: an empty or null path for LocalFile, or a document ID of 0 or below for
            // ImaTable.
            if (FormLocationType == UserFormLocation.LocalFile && StringUtils.IsNullOrEmpty(PathToFile))
            {
                result.AddIssue(new UserFormConfigurationIssue(Strings.GetString("STR_RC_LOCATION_IS_NOT_CONFIGURED"), ValidationIssueSeverity.Warning));
            }
            else if (FormLocationType == UserFormLocation.ImaTable && HtmlFormDocId <= 0)
            {
                result.AddIssue(new UserFormConfigurationIssue(Strings.GetString("STR_RC_HTML_DOCUMENT_IS_NOT_CONFIGURED"), ValidationIssueSeverity.Warning));
            }

            return Task.FromResult<IValidationResult>(result);
        }
    }
}
