/*
 * Adapts core business objects to the provider interfaces of Meldanix.Providers, and adds one
 * public document provider that implements Meldanix.IDocumentProvider. Most classes keep no state:
 * most methods check their argument with Guard, call a static lookup or factory on the concrete
 * core type, and wrap returned lists in CoreObjectListConverter so callers see interface-typed
 * items. Methods that take ISession, IDocument or IUser cast it to the concrete core type, so only
 * core instances work there. DocumentProvider and PrivilegeProviderCore instead keep the Session
 * they were built with and run every call under it; DocumentProvider also splits ID lookups into
 * several queries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Scanning;
using Newtonsoft.Json;

using MeldanixCore = Meldanix.Common.Core;

namespace Meldanix.Core.Providers
{
    // Inside the namespace, so that these interfaces win over the same names in namespace Meldanix.
    using Meldanix.Providers;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Exposes CustomQuery's static lookups through ICustomQueryProvider, either by data source
    /// name or filtered for a session.
    /// </summary>
    internal class CustomQueryProvider : ICustomQueryProvider
    {
        public CustomQueryProvider()
        {
        }

        /// <summary>
        /// Unlike most providers here, the data source name goes to CustomQuery without a Guard
        /// check.
        /// </summary>
        public ICoreObjectList<ICustomQuery> GetCustomQueries(string dataSourceName)
        {
            var list = CustomQuery.GetCustomQueries(dataSourceName);

            // The identity lambda turns each concrete CustomQuery into an ICustomQuery by
            // reference conversion, so the converter yields the same objects typed by their
            // interface.
            return new CoreObjectListConverter<ICustomQuery, CustomQuery>(o => o, list);
        }

        public ICoreObjectList<ICustomQuery> GetCustomQueries(ISession session, Predicate<ICustomQuery> fnFilter)
        {
            // CustomQuery expects its own callback delegate type, so the caller's Predicate is
            // wrapped in one; each item handed to the callback is cast to ICustomQuery before the
            // caller's filter sees it.
            var fnFilterWrapper = new CustomQuery.AllowCustomQueryInUICallbackDelegate(o => fnFilter((ICustomQuery)o));
            // The explicit cast throws InvalidCastException if the ISession is not a core Session,
            // because C# allows no user-defined conversions from an interface type.
            var list = CustomQuery.GetCustomQueries((Session)session, fnFilterWrapper);

            return new CoreObjectListConverter<ICustomQuery, CustomQuery>(o => o, list);
        }
    }

    internal class DataSourceProvider : IDataSourceProvider
    {
        public DataSourceProvider()
        {
        }

        /// <summary>
        /// Guard checks the name first, so an unusable name fails here before any data source
        /// object is built.
        /// </summary>
        public IDataSource GetDataSource(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return CoreDataSource.Create(dataSourceName);
        }
    }

    /// <summary>
    /// Reads disk groups through a DiskgroupDataAccess created for the requested data source on
    /// each call.
    /// </summary>
    internal class DiskgroupProvider : IDiskgroupProvider
    {
        public DiskgroupProvider()
        {
        }

        public ICoreObjectList<IDiskgroup> GetDiskgroups(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // A fresh data access object is bound to the data source name for this one call and is
            // not kept.
            var diskgroupList = new DiskgroupDataAccess(dataSourceName).GetDiskgroups();
            return new CoreObjectListConverter<IDiskgroup, Diskgroup>(o => o, diskgroupList);
        }

        public IDiskgroup GetDiskgroup(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Fetches a single group by id directly through the data access object, rather than
            // filtering the full list the way GetKeyset does.
            return new DiskgroupDataAccess(dataSourceName).GetDiskgroup(id);
        }
    }

    /// <summary>
    /// Represents a <see cref="IDocumentProvider"/> for the meldanix core engine.
    /// </summary>
    public class DocumentProvider : Meldanix.IDocumentProvider
    {
        /// <summary>
        /// The session is fixed at construction, and every lookup and query in this class runs
        /// under it.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Batch size for GetDocumentCollection: the ID list is split into groups of at most this
        /// many before querying.
        /// </summary>
        private const int ARBITRARY_MAGIC_CONSTANT = 100;

        /// <summary>
        /// Constructor with a <see cref="Session"/>.
        /// </summary>
        /// <param name="session">The <see cref="Session"/>.</param>
        public DocumentProvider(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Gets a <see cref="IDocument"/> by the id.
        /// </summary>
        /// <param name="id">The id of the <see cref="IDocument"/>.</param>
        /// <returns>The <see cref="IDocument"/> object with the id.</returns>
        public IDocument FromID(long id)
        {
            // Resolves the id within the stored session, so that session's context applies to the
            // lookup.
            return Document.FromID(_session, id);
        }

        /// <summary>
        /// Get collection of documents by the collection of Meldanix ids
        /// </summary>
        /// <param name="ids">Collection of Ids to request</param>
        /// <returns>IEnumerable of the found <see cref="IDocument"/>.</returns>
        public IEnumerable<IDocument> GetDocumentCollection(IEnumerable<long> ids)
        {
            // Split up the number of IDs being passed into a list 
            // It is better to split up gets into several queries than have one too large.
            foreach (IEnumerable<long> currentIDGroup in ids.Slice(ARBITRARY_MAGIC_CONSTANT))
            {
                // A new query is built for each group. ConsumeQuery is turned off, and the status
                // filter requests active documents only, so IDs of inactive documents do not
                // appear in the output.
                DocumentQuery query = new DocumentQuery(_session)
                {
                    ConsumeQuery = false,
                    DocumentStatus = DocumentQuery.DocumentStatusOption.Active
                };

                // Add all the current documents
                query.AddIDList(currentIDGroup);

                // Execute the get for all of the documents
                using (DocumentResults results = query.Execute())
                {
                    // Put all found documents into a list.
                    // DocumentResults being type IEnumerable means we don't have to do any translation
                    // Actual types enumerated here will be document type
                    foreach (Document foundDocument in results)
                    {
                        // This is an iterator, so no query runs until the caller enumerates, and
                        // each group is queried only when the previous one is used up. For
                        // example, 250 IDs become queries of 100, 100 and 50. Leaving the loop
                        // early disposes the current results through the using block.
                        yield return foundDocument;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Implements the provider interface of Meldanix.Providers, not the public DocumentProvider's
    /// interface. It holds no session and instead takes one on each call.
    /// </summary>
    internal class DocumentProvider2 : Meldanix.Providers.IDocumentProvider
    {
        public DocumentProvider2()
        {
        }

        public IDocument GetDocument(ISession session, long id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The cast requires a core Session; any other ISession implementation throws
            // InvalidCastException.
            return Document.FromID((Session)session, id);
        }
    }

    internal class DocumentQueryProvider : IDocumentQueryProvider
    {
        public DocumentQueryProvider()
        {
        }

        /// <summary>
        /// Returns a new, unexecuted query bound to the given session each time; the caller
        /// configures and runs it.
        /// </summary>
        public IDocumentQuery Create(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return new DocumentQuery((Session)session);
        }
    }

    internal class DocumentTypeGroupProvider : IDocumentTypeGroupProvider
    {
        public DocumentTypeGroupProvider()
        {
        }

        /// <summary>
        /// Two overloads give the same lists, either by data source name or through a session; each
        /// wraps the concrete list for interface-typed access.
        /// </summary>
        public ICoreObjectList<IDocumentTypeGroup> GetDocumentTypeGroups(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = DocumentTypeGroup.GetDocumentTypeGroups(dataSourceName);

            return new CoreObjectListConverter<IDocumentTypeGroup, DocumentTypeGroup>(o => o, list);
        }

        public ICoreObjectList<IDocumentTypeGroup> GetDocumentTypeGroups(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The cast means only a core Session is accepted here.
            var list = DocumentTypeGroup.GetDocumentTypeGroups((Session)session);

            return new CoreObjectListConverter<IDocumentTypeGroup, DocumentTypeGroup>(o => o, list);
        }
    }

    internal class DocumentTypeProvider : IDocumentTypeProvider
    {
        public DocumentTypeProvider()
        {
        }

        /// <summary>
        /// Lookup by data source name; the session overload below goes through the Session instead.
        /// </summary>
        public ICoreObjectList<IDocumentType> GetDocumentTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = DocumentType.GetDocumentTypes(dataSourceName);
            return new CoreObjectListConverter<IDocumentType, DocumentType>(o => o, list);
        }

        public ICoreObjectList<IDocumentType> GetDocumentTypes(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var list = DocumentType.GetDocumentTypes((Session)session);
            return new CoreObjectListConverter<IDocumentType, DocumentType>(o => o, list);
        }
    }

    internal class FileTypeProvider : IFileTypeProvider
    {
        public FileTypeProvider()
        {
        }

        public ICoreObjectList<IFileType> GetFileTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Delegates to FileType's system-wide list for the named data source.
            var list = FileType.GetFileTypesForSystem(dataSourceName);

            return new CoreObjectListConverter<IFileType, FileType>(o => o, list);
        }

        public IFileType GetFileType(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Looks up a single file type by id directly, without loading the whole list.
            return FileType.FromID(dataSourceName, id);
        }
    }

    internal class FolderTypeProvider : IFolderTypeProvider
    {
        public FolderTypeProvider()
        {
        }

        public ICoreObjectList<IFolderType> GetFolderTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = FolderType.GetFolderTypes(dataSourceName);
            return new CoreObjectListConverter<IFolderType, FolderType>(o => o, list);
        }

        /// <summary>
        /// Same result shape as the name-based overload, but resolved through the concrete Session.
        /// </summary>
        public ICoreObjectList<IFolderType> GetFolderTypes(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var list = FolderType.GetFolderTypes((Session)session);
            return new CoreObjectListConverter<IFolderType, FolderType>(o => o, list);
        }
    }

    internal class KeysetProvider : IKeysetProvider
    {
        public KeysetProvider()
        {
        }

        public ICoreObjectList<IKeyset> GetKeysets(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = Keyset.GetKeysets(dataSourceName);

            return new CoreObjectListConverter<IKeyset, Keyset>(o => o, list);
        }

        /// <summary>
        /// Loads every keyset for the data source and picks the one with this id, so the cost is
        /// that of the full list load.
        /// </summary>
        public IKeyset GetKeyset(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetKeysets(dataSourceName).Find(id);
        }
    }

    internal class KeywordRecordTypeProvider : IKeywordRecordTypeProvider
    {
        public ICoreObjectList<IKeywordRecordType> GetKeywordRecordTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // The core list is returned as it is, with no CoreObjectListConverter, because its
            // type already satisfies the interface's return type.
            return MeldanixCore.Keywords.KeywordRecordType.GetKeywordRecordTypes(dataSourceName);
        }

        public IKeywordRecordType GetKeywordRecordType(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Single lookup by id, done by loading the full list and calling Find on it, as
            // GetKeyset does.
            return MeldanixCore.Keywords.KeywordRecordType.GetKeywordRecordTypes(dataSourceName).Find(id);
        }
    }

    internal class KeywordTypeProvider : IKeywordTypeProvider
    {
        public KeywordTypeProvider()
        {
        }

        public ICoreObjectList<IKeywordType> GetKeywordTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = KeywordType.GetKeywordTypes(dataSourceName);
            return new CoreObjectListConverter<IKeywordType, KeywordType>(o => o, list);
        }

        public IKeywordType GetKeywordType(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // The id lookup goes straight to KeywordType.FromID, while the name lookup below
            // searches the full list.
            return KeywordType.FromID(dataSourceName, id);
        }

        public IKeywordType GetKeywordType(string dataSourceName, string name)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Loads all keyword types for the data source and matches on name.
            return KeywordType.GetKeywordTypes(dataSourceName).Find(name);
        }

        public IKeywordType GetSystemKeywordType(string dataSourceName, SystemKeywordTypes systemKeywordType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Resolves one of the SystemKeywordTypes values to its keyword type in this data
            // source.
            return KeywordType.GetSystemKeywordType(dataSourceName, systemKeywordType);
        }
    }

    internal class LocalizedConfigItemProvider : ILocalizedConfigItemProvider
    {
        public LocalizedConfigItemProvider()
        {
        }

        /// <summary>
        /// Every method here checks the data source name with Guard and then delegates to the
        /// static LocalizedConfigItem method of the same name.
        /// </summary>
        public bool UsePrimaryLanguage(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return LocalizedConfigItem.UsePrimaryLanguage(dataSourceName);
        }

        /// <summary>
        /// Only the default-text lookup takes a CultureInfo; the instruction, name and extra-info
        /// lookups receive no culture from this provider.
        /// </summary>
        public ILocalizedConfigItem GetLocalizedDefaultText(string dataSourceName, ConfigurationItemType cot, long requestedID, CultureInfo cultureInfo)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return LocalizedConfigItem.GetLocalizedDefaultText(dataSourceName, cot, requestedID, cultureInfo);
        }

        public ILocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot, long requestedID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return LocalizedConfigItem.GetLocalizedInstructions(dataSourceName, cot, requestedID);
        }

        public ILocalizedConfigItem GetLocalizedName(string dataSourceName, ConfigurationItemType cot, long requestedID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return LocalizedConfigItem.GetLocalizedName(dataSourceName, cot, requestedID);
        }

        public ILocalizedConfigItem GetLocalizedExtraInfo(string dataSourceName, ConfigurationItemType cot, long requestedID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return LocalizedConfigItem.GetLocalizedExtraInfo(dataSourceName, cot, requestedID);
        }
    }

    internal class NoteProvider : INoteProvider
    {
        public NoteProvider()
        {
        }

        /// <summary>
        /// The document is cast to the concrete Document, so other IDocument implementations throw
        /// InvalidCastException; the secure flag is passed through unchanged.
        /// </summary>
        public ICoreObjectList<INote> GetNotes(IDocument document, bool secure)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            var list = Note.GetNotes((Document)document, secure);

            return new CoreObjectListConverter<INote, Note>(o => o, list);
        }
    }

    internal class NoteTypeProvider : INoteTypeProvider
    {
        public NoteTypeProvider()
        {
        }

        public ICoreObjectList<INoteType> GetNoteTypes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            var list = NoteType.GetNoteTypes(dataSourceName);
            return new CoreObjectListConverter<INoteType, NoteType>(o => o, list);
        }

        public ICoreObjectList<INoteType> GetNoteTypes(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Session-based variant; the cast requires a core Session.
            var list = NoteType.GetNoteTypes((Session)session);
            return new CoreObjectListConverter<INoteType, NoteType>(o => o, list);
        }
    }

    internal class PageDataProvider : IPageDataProvider
    {
        public PageDataProvider()
        {
        }

        /// <summary>
        /// No argument checks are made here; the stream and extension go straight to the PageData
        /// constructor.
        /// </summary>
        public IPageData Create(Stream stream, string extension)
        {
            return new PageData(stream, extension);
        }

        public IPageData CreatePageDataOnBytes(byte[] bytes, string extension)
        {
            // Builds page data over an in-memory byte array instead of a stream, through
            // PageData's static factory.
            return PageData.CreatePageDataOnBytes(bytes, extension);
        }
    }

    internal class PageRangeSetProvider : IPageRangeSetProvider
    {
        public PageRangeSetProvider()
        {
        }

        /// <summary>
        /// Parsing of the one-based range text is left entirely to PageRangeSet.
        /// </summary>
        public IPageRangeSet FromOneBasedString(string range)
        {
            return PageRangeSet.FromOneBasedString(range);
        }
    }

    /// <summary>
    /// Answers privilege questions for the user of the Session given at construction; every check
    /// runs against that stored session.
    /// </summary>
    internal sealed class PrivilegeProviderCore : IPrivilegeProvider
    {
        private readonly Session _session;

        public PrivilegeProviderCore(Session session)
        {
            _session = session;
        }

        public bool HasPrivilegeForDocumentType(long documentTypeID, DocumentPrivilege documentPrivilege)
        {
            // Checks a privilege at document-type level through User, keyed by the type's id.
            return User.GetDocumentTypePrivileges(_session, documentPrivilege, documentTypeID);
        }

        public bool HasPrivilegeForDocument(long documentID, DocumentPrivilege documentPrivilege)
        {
            // The per-document check asks the session's Security object whether this privilege is
            // overridden for the given document.
            return _session.Security.IsDocumentPrivilegeOverridden(documentID, documentPrivilege);
        }

        public bool CanAccessRestrictedKeywords(IKeywordTypeContainer documentType)
        {
            // Uses the same document-type check as HasPrivilegeForDocumentType, with the
            // RestrictedKeywordAccess privilege and the container's ID.
            return User.GetDocumentTypePrivileges(_session, DocumentPrivilege.RestrictedKeywordAccess, documentType.ID);
        }

        public bool CanAccessEncryptedKeywords()
        {
            // Checks a client-level privilege that is not tied to any document type.
            return User.AccessPermissions(_session, ClientPrivilege.EncryptedKeywordAccess);
        }
    }

    internal class RoleProvider : IRoleProvider
    {
        public RoleProvider()
        {
        }

        public ICoreObjectList<IRole> GetRoles(string dataSourceName)
        {
            // Passes the name to Role without a Guard check, unlike most providers in this file.
            return Role.GetRoles(dataSourceName);
        }

        public IRole GetRole(string dataSourceName, long id)
        {
            return Role.FromID(dataSourceName, id);
        }

        public IEnumerable<IRole> GetRolesForUser(string datasourceName, long userID)
        {
            // Returns all roles assigned to the given user id in the named data source.
            return Role.GetRolesForUserId(datasourceName, userID);
        }
    }

    internal class SystemPropertiesProvider : ISystemPropertiesProvider
    {
        public SystemPropertiesProvider()
        {
        }

        public ISystemProperties GetSystemProperties(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Fetches the property set for the whole named data source.
            return SystemProperties.GetSystemProperties(dataSourceName);
        }
    }

    internal class UserGroupProvider : IUserGroupProvider
    {
        public UserGroupProvider()
        {
        }

        public ICoreObjectList<IUserGroup> GetUserGroups(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Name-based lookup; the overload below resolves the same list through a core Session.
            var list = UserGroup.GetUserGroups(dataSourceName);

            return new CoreObjectListConverter<IUserGroup, UserGroup>(o => o, list);
        }

        public ICoreObjectList<IUserGroup> GetUserGroups(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var list = UserGroup.GetUserGroups((Session)session);

            return new CoreObjectListConverter<IUserGroup, UserGroup>(o => o, list);
        }
    }

    internal class UserInfoProvider : IUserInfoProvider
    {
        public UserInfoProvider()
        {
        }

        public IUserInfo Create(IUser user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            // The IUser must be a core User, because the cast throws InvalidCastException for
            // other implementations.
            return new UserInfo((User)user);
        }

        public IUserInfo GetUserInfo(ISession session, long id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Lookup by id within the session; the overload below looks up by name instead.
            return UserInfo.FromID((Session)session, id);
        }

        public IUserInfo GetUserInfo(ISession session, string name)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return UserInfo.FromName((Session)session, name);
        }

        public ICoreObjectList<IUserInfo> GetActiveUsers(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Takes the ActiveUsers subset from the cached user info for this data source and
            // wraps it for interface-typed access.
            var list = UserInfoList.GetCachedUserInfo(dataSourceName).ActiveUsers;
            return new CoreObjectListConverter<IUserInfo, UserInfo>(o => o, list);
        }
    }

    internal class UserProvider : IUserProvider
    {
        public UserProvider()
        {
        }

        public IUser GetUser(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Each overload checks the data source name with Guard and delegates to a static User
            // lookup.
            return User.FromID(dataSourceName, id);
        }

        public IUser GetUser(string dataSourceName, string name, UserType type)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return User.FromName(dataSourceName, name, type);
        }

        public IUser GetUser(string dataSourceName, string name, UserType type, long? institutionID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // The nullable institution id is passed through unchanged, so null reaches
            // User.FromName as is.
            return User.FromName(dataSourceName, name, type, institutionID);
        }
    }

    /// <summary>
    /// This class is only here to make the OnBaseVB stuff work with the new core assembly.
    /// </summary>
    internal class VBScriptProvider : IVBScriptProvider
    {
        public VBScriptProvider()
        {
        }

        public IVBScript GetVBScript(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Looks up one script by id in the named data source.
            return VBScript.FromID(dataSourceName, id);
        }
    }
}
