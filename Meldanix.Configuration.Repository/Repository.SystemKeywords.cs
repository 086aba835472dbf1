/*
 * Builds the repository's built-in keyword types in two groups and records IDs allocated when a
 * repository is saved. For each group, InitializeSystemKeywordsAsync wraps a localized name, a
 * data type and a fixed ID in a keytypetable record and hands it to RepositoryItemFactory. The
 * resulting KeywordType items go to _systemKeywordTypeList or _workItemPropertyList.
 * PostRepositorySaveContext turns an item's pre-save ID into its current database ID. It checks
 * the IDs allocated during the save first, then asks the repository, and otherwise keeps the ID it
 * was given. RepositoryCommandData is an abstract base for command payloads, created either from a
 * command type or from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Class that represents a repository configuration to perform administrative actions.
    /// </summary>
    public abstract partial class Repository : System.ComponentModel.INotifyPropertyChanged, Meldanix.Common.Core.Repository.IRepository, Meldanix.Common.Core.Repository.Services.ILicenseService, Meldanix.Common.Core.Studio.Services.IService, Meldanix.Configuration.Repository.IRepositoryTest, System.IDisposable
    {
        /// <summary>
        /// Types of callbacks to invoke for a repository property
        /// </summary>
        public enum CallBackType
        {
            /// <summary>
            /// Callback called after the property has been modified
            /// </summary>
            Modified,

            /// <summary>
            /// Callback called after the multi repository property has changed
            /// for at least one item contained in this repository
            /// </summary>
            IsUsedInMultipleLocationChanged
        }

        /// <summary>
        /// Creates the system keyword types and the work item property keyword types of this Repository.
        /// </summary>
        public async Task InitializeSystemKeywordsAsync(CancellationToken cancellation)
        {
            // Each element has the same property names and types, so the compiler infers one
            // anonymous type for the whole array. Name comes from Strings.GetString with a
            // resource key, DataType sets how values are typed, and ID supplies the number stored
            // in the database.
            var items = new[]
            {
                new
                {
                    Name = Strings.GetString("STR_DOCUMENT_DATE"),
                    DataType = KeywordDataType.Date,
                    ID = SystemKeywordTypeID.DocumentDate
                },
                new
                {
                    Name = Strings.GetString("STR_RC_DATESTORED"),
                    DataType = KeywordDataType.DateTime,
                    ID = SystemKeywordTypeID.DateStored
                },
                new
                {
                    Name = Strings.GetString("STR_DOCUMENT_HANDLE"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.DocumentHandle
                },
                new
                {
                    Name = Strings.GetString("STR_RC_DOCUMENTNAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.DocumentName
                },
                new
                {
                    Name = Strings.GetString("STR_RC_DOCUMENTTYPE"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.DocumentType
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ENTRY_TO_QUEUE_DATE"),
                    DataType = KeywordDataType.Date,
                    ID = SystemKeywordTypeID.WorkflowEntryToQueueDate
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ASSIGNEDTO"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.WorkflowAssignedTo
                },
                new
                {
                    Name = Strings.GetString("STR_RC_REVISION_STAMP_TEXT2"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.WorkflowRevision
                },
                new
                {
                    Name = Strings.GetString("STR_RC_VERSION"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.WorkflowVersion
                },
                new
                {
                    Name = Strings.GetString("STR_RC_BATCHNUMBER2"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.WorkflowBatchNumber
                },
                new
                {
                    Name = Strings.GetString("STR_OS_AUTHOR_NAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.DocumentAuthor
                },
                new
                {
                    Name = Strings.GetString("STR_OS_FILE_PATH"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.FilePath
                },
                new
                {
                    Name = Strings.GetString("STR_OS_FILE_NAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.FileName
                }
            };
            // Items are created one at a time and each is awaited before the next, so the list
            // order matches the array order. If a creation throws, the items already added stay in
            // the list, because nothing here removes them.
            foreach (var item in items)
            {
                // The database row takes the fixed number from ID.DatabaseID. The data type is
                // stored as the numeric value of the KeywordDataType enum, cast to long.
                var keyTypeData = new FenteLor.keytypetable
                {
                    keytypenum = item.ID.DatabaseID,
                    keytype = item.Name,
                    datatype = (long)item.DataType
                };
                var itemData = new RepositoryItemData();
                itemData.AddDataObject(keyTypeData, "");
                // The factory receives this repository as the owner, plus the prepared row data,
                // and returns the item typed as KeywordType.
                var temp = await RepositoryItemFactory.CreateAsync<KeywordType>(this, RepositoryItemType.KeywordType, itemData, cancellation);
                // Nothing here clears the list or checks for an existing entry, so each call to
                // this method appends another full set of thirteen items.
                _systemKeywordTypeList.Add(temp);
            }

            // Second group, built the same way but collected into _workItemPropertyList. The
            // entry-to-queue-date and assigned-to entries reuse the resource keys of the first
            // group with different IDs. Two keywords can therefore show the same name while their
            // database numbers differ.
            var disallowSetValueItems = new[]
            {
                new
                {
                    Name = Strings.GetString("STR_RC_CONTENTTYPE"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.ContentType
                },
                new
                {
                    Name = Strings.GetString("STR_RC_CONTENTCLASS"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.ContentClass
                },
                new
                {
                    Name = Strings.GetString("STR_RC_CURRENT_QUEUE_ID"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.CurrentQueueID
                },
                new
                {
                    Name = Strings.GetString("STR_RC_CURRENT_QUEUE_NAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.CurrentQueueName
                },
                new
                {
                    Name = Strings.GetString("STR_RC_PRIORITY"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.Priority
                },
                new
                {
                    Name = Strings.GetString("STR_OS_OWNER_NAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.OwnedBy
                },
                new
                {
                    Name = Strings.GetString("STR_RC_OWNERSHIP_STATUS"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.OwnershipStatus
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ENTRY_TO_QUEUE_DATE"),
                    DataType = KeywordDataType.Date,
                    ID = SystemKeywordTypeID.EntryToQueueDate
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ASSIGNEDTO"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.AssignedTo
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ITEMTYPEID"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.ItemTypeID
                },
                new
                {
                    Name = Strings.GetString("STR_RC_ITEMID"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.ItemID
                },
                new
                {
                    Name = Strings.GetString("STR_OS_CURRENT_LIFECYCLE_ID"),
                    DataType = KeywordDataType.Numeric,
                    ID = SystemKeywordTypeID.CurrentLifeCycleID
                },
                new
                {
                    Name = Strings.GetString("STR_OS_CURRENT_LIFECYCLE_NAME"),
                    DataType = KeywordDataType.String,
                    ID = SystemKeywordTypeID.CurrentLifeCycleName
                }
            };
            // Same creation steps as the first loop, and the same sequential order. Only the
            // destination list differs.
            foreach (var item in disallowSetValueItems)
            {
                var keyTypeData = new FenteLor.keytypetable
                {
                    keytypenum = item.ID.DatabaseID,
                    keytype = item.Name,
                    datatype = (long)item.DataType
                };
                var itemData = new RepositoryItemData();
                itemData.AddDataObject(keyTypeData, "");
                var temp = await RepositoryItemFactory.CreateAsync<KeywordType>(this, RepositoryItemType.KeywordType, itemData, cancellation);
                _workItemPropertyList.Add(temp);
            }
        }
    }

    /// <summary>
    /// Passed along after a repository save so code can look up the new database IDs of items whose
    /// IDs changed during that save.
    /// </summary>
    public class PostRepositorySaveContext
    {
        private readonly Repository _repository;
        /// <summary>
        /// Starts as an empty sequence. The setter can replace it with null, which
        /// TryGetAllocatedDatabaseID treats the same as having no entries.
        /// </summary>
        private IEnumerable<SaveRepositoryResults.AllocatedIDInfo> _originalAllocatedIDs;
        /// <summary>
        /// Stays null until the internal setter assigns it; the constructor does not set it.
        /// </summary>
        private IEnumerable<RepositoryItem> _newItemList;

        internal PostRepositorySaveContext(Repository repository)
        {
            _repository = repository;
            _originalAllocatedIDs = Enumerable.Empty<SaveRepositoryResults.AllocatedIDInfo>();
        }

        /// <summary>
        /// Internal, so only this assembly can supply or read the old-to-new ID pairs.
        /// </summary>
        internal IEnumerable<SaveRepositoryResults.AllocatedIDInfo> AllocatedIDs
        {
            get { return _originalAllocatedIDs; }
            set { _originalAllocatedIDs = value; }
        }

        public IEnumerable<RepositoryItem> NewItemList
        {
            get { return _newItemList; }
            internal set { _newItemList = value; }
        }

        /// <summary>
        /// Resolves in three steps. For example, if the allocated IDs hold {Type = KeywordType,
        /// OldID = 5, NewID = 120}, then a call with (KeywordType, 5) returns 120 without asking
        /// the repository. If no pair matches, the repository is asked. If it also returns null, 5
        /// comes back unchanged.
        /// </summary>
        public async Task<long> GetUpdatedDatabaseIDAsync(RepositoryItemType itemType, long currentID)
        {
            long databaseID;
            if (!TryGetAllocatedDatabaseID(itemType, currentID, out databaseID))
            {
                // Runs with CancellationToken.None, so a caller of this method cannot cancel the
                // repository lookup.
                long? updatedID = await _repository.TryGetUpdatedDatabaseIDAsync(itemType, currentID, CancellationToken.None);
                if (!updatedID.HasValue)
                {
                    // A missing update means the ID is still valid as it is, so the caller always
                    // receives a usable number.
                    databaseID = currentID;
                }
                else
                {
                    databaseID = updatedID.Value;
                }
            }
            return databaseID;
        }

        private bool TryGetAllocatedDatabaseID(RepositoryItemType itemType, long currentID, out long databaseID)
        {
            bool found = false;
            // The out parameter must be assigned on every path. 0 is only a placeholder, and the
            // caller ignores it when false is returned.
            databaseID = 0L;
            if (_originalAllocatedIDs != null)
            {
                // Both the item type and the old ID must match, since the same number can be
                // allocated for different item types. The sequence is scanned in full on each
                // call, and when pairs repeat, the first match wins.
                var info = _originalAllocatedIDs.Where(aii => aii.Type == itemType && aii.OldID == currentID).FirstOrDefault();
                if (info != null)
                {
                    databaseID = info.NewID;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Base for repository command payloads, built on the same data container that items use.
    /// </summary>
    public abstract class RepositoryCommandData : RepositoryItemData
    {
        protected RepositoryCommandData(RepositoryCommandType commandType)
        {
        }

        /// <summary>
        /// Passes the reader to the RepositoryItemData constructor, which reads the payload from
        /// XML.
        /// </summary>
        protected RepositoryCommandData(XmlReader xmlReader) : base(xmlReader)
        {
        }
    }
}
