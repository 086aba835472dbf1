using System;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;
using Meldanix.Unity.UnityForm;

namespace Meldanix.Unity
{
    /// <summary>
    /// The unity root object. It exposes many of the major subsystems of Unity.
    /// </summary>
    public sealed class Core : UnityObject
    {
        // commonly reused objects
        private BatchManagement _batch;
        /// <summary>
        /// Each subsystem field below starts null and is filled on first access by its property,
        /// then reused for the life of this Core. Nothing here locks, so two threads reading a
        /// property at once can each build an instance and the last write wins.
        /// </summary>
        private CurrencyFormatList _currencyFormats;
        private CustomQueryList _customQueryList;
        private DocumentTypeGroupList _documentTypeGroupList;
        private DocumentTypeList _documentTypes;
        private EFormTemplateList _eFormTemplateList;
        private EnvelopeManagement _envelopeManagement;
        private FileTypeList _fileTypeList;
        private FolderManagement _folderManagement;
        private Meldanix.Unity.UnityForm.FormTemplateList _formTemplateList;
        private GatewayServerList _gatewayServerList;
        private GlobalDocumentTypeGroupListImplementation _globalDocumentTypeGroupList;
        private GlobalDocumentTypeListImplementation _globalDocumentTypeList;
        private GlobalKeysetListImplementation _globalKeysetList;
        private GlobalNoteTypeListImplementation _globalNoteTypeList;
        private GlobalUserListMap _globalUserList;
        private KeysetList _keysetList;
        private KeywordRecordTypeList _keywordRecordTypeList;
        private KeywordTypeList _keywordTypeList;
        private LogManagement _logManagement;
        private MailManagement _mailManagement;
        private NoteTypeList _noteTypeList;
        private PrintManagement _print;
        private Retrieval _retrieval;
        private RoleList _roleList;
        private Storage _storage;
        private UserAdministration _userAdministration;
        private UserGroupList _userGroupList;

        /// <summary>
        /// Read-only and only ever set to DateTime.MinValue here; no code in this class reads it.
        /// </summary>
        readonly DateTime _timeUserCacheCreated = DateTime.MinValue;

