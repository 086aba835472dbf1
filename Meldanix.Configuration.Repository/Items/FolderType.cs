/*
 * Wraps a folder type row as a repository item and turns its flag columns into boolean properties.
 * Those flags are checked in two columns, foldertypeflags and flags2, while IsAutoFolderable comes
 * from item data instead. Related folder templates and keyword types are fetched through the
 * repository's relationship manager or its full item lists. Each sync property blocks on the
 * matching async call through AsyncUtils.RunSynchronously.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Core.Workflow.Common.Flags;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.FolderType)]
    public class FolderType : RepositoryItem<foldertype>
    {
        /// <summary>
        /// Because Obsolete is set as an error, code can only get a FolderType from
        /// RepositoryItemFactory.CreateAsync and not with `new`.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public FolderType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, foldertype.Columns.FOLDERTYPENUM, foldertype.Columns.FOLDERTYPENAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// These accessors tie FOLDERTYPENUM to foldertypenum and FOLDERTYPENAME to foldertypename
        /// for the base class.
        /// </summary>
        private static readonly Func<foldertype, long> fnGetID = o => o.foldertypenum;
        private static readonly Action<foldertype, long> fnSetID = (o, v) => { o.foldertypenum = v; };

        private static readonly Func<foldertype, string> fnGetName = o => o.foldertypename;
        private static readonly Action<foldertype, string> fnSetName = (o, v) => { o.foldertypename = v; };

        public bool IsWorkflowType
        {
            // WorkflowFolder and ManagedByWorkflow are separate bits in foldertypeflags, so a type
            // may have either one without the other.
            get { return dataObject.foldertypeflags.IsFlagSet(FolderTypeFlags.WorkflowFolder); }
        }

        public bool IsManaged
        {
            get { return dataObject.foldertypeflags.IsFlagSet(FolderTypeFlags.ManagedByWorkflow); }
        }

        public bool IsFolderTemplRestricted
        {
            // Restricted and DocumentTracking are checked in flags2, not in foldertypeflags.
            get { return dataObject.flags2.IsFlagSet(FolderTypeFlags2.Restricted); }
        }

        public bool IsDocumentTracking
        {
            get { return dataObject.flags2.IsFlagSet(FolderTypeFlags2.DocumentTracking); }
        }

        public IEnumerable<FolderTemplate> RestrictedFolderTemplates
        {
            get
            {
                // A restricted type returns only the templates linked to it by the FolderTemplate
                // relationship; an unrestricted one returns every folder template in the
                // repository.
                if (IsFolderTemplRestricted)
                {
                    return AsyncUtils.RunSynchronously(() => Repository.RelationshipManager.GetChildrenAsync<FolderTemplate>(this, RelationshipKeys.Common.FolderType.FolderTemplate, CancellationToken.None));
                }
                else
                {
                    return AsyncUtils.RunSynchronously(() => Repository.GetAllItemsAsync<FolderTemplate>(RepositoryItemType.FolderTemplate));
                }
            }
        }

        public bool IsAutoFolderable
        {
            // Unlike the flag properties, this is read by the "isAutoFolderable" key from
            // RepositoryItemData, not from the row.
            get { return RepositoryItemData.GetProperty<bool>("isAutoFolderable", false); }
        }

        public static Task<RepositoryItemList<FolderType>> GetFolderTypesAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<FolderType>(RepositoryItemType.FolderType);
        }

        #region Static Methods

        /// <summary>
        /// Retrieves a folder type based on the 
        /// given id, returns null if none are found.
        /// </summary>
        public static FolderType FromID(Repository repository, ItemID id)
        {
            // Blocks the calling thread until FromIDAsync completes.
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id));
        }

        public static Task<FolderType> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation = default(CancellationToken))
        {
            // Uses the repository's Try lookup, so an unknown ID does not throw here.
            return repository.TryGetRepositoryItemAsync<FolderType>(id, cancellation);
        }

        #endregion Static Methods

        #region Exposed Methods

        public IEnumerable<KeywordType> AssignedKeywordTypes
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetAssignedKeywordTypesAsync(CancellationToken.None));
            }
        }

        public Task<IEnumerable<KeywordType>> GetAssignedKeywordTypesAsync(CancellationToken cancellation)
        {
            // Keyword types are found through the FolderType-to-KeywordType relationship key on
            // this item, and not from any column.
            return Repository.RelationshipManager.GetChildrenAsync<KeywordType>(this, RelationshipKeys.Common.FolderType.KeywordType, cancellation);
        }

        #endregion Exposed Methods
    }
}
