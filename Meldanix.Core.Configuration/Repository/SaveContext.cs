using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Workflow.Tasks;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository
{
    /// <summary>
    /// Used to handle the saving of objects to the database. The class will manage committing
    /// and refreshing the caches and database IDs.
    /// </summary>
    public partial class SaveContext
    {
        /// <summary>
        /// Contains the information about a given allocated database ID
        /// </summary>
        public class AllocatedIDInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SaveContext.AllocatedIDInfo"/> class
            /// </summary>
            /// <param name="repositoryItemType">The type of the repository item that be saved using the allocated database ID</param>
            /// <param name="clientDatabaseID">The database ID on the client that the item was assiged</param>
            /// <param name="databaseID">The allocated database ID that the client is then supposed to use when saving the item.</param>
            /// <param name="scope">Some IDs are considered scope for other IDs and using a different scope will cause save failures</param>
            public AllocatedIDInfo(RepositoryItemType repositoryItemType, long clientDatabaseID, long databaseID, long scope)
            {
                RepositoryItemType = repositoryItemType;
                ClientDatabaseID = clientDatabaseID;
                DatabaseID = databaseID;
                Scope = scope;
            }

            /// <summary>
            /// Gets the type of the repository item that be saved using the allocated database ID
            /// </summary>
            public RepositoryItemType RepositoryItemType { get; private set; }

            /// <summary>
            /// Gets the database ID on the client that the item was assiged
            /// </summary>
            public long ClientDatabaseID { get; private set; }

            /// <summary>
            /// Gets allocated database ID that the client is then supposed to use when saving the item.
            /// </summary>
            public long DatabaseID { get; private set; }

            /// <summary>
            /// Gets the scope that the ID must be created in. Some IDs are considered 'scope' for other IDs, for example, the Group ID when 
            /// trying to save a DocumentType object. While the ID returned from the AllocateIDIfRequired gets replaced when IDs are saved
            /// the scope will not change and the client refreshing cache will fail.
            /// </summary>
            public long Scope { get; private set; }
        }

        private readonly Session _session;
        private readonly DatabaseContext _dbContext;
        private readonly RepositoryDataAccess _repositoryDataAccess;
        /// <summary>
        /// Data-access instances are cached per type, and RepositoryDataAccess is always present
        /// under its own type.
        /// </summary>
        private readonly Dictionary<Type, DataAccessBase> _type2DataAccess = new Dictionary<Type, DataAccessBase>();
        /// <summary>
        /// The key pairs item type and client ID, because client IDs are only unique within an item
        /// type.
        /// </summary>
        private readonly Dictionary<KeyValuePair<RepositoryItemType, long>, long> _dbid2AllocatedDatabaseID = new Dictionary<KeyValuePair<RepositoryItemType, long>, long>();
        private readonly List<AllocatedIDInfo> _allocatedIDList = new List<AllocatedIDInfo>();
        private TransactionScope _transaction;
        private readonly DateTime _createdDateTime;
        private readonly Dictionary<ItemID, long> _itemID2GraphicalStyleID = new Dictionary<ItemID, long>();
        private readonly Dictionary<KeyValuePair<long, long>, long> _lifeCycleShape2GraphicalStyleID = new Dictionary<KeyValuePair<long, long>, long>();
        /// <summary>
        /// Cached by allocated database class ID, never by client ID.
        /// </summary>
        private readonly Dictionary<long, WVClass> _allocatedWVClasses = new Dictionary<long, WVClass>();
        /// <summary>
        /// Attribute lists are cached per class ID after the first database load and then changed
        /// in memory.
        /// </summary>
        private readonly Dictionary<long, List<IAttribute>> _allocatedWVAttributes = new Dictionary<long, List<IAttribute>>();
        private readonly Dictionary<ItemID, ITaskConfiguration> _taskId2TaskConfiguration = new Dictionary<ItemID, ITaskConfiguration>();
        private readonly System.Version _studioVersion;
        private readonly long _studioVersionAsInt32;
        /// <summary>
        /// Simple data access is cached per type and never cleared for the life of the context.
        /// </summary>
        private readonly Dictionary<Type, ISimpleDataAccess> dbClassTypeDict = new Dictionary<Type, ISimpleDataAccess>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveContext"/> class
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="studioVersion">The studio version</param>
        public SaveContext(Session session, System.Version studioVersion)
        {
            _session = session;
            _dbContext = new DatabaseContext(this.Session.DataSourceName);

            _repositoryDataAccess = new RepositoryDataAccess(session);
            _type2DataAccess.Add(typeof(RepositoryDataAccess), _repositoryDataAccess);
            // The creation time comes from the database clock, not the local machine clock, so all
            // items saved through this context share the server's time.
            _createdDateTime = _repositoryDataAccess.GetDatabaseDateTime();
            _studioVersion = studioVersion;
            // The studio version is packed once here. Both the original Version and the packed
            // form stay fixed for the context's lifetime.
            _studioVersionAsInt32 = StudioCommonUtils.CreateStudioVersionAsPackedInt32(studioVersion);
        }

        /// <summary>
        /// Gets the session that this context is using
        /// </summary>
        public Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Gets the IDs that the context has allocated during its life cycle
        /// </summary>
        public IEnumerable<AllocatedIDInfo> AllocatedIDs
        {
            get { return _allocatedIDList; }
        }

        internal IEnumerable<WVClass> AllocatedWVClasses
        {
            get { return _allocatedWVClasses.Values; }
        }

        /// <summary>
        /// Gets the currently active transaction. If there is no active transaction the null is returned.
        /// </summary>
        public TransactionScope TransactionScope
        {
            get { return _transaction; }
        }

        ///<summary> Gets the Dictionary of currently allocated graphical style id'sfor items </summary>
        public Dictionary<ItemID, long> AllocatedGraphicalStyleIDList
        {
            get
            {
                return _itemID2GraphicalStyleID;
            }
        }

        ///<summary> Gets the Dictionary of Currently allocate graphical style ID's for life cycle shapes </summary>
        public Dictionary<KeyValuePair<long, long>, long> AllocatedGraphicalStyleIDsforLifeCycleShapes
        {
            get
            {
                return _lifeCycleShape2GraphicalStyleID;
            }
        }

        /// <summary>
        /// Gets the time on the database at which this context was created
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return _createdDateTime; }
        }


        /// <summary>
        /// Gets the collection of refreshable configurations mapped to the respective id's
        /// </summary>
        public Dictionary<ItemID, ITaskConfiguration> TasksToRefreshConfiguration
        {
            get { return _taskId2TaskConfiguration; }
        }

        /// <summary>
        /// Gets the <see cref="Version"/> of the OnBase Studio that is creating this context
        /// </summary>
        public System.Version StudioVersion
        {
            get { return _studioVersion; }
        }

        /// <summary>
        /// Gets the <see cref="OnBaseStudio.StudioVersion"/> of the OnBase Studio that is creating this context
        /// This number is the applications versions represented using <see cref="OnBaseStudio.StudioVersion"/>
        /// </summary>
        public long StudioVersionAsInt32
        {
            get { return _studioVersionAsInt32; }
        }

        /// <summary>
        /// Gets an instance of the <see cref="DataAccessBase"/> type. If a <see cref="TransactionScope"/> does not exist
        /// then an instance of the data access will be created and returned. If there is an active <see cref="TransactionScope"/>
        /// then a instance of the data access will be created and returned that will use database command objects created off the 
        /// transaction.
        /// </summary>
        /// <typeparam name="Tdataaccess">The type of the data access to return an instance of.</typeparam>
        /// <returns>An instance of the requested data access</returns>
        public Tdataaccess GetDataAccess<Tdataaccess>() where Tdataaccess : DataAccessBase
        {
            // Instances are cached per type for the life of the context, or until
            // CreateTransaction or CommitTransaction clears the cache. Whether a new instance gets the transaction
            // depends on whether one was active at its first request.
            DataAccessBase dataAccess;
            var dataAccessType = typeof(Tdataaccess);
            if (!_type2DataAccess.TryGetValue(dataAccessType, out dataAccess))
            {
                if (_transaction == null)
                {
                    // The requested type must have a public constructor taking a
                    // RepositoryDataAccess. With a transaction it must also accept the
                    // TransactionScope, or Activator throws at run time.
                    dataAccess = (DataAccessBase)Activator.CreateInstance(dataAccessType, new object[] { _repositoryDataAccess });
                }
                else
                {
                    dataAccess = (DataAccessBase)Activator.CreateInstance(dataAccessType, new object[] { _repositoryDataAccess, _transaction });
                }
                _type2DataAccess.Add(dataAccessType, dataAccess);
            }

            return dataAccess as Tdataaccess;
        }

        /// <summary>
        /// Initializes the SimpleSaveDataAccessType; only when needed.
        /// </summary>
        public T GetSimpleDataAccess<T>() where T : class, ISimpleDataAccess
        {
            ISimpleDataAccess dataAccess;
            var dataAccessType = typeof(T);
            if (!dbClassTypeDict.TryGetValue(dataAccessType, out dataAccess))
            {
                // Simple data access is always built with the repository data access and the
                // shared DatabaseContext. That context follows the transaction set by
                // CreateTransaction.
                dataAccess = (ISimpleDataAccess)Activator.CreateInstance(dataAccessType, new object[] { _repositoryDataAccess, _dbContext });
                dbClassTypeDict.Add(dataAccessType, dataAccess);
            }
            return dataAccess as T;
        }

        /// <summary>
        /// Creates a transaction that will be used for each DataAccess that is returned by the GetDataAccess method
        /// </summary>
        /// <returns></returns>
        public IDisposable CreateTransaction()
        {
            // Only one transaction may be active at a time. A second transaction can be created
            // only after CommitTransaction has reset the field to null.
            if (_transaction != null)
            {
                throw new InvalidOperationException("The transaction was already created");
            }

            // The simple data-access cache is not cleared. Those objects share _dbContext, which
            // is switched to the new transaction on the next line instead.
            _transaction = _repositoryDataAccess.CreateTransaction();
            _dbContext.UseTransaction(_transaction.Transaction);

            // Data-access objects created before the transaction existed hold no transaction.
            // Clearing the cache makes later GetDataAccess calls build new instances that are
            // bound to it.
            _type2DataAccess.Clear();
            //The repository data access doesn't need to use a transaction so add it back
            _type2DataAccess.Add(typeof(RepositoryDataAccess), _repositoryDataAccess);

            return _transaction;
        }

        /// <summary>
        /// Commits the transaction that was created via CreateTransaction and the transactions all associated data access with it
        /// </summary>
        public void CommitTransaction()
        {
            if (_transaction == null)
            {
                throw new InvalidOperationException("There is no active transaction");
            }

            // After the commit the field is reset to null and the data-access cache is cleared.
            // Later GetDataAccess calls then create objects without a transaction. The shared
            // database context lets go of the finished transaction by itself.
            _transaction.Commit();
            _transaction.Dispose();
            _transaction = null;
            _type2DataAccess.Clear();
            _type2DataAccess.Add(typeof(RepositoryDataAccess), _repositoryDataAccess);
        }

        ///<summary>
        /// Indicates if the item is a newly created repository item or it already exists in the database.
        /// Determines based on if the ID has been allocated.
        ///</summary>
        public bool IsNewRepositoryItem(RepositoryItemType repositoryItemType, long databaseID)
        {
            // An item counts as new only if this context allocated its database ID. IDs that came
            // in as already real, at or above -999,999, are never reported as new.
            return _allocatedIDList.Where(o => o.RepositoryItemType == repositoryItemType && o.DatabaseID == databaseID).HasItems();
        }

        /// <summary>
        /// Adds the configuration to the dictionary using the id as the key
        /// </summary>
        /// <param name="id">The identification used to refresh the configuration</param>
        /// <param name="configuration">The <see cref="ITaskConfiguration"/> representing the Client task being refreshed</param>
        public void RefreshClientTaskConfiguration(ItemID id, ITaskConfiguration configuration)
        {
            // A later call with the same ID replaces the earlier configuration, so each task is
            // refreshed once with its latest settings.
            _taskId2TaskConfiguration[id] = configuration;
        }


        #region WV Helpers

        internal IAttribute[] RemoveWVAttributeIfRequired(long classID, IAttribute newWVAttribute, WVRepositoryDataAccess dataAccess)
        {
            List<IAttribute> allWVAttributes;
            if (_allocatedWVAttributes.TryGetValue(classID, out allWVAttributes))
            {
                var oldAttribute = newWVAttribute != null ? GetSingleAttributeById(newWVAttribute.ID, allWVAttributes) : null;
                if (newWVAttribute != null && oldAttribute != null)
                {
                    allWVAttributes.Remove(oldAttribute);
                }
                _allocatedWVAttributes[classID] = allWVAttributes;
            }
            else
            {
                allWVAttributes = new List<IAttribute>();
                var dbAttributes = dataAccess.GetAllWVAttributesForClass(classID);
                if (dbAttributes.Length > 0)
                {
                    allWVAttributes.AddRange(dbAttributes);
                }

                var oldAttribute = newWVAttribute != null ? GetSingleAttributeById(newWVAttribute.ID, allWVAttributes) : null;
                if (newWVAttribute != null && oldAttribute != null)
                {
                    allWVAttributes.Remove(oldAttribute);
                }
                _allocatedWVAttributes.Add(classID, allWVAttributes);

            }

            return allWVAttributes.ToArray();
        }

        internal IAttribute[] AllocateWVAttributeIfRequired(long classID, WVRepositoryDataAccess dataAccess)
        {
            // When no new attribute is given, this only loads or returns the class's cached
            // attributes.
            return AllocateWVAttributeIfRequired(classID, null, dataAccess);
        }

        /// <summary>
        /// The first call for a class loads its attributes from the database. Later calls work only
        /// on the cached list, so database changes made after that are not seen within this
        /// context.
        /// </summary>
        internal IAttribute[] AllocateWVAttributeIfRequired(long classID, IAttribute newWVAttribute, WVRepositoryDataAccess dataAccess)
        {
            List<IAttribute> allWVAttributes;
            if (_allocatedWVAttributes.TryGetValue(classID, out allWVAttributes))
            {
                if (newWVAttribute != null)
                {
                    // An attribute with the same ID replaces the cached one, while a new ID is
                    // appended. In both cases the list holds at most one entry per ID added
                    // through here.
                    var oldAttribute = GetSingleAttributeById(newWVAttribute.ID, allWVAttributes);
                    if (oldAttribute == null)
                    {
                        allWVAttributes.Add(newWVAttribute); // not-null
                    }
                    else if (oldAttribute != null)
                    {
                        allWVAttributes.Remove(oldAttribute);
                        allWVAttributes.Add(newWVAttribute); // not-null
                    }
                }
                _allocatedWVAttributes[classID] = allWVAttributes;
            }
            else
            {
                allWVAttributes = new List<IAttribute>();
                var dbAttributes = dataAccess.GetAllWVAttributesForClass(classID);
                if (dbAttributes.Length > 0)
                {
                    allWVAttributes.AddRange(dbAttributes);
                }

                if (newWVAttribute != null)
                {
                    var oldAttribute = GetSingleAttributeById(newWVAttribute.ID, allWVAttributes);
                    if (oldAttribute == null)
                    {
                        allWVAttributes.Add(newWVAttribute); // not-null
                    }
                    else if (oldAttribute != null)
                    {
                        allWVAttributes.Remove(oldAttribute);
                        allWVAttributes.Add(newWVAttribute); // not-null
                    }
                }
                _allocatedWVAttributes.Add(classID, allWVAttributes);
            }
            // A copy is returned, so changing the array does not alter the cached attribute list.
            return allWVAttributes.ToArray();
        }

        internal WVClass GetWVClassByID(long classID)
        {
            WVClass cls;
            if (_allocatedWVClasses.TryGetValue(classID, out cls))
                return cls;

            return null;
        }


        internal WVClass AllocateWVClassIfRequired(long classID, WVRepositoryDataAccess dataAccess)
        {
            // A class not yet in the database gets a fresh rmclass whose ID is translated through
            // allocation. A client ID then maps to the same database ID as every other WVClass
            // reference in this save.
            rmclass dbClass = dataAccess.GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, classID);
            if (dbClass == null)
            {
                dbClass = new rmclass();
                dbClass.classid = AllocateIDIfRequired(RepositoryItemType.WVClass, 0, classID);
            }
            return AllocateWVClassIfRequired(dbClass);
        }

        internal bool RemoveWVClassIfRequired(long classID)
        {
            // The ID is translated first so that removal finds a class cached under its allocated
            // database ID when the caller passes the client ID.
            classID = AllocateIDIfRequired(RepositoryItemType.WVClass, 0, classID);
            if (_allocatedWVClasses.ContainsKey(classID))
            {
                _allocatedWVClasses.Remove(classID);
                return true;
            }

            return false;
        }

        internal WVClass AllocateWVClassIfRequired(rmclass dbClass)
        {
            // The rmclass is updated in place with the allocated ID, so the caller's object also
            // carries the database ID afterwards.
            dbClass.classid = AllocateIDIfRequired(RepositoryItemType.WVClass, 0, dbClass.classid);
            WVClass cls;
            if (_allocatedWVClasses.TryGetValue(dbClass.classid, out cls))
            {
                // A cached class is replaced only when the incoming row has a class name. A row
                // without a name keeps the earlier cached class, and that is what is returned.
                if (StringUtils.IsNotNullOrEmpty(dbClass.classname))
                {
                    cls = new WVClass(dbClass);
                    _allocatedWVClasses[dbClass.classid] = cls;
                }
            }
            else
            {
                cls = new WVClass(dbClass);
                _allocatedWVClasses.Add(dbClass.classid, cls);
            }
            return cls;
        }

        private IAttribute GetSingleAttributeById(long Id, List<IAttribute> currentWvAttributes)
        {
            IAttribute foundAttribute = null;
            try
            {
                // Single also throws when more than one attribute has the ID. Both that case and
                // no match end up returned as null.
                foundAttribute = currentWvAttributes.Single(x => x.ID == Id);
            }
            catch (Exception) { }
            return foundAttribute;
        }
        #endregion

        /// <summary>
        /// Allocates a database ID for the given item type. If the id is considered a client
        /// database ID (ie a negative ID under 1,000,000) then an database ID will be generated 
        /// for the given object type.
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="scope">Some IDs are considered scope for other IDs, for example, the Group ID when 
        /// trying to save a DocumentType object. While the ID returned from the AllocateIDIfRequired gets replaced when IDs are saved
        /// the scope will not change and the client refreshing cache will fail</param>
        /// <param name="id">The ID that needs to be allocated.</param>
        /// <returns>The id originally passed in if the ID isn't considered a client original, otherwise 
        /// a unquie ID for the repository item</returns>
        public long AllocateIDIfRequired(RepositoryItemType itemType, long scope, long id)
        {
            //Check if the id is not considered a client database ID id and thus should just be returned
            if (id > -1000000L) return id;

            //At this point, id has to be a client database id. First look to see if the id has alread been allocated
            long databaseID;
            var originalIDDictKey = new KeyValuePair<RepositoryItemType, long>(itemType, id);
            // Allocation is cached per item type and client ID. Asking twice for the same pair
            // returns the same database ID without generating another key. The same client ID
            // under a different item type gets its own key.
            if (_dbid2AllocatedDatabaseID.TryGetValue(originalIDDictKey, out databaseID))
            {
                //If found return the allocated id
                return databaseID;
            }

            //The ID still has not been allocated so allocated a new ID
            var rmTable = GetWVKeyGenerator(itemType);
            if (rmTable != WVTableKeys.None)
            {
                // The WorkView key name is the enum member's name in lower case, so renaming a
                // WVTableKeys member changes which key row is used.
                databaseID = KeyGenerator.GenerateKey<rmkey>(_session.DataSourceName, rmTable.ToString().ToLowerInvariant());
            }
            else
            {
                var legacyKeysTable = GetKeyGenerator(itemType);
                // For a type with no WorkView key, GetKeyGenerator throws if the type has no
                // legacy key either. The ID is then neither listed nor cached.
                databaseID = KeyGenerator.GenerateLegacyKey(_session.DataSourceName, legacyKeysTable);
            }


            //Add it so that we can check if an ID was already allocated
            //Add it at the bottom since we care about order in the returned collection and we don't for the diction or other places
            _allocatedIDList.Add(new AllocatedIDInfo(itemType, id, databaseID, scope));
            // Dictionary.Add cannot see a duplicate key here, because the same key was looked up
            // just above and not found.
            _dbid2AllocatedDatabaseID.Add(originalIDDictKey, databaseID);
            return databaseID;
        }

        /// <summary>
        /// Trying to get the allocated id, if doesnt exist return the same id
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public long TryGetAllocateID(RepositoryItemType itemType, long id)
        {
            //Check if the id is not considered a client database ID id and thus should just be returned
            if (id > -1000000L) return id;

            long databaseID;
            var originalIDDictKey = new KeyValuePair<RepositoryItemType, long>(itemType, id);
            if (_dbid2AllocatedDatabaseID.TryGetValue(originalIDDictKey, out databaseID))
            {
                return databaseID;
            }
            return id;
        }

        /// <summary>
        /// Adds an item to the graphical style ID dictionary, 
        /// this dictionary is used to fix the graphical style ID on items 
        /// that were created locally without the connection to the server
        /// </summary>
        /// <param name="itemType">Repository item type of the item</param>
        /// <param name="itemID">ID of the item that uses the graphical style</param>
        /// <param name="graphicalStyleID">ID of the graphical style</param>
        public void AddGraphicalStyleIDMapping(RepositoryItemType itemType, long itemID, long graphicalStyleID)
        {
            var key = new ItemID(itemType, itemID);
            // Indexer assignment lets a later mapping for the same item overwrite the earlier one
            // instead of throwing.
            _itemID2GraphicalStyleID[key] = graphicalStyleID;
        }

        /// <summary> 
        /// Adds an item to the graphical style ID dictionary for life cycle shapes
        /// </summary>
        /// <param name="lifeCycleID">ID of the life cycle the shape belongs to</param>
        /// <param name="shapeID">ID of the shape that uses the graphical style</param>
        /// <param name="graphicalStyleID">ID of the graphical style</param>
        public void AddLifeCycleShapeGraphicalStyleIDMapping(long lifeCycleID, long shapeID, long graphicalStyleID)
        {
            var key = new KeyValuePair<long, long>(lifeCycleID, shapeID);
            // The key is the pair of life cycle ID and shape ID, so the same shape ID in two life
            // cycles keeps separate styles.
            _lifeCycleShape2GraphicalStyleID[key] = graphicalStyleID;
        }

        /// <summary>
        /// Returning None sends allocation to the legacy key table instead. Several item types can
        /// share one WorkView key table.
        /// </summary>
        private static WVTableKeys GetWVKeyGenerator(RepositoryItemType repositoryItemType)
        {
            switch (repositoryItemType)
            {
                case RepositoryItemType.Document:
                    return WVTableKeys.DocumentSeq;

                case RepositoryItemType.WVState:
                    return WVTableKeys.State;

                case RepositoryItemType.Subject:
                    return WVTableKeys.Subject;

                case RepositoryItemType.RevertTimeOffset:
                    return WVTableKeys.TimeOffsetOption;

                case RepositoryItemType.WVKeywordType:
                    return WVTableKeys.KeywordType;

                case RepositoryItemType.WVClass:
                    return WVTableKeys.rmClass;

                case RepositoryItemType.WVLifeCycle:
                    return WVTableKeys.tb_lifecycle;

                case RepositoryItemType.LifeCycleToState:
                    return WVTableKeys.tb_lifecycletostate;

                case RepositoryItemType.LifeCycleShape:
                    return WVTableKeys.tb_lifecyclegraph;

                case RepositoryItemType.WVLifeCycleQueue:
                    return WVTableKeys.tb_lifecyclework;

                case RepositoryItemType.WVQueue:
                    return WVTableKeys.tb_work;

                case RepositoryItemType.WVTaskType:
                    return WVTableKeys.tb_tasktype;

                case RepositoryItemType.TaskQueue:
                    return WVTableKeys.TaskStatus;

                case RepositoryItemType.TaskNode:
                    return WVTableKeys.tb_workflowcontrol;

                case RepositoryItemType.WVTaskEditor:
                    return WVTableKeys.PageLayout;

                case RepositoryItemType.WVCoordinateQueue:
                    return WVTableKeys.tb_coordinatequeue;

                case RepositoryItemType.TaskGroup:
                    return WVTableKeys.tb_task;

                case RepositoryItemType.WVCoordinateQueueType:
                    return WVTableKeys.tb_coordinatequeuetype;

                case RepositoryItemType.CoordinateQueueTypePermission:
                    return WVTableKeys.tb_coordinatequeuetypepermission;

                case RepositoryItemType.WVCoordinateQueueGroup:
                    return WVTableKeys.tb_coordinatequeuegroup;

                case RepositoryItemType.WVCoordinateQueueFolder:
                    return WVTableKeys.tb_coordinatequeuefolder;

                case RepositoryItemType.CoordinateQueueGroupPermissions:
                    return WVTableKeys.tb_coordinatequeuegrouppermission;

                case RepositoryItemType.WVDocumentType:
                    return WVTableKeys.DocumentSpecification;

                case RepositoryItemType.DocumentTypeGroup:
                    return WVTableKeys.DocumentSpecificationGroup;

                case RepositoryItemType.WVDocumentTypeToScript:
                    return WVTableKeys.DocumentSpecificationToCommand;

                case RepositoryItemType.RoomTask:
                    return WVTableKeys.tb_task;

                case RepositoryItemType.DataTransferRule:
                    return WVTableKeys.tb_datatransfer;

                case RepositoryItemType.DocumentTypeFolder:
                    return WVTableKeys.DocumentFolder;

                case RepositoryItemType.DocumentTypePermissionExtension:
                    return WVTableKeys.DocumentSpecificationVersions;

                case RepositoryItemType.DocumentTypePropertyMappings:
                    return WVTableKeys.tb_documenttypepropertymap;

                case RepositoryItemType.DocumentTypeStatus:
                    return WVTableKeys.tb_documenttypepropertystatus;

                case RepositoryItemType.CaseType:
                    return WVTableKeys.TypeTable;

                case RepositoryItemType.DataSourceType:
                    return WVTableKeys.DspType;

                case RepositoryItemType.GravityScanProfile:
                    return WVTableKeys.tb_gs_profile;

                case RepositoryItemType.GravityScanProfileDestinations:
                    return WVTableKeys.tb_gs_profiledestinations;

                case RepositoryItemType.GravityScanProfileDocumentTypes:
                    return WVTableKeys.tb_gs_profiledoctypes;

                case RepositoryItemType.GravityScanProfileIndexFields:
                    return WVTableKeys.tb_gs_profileindexfields;

                case RepositoryItemType.GravityScanProfileIndexHistory:
                    return WVTableKeys.tb_gs_profileindexvalues;

                case RepositoryItemType.GravityScanProfileRescan:
                    return WVTableKeys.tb_gs_profilerescan;

                case RepositoryItemType.GravityScanProfileRescanSetting:
                    return WVTableKeys.tb_gs_profilerescansetting;

                case RepositoryItemType.KeywordRecordTypeToKeywordRecordTypeGroupAssociation:
                    return WVTableKeys.kwlkKeywordTypeGroup;

                case RepositoryItemType.AutoFillData:
                    return WVTableKeys.AutoFill;

                case RepositoryItemType.ScreenDisplayFileTableVolume:
                    return WVTableKeys.ScreenDisplay;

                case RepositoryItemType.LifeCycleShapeSchedLockTransition:
                    return WVTableKeys.tb_node_lock;

                case RepositoryItemType.StateSLA:
                    return WVTableKeys.tb_statetable;

                case RepositoryItemType.GroupTemplate:
                    return WVTableKeys.tb_viewgroup;

                case RepositoryItemType.GroupTemplateElement:
                    return WVTableKeys.tb_viewgroupelem;

                case RepositoryItemType.ATFolderCategory:
                    return WVTableKeys.tb_atfoldercategory;

                case RepositoryItemType.WVDocumentSearchOperator:
                    return WVTableKeys.SearchOperator;

                case RepositoryItemType.WVCaseRelationshipType:
                    return WVTableKeys.RelationType;

                case RepositoryItemType.DictionaryType:
                    return WVTableKeys.DictionaryType;

                case RepositoryItemType.WVKeywordRecordTypeGroup:
                    return WVTableKeys.KeywordTypeGroup;

                default:
                    return WVTableKeys.None;
            }
        }

        /// <summary>
        /// Several item types share one legacy key sequence, for example the screen display volume
        /// types. Any type that is not listed makes allocation throw.
        /// </summary>
        private static LegacyKeys GetKeyGenerator(RepositoryItemType repositoryItemType)
        {
            switch (repositoryItemType)
            {
                case RepositoryItemType.SecurityGroup:
                    return LegacyKeys.grp_id;
                case RepositoryItemType.Queue:
                    return LegacyKeys.QueueID;
                case RepositoryItemType.State:
                    return LegacyKeys.StateID;
                case RepositoryItemType.KeywordType:
                    return LegacyKeys.KeywordTypeID;
                case RepositoryItemType.DocumentType:
                    return LegacyKeys.DocTypeID;
                case RepositoryItemType.KeywordRecordTypeGroup:
                    return LegacyKeys.KeywordGroupID;

                case RepositoryItemType.DocumentTypeDisplayPermissionAssignment:
                    return LegacyKeys.DocTypePermLinkID;

                case RepositoryItemType.DocumentSearchOperator:
                    return LegacyKeys.SearchOperatorID;

                case RepositoryItemType.LoginGroup:
                    return LegacyKeys.CumLinkID;

                case RepositoryItemType.LifeCycle:
                    return LegacyKeys.WorkFlowID;

                case RepositoryItemType.GraphicalStyle:
                    return LegacyKeys.NodeID;

                case RepositoryItemType.UserGroupReferralType:
                    return LegacyKeys.RefTypeID;

                case RepositoryItemType.TaskType:
                    return LegacyKeys.TaskID;

                case RepositoryItemType.AppEvent:
                    return LegacyKeys.TaskEventID;

                case RepositoryItemType.TaskEditor:
                    return LegacyKeys.TaskPageLayoutID;

                case RepositoryItemType.CaseRelationshipType:
                    return LegacyKeys.RelationTypeID;

                case RepositoryItemType.AutoFillExport:
                    return LegacyKeys.ExportID;

                case RepositoryItemType.SqlFlatTableDefinitionColumnType:
                    return LegacyKeys.FTColumnTypeID;

                case RepositoryItemType.TaskGroupPrivateQueuePermission:
                    return LegacyKeys.TaskGroupPrivateQueuePermissionID;

                case RepositoryItemType.RoomPermission:
                    return LegacyKeys.RoomPermissionID;

                case RepositoryItemType.CoordinateQueueGroup:
                    return LegacyKeys.CoordinateQueueGroupID;

                case RepositoryItemType.CoordinateQueue:
                    return LegacyKeys.CoordinateQueueID;

                case RepositoryItemType.CoordinateQueueType:
                    return LegacyKeys.CoordinateQueueTypeID;

                case RepositoryItemType.CoordinateQueueFolder:
                    return LegacyKeys.CoordinateQueueFolderID;

                case RepositoryItemType.DocumentTypeToWorkflowLifeCycleXref:
                    return LegacyKeys.DocTypeToWorkflowID;

                case RepositoryItemType.DocumentRetentionConfiguration:
                    return LegacyKeys.DocRetConfigID;

                case RepositoryItemType.DocumentTypeTransferConfiguration:
                    return LegacyKeys.DocTransferConfigID;

                case RepositoryItemType.DocumentTypeToKeywordRecordTypeAssociation:
                    return LegacyKeys.DocTypeToKeywordID;

                case RepositoryItemType.DataTransferRule:
                    return LegacyKeys.LifeCycleDataTransferRuleID;

                case RepositoryItemType.LifeCycleActionMap:
                    return LegacyKeys.LifeCycleActionMapID;

                case RepositoryItemType.PrintQueue:
                    return LegacyKeys.PrintQueueID;

                case RepositoryItemType.PrintQueueAssignment:
                    return LegacyKeys.PrintQueueAssignmentID;

                case RepositoryItemType.ScreenDisplayDeferredVolume:
                case RepositoryItemType.ScreenDisplayImageVolume:
                    return LegacyKeys.ALLOSD_AddScreenDispList;

                case RepositoryItemType.LifeCycleFlag:
                    return LegacyKeys.LifeCycleFlagID;

                case RepositoryItemType.BannerImage:
                    return LegacyKeys.BannerImageID;

                case RepositoryItemType.DocumentTypeToScript:
                    return LegacyKeys.DocTypeToScriptLinkID;

                case RepositoryItemType.SqlRegularQuery:
                    return LegacyKeys.tb_historyLinkID;

                case RepositoryItemType.LifeCycleTransition:
                    return LegacyKeys.NodeLinkID;

                case RepositoryItemType.LifeCycleShapeDataTransferRuleExecution:
                    return LegacyKeys.NodeDataTransLinkID;

                case RepositoryItemType.LifeCycleShapeDisplayItemAssignment:
                    return LegacyKeys.NodeDispLinkID;

                case RepositoryItemType.LifeCycleQueue:
                    return LegacyKeys.WorkFlowQueueID;

                case RepositoryItemType.LifeCycleShapeExecCoordEvent:
                    return LegacyKeys.NodeEventsLinkID;

                case RepositoryItemType.DocType_AffectWorkflow:
                    return LegacyKeys.DocTypeTWFLinkID;

                case RepositoryItemType.ExportManifestConfiguration:
                    return LegacyKeys.Webhook;

                case RepositoryItemType.ExportManifestHooks:
                    return LegacyKeys.WebhookClasses;

                case RepositoryItemType.ScreenDisplayDataObjectTypeKeywordRecordTypeLink:
                    return LegacyKeys.DOTKR_DocObjTypeKeywordRecTypeID;

                case RepositoryItemType.ScreenDisplaySmartDocumentVolumeColumn:
                    return LegacyKeys.SDVC_SmartDocVolColID;

                case RepositoryItemType.ScreenDisplayFileTableVolumeColumn:
                    return LegacyKeys.FTVC_FileTableVolColID;

                case RepositoryItemType.ScreenDisplayFileTableColumn:
                    return LegacyKeys.FTC_FileTableColID;

                case RepositoryItemType.ScreenDisplayDataObjectTypeColumn:
                    return LegacyKeys.DOTC_DocObjTypeColID;

                case RepositoryItemType.SecurityGroupPermissions:
                    return LegacyKeys.SecPermsLinkID;

                case RepositoryItemType.ScreenDisplaySmartDocumentVolume:
                    return LegacyKeys.ALLOSD_AddScreenDispList;

                case RepositoryItemType.AccessConfigurationDomain:
                    return LegacyKeys.ADDomainLink;

                case RepositoryItemType.CaseTypeFileLocation:
                    return LegacyKeys.FileLocationID;

                case RepositoryItemType.CaseTypeLogicalFileType:
                    return LegacyKeys.LogicalFileTypeID;

                case RepositoryItemType.ScreenDisplayTextFileVolume:
                    return LegacyKeys.ALLOSD_AddScreenDispList;

                case RepositoryItemType.CaseTypePhysicalFileType:
                case RepositoryItemType.DocumentTypeStorageGroup:
                    return LegacyKeys.PhysicalFileTypeID;

                case RepositoryItemType.RecordOrganization:
                    return LegacyKeys.RecordOrganizationsLinkID;

                case RepositoryItemType.AccessControlList:
                    return LegacyKeys.ACLID;

                case RepositoryItemType.SecurityLicense:
                    return LegacyKeys.LicLinkID;

                case RepositoryItemType.AuthenticationProvider:
                    return LegacyKeys.AuthenticationID;


                default:
                    throw new Exception("Failed to allocate database ID. Unable to determine the key type of " + repositoryItemType.ToString());
            }
        }
    }
}