        internal Core(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// The KeysetCollection used for autofilling keyword values in the client.
        /// </summary>
        public KeysetList AutoFillKeywordSets
        {
            // AutoFillKeywordSets is backed by the global keyset list, while
            // EditableAutoFillKeywordSets uses a separate KeysetListImplementation, so the two
            // properties never return the same instance.
            get { return _globalKeysetList ?? (_globalKeysetList = new GlobalKeysetListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity batches.
        /// </summary>
        public BatchManagement BatchManagement
        {
            get { return _batch ?? (_batch = new BatchManagement(Application)); }
        }

        /// <summary>
        /// All currency formats in the system.
        /// </summary>
        public CurrencyFormatList CurrencyFormats
        {
            // The field is typed as the base list, but the instance is the implementation, which
            // loads and caches formats on demand through Application.
            get { return _currencyFormats ?? (_currencyFormats = new CurrencyFormatListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity custom queries.
        /// </summary>
        public CustomQueryList CustomQueries
        {
            get { return _customQueryList ?? (_customQueryList = new CustomQueryListImplementation(Application)); }
        }

        /// <summary>
        /// This gives access to all the DocumentTypeGroups on Unity. Any group the current logged on
        /// user does not have rights to is excluded from the returned collection.
        /// </summary>
        public DocumentTypeGroupList DocumentTypeGroups
        {
            get { return _documentTypeGroupList ?? (_documentTypeGroupList = new DocumentTypeGroupListImplementation(Application)); }
        }

        /// <summary>
        /// This gives access to all the DocumentTypes on Unity. Any type the current logged on
        /// user does not have rights to is excluded from the returned collection.
        /// </summary>
        public DocumentTypeList DocumentTypes
        {
            get { return _documentTypes ?? (_documentTypes = new DocumentTypeListImplementation(Application)); }
        }

        /// <summary>
        /// The KeysetCollection used for editing the values and name of a Keyset's values
        /// </summary>
        /// <remarks>This Collection now contains a full list of KeySets along with their Id's</remarks>
        public KeysetList EditableAutoFillKeywordSets
        {
            get
            {
                // Kept apart from _globalKeysetList so that edits made through this list do not
                // share an instance with the read-only autofill list.
                return _keysetList ?? (_keysetList = new KeysetListImplementation(Application));
            }
        }

        /// <summary>
        /// Gives access to methods for managing EDM.
        /// </summary>
        public EDMManagement EDMManagement
        {
            get
            {
                // EDM access depends on the license, and an unlicensed system gets null rather
                // than an exception, so callers must check for null.
                if (!Application.SystemProperties.IsEDMLicensed)
                {
                    return null;
                }

                // This is not cached: every read while licensed builds a new EDMManagement, so two
                // reads never return the same object.
                return new EDMManagement(Application);
            }
        }

        /// <summary>
        /// Gives access to methods for managing eForm templates.
        /// </summary>
        public EFormTemplateList EFormTemplates
        {
            get { return _eFormTemplateList ?? (_eFormTemplateList = new EFormTemplateListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing envelopes.
        /// </summary>
        public EnvelopeManagement EnvelopeManagement
        {
            get { return _envelopeManagement ?? (_envelopeManagement = new EnvelopeManagement(Application)); }
        }

        /// <summary>
        /// Represents all FileTypes on Unity.
        /// </summary>
        public FileTypeList FileTypes
        {
            get { return _fileTypeList ?? (_fileTypeList = new FileTypeListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity folders.
        /// </summary>
        public FolderManagement FolderManagement
        {
            get { return _folderManagement ?? (_folderManagement = new FolderManagement(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity gateway servers.
        /// </summary>
        /// <remarks>
        /// Will only return collection if the Application Server Gateway is licensed.
        /// </remarks>
        public GatewayServerList GatewayServers
        {
            get
            {
                // The license is checked on every read, but once the list is built it is reused.
                // If the license flag later turns false, this returns null again while the cached
                // list stays in the field.
                if (Application.SystemProperties.IsApplicationServerGatewayLicensed)
                {
                    return _gatewayServerList ?? (_gatewayServerList = new GatewayServerListImplementation(Application));
                }

                return null;
            }
        }

        /// <summary>
        /// Gives access to methods for managing KeywordRecordTypes.
        /// </summary>
        public KeywordRecordTypeList KeywordRecordTypes
        {
            get { return _keywordRecordTypeList ?? (_keywordRecordTypeList = new KeywordRecordTypeListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity keywords.
        /// </summary>
        public KeywordTypeList KeywordTypes
        {
            get { return _keywordTypeList ?? (_keywordTypeList = new KeywordTypeListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for retrieving Unity log documents.
        /// </summary>
        public LogManagement LogManagement
        {
            get { return _logManagement ?? (_logManagement = new LogManagement(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing email options.
        /// </summary>
        public MailManagement MailManagement
        {
            get { return _mailManagement ?? (_mailManagement = new MailManagement(Application)); }
        }

        /// <summary>
        /// Represents all NoteTypes on Unity.
        /// </summary>
        public NoteTypeList NoteTypes
        {
            get { return _noteTypeList ?? (_noteTypeList = new NoteTypeListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity printing.
        /// </summary>
        public PrintManagement PrintManagement
        {
            get { return _print ?? (_print = new PrintManagement(Application)); }
        }

        /// <summary>
        /// Gives access to methods for performing Unity searches.
        /// </summary>
        public Retrieval Retrieval
        {
            get { return _retrieval ?? (_retrieval = new Retrieval(Application)); }
        }

        /// <summary>
        /// Represents all Roles on Unity.
        /// </summary>
        /// <remarks>
        /// The currently logged on user must have the Administrator account property or the right to Administrate 
        /// users and groups to view Roles.  Otherwise, this property will return an empty collection.
        /// </remarks>	
        public RoleList Roles
        {
            get { return _roleList ?? (_roleList = new RoleListImplementation(Application)); }
        }

        /// <summary>
        /// Gives access to methods for managing Unity storage.
        /// </summary>
        public Storage Storage
        {
            get { return _storage ?? (_storage = new Storage(Application)); }
        }

        /// <summary>
        /// Represents all eForm templates on Unity. Any template the current logged on user does not have rights to is excluded from the returned collection
        /// </summary>
        public Meldanix.Unity.UnityForm.FormTemplateList UnityFormTemplates
        {
            get
            {
                return _formTemplateList ??
                       (_formTemplateList = new Meldanix.Unity.UnityForm.FormTemplateListImplementation(Application));
            }
        }

        /// <summary>
        /// Gives access to methods for administrating Unity Users.
        /// </summary>
        public UserAdministration UserAdministration
        {
            get { return _userAdministration ?? (_userAdministration = new UserAdministration(Application)); }
        }

        /// <summary>
        /// All user groups in the system.
        /// </summary>
        public UserGroupList UserGroups
        {
            get { return _userGroupList ?? (_userGroupList = new UserGroupListGlobalImplementation(Application)); }
        }

        /// <summary>
        /// The Global lists below are internal and keep their own cached instances, apart from the
        /// public DocumentTypeGroups, DocumentTypes and NoteTypes properties.
        /// </summary>
        internal DocumentTypeGroupList GlobalDocumentTypeGroups
        {
            get
            {
                return _globalDocumentTypeGroupList ??
                       (_globalDocumentTypeGroupList = new GlobalDocumentTypeGroupListImplementation(Application));
            }
        }

        /// <summary>
        /// Document.DocumentType resolves its type through this list instead of DocumentTypes.
        /// </summary>
        internal DocumentTypeList GlobalDocumentTypes
        {
            get
            {
                return _globalDocumentTypeList ??
                        (_globalDocumentTypeList = new GlobalDocumentTypeListImplementation(Application));
            }
        }

        internal NoteTypeList GlobalNoteTypes
        {
            get
            {
                return _globalNoteTypeList ??
                       (_globalNoteTypeList = new GlobalNoteTypeListImplementation(Application));
            }
        }

        /// <summary>
        /// The collection holding all users. If the user does not have the capability to administrativly manage users then the user will only be within the collection.
        /// </summary>
        internal GlobalUserListMap UserList
        {
            // GetUser and its overloads all go through this single cached map.
            get { return _globalUserList ?? (_globalUserList = new GlobalUserListMap(Application)); }
        }

        /// <summary>
        /// Creates a new DocumentQuery object.
        /// </summary>
        /// <returns>DocumentQuery object.</returns>
        /// <exception cref="System.InvalidOperationException">System.InvalidOperationException</exception>
        public DocumentQuery CreateDocumentQuery()
        {
            return new DocumentQuery(Application);
        }

        /// <summary>
        /// Gets the document by ID.
        /// </summary>
        /// <param name="id">A document id.</param>
        /// <returns>Returns null if id is <= 0 or a document with the given id is not found.</returns>
        public Document GetDocumentByID(long id)
        {
            return GetDocumentByID(id, DocumentRetrievalOptions.None);
        }

        /// <summary>
        /// Gets the document by ID.
        /// </summary>
        /// <param name="id">A document id.</param>
        /// <param name="options">Document options for retrieving with Get Document By ID method.</param>
        /// <returns>Returns null if id is <= 0 or a document with the given id is not found.</returns>
        public Document GetDocumentByID(long id, DocumentRetrievalOptions options)
        {
            // Zero and negative ids short-circuit to null without a service call, for every
            // overload that ends here.
            if (id <= 0)
            {
                return null;
            }

            return Application.CoreContext.DocumentServiceAccess.GetDocumentByID(id, options);
        }

        /// <summary>
        /// Gets the user by id.
        /// </summary>
        /// <param name="id">The id of the user.</param>
        /// <returns>The User with the given id, or null if the user could not be found.</returns>
        public User GetUser(long id)
        {
            return UserList.Find(id);
        }

        /// <summary>
        /// allowDeleted lets callers resolve users who have since been deleted. Document.CreatedBy
        /// relies on this, so the creator of an old document still resolves.
        /// </summary>
        internal User GetUser(long id, bool allowDeleted)
        {
            return UserList.Find(id, allowDeleted);
        }

        /// <summary>
        /// Gets the user by user name.
        /// </summary>
        /// <param name="name">The unique name of the user.</param>
        /// <returns>The User with the given name, or null if the user could not be found.</returns>
        public User GetUser(string name)
        {
            return UserList.Find(name);
        }

        internal bool ValidateKeywordValue(KeywordType keywordType, string value)
        {
            if (keywordType == null)
            {
                // Only keywordType is checked here; value goes to the service as given, including
                // null.
                throw ArgumentExceptions.ObjectNull("keywordType");
            }

            return Application.CoreContext.CoreServiceAccess.ValidateKeywordValue(keywordType.ID, value);
        }
    }
}
