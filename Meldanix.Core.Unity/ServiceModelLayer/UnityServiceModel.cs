/*
 * Turns a service request into typed values and turns domain objects into response parameters.
 * Each accessor reads one named request property through the service's GetRequestProperty and
 * falls back to a default when it is absent. Uploaded files are taken from the stream pool using
 * the request's streamed file list and paired one-to-one with file extensions to build page data.
 * E-form page data merges the posted field values with the defaults of the document type's form.
 * Static helpers fill include and exclude lists, and they pick a field serialization version from
 * a nullable number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Core.HTML;
using Meldanix.Core.Unity.Services;
using Meldanix.Data.Legacy;
using Meldanix.Public.Generic;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using Meldanix.Types;
using Meldanix.Unity;
using System.Linq;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
    /// <summary>
    /// Generic base service model class containing core properties and
    /// utility methods.
    /// </summary>
    public class UnityServiceModel
    {
        /// <summary>
        /// Turns one item into a response Element; BuildExcludedList and BuildIncludedList call it
        /// once for each item they emit, passing the session through.
        /// </summary>
        internal delegate Element CreateElement<T>(Session session, T item);

        /// <summary>
        /// Request property names. DOCUMENT_ID_OLD and DOCUMENT_ID are two keys for the same value;
        /// DocumentID reads them in that order.
        /// </summary>
        internal const string DISK_GROUP_ID = "DiskgroupID";
        internal const string FILE_TYPE_ID = "FileTypeID";
        internal const string DOCUMENT_TYPE_ID = "DocumentTypeID";
        internal const string DOCUMENT_ID_OLD = "DocID";
        internal const string DOCUMENT_ID = "DocumentID";
        internal const string FIELD_SERIALIZATION_VERSION = "FieldSerializationVersion";
        internal const string FOLDER_ID = "FolderID";
        internal const string NOTE_ID = "NoteID";
        internal const string DOCUMENT_DATE = "DocumentDate";
        internal const string REVISION_ID = "RevisionID";
        internal const string RENDITION_ID = "RenditionID";
        internal const string EXPAND_KEYSETS = "ExpandKeysets";
        internal const string USERS = "Users";
        internal const string USER_GROUPS = "UserGroups";
        internal const string USER_ID = "UserID";
        internal const string STREAMED_FILE_LIST = "StreamedFileList";
        internal const string COMMENT = "Comment";

        /// <summary>
        /// The two keyword option keys are both honoured: either one set to true turns on keyword
        /// serialization.
        /// </summary>
        public const string OPTIONS_RETRIEVE_KEYWORDS_OLD = "includeKeywords";
        public const string OPTIONS_RETRIEVE_KEYWORDS = "retrieveKeywords";
        public const string OPTIONS_RETRIEVE_REVISIONS = "retrieveRevisions";
        public const string OPTIONS_RETRIEVE_NOTES = "retrieveNotes";
        public const string OPTIONS_RETRIEVE_COLUMNS = "retrieveColumns";

        internal const string EXTENSIONS = "Extensions";
        internal const string POSTDATA = "PostData";
        internal const string INSTITUTIONS = "institutions";
        internal const string LIST = "list";
        internal const string TEXTENCODING = "TextEncoding";
        public const string NAMES = "names";
        internal const string ID = "id";
        internal const string ITEM = "item";
        internal const string NAME = "name";
        public const string IDS = "ids";
        public const string ITEMS = "items";
        internal const string GLOBALITEMS = "globalItems";
        internal const string ISGLOBAL = "isGlobal";
        internal const string EXCLUDEDIDS = "excludedIDs";
        internal const string INSTITUTION_ID = "InstitutionID";
        internal const string INSTITUTION_IDS = "InstitutionIDs";
        internal const string REVISION = "Revision";
        internal const string DOCUMENT = "Document";
        internal const string MOD_PACKAGE = "ModPackage";
        internal const string PAGE_SIZE = "pagesize";
        internal const string PAGING_GUID = "PagingGUID";

        /// <summary>
        /// Fallbacks used when a property is absent. Disk group and institution fall back to -1,
        /// while the other ids fall back to 0.
        /// </summary>
        internal const long DISK_GROUP_ID_DEFAULT = (long)-1;
        internal const long FILE_TYPE_ID_DEFAULT = 0;
        internal const long DOCUMENT_TYPE_ID_DEFAULT = 0;
        internal const long DOCUMENT_ID_DEFAULT = 0;
        internal const long FOLDER_ID_DEFAULT = 0;
        internal const long NOTE_ID_DEFAULT = 0;
        internal const long REVISION_ID_DEFAULT = 0;
        internal const long RENDITION_ID_DEFAULT = 0;
        internal const bool EXPAND_KEYSETS_DEFAULT = true;
        internal const long USER_ID_DEFAULT = 0;
        internal const long INSTITUTION_ID_DEFAULT = (long)-1;
        internal const long PAGE_SIZE_DEFAULT = 0; 
        /// <summary>
        /// A null default lets callers tell a missing paging GUID from one that was supplied.
        /// </summary>
        internal const string PAGING_GUID_DEFAULT = null;

        internal static readonly DateTime DOCUMENT_DATE_DEFAULT = DateTime.MinValue;
        internal static readonly string COMMENT_DEFAULT = String.Empty;

        public const bool OPTIONS_DEFAULT = false;

        /// <summary>
        /// Set once by the constructor. Every request accessor reads through these three
        /// references.
        /// </summary>
        private readonly ServiceClassBase _service;
        private readonly Request _request;
        private readonly Response _response;

        /// <summary>
        /// Built lazily on first use and then reused for the life of this model instance.
        /// </summary>
        private ElementSerializer<UserGroup> _userGroupSerializer;
        private ElementSerializer<UserInfo> _userInfoSerializer;
        private ElementSerializer<User> _userSerializer;
        /// <summary>
        /// Holds the split extension list after the first read of Extensions, so later reads never
        /// parse the request again.
        /// </summary>
        private string[] _extensions;

        internal long DiskGroupID
        {
            get { return _service.GetRequestProperty(DISK_GROUP_ID, DISK_GROUP_ID_DEFAULT); }
        }

        internal long FileTypeID
        {
            get { return Service.GetRequestProperty(FILE_TYPE_ID, FILE_TYPE_ID_DEFAULT); }
        }

        internal long? TextEncoding
        {
            // Nullable so that a request with no encoding gives null rather than a number.
            get { return Service.GetRequestProperty(TEXTENCODING, default(long?)); }
        }

        internal long DocumentTypeID
        {
            get { return Service.GetRequestProperty(DOCUMENT_TYPE_ID, DOCUMENT_TYPE_ID_DEFAULT); }
        }

        internal long DocumentID
        {
            // The old key wins when both keys are present: a request that sends DocID=3 and
            // DocumentID=9 gives 3.
            get
            {
                // differentiate between failing to provide ID and providing 
                // an ID of zero.
                if (Request[DOCUMENT_ID_OLD] != null)
                    return Service.GetRequestProperty(DOCUMENT_ID_OLD, DOCUMENT_ID_DEFAULT);
                else if (Request[DOCUMENT_ID] != null)
                    return Service.GetRequestProperty(DOCUMENT_ID, DOCUMENT_ID_DEFAULT);
                else
                    return DOCUMENT_ID_DEFAULT;
            }
        }

        internal long FolderID
        {
            get { return Service.GetRequestProperty(FOLDER_ID, FOLDER_ID_DEFAULT); }
        }

        internal long InstitutionID
        {
            get { return Service.GetRequestProperty(INSTITUTION_ID, INSTITUTION_ID_DEFAULT); }
        }

        internal long NoteID
        {
            get { return Service.GetRequestProperty(NOTE_ID, NOTE_ID_DEFAULT); }
        }

        internal long RevisionID
        {
            get { return _service.GetRequestProperty(REVISION_ID, REVISION_ID_DEFAULT); }
        }

        internal long RenditionID
        {
            get { return _service.GetRequestProperty(RENDITION_ID, RENDITION_ID_DEFAULT); }
        }

        internal DateTime DocumentDate
        {
            get { return _service.GetRequestProperty(DOCUMENT_DATE, DOCUMENT_DATE_DEFAULT); }
        }

        internal string PagingGuid
        {
            get { return _service.GetRequestProperty(PAGING_GUID, PAGING_GUID_DEFAULT); }
        }

        internal long PageSize
        {
            get { return _service.GetRequestProperty(PAGE_SIZE, PAGE_SIZE_DEFAULT); }
        }

        internal bool ExpandKeysets
        {
            // Uses the literal true, which equals EXPAND_KEYSETS_DEFAULT.
            get { return _service.GetRequestProperty(EXPAND_KEYSETS, true); }
        }

        internal string Comment
        {
            get { return _service.GetRequestProperty(COMMENT, COMMENT_DEFAULT); }
        }

        internal long UserID
        {
            get { return _service.GetRequestProperty(USER_ID, USER_ID_DEFAULT); }
        }

        public UnitySerializer.DocumentSerializationOptions DocumentSerializationOptions
        {
            get
            {
                // Starts from None and adds flags for each option set in the request. Nothing is
                // cached, so each read of this property looks at the request again.
                UnitySerializer.DocumentSerializationOptions options = UnitySerializer.DocumentSerializationOptions.None;
                if (_service.GetRequestProperty(OPTIONS_RETRIEVE_KEYWORDS, OPTIONS_DEFAULT) || _service.GetRequestProperty(OPTIONS_RETRIEVE_KEYWORDS_OLD, OPTIONS_DEFAULT))
                {
                    // DRIN5990
                    // Request log fix for includeKeywords request property being used as documentkeywords are set regardless of 'includeKeywords' parameter value.
                    options |= UnitySerializer.DocumentSerializationOptions.Keywords;
                    // Keyword retrieval always brings its logging flag with it. Notes do the same
                    // below, while revisions and columns add only their own flag.
                    options |= UnitySerializer.DocumentSerializationOptions.LogUnityKeywordRetrieved;
                }
                if (_service.GetRequestProperty(OPTIONS_RETRIEVE_REVISIONS, OPTIONS_DEFAULT))
                {
                    options |= UnitySerializer.DocumentSerializationOptions.RevisionsAndVersions;
                }
                if (_service.GetRequestProperty(OPTIONS_RETRIEVE_NOTES, OPTIONS_DEFAULT))
                {
                    options |= UnitySerializer.DocumentSerializationOptions.Notes;
                    options |= UnitySerializer.DocumentSerializationOptions.LogUnityNoteRetrieved;

                }
                if (_service.GetRequestProperty(OPTIONS_RETRIEVE_COLUMNS, OPTIONS_DEFAULT))
                {
                    options |= UnitySerializer.DocumentSerializationOptions.Columns;
                }
                return options;
            }
        }

        internal Element ModPackage
        {
            // Gives null when the key is absent and also when the stored parameter is not an
            // Element, because of the as cast.
            get { return Request[MOD_PACKAGE] != null ? Request.Parameters.AccessElement(MOD_PACKAGE) as Element : null; }
        }

        internal string[] Extensions
        {
            get
            {
                if (_extensions == null)
                {
                    // A missing property gives String.Empty, which splits into one empty entry, so
                    // the result always has at least one element.
                    var extensions = _service.GetRequestProperty(EXTENSIONS, String.Empty).Split('|');
                    for (int i = 0; i < extensions.Length; i++)
                    {
                        // Empty slots become ExtensionString.questionmarks: "pdf||tif" gives pdf,
                        // questionmarks, tif.
                        if (String.IsNullOrEmpty(extensions[i]))
                            extensions[i] = ExtensionString.questionmarks;
                    }
                    _extensions = extensions;
                }
                return _extensions;
            }
        }

        internal ServiceClassBase Service
        {
            get { return _service; }
        }

        internal Request Request
        {
            get { return _request; }
        }

        internal Response Response
        {
            get { return _response; }
        }

        private ElementSerializer<UserGroup> userGroupSerializer
        {
            get
            {
                if (_userGroupSerializer == null)
                {
                    // Writes each group as an element with ID and Name.
                    _userGroupSerializer = ElementSerializerFactory.BuildSerializer<UserGroup>()
                    .AddValue<long>("ID", o => o.ID)
                    .AddValue<string>("Name", o => o.Name)
                    .CreateSerializer();
                }

                return _userGroupSerializer;
            }
        }

        private ElementSerializer<UserInfo> userInfoSerializer
        {
            get
            {
                if (_userInfoSerializer == null)
                {
                    // Disabled comes from IsDeleted here. The User serializer below takes it from
                    // Settings.DeletedUser instead, but both emit the same element names.
                    _userInfoSerializer = ElementSerializerFactory.BuildSerializer<UserInfo>()
                    .AddValue<long>("ID", o => o.ID)
                    .AddValue<string>("DisplayName", o => o.DisplayName)
                    .AddValue<string>("RealName", o => o.RealName)
                    .AddValue<string>("Name", o => o.Name)
                    .AddValue<bool>("Disabled", o => o.IsDeleted)
                    .AddValue<string>("EmailAddress", o => o.EmailAddress)
                    .CreateSerializer();
                }

                return _userInfoSerializer;
            }
        }

        private ElementSerializer<User> userSerializer
        {
            get
            {
                if (_userSerializer == null)
                {
                    _userSerializer = ElementSerializerFactory.BuildSerializer<User>()
                    .AddValue<long>("ID", o => o.ID)
                    .AddValue<string>("DisplayName", o => o.DisplayName)
                    .AddValue<string>("RealName", o => o.RealName)
                    .AddValue<string>("Name", o => o.Name)
                    .AddValue<bool>("Disabled", o => o.Settings.DeletedUser)
                    .AddValue<string>("EmailAddress", o => o.EmailAddress)
                    .CreateSerializer();
                }

                return _userSerializer;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnityServiceModel"/> class.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        public UnityServiceModel(ServiceClassBase service, Request request, Response response)
        {
            // References are stored as given, with no null checks.
            _service = service;
            _request = request;
            _response = response;
        }

        private void getStreamedFileList(out PageDataList pdList, out StreamedFileList sfList)
        {
            // Uses the request's Extensions and the default streamed file list key.
            GetPageData(out pdList, out sfList);
        }

        internal void GetPageData(out PageDataList pdList, out StreamedFileList sfList)
        {
            GetPageData(Extensions, out pdList, out sfList);
        }

        internal void GetPageData(string[] extensions, out PageDataList pdList, out StreamedFileList sfList)
        {
            pdList = new PageDataList();
            List<Stream> streams;
            // The streams are fetched from the pool before the counts are compared.
            getStreams(out streams, out sfList);
            // Extensions pair with streams by position, so the counts must match. With no
            // Extensions property the list has one entry, so exactly one stream is required.
            if (extensions.Length != streams.Count)
                throw new ArgumentException("The number of extensions is not the same as the number of streams.", EXTENSIONS);
            int index = 0;
            foreach (var stream in streams)
            {
                // The index advances in step with the stream loop: stream 0 gets extensions[0],
                // and so on.
                var pageData = new PageData(stream, extensions[index++]);
                pdList.Add(pageData);
            }
        }

        internal PageDataList GetEFormPageData(Session session, FieldSerializationVersion fieldSerializationVersion)
        {
            PostData userPostData = new PostData();
            foreach (Element field in Request.Parameters.AccessList(POSTDATA))
            {
                string fieldName = Convert.ToString(field.Properties[NAME]);
                // Version 2 names carry a one-character prefix that is stripped, so "xAmount" is
                // stored as "Amount". This assumes every such name has at least one character.
                if (fieldSerializationVersion == FieldSerializationVersion.Version2)
                    fieldName = fieldName.Substring(1); // remove field prefix.
                userPostData.Add(fieldName, Convert.ToString(field.Properties["value"]));
            }
            // Loads the form's default values for the request's DocumentTypeID. It throws if that
            // document type cannot be found.
            var postData = getEFormFieldDefinitions(session);
            // there may be some fields that the user has not sent fieldValues for, of concern on forms with multivalue fields (where not all values were updated)
            // any field that the user does not have provided fieldValues for we will use the default fieldValues from the form
            // we do not want to stomp on their direction for any field we do have fieldValues for
            foreach (string fieldName in postData.FieldNames)
            {
                // Defaults are added only for names the user sent nothing for. A user value for a
                // field therefore suppresses all of that field's defaults, even for multivalue
                // fields.
                if (!userPostData.ContainsName(fieldName))
                {
                    foreach (string fieldValue in postData.GetValues(fieldName))
                    {
                        userPostData.Add(fieldName, fieldValue);
                    }
                }
            }
            // Checked after the defaults are merged, so the placeholder appears only when neither
            // the user nor the form supplied any field.
            if (userPostData.IsEmpty)  // add a placeholder to the pagedata, else there would not be given pagedata at all
                userPostData.Add("OBPlaceHolder", "");
            var pageData = userPostData.CreatePageData(session.DataSourceName);
            // If building the list throws, the page data created above is disposed before the
            // exception is rethrown, so it is not left open.
            try
            {
                return new PageDataList(pageData);
            }
            catch
            {
                pageData.Dispose();
                throw;
            }
        }

        private void getStreams(out List<Stream> streamList, out StreamedFileList sfList)
        {
            GetStreams(STREAMED_FILE_LIST, out streamList, out sfList);
        }

        internal void GetStreams(string streamedFileList, out List<Stream> streamList, out StreamedFileList sfList)
        {
            // Reads the file list stored in the request under the given key, then opens one pooled
            // stream per entry, in list order.
            sfList = StreamedFileList.FromRequest(Request, streamedFileList);
            streamList = GetStreams(sfList);
        }

        internal List<Stream> GetStreams(StreamedFileList sfList)
        {
            var toReturn = new List<Stream>();
            foreach (StreamedFile sf in sfList)
            {
                // Each stream is keyed by the string form of the file's Id and opened in read
                // mode.
                var stream = StreamService.GetStreamFromPool(sf.Id.ToString(), StreamService.StreamingMode.Read);
                // ensure that stream is at the beginning so that it can be correctly read
                if (stream.CanSeek && stream.Position != 0)
                    stream.Position = 0;
                toReturn.Add(stream);
            }

            return toReturn;
        }

        private PostData getEFormFieldDefinitions(Session session)
        {
            long docTypeId = DocumentTypeID;
            DocumentType docType = DocumentType.FromID(session, docTypeId);
            if (docType != null)
            {
                // The system property of the session's data source picks the encoding: UTF8 when
                // UseUnicode is set, otherwise Encoding.Default.
                Encoding encoding = SystemProperties.GetSystemProperties(session.DataSourceName).UseUnicode ?
                    Encoding.UTF8 : Encoding.Default;

                return HTMLServices.CreateFormFieldData(session, docType, encoding, false);
            }
            else
                throw new InvalidOperationException(String.Format("Could not find Document Type with ID {0}",
                    docTypeId));
        }

        internal void AddListToResponse(ElementList list)
        {
            _response.AddParameter(LIST, list);
        }

        internal void AddListToResponse(UserGroupList list)
        {
            // Group and user lists use their own parameter names, USER_GROUPS and USERS, instead
            // of LIST.
            _response.AddParameter(USER_GROUPS, getSerializedUserGroups(list));
        }

        internal void AddListToResponse(UserInfoList list)
        {
            // Both user overloads write to USERS.
            _response.AddParameter(USERS, getSerializedUserInfos(list));
        }

        internal void AddListToResponse(UserList list)
        {
            _response.AddParameter(USERS, getSerializedUsers(list));
        }

        internal void AddToResponse(string parameterName, Document document)
        {
            // Uses the flags from DocumentSerializationOptions, so the request's retrieve options
            // decide what is written for the document.
            var element = UnitySerializer.Serialize(document, DocumentSerializationOptions);
            _response.AddParameter(parameterName, element);
        }

        private ElementList getSerializedUserGroups(UserGroupList list)
        {
            return userGroupSerializer.CreateElementList(list);
        }

        private ElementList getSerializedUserInfos(UserInfoList list)
        {
            return userInfoSerializer.CreateElementList(list);
        }

        private ElementList getSerializedUsers(UserList list)
        {
            return userSerializer.CreateElementList(list);
        }

        /// <summary>
        /// Emits every global item, and separately records the IDs of global items the user's list
        /// lacks. Both go to the response of the current ServiceMethodContext, not to this
        /// instance's Response.
        /// </summary>
        internal static void BuildExcludedList<T>(string name,
            DataObjectList<T> globalList,
            DataObjectList<T> userList,
            UnityServiceModel.CreateElement<T> element,
            Session session
            ) where T : class, ICoreObjectIndexedById, new()
        {
            //globalItems
            var globalItems = new ElementList(name);
            // The starting capacity is only a size hint, and the builder grows past it when
            // needed.
            var excludedIDs = new StringBuilder(512);
            foreach (var item in globalList)
            {
                if (!userList.ContainsID(item.ID))
                {
                    // A separator goes before every ID except the first. With global IDs 1, 2 and
                    // 3 and a user holding 2, the result is "1|3".
                    if (excludedIDs.Length != 0)
                        excludedIDs.Append('|');
                    excludedIDs.Append(item.ID);
                }
                // Added whether or not the ID was excluded, so LIST always holds the whole global
                // list.
                globalItems.AddFast(element(session, item));
            }

            Meldanix.Services.ServiceMethodContext.Current.Response.AddParameter(LIST, globalItems);
            Meldanix.Services.ServiceMethodContext.Current.Response.AddParameter(EXCLUDEDIDS, excludedIDs.ToString());
        }

        internal static ElementList BuildIncludedList<T>(string name, 
            string idList, 
            string docTypeName, 
            DataObjectList<T> userDocTypeList,
            CreateElement<T> element,
            Session session
            ) where T : class, ICoreObjectIndexedById, new()
        {
            //items
            var items = new ElementList(name);
            // A non-empty idList takes precedence, and docTypeName is used only when idList is
            // null or empty.
            if (!string.IsNullOrEmpty(idList))
            {
                // A list with no comma is handled as one ID: "7" finds item 7, while "5,7" looks
                // up 5 and then 7.
                if (idList.IndexOf(",") > -1)
                {
                    foreach (string id in idList.Split(','))
                    {
                        // Each piece goes through Convert.ToInt64, which throws on non-numeric
                        // text. IDs with no matching item are skipped silently.
                        T item = userDocTypeList.Find(Convert.ToInt64(id));
                        if (item != null)
                            items.AddFast(element(session, item));
                    }
                }
                else
                {
                    T item = userDocTypeList.Find(Convert.ToInt64(idList));
                    if (item != null)
                        items.AddFast(element(session, item));
                }
            }
            else if (!string.IsNullOrEmpty(docTypeName))
            {
                // Looks the item up by name, and at most one item is added.
                T item = userDocTypeList.Find(docTypeName);
                if (item != null)
                    items.AddFast(element(session, item));
            }
            return items;
        }

        internal static FieldSerializationVersion GetFieldSerializationVersion(long? version)
        {
            FieldSerializationVersion ver;
            // Having no version means Version1.
            if (!version.HasValue)
                ver = FieldSerializationVersion.Version1;
            else
            {
                // The checked cast throws OverflowException for values outside the int range.
                // Values inside the range that the enum does not define fall back to Version1.
                ver = (FieldSerializationVersion)checked((int)version);
                if (!Enum.IsDefined(typeof(FieldSerializationVersion), ver))
                    ver = FieldSerializationVersion.Version1;
            }
            return ver;
        }

        /// <summary>
        /// Same mapping as GetFieldSerializationVersion, except that a version the enum does not
        /// define throws instead of falling back.
        /// </summary>
        internal static FieldSerializationVersion GetRequiredFieldSerializationVersion(long? version)
        {
            FieldSerializationVersion ver;

            if (!version.HasValue)
            {
                ver = FieldSerializationVersion.Version1;
            }
            else
            {
                // Values outside the int range throw OverflowException here before the enum check
                // is reached.
                ver = (FieldSerializationVersion)checked((int)version);
                // The message shows the raw number that was requested, for example "Unsupported
                // FieldSerializationVersion: 9".
                if (!Enum.IsDefined(typeof(FieldSerializationVersion), ver))
                    throw new InvalidOperationException(
                        String.Format(
                            "Cannot complete the operation. Unsupported FieldSerializationVersion: {0}",
                            version)
                    );
            }

            return ver;
        }

    }
}
