/*
 * Exposes folder operations as named service methods: browsing file cabinets, subfolders, peers
 * and paths, listing folder documents through filters and templates, creating and deleting folders
 * and notes, locking, history, and running folder queries kept in the session cache. Each method
 * reads its inputs from SoaRequest, loads folders through FolderingHelper.GetFolder for the
 * current Session, and writes outputs to SoaResponse, mostly by passing domain objects through the
 * static element serializers declared first. The three document-listing methods also write an
 * audit entry through LogViewFolderActivity. ExecuteCQ and ExecuteCookie only work on a
 * FolderQuery that was put into the session cache map before they are called.
 * GetConfigurableDisplayColumns builds a column list and a serializer together, and the serializer
 * reads per-folder values through a shared index enumerator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Meldanix.Canvas.Services.Common;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords.Exceptions;
using Meldanix.Common.ExtensionMethods;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.HTML;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using FolderProperties = Meldanix.Core.Foldering.FolderProperties;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordTypeList = Meldanix.Common.Core.Keywords.KeywordTypeList;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Each private method marked ServiceMethod is published under the quoted name, not its C#
    /// name; GetFolderTypes, for example, is published as GetViewableFolderTypeIds.
    /// ServiceParameter lists the inputs read and outputs written. Outputs flagged false are the
    /// ones some paths leave unset, such as History in GetDocTrackHistory.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\Foldering")]
    public class Foldering : ServiceClassBase
    {
        /// <summary>
        /// Width of every icon column: the template-document serializer and all three column
        /// builders use it, so changing it changes each icon column at once.
        /// </summary>
        public const int IconHeadingWidth = 50;

        /// <summary>
        /// Single-bit masks. ChildContentsFlag and FoldersOnlyFlag are tested against a folder
        /// type's FolderTypeFlags, and the other three against the folder content type in
        /// GetContentTypeText. ChildContentsFlag also picks the audit entry type in
        /// LogViewFolderActivity.
        /// </summary>
        private const long ChildContentsFlag = 16777216L;
        private const long FoldersOnlyFlag = 16384L;
        private const long DynamicContentFlag = 1L;
        private const long StaticContentFlag = 2L;
        private const long DynamicGroupContentFlag = 4L;

        /// <summary>
        /// Compact folder shape for tree browsing, shared by three methods through its attributes.
        /// It emits the plain localized name, the folder type's small icon as IconID, the child
        /// display and content types as numbers, and the managed flag and status under the short
        /// names IsMngd and MngdStatus.
        /// </summary>
        [ServiceParameterSerializer("GetFileCabinets", "Folders")]
        [ServiceParameterSerializer("GetSubFolders", "Folders")]
        [ServiceParameterSerializer("GetFolderPath", "Folders")]
        private static ElementSerializer<Folder> _folderSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue<string>("Name", f => f.NameLocalized)
            .AddProperty("FolderType.SmallIconID").RenameTo("IconID")
            .AddValue<long>("ChildDisplay", f => (long)f.FolderType.ChildFolderDisplayType)
            .AddValue<long>("Content", f => (long)f.FolderType.FolderContentType)
            .AddProperty("IsManaged").RenameTo("IsMngd")
            .AddValue<long>("MngdStatus", f => (long)f.FolderManagedStatus)
            .CreateSerializer();

        /// <summary>
        /// Folder shape for list views that come with columns. Unlike _folderSerializer it uses
        /// DecoratedNameLocalized, drops Content and adds FTName and FDate. Those two names match
        /// the keys in GetFolderElementDisplayColumns and the values written by
        /// GetConfigurableDisplayColumns, so its rows fit either column set.
        /// </summary>
        [ServiceParameterSerializer("GetSubFoldersAndColumns", "Folders")]
        [ServiceParameterSerializer("ExecuteCQ", "folders")]
        [ServiceParameterSerializer("GetRelatedFolders", "Folders")]
        private static ElementSerializer<Folder> _folderColumnsSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue<string>("Name", f => f.DecoratedNameLocalized)
            .AddProperty("FolderType.SmallIconID").RenameTo("IconID")
            .AddValue<long>("ChildDisplay", f => (long)f.FolderType.ChildFolderDisplayType)
            .AddProperty("IsManaged").RenameTo("IsMngd")
            .AddValue<long>("MngdStatus", f => (long)f.FolderManagedStatus)
            .AddProperty("FolderType.NameLocalized").RenameTo("FTName")
            .AddProperty("FolderModifiedDate").RenameTo("FDate")
            .CreateSerializer();

        /// <summary>
        /// Minimal shape for FindFolder results: identity, name, icon and managed state, with no
        /// child display or content values.
        /// </summary>
        [ServiceParameterSerializer("FindFolder", "Folders")]
        private static ElementSerializer<Folder> _findFolderSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue<string>("Name", f => f.NameLocalized)
            .AddProperty("FolderType.SmallIconID").RenameTo("IconID")
            .AddProperty("IsManaged").RenameTo("IsMngd")
            .AddValue<long>("MngdStatus", f => (long)f.FolderManagedStatus)
            .CreateSerializer();

        /// <summary>
        /// Tab shape for GetPeerFolders. Name is the folder's own localized name only when the
        /// folder type has FolderNameAsTabName set; otherwise every tab of that type shows the
        /// folder type's name. ParentFolderID is sent with each tab.
        /// </summary>
        [ServiceParameterSerializer("GetPeerFolders", "Folders")]
        private static ElementSerializer<Folder> _folderTabSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue<string>("Name", f => f.FolderType.FolderNameAsTabName ? f.NameLocalized : f.FolderType.NameLocalized)
            .AddProperty("ParentFolderID")
            .AddValue<long>("ChildDisplay", f => (long)f.FolderType.ChildFolderDisplayType)
            .AddValue<string>("Color", (Folder folder, object state) =>
            {
                // Reorders the low three bytes of the stored colour into a value with a full 255
                // top byte. On a little-endian machine a stored 0x00332211 gives bytes 11, 22, 33,
                // which are packed low to high as 33, 22, 11, FF. That reads back as 0xFF112233,
                // so the result is "#FF112233".
                byte[] bytes = BitConverter.GetBytes(folder.FolderType.FolderColor);
                // The fixed 255 in the top byte keeps the value at or above 0xFF000000, so
                // ToString("X") always produces exactly eight hex digits and no leading zero of a
                // colour byte is dropped.
                return "#" + BitConverter.ToUInt32(new byte[] { bytes[2], bytes[1], bytes[0], 255 }, 0).ToString("X");
            })
            .CreateSerializer();

        /// <summary>
        /// Filter shape. IsHTML is true for the two HTML form query types, the same pair that
        /// GetHtmlForFilter renders and GetFolderFilterDocuments fills with posted keywords.
        /// </summary>
        [ServiceParameterSerializer("GetFiltersAndTemplates", "Filters")]
        [ServiceParameterSerializer("GetFilterTemplateInfo", "Filters")]
        private static ElementSerializer<CustomQuery> _customQuerySerializer = ElementSerializerFactory.BuildSerializer<CustomQuery>()
            .AddProperty("ID")
            .AddProperty("NameLocalized").RenameTo("Name")
            .AddValue<bool>("IsHTML", cq => cq.Type == CustomQueryType.HtmlForm || cq.Type == CustomQueryType.HtmlFormWithKeywordTypes)
            .CreateSerializer();

        /// <summary>
        /// Properties panel shape with lowercase names, reading only GeneralInfo. Usage, content
        /// type and date range are turned into localized text by the static helpers at the end of
        /// the class. createdby needs the Session passed as serializer state, which
        /// GetFolderProperties supplies, and falls back to "Unknown" without it.
        /// </summary>
        [ServiceParameterSerializer("GetFolderProperties", "properties")]
        private static ElementSerializer<FolderProperties> _folderPropertiesSerializer = ElementSerializerFactory.BuildSerializer<FolderProperties>()
            .AddProperty("GeneralInfo.FolderId").RenameTo("foldernum")
            .AddProperty("GeneralInfo.FolderName").RenameTo("foldername")
            .AddProperty("GeneralInfo.BatchId").RenameTo("batchnum")
            .AddProperty("GeneralInfo.FolderTypeName").RenameTo("foldertypename")
            .AddProperty("GeneralInfo.FolderTypeId").RenameTo("foldertypenum")
            .AddValue<string>("usage", props => GetUsageText(props))
            .AddValue<string>("contenttype", props => GetContentTypeText(props))
            .AddProperty("GeneralInfo.FolderDate").RenameTo("folderdate")
            .AddProperty("GeneralInfo.CreatedDate").RenameTo("datecreated")
            .AddValue<string>("createdby", (FolderProperties props, object state) => GetCreatedByText(props, state))
            .AddValue<string>("daterange", props => GetDateRangeText(props))
            .AddProperty("GeneralInfo.StartDate").RenameTo("startdate")
            .AddProperty("GeneralInfo.EndDate").RenameTo("enddate")
            .CreateSerializer();

        /// <summary>
        /// History row shape. LogDate is written twice, under logdate and under logtime, so both
        /// fields carry the same timestamp. action is the localized text for the entry's string
        /// constant in the calling thread's current culture.
        /// </summary>
        [ServiceParameterSerializer("GetFolderHistory", "history")]
        private static ElementSerializer<TransactionLogHistoryEntry> _historySerializer = ElementSerializerFactory.BuildSerializer<TransactionLogHistoryEntry>()
            .AddProperty("LogDate").RenameTo("logdate")
            .AddProperty("LogDate").RenameTo("logtime")
            .AddProperty("DisplayName").RenameTo("username")
            .AddProperty("Message").RenameTo("message")
            .AddValue<string>("action", t => Strings.GetString(t.ActionStringConstant, Thread.CurrentThread.CurrentCulture))
            .CreateSerializer();

        /// <summary>
        /// Same row layout as _historySerializer, used for document tracking entries in
        /// GetDocTrackHistory.
        /// </summary>
        [ServiceParameterSerializer("GetDocTrackHistory", "History")]
        private static ElementSerializer<DocTrackLogHistoryEntry> _docTrackHistorySerializer = ElementSerializerFactory.BuildSerializer<DocTrackLogHistoryEntry>()
            .AddProperty("LogDate").RenameTo("logdate")
            .AddProperty("LogDate").RenameTo("logtime")
            .AddProperty("DisplayName").RenameTo("username")
            .AddProperty("Message").RenameTo("message")
            .AddValue<string>("action", t => Strings.GetString(t.ActionStringConstant, Thread.CurrentThread.CurrentCulture))
            .CreateSerializer();

        /// <summary>
        /// Same row layout again, used for records management entries in GetRMHistory.
        /// </summary>
        [ServiceParameterSerializer("GetRMHistory", "History")]
        private static ElementSerializer<RimLogHistoryEntry> _rimHistorySerializer = ElementSerializerFactory.BuildSerializer<RimLogHistoryEntry>()
            .AddProperty("LogDate").RenameTo("logdate")
            .AddProperty("LogDate").RenameTo("logtime")
            .AddProperty("DisplayName").RenameTo("username")
            .AddProperty("Message").RenameTo("message")
            .AddValue<string>("action", t => Strings.GetString(t.ActionStringConstant, Thread.CurrentThread.CurrentCulture))
            .CreateSerializer();

        /// <summary>
        /// Template shape with only ID and localized name. It is bound to GetFiltersAndTemplates by
        /// its attribute and is also called directly by GetFilterTemplateInfo.
        /// </summary>
        [ServiceParameterSerializer("GetFiltersAndTemplates", "Templates")]
        private static ElementSerializer<FolderTemplate> _templateSerializer = ElementSerializerFactory.BuildSerializer<FolderTemplate>()
            .AddProperty("ID")
            .AddProperty("NameLocalized").RenameTo("Name")
            .CreateSerializer();

        /// <summary>
        /// Note shape for GetFolderNotes. HasBookmark needs both a bookmark-capable note type and a
        /// DocumentID above zero. CanModify and CanDelete each need the matching note type
        /// privilege. When the note's folder is managed, they also need an Open managed status; an
        /// unmanaged folder passes on privilege alone.
        /// </summary>
        [ServiceParameterSerializer("GetFolderNotes", "Notes")]
        private static ElementSerializer<FolderNote> _noteSerializer = ElementSerializerFactory.BuildSerializer<FolderNote>()
            .AddProperty("ID")
            .AddProperty("FolderNoteType.NameLocalized").RenameTo("Type")
            .AddProperty("Text")
            .AddValue<string>("CreatorUsername", n =>
            {
                // The creator is looked up in the cached user list of the note's data source. An
                // unknown creator ID gives an empty string rather than an error.
                UserInfo creator = UserInfoList.GetCachedUserInfo(n.Session.DataSourceName).Find(n.CreatorUserID);
                if (creator != null)
                    return creator.DisplayName;
                return string.Empty;
            })
            .AddProperty("CreationDate")
            .AddProperty("EntryDate")
            .AddValue<bool>("HasBookmark", n => n.FolderNoteType.HasBookmark && n.DocumentID > 0L)
            .AddProperty("DocumentID")
            .AddProperty("Page")
            .AddProperty("FolderID").RenameTo("BookmarkFolderID")
            .AddProperty("NoteFolderID")
            .AddValue<bool>("CanModify", n => User.GetFolderNoteTypePrivilege(n.Session, n.FolderNoteType, FolderNoteTypePrivilege.Modify)
                && (!n.NoteFolder.IsManaged || n.NoteFolder.FolderManagedStatus == FolderManagedStatus.Open))
            .AddValue<bool>("CanDelete", n => User.GetFolderNoteTypePrivilege(n.Session, n.FolderNoteType, FolderNoteTypePrivilege.Delete)
                && (!n.NoteFolder.IsManaged || n.NoteFolder.FolderManagedStatus == FolderManagedStatus.Open))
            .AddValue<string>("Color", n =>
            {
                // Same byte reordering as the tab colour: the low byte of NoteColor becomes the
                // first pair after the FF. For example, 0x00332211 becomes "#FF112233" on a
                // little-endian machine.
                byte[] bytes = BitConverter.GetBytes(n.FolderNoteType.NoteColor);
                return "#" + BitConverter.ToUInt32(new byte[] { bytes[2], bytes[1], bytes[0], 255 }, 0).ToString("X");
            })
            .CreateSerializer();

        /// <summary>
        /// Note types the session may create. HasBookmark is the same type flag that gates
        /// HasBookmark on individual notes.
        /// </summary>
        [ServiceParameterSerializer("GetCreatableFolderNoteTypes", "NoteTypes")]
        private static ElementSerializer<FolderNoteType> _noteTypeSerializer = ElementSerializerFactory.BuildSerializer<FolderNoteType>()
            .AddProperty("ID")
            .AddProperty("NameLocalized").RenameTo("Name")
            .AddProperty("HasBookmark")
            .CreateSerializer();

        /// <summary>
        /// Link shape for PrepareSendFolderAsLink. When the data source has neither
        /// UseAutonameForMailAttachment nor UsePrintTitleForMailAttachment set, DisplayName is a
        /// random name from the helper near the end of the class. If either property is set,
        /// DisplayName is the folder's localized name. System properties are fetched twice for each
        /// folder.
        /// </summary>
        [ServiceParameterSerializer("PrepareSendFolderAsLink", "Folder")]
        private static readonly ElementSerializer<Folder> _folderLinkSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue<string>("DisplayName", folder =>
                !SystemProperties.GetSystemProperties(folder.Session.DataSourceName).UseAutonameForMailAttachment
                && !SystemProperties.GetSystemProperties(folder.Session.DataSourceName).UsePrintTitleForMailAttachment
                    ? GenerateRandomOnBaseAttachmentFileName()
                    : folder.NameLocalized)
            .CreateSerializer();

        /// <summary>
        /// Builds the column list and the serializer for template documents together, each
        /// Add...Column followed by the serializer value for the same key. syncstate is an
        /// invisible column. id, doctypeid, isrend, filetypeid and foldertemplate are added through
        /// the AddExtra calls and have no column of their own.
        /// </summary>
        [ServiceParameterSerializer("GetFolderTemplateDocuments", "Documents")]
        private static readonly ElementSerializer<IDocument> _folderTemplateDocumentSerializer = DisplayColumnListWizard<IDocument>.BuildDisplayColumnList()
            .AddResourceColumn("syncstate", "STR_RC_STATE", 50L).AsInvisible
            .AddSerializerValue<string>("syncstate", (IDocument doc, object param) =>
            {
                // syncstate is computed only when the serializer state is a Func<IDocument,
                // string>, which is then called with the document. Any other state, including
                // null, gives an empty string.
                string syncState = string.Empty;
                if (param is Func<IDocument, string>)
                    syncState = (param as Func<IDocument, string>)(doc);
                return syncState;
            })
            .AddIconColumn("icon", "STR_RC_ICON", IconHeadingWidth)
            .AddSerializerProperty("IconID", "icon")
            .AddDisplayColumn("revision", "STR_RC_REVISIONNUMBER", 100L)
            .AddSerializerValue<string>("revision", doc =>
            {
                // The revision shown is one past LatestRevisionID, so 2 becomes "3", and it is
                // passed through PerformDigitSubstitution. Document types that are not revisable
                // get an empty cell.
                string revision = string.Empty;
                if (doc.DocumentType.IsRevisable)
                    revision = (doc.LatestRevisionID + 1L).ToString().PerformDigitSubstitution();
                return revision;
            })
            .AddDisplayColumn("name", "STR_RC_NAME", 400L).AsScrollTipField.AsMarkup
            .AddSerializerValue<string>("name", doc =>
            {
                // A document with a negative ID keeps its decorated name as is, read through the
                // concrete Document type when it is one. Only documents with an ID of zero or more
                // have the dates in their auto-name formatted by DateTimeFormatUtility.
                if (((ICoreObjectIndexedById)doc).ID < 0L)
                {
                    Document document = doc as Document;
                    if (document != null)
                        return document.DecoratedName;
                    return doc.DecoratedName;
                }
                return DateTimeFormatUtility.FormatDateInAutoNameString(doc.DecoratedName);
            })
            .AddDisplayColumn("doctype", "STR_RC_TYPE", 180L).WithTextWrapping
            .AddSerializerProperty("DocumentType.NameLocalized", "doctype")
            .AddDateColumn("docdate", "STR_RC_DATE", 100L)
            .AddSerializerProperty("DocumentDate", "docdate")
            .AddExtraSerializerProperty("ID", "id")
            .AddExtraSerializerProperty("DocumentType.ID", "doctypeid")
            .AddExtraSerializerProperty("DocumentType.IsRenditionable", "isrend")
            .AddExtraSerializerProperty("DocumentType.FileTypeID", "filetypeid")
            .AddExtraSerializerValue<string>("foldertemplate", doc => "true")
            .Create()
            .Serializer;

        public Foldering()
        {
        }

        /// <summary>
        /// Returns every file cabinet the folder manager exposes for this session. Related tells
        /// whether the user may run any folder reference; GetRelatedFolders later checks that right
        /// for one folder type.
        /// </summary>
        [ServiceMethod("GetFileCabinets")]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Related", true, ServiceParameterDirection.Output)]
        private void GetFileCabinets()
        {
            FolderManager folderManager = FolderManager.GetFolderManager(Session);
            SoaResponse.AddParameter("Folders", _folderSerializer.CreateElementList(folderManager.FileCabinets, Session));
            SoaResponse.AddParameter("Related", FolderType.CanUserExecuteAnyFolderReference(Session));
        }

        /// <summary>
        /// Lists the direct children of ParentFolderId through a FolderQuery. FolderNameFilter is
        /// added only when it is non-empty, so an empty or absent filter lists all children.
        /// </summary>
        [ServiceMethod("GetSubFolders")]
        [ServiceParameter("ParentFolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FolderNameFilter", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        private void GetSubFolders()
        {
            Folder parentFolder = FolderingHelper.GetFolder(Session, GetRequestProperty("ParentFolderId", 0L), true, false);
            FolderQuery query = new FolderQuery(Session);
            query.AddParentFolder(parentFolder);
            string nameFilter = GetRequestProperty("FolderNameFilter", string.Empty);
            if (nameFilter.Length > 0)
                query.AddFolderName(nameFilter);

            ElementList folders = new ElementList("Folders");
            // Rows are serialized inside the using block, so the result set is disposed only after
            // the last folder has been turned into an element.
            using (FolderResults results = query.Execute())
            {
                foreach (Folder folder in results)
                    folders.Add(_folderSerializer.CreateElement(folder));
            }
            SoaResponse.AddParameter("Folders", folders);
        }

        /// <summary>
        /// Returns the same children as GetSubFolders, but read through parentFolder.SubFolders
        /// with no name filter. The rows carry decorated names and come with the column set from
        /// GetFolderDisplayColumns.
        /// </summary>
        [ServiceMethod("GetSubFoldersAndColumns")]
        [ServiceParameter("ParentFolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Displaycolumns", true, ServiceParameterDirection.Output)]
        private void GetSubFoldersAndColumns()
        {
            Folder parentFolder = FolderingHelper.GetFolder(Session, GetRequestProperty("ParentFolderId", 0L), true, false);
            SoaResponse.AddParameter("Folders", _folderColumnsSerializer.CreateElementList(parentFolder.SubFolders));
            SoaResponse.AddParameter("Displaycolumns", GetFolderDisplayColumns());
        }

        /// <summary>
        /// Lists the folders this folder references, but only if the user may execute references
        /// for the folder's type. Without that right both outputs are still written as empty lists,
        /// so the caller always receives Folders and Displaycolumns.
        /// </summary>
        [ServiceMethod("GetRelatedFolders")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Displaycolumns", true, ServiceParameterDirection.Output)]
        private void GetRelatedFolders()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            if (folder.FolderType.CanUserExecuteFolderReference(Session))
            {
                SoaResponse.AddParameter("Folders", _folderColumnsSerializer.CreateElementList(folder.GetReferenceFolders()));
                SoaResponse.AddParameter("Displaycolumns", GetFolderDisplayColumns());
                return;
            }
            SoaResponse.AddParameter("Folders", new ElementList());
            SoaResponse.AddParameter("Displaycolumns", new ElementList());
        }

        /// <summary>
        /// Writes the ID of the first child the query returns, or nothing when the folder has no
        /// children. The return inside the loop leaves after one row, and the using block still
        /// disposes the results.
        /// </summary>
        [ServiceMethod("GetFirstChild")]
        [ServiceParameter("ParentFolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("ChildID", false, ServiceParameterDirection.Output)]
        private void GetFirstChild()
        {
            Folder parentFolder = FolderingHelper.GetFolder(Session, GetRequestProperty("ParentFolderId", 0L), true, false);
            FolderQuery query = new FolderQuery(Session);
            query.AddParentFolder(parentFolder);
            using (FolderResults results = query.Execute())
            {
                foreach (Folder child in results)
                {
                    SoaResponse.AddParameter("ChildID", child.ID);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the folder's documents with the default column set. The view is written to the
        /// audit log before any document is read. NoDispFirst is the folder type's setting passed
        /// straight through.
        /// </summary>
        [ServiceMethod("GetFolderDocuments")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoDispFirst", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Documents", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Displaycolumns", true, ServiceParameterDirection.Output)]
        private void GetFolderDocuments()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderId", 0L), true, false);
            LogViewFolderActivity(folder);
            SoaResponse.AddParameter("NoDispFirst", folder.FolderType.NoDisplayFirst);
            SoaResponse.AddParameter("Displaycolumns", DocumentDisplayColumns.Default.DisplayColumns);
            // CreateElementList has to finish reading the documents before the using block
            // disposes the results.
            using (DocumentResults documents = folder.GetDocuments())
            {
                SoaResponse.AddParameter("Documents", DocumentDisplayColumns.Default.Serializer.CreateElementList(documents));
            }
        }

        /// <summary>
        /// Returns two folder type settings unchanged: the static text for child names and the
        /// minimum number of characters before a popup query.
        /// </summary>
        [ServiceMethod("GetPopupInfo")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FTStaticText", true, ServiceParameterDirection.Output)]
        [ServiceParameter("MinPopupChar", true, ServiceParameterDirection.Output)]
        private void GetPopupInfo()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            SoaResponse.AddParameter("FTStaticText", folder.FolderType.StaticNameTextForChildren);
            SoaResponse.AddParameter("MinPopupChar", folder.FolderType.MinCharactersForPopupQuery);
        }

        /// <summary>
        /// Checks the ViewFolderProperties privilege before loading anything, and throws instead of
        /// returning an empty result. The folder is loaded with the flag from
        /// FolderingHelper.OverrideSecurityForRMAdmin. Only the GeneralInfo part of the properties
        /// is queried, which is everything _folderPropertiesSerializer reads.
        /// </summary>
        [ServiceMethod("GetFolderProperties")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("properties", true, ServiceParameterDirection.Output)]
        private void GetFolderProperties()
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.ViewFolderProperties))
                throw new InvalidOperationException("User does not have permission to view folder properties.");

            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderId", 0L), false, FolderingHelper.OverrideSecurityForRMAdmin(Session));
            FolderProperties properties = FolderProperties.GetFolderProperties(Session, folder, FolderProperties.FolderQueryFlags.GeneralInfo);
            // Session is passed as serializer state so that createdby can reach the data source's
            // cached users.
            Element element = _folderPropertiesSerializer.CreateElement(properties, Session);
            SoaResponse.AddParameter("properties", element);
        }

        [ServiceMethod("GetFolderHistory")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("history", true, ServiceParameterDirection.Output)]
        private void GetFolderHistory()
        {
            // FolderId is converted straight from the raw request value: a null value becomes 0
            // through Convert.ToInt64, and a non-numeric string throws FormatException.
            long folderId = Convert.ToInt64(SoaRequest["FolderId"]);
            Folder folder = FolderingHelper.GetFolder(Session, folderId, false, FolderingHelper.OverrideSecurityForRMAdmin(Session));
            // A null folder is turned into NotSupportedException with a fixed message, so no
            // history search runs.
            if (folder == null)
                throw new NotSupportedException("Unable to retrieve folder info");

            // All transaction log entries for this folder are searched and serialized in the order
            // the search returns them.
            TransactionLogHistorySearchDetail detail = new TransactionLogHistorySearchDetail(folder);
            using (TransactionLogHistoryResults results = new TransactionLogHistorySearch(Session).Execute(detail))
            {
                ElementList history = _historySerializer.CreateElementList(results);
                SoaResponse.AddParameter("history", history);
            }
        }

        /// <summary>
        /// IsDTParent is always written. History is written only when the folder type is a document
        /// tracking parent, so the caller has to check the flag before reading History.
        /// </summary>
        [ServiceMethod("GetDocTrackHistory")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("IsDTParent", true, ServiceParameterDirection.Output)]
        [ServiceParameter("History", false, ServiceParameterDirection.Output)]
        private void GetDocTrackHistory()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            SoaResponse.AddParameter("IsDTParent", folder.FolderType.DocumentTrackingParent);
            if (folder.FolderType.DocumentTrackingParent)
            {
                DocTrackLogHistorySearchDetail detail = new DocTrackLogHistorySearchDetail(folder.ID);
                using (DocTrackLogHistoryResults results = new DocTrackLogHistorySearch(Session).Execute(detail))
                {
                    ElementList history = _docTrackHistorySerializer.CreateElementList(results);
                    SoaResponse.AddParameter("History", history);
                }
            }
        }

        /// <summary>
        /// Needs both the Records Management license named in the attribute and the
        /// ViewRecordsManagementHistory privilege, which is checked before the folder is loaded.
        /// IsMngd is always written; History only for managed folders.
        /// </summary>
        [ServiceMethod("GetRMHistory")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("IsMngd", true, ServiceParameterDirection.Output)]
        [ServiceParameter("History", false, ServiceParameterDirection.Output)]
        [RequiredLicense(new ServerProductCode[] { ServerProductCode.RecordsManagement })]
        private void GetRMHistory()
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.ViewRecordsManagementHistory))
                throw new InvalidOperationException("User lacks privilege to view Records Management history.");

            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            SoaResponse.AddParameter("IsMngd", folder.IsManaged);
            if (folder.IsManaged)
            {
                RimLogHistorySearchDetail detail = new RimLogHistorySearchDetail(folder);
                using (RimLogHistoryResults results = new RimLogHistorySearch(Session).Execute(detail))
                {
                    ElementList history = _rimHistorySerializer.CreateElementList(results);
                    SoaResponse.AddParameter("History", history);
                }
            }
        }

        /// <summary>
        /// Creates a folder of type FolderTypeId under ParentFolderId. Without Create privilege on
        /// that type the method returns quietly and writes no NewFolderID.
        /// </summary>
        [ServiceMethod("CreateFolder")]
        [ServiceParameter("ParentFolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FolderTypeId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Keywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Date", false, ServiceParameterDirection.Input)]
        [ServiceParameter("NewFolderID", true, ServiceParameterDirection.Output)]
        private void CreateFolder()
        {
            long parentFolderId = Convert.ToInt64(SoaRequest["ParentFolderId"]);
            long folderTypeId = Convert.ToInt64(SoaRequest["FolderTypeId"]);
            if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.Create, folderTypeId))
                return;

            // The new folder gets its parent, its keywords and its date before AutoName and
            // StoreFolder run.
            Folder folder = FolderType.GetFolderTypes(Session).Find(folderTypeId).CreateFolder(Session);
            folder.ParentFolder = FolderingHelper.GetFolder(Session, parentFolderId, true, false);
            // Keyword input is rebuilt into records grouped by the folder type's keyword record
            // types; getKeywordRecordListFromElementList describes the element shapes it accepts.
            KeywordRecordList keywordRecords = getKeywordRecordListFromElementList((ElementList)SoaRequest.Parameters.AccessList("Keywords"), folder.FolderType);
            folder.ApplyKeywordRecords(keywordRecords);

            // Date is an epoch value, with -1 meaning not supplied. The modified date is
            // overwritten only when the converted value differs from the one the new folder
            // already has.
            long epochDate = GetRequestProperty("Date", -1L);
            if (epochDate != -1L)
            {
                DateTime currentDate = folder.FolderModifiedDate;
                DateTime requestedDate = Utility.EpochToDateTime(epochDate);
                if (requestedDate.CompareTo(currentDate) != 0)
                    folder.FolderModifiedDate = requestedDate;
            }

            // AutoName is called only after keywords and date are in place, and before the folder
            // is stored.
            folder.AutoName();
            folder.StoreFolder();
            SoaResponse.AddParameter("NewFolderID", folder.ID);
        }

        /// <summary>
        /// Deletes every folder whose element in DeletionList has an ID above zero. Each ID becomes
        /// a one-value range, so 42 becomes 42..42, and all ranges go into a single query that
        /// fetches every listed folder at once.
        /// </summary>
        [ServiceMethod("DeleteFolders")]
        [ServiceParameter("DeletionList", true, ServiceParameterDirection.Input)]
        private void DeleteFolders()
        {
            ElementList deletionList = GetRequestElementList("DeletionList");
            FolderQuery query = new FolderQuery(Session);
            bool hasIds = false;
            foreach (Element element in deletionList)
            {
                long folderId = GetPropertyFromElement(element, "ID", 0L);
                if (folderId > 0L)
                {
                    query.AddIDRange(folderId, folderId);
                    hasIds = true;
                }
            }

            // When no positive ID was found the query is never executed, so an empty list, or one
            // with only zero or negative IDs, deletes nothing.
            if (!hasIds)
                return;

            using (FolderResults results = query.Execute())
            {
                // Each folder is deleted while the result set is still being read.
                while (results.MoveNext())
                    results.Current.DeleteFolder();
            }
        }

        /// <summary>
        /// Describes the folder's place among its siblings. It reports the display modes of its
        /// parent and grandparent, and whether some eligible folder can hold notes. It also returns
        /// either every tab under the parent or just this folder.
        /// </summary>
        [ServiceMethod("GetPeerFolders")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FolderDisplay", true, ServiceParameterDirection.Output)]
        [ServiceParameter("ParentDisplay", true, ServiceParameterDirection.Output)]
        [ServiceParameter("CanContainNotes", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        [ServiceParameter("TabLocation", false, ServiceParameterDirection.Output)]
        private void GetPeerFolders()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderId", 0L), true, false);

            Folder parentFolder = null;
            // A ParentFolderID of 0 means no parent is loaded, and FolderDisplay is then 0.
            if (folder.ParentFolderID != 0L)
                parentFolder = FolderingHelper.GetFolder(Session, folder.ParentFolderID, true, false);
            SoaResponse.AddParameter("FolderDisplay", parentFolder != null ? (long)parentFolder.FolderType.ChildFolderDisplayType : 0L);

            Folder grandParentFolder = null;
            // The grandparent lookup runs whenever a parent was found, even when the parent's own
            // ParentFolderID is 0. ParentDisplay is 0 only when that lookup gives null.
            if (parentFolder != null)
                grandParentFolder = FolderingHelper.GetFolder(Session, parentFolder.ParentFolderID, true, false);
            SoaResponse.AddParameter("ParentDisplay", grandParentFolder != null ? (long)grandParentFolder.FolderType.ChildFolderDisplayType : 0L);

            // The lambda passed in loads a parent folder the same way this method loads the parent
            // and the grandparent.
            Folder notesFolder = FolderNote.FindFirstEligibleFolderForNotes(folder,
                f => FolderingHelper.GetFolder(Session, f.ParentFolderID, true, false));
            SoaResponse.AddParameter("CanContainNotes", notesFolder != null);

            // Only a parent whose child display is Tabs returns its whole SubFolders list, which
            // includes this folder, together with TabLocation. In every other case Folders holds
            // this folder alone and TabLocation is not written.
            if (parentFolder != null && parentFolder.FolderType.ChildFolderDisplayType == ChildFolderDisplayType.Tabs)
            {
                SoaResponse.AddParameter("Folders", _folderTabSerializer.CreateElementList(parentFolder.SubFolders, Session));
                SoaResponse.AddParameter("TabLocation", parentFolder.FolderType.TabsDisplayLocation);
                return;
            }

            ElementList folders = new ElementList("Folders");
            folders.Add(_folderTabSerializer.CreateElement(folder, Session));
            SoaResponse.AddParameter("Folders", folders);
        }

        /// <summary>
        /// Builds the chain from this folder up to its file cabinet. When the walk fails with
        /// InvalidOperationException, ErrorMessage carries the localized reason and Folders is not
        /// written.
        /// </summary>
        [ServiceMethod("GetFolderPath")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Folders", false, ServiceParameterDirection.Output)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
        private void GetFolderPath()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderId", 0L), true, false);
            ElementList folders = new ElementList("Folders");
            try
            {
                folders = GetFolderPathRecursive(folder, folders);
                SoaResponse.AddParameter("Folders", folders);
            }
            catch (InvalidOperationException ex)
            {
                SoaResponse.AddParameter("ErrorMessage", ex.Message);
            }
        }

        /// <summary>
        /// Searches folders of type FolderTypeID by keyword values, optionally under
        /// ParentFolderID. The parent condition is added whenever the key is present in the
        /// request, whatever its value.
        /// </summary>
        [ServiceMethod("FindFolder")]
        [ServiceParameter("FolderTypeID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("KeywordList", true, ServiceParameterDirection.Input)]
        [ServiceParameter("ParentFolderID", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        private void FindFolder()
        {
            long folderTypeId = Convert.ToInt64(SoaRequest["FolderTypeID"]);
            ElementList keywordList = SoaRequest.Parameters.AccessList("KeywordList") as ElementList;
            FolderQuery query = new FolderQuery(Session);
            if (SoaRequest.Parameters.Values.ContainsKey("ParentFolderID"))
            {
                Folder parentFolder = FolderingHelper.GetFolder(Session, GetRequestProperty("ParentFolderID", 0L), true, false);
                query.AddParentFolder(parentFolder);
            }

            // An element with a nested keywords property is treated as a keyword group and added
            // as a record; any other element is added as a single keyword. That property is the
            // only test.
            foreach (Element element in keywordList)
            {
                if (element.ContainsProperty("keywords"))
                    FolderServiceKeywordHelper.addKeywordRecordToQuery(Session, element, query);
                else
                    FolderServiceKeywordHelper.addKeywordToQuery(Session, element, query);
            }

            // The folder type condition is added after all keyword conditions, just before the
            // query runs.
            query.AddFolderType(folderTypeId);
            using (FolderResults results = query.Execute())
            {
                SoaResponse.AddParameter("Folders", _findFolderSerializer.CreateElementList(results));
            }
        }

        /// <summary>
        /// Lists the documents a folder template selects for this folder. When TemplateId matches
        /// no template, which includes the -1 default, it lists all folder documents instead. The
        /// template path uses _folderTemplateDocumentSerializer and the other path the default
        /// serializer; Displaycolumns is the default set on both.
        /// </summary>
        [ServiceMethod("GetFolderTemplateDocuments")]
        [ServiceParameter("FolderId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoDispFirst", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Documents", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Displaycolumns", true, ServiceParameterDirection.Output)]
        private void GetFolderTemplateDocuments()
        {
            FolderTemplate template = FolderTemplate.GetFolderTemplates(Session).Find(GetRequestProperty("TemplateId", -1L));
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderId", -1L), true, false);
            if (template != null)
            {
                DocumentList documents = template.GetDocuments(Session, folder);
                SoaResponse.AddParameter("Documents", _folderTemplateDocumentSerializer.CreateElementList(documents));
            }
            else
            {
                using (DocumentResults documents = folder.GetDocuments())
                {
                    SoaResponse.AddParameter("Documents", DocumentDisplayColumns.Default.Serializer.CreateElementList(documents));
                }
            }

            // Here the view is audited after the documents are written, while GetFolderDocuments
            // audits first. An exception while reading documents therefore leaves no audit entry
            // from this method.
            LogViewFolderActivity(folder);
            SoaResponse.AddParameter("NoDispFirst", folder.FolderType.NoDisplayFirst);
            SoaResponse.AddParameter("Displaycolumns", DocumentDisplayColumns.Default.DisplayColumns);
        }

        /// <summary>
        /// Returns all notes of the folder. The folder is loaded with the same
        /// OverrideSecurityForRMAdmin flag that DeleteFolderNote and ModifyFolderNote use.
        /// </summary>
        [ServiceMethod("GetFolderNotes")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Notes", true, ServiceParameterDirection.Output)]
        private void GetFolderNotes()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, FolderingHelper.OverrideSecurityForRMAdmin(Session));
            SoaResponse.AddParameter("Notes", _noteSerializer.CreateElementList(FolderNote.GetFolderNotes(folder)));
        }

        /// <summary>
        /// The note is searched only among this folder's notes. A NoteID belonging to another
        /// folder, or the -1 default, is not found and nothing happens.
        /// </summary>
        [ServiceMethod("DeleteFolderNote")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoteID", true, ServiceParameterDirection.Input)]
        private void DeleteFolderNote()
        {
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, FolderingHelper.OverrideSecurityForRMAdmin(Session));
            FolderNote note = FolderNote.GetFolderNotes(folder).Find(GetRequestProperty("NoteID", -1L));
            if (note != null)
                note.Delete();
        }

        [ServiceMethod("GetCreatableFolderNoteTypes")]
        [ServiceParameter("NoteTypes", true, ServiceParameterDirection.Output)]
        private void GetCreatableFolderNoteTypes()
        {
            // Needs no input: FolderNoteType decides the creatable set for the session.
            SoaResponse.AddParameter("NoteTypes", _noteTypeSerializer.CreateElementList(FolderNoteType.GetCreatableFolderNoteTypes(Session)));
        }

        [ServiceMethod("ModifyFolderNote")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoteID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoteText", true, ServiceParameterDirection.Input)]
        private void ModifyFolderNote()
        {
            // Uses the same lookup rule as DeleteFolderNote. An absent NoteText reaches Modify as
            // an empty string.
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, FolderingHelper.OverrideSecurityForRMAdmin(Session));
            FolderNote note = FolderNote.GetFolderNotes(folder).Find(GetRequestProperty("NoteID", -1L));
            if (note != null)
            {
                string noteText = GetRequestProperty("NoteText", "");
                note.Modify(noteText);
            }
        }

        [ServiceMethod("CreateFolderNote")]
        [ServiceParameter("NoteTypeID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("NoteText", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FileTypeID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Page", true, ServiceParameterDirection.Input)]
        private void CreateFolderNote()
        {
            // An unknown NoteTypeID does nothing. Unlike the other note methods, this one loads
            // the folder with both GetFolder flags false. DocumentID, FileTypeID and Page default
            // to 0 and are passed on unchanged.
            FolderNoteType noteType = FolderNoteType.GetFolderNoteTypes(Session).Find(GetRequestProperty("NoteTypeID", -1L));
            if (noteType != null)
            {
                string noteText = GetRequestProperty("NoteText", "");
                Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, false);
                long documentId = GetRequestProperty("DocumentID", 0L);
                long fileTypeId = GetRequestProperty("FileTypeID", 0L);
                long page = GetRequestProperty("Page", 0L);
                noteType.CreateFolderNoteForFolder(Session, noteText, folder, documentId, fileTypeId, page);
            }
        }

        [ServiceMethod("GetViewableFolderTypeIds")]
        [ServiceParameter("folderTypes", true, ServiceParameterDirection.Output)]
        private void GetFolderTypes()
        {
            // Published as GetViewableFolderTypeIds. It writes one element with an id property for
            // each folder type on which the user has View privilege, in the order GetFolderTypes
            // yields them.
            ElementList folderTypes = new ElementList("folderTypes");
            foreach (FolderType folderType in FolderType.GetFolderTypes(Session))
            {
                if (User.GetFolderTypePrivileges(Session, FolderPrivilege.View, folderType.ID))
                {
                    Element element = new Element();
                    element.SetProperty("id", folderType.ID);
                    folderTypes.Add(element);
                }
            }
            SoaResponse.AddParameter("folderTypes", folderTypes);
        }

        [ServiceMethod("LockFolder")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("lockAcquired", true, ServiceParameterDirection.Output)]
        [ServiceParameter("userWithLock", false, ServiceParameterDirection.Output)]
        private void LockFolder()
        {
            // Tries to take a keyword-edit lock. No attempt is made when keyword editing is
            // disabled, or when the folder is managed and not Open; lockAcquired then stays false
            // and userWithLock is not written.
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            bool lockAcquired = false;
            FolderLockStatus lockStatus = default(FolderLockStatus);

            bool editingBlocked = folder.DisableKeywordEditing
                || (folder.IsManaged && folder.FolderManagedStatus != FolderManagedStatus.Open);
            if (!editingBlocked)
            {
                // A lock already held by the same user counts as acquired even when TryLock
                // returns false. TryLock false with LockedByCurrentUser gives true.
                // LockedByOtherUser gives false, plus the holder's display name when UserWithLock
                // is known.
                lockAcquired = folder.TryLock(Folder.LockTypes.KeywordEdit, out lockStatus)
                    || lockStatus.Status == FolderLockStatus.FolderLock.LockedByCurrentUser;
                if (!lockAcquired && lockStatus.Status == FolderLockStatus.FolderLock.LockedByOtherUser && lockStatus.UserWithLock != null)
                    SoaResponse.AddParameter("userWithLock", lockStatus.UserWithLock.DisplayName);
            }

            SoaResponse.AddParameter("lockAcquired", lockAcquired);
        }

        [ServiceMethod("GetFiltersAndTemplates")]
        [ServiceParameter("Filters", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Templates", true, ServiceParameterDirection.Output)]
        private void GetFiltersAndTemplates()
        {
            // Returns every filter and every folder template, not narrowed by folder;
            // GetFilterTemplateInfo gives the per-folder view.
            SoaResponse.AddParameter("Filters", _customQuerySerializer.CreateElementList(
                FolderType.GetAllFilters(Session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate)));
            SoaResponse.AddParameter("Templates", _templateSerializer.CreateElementList(FolderTemplate.GetFolderTemplates(Session)));
        }

        [ServiceMethod("GetFilterTemplateInfo")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("DfltTmpl", true, ServiceParameterDirection.Output)]
        [ServiceParameter("DfltFltr", true, ServiceParameterDirection.Output)]
        [ServiceParameter("UseAssignedFltrs", true, ServiceParameterDirection.Output)]
        [ServiceParameter("UseAssignedTmpls", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Filters", false, ServiceParameterDirection.Output)]
        [ServiceParameter("Templates", false, ServiceParameterDirection.Output)]
        private void GetFilterTemplateInfo()
        {
            // Returns the folder's default template and filter IDs and two restriction flags. The
            // matching Filters or Templates list is written only when its flag is set.
            // UseAssignedTmpls carries the folder type's RestrictFolderTemplates value.
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            SoaResponse.AddParameter("DfltTmpl", FolderTemplate.GetDefaultFolderTemplateID(folder, Session));
            SoaResponse.AddParameter("DfltFltr", folder.FolderType.DefaultFilterID);
            SoaResponse.AddParameter("UseAssignedFltrs", folder.FolderType.UseAssignedFilters);
            SoaResponse.AddParameter("UseAssignedTmpls", folder.FolderType.RestrictFolderTemplates);

            if (folder.FolderType.UseAssignedFilters)
            {
                SoaResponse.AddParameter("Filters", _customQuerySerializer.CreateElementList(
                    folder.FolderType.GetFilters(Session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate)));
            }
            if (folder.FolderType.RestrictFolderTemplates)
            {
                SoaResponse.AddParameter("Templates", _templateSerializer.CreateElementList(FolderTemplate.GetFolderTemplates(Session, folder)));
            }
        }

        [ServiceMethod("GetHtmlForFilter")]
        [ServiceParameter("FilterID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("html", true, ServiceParameterDirection.Output)]
        private void GetHtmlForFilter()
        {
            // Renders an HTML form filter into a string. An unknown filter or a non-HTML filter
            // type returns an empty string. A rendering failure is logged and also leaves the
            // empty string.
            string html = string.Empty;
            long filterId = GetRequestProperty("FilterID", 0L);
            CustomQuery customQuery = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(filterId);
            if (customQuery != null)
            {
                try
                {
                    if (customQuery.Type == CustomQueryType.HtmlForm || customQuery.Type == CustomQueryType.HtmlFormWithKeywordTypes)
                    {
                        DateTime? rangeStart = customQuery.GetDefaultDateRangeStart();
                        DateTime? rangeEnd = customQuery.GetDefaultDateRangeEnd();
                        // Keys in the value map match without regard to case. The map starts with
                        // the filter's default date range, and each bound is added only when the
                        // filter defines it, formatted by DateTime.ToString in the current
                        // culture.
                        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                        if (rangeStart.HasValue)
                            values.Add("OBFromDate", rangeStart.Value.ToString());
                        if (rangeEnd.HasValue)
                            values.Add("OBToDate", rangeEnd.Value.ToString());

                        // The rendered stream is copied out and decoded with the same UTF-8
                        // instance that was passed to the renderer, so the two have to change
                        // together.
                        Encoding encoding = Encoding.UTF8;
                        using (PageData pageData = HtmlFormRenderer.RenderHtmlCustomQuery(Session, customQuery, (Rendition)null, (string)null, (string)null, encoding, values))
                        {
                            html = encoding.GetString(StreamUtils.CopyStreamToByteArray(pageData.Stream));
                        }
                    }
                }
                catch (Exception)
                {
                    // The exception object itself is not recorded; only the filter ID and name are
                    // written, at Error level.
                    ErrorViewerWriter.Write(0, string.Format("Failed to get HTML for filter [{0}] {1}", customQuery.ID, customQuery.Name),
                        Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            SoaResponse.AddParameter("html", html);
        }

        [ServiceMethod("ValidateFormPostData")]
        [ServiceParameter("postData", true, ServiceParameterDirection.Input)]
        [ServiceParameter("validationMessage", false, ServiceParameterDirection.Output)]
        private void ValidateFormPostData()
        {
            // Validates posted form data by extracting keywords from it. Only
            // InvalidKeywordValueException is caught, and it becomes validationMessage built from
            // the rejected value and the keyword type name. When no message is written the data
            // passed; any other exception propagates.
            PostData postData = PostData.FromElementList(SoaRequest.Parameters.AccessList("postData"));
            try
            {
                HTMLServices.GetKeywordsFromPostDataWithValidation(Session, postData, null);
            }
            catch (InvalidKeywordValueException ex)
            {
                SoaResponse.AddParameter("validationMessage", string.Format(
                    Strings.GetString("STR_RC_ISNOTAVALIDVALUEFORKEYWORDTYPE"), ex.Value, ex.KeywordType.Name));
            }
        }

        [ServiceMethod("GetFolderFilterDocuments")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FilterID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PostData", false, ServiceParameterDirection.Input)]
        [ServiceParameter("NoDispFirst", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Documents", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Displaycolumns", true, ServiceParameterDirection.Output)]
        private void GetFolderFilterDocuments()
        {
            // Lists folder documents narrowed by a filter. The audit entry and NoDispFirst are
            // written first. A known filter has its query applied to the folder; an unknown
            // FilterID falls back to all documents with the default columns.
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            long filterId = GetRequestProperty("FilterID", 0L);
            LogViewFolderActivity(folder);
            SoaResponse.AddParameter("NoDispFirst", folder.FolderType.NoDisplayFirst);

            // The filter is looked up with the OriginalDocumentQueryCustomQueryCallbackDelegate
            // callback, the same callback the filter lists in GetFiltersAndTemplates and
            // GetFilterTemplateInfo are built with.
            CustomQuery customQuery = CustomQuery.GetCustomQueries(Session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate).Find(filterId);
            if (customQuery != null)
            {
                DocumentQuery query = new DocumentQuery(Session);
                query.AddCustomQuery(customQuery);
                if (customQuery.Type == CustomQueryType.HtmlForm || customQuery.Type == CustomQueryType.HtmlFormWithKeywordTypes)
                {
                    PostData postData = PostData.FromElementList(SoaRequest.Parameters.AccessList("PostData"));
                    // Posted form values become keyword conditions on the same query, with the
                    // filter's UseOrForDuplicates setting passed along.
                    HTMLServices.AddPostDataKeywordsToQuery(Session, postData, query, customQuery.UseOrForDuplicates, false, false, customQuery);
                }

                using (DocumentResults results = folder.GetFilteredDocuments(query))
                {
                    // A single MoveNext call with DocumentQueryCancelThreshold returns the
                    // documents as a list. The display columns are derived from the results after
                    // that read.
                    DocumentList documentList = results.MoveNext(DocumentQueryClass.DocumentQueryCancelThreshold);
                    DocumentDisplayColumns displayColumns = DocumentDisplayColumnsHelper.FromResults(results);
                    ElementList documents;
                    // When the results carry display items, a DisplayItemIndexer enumerator is
                    // handed to the serializer as state for the keyed values. Otherwise rows use
                    // the default serializer, while Displaycolumns still comes from FromResults.
                    if (results.DisplayItems != null)
                    {
                        DisplayItemIndexer indexer = new DisplayItemIndexer(results.DisplayItems);
                        documents = displayColumns.Serializer.CreateElementList(documentList, indexer.GetEnumerator());
                    }
                    else
                    {
                        documents = DocumentDisplayColumns.Default.Serializer.CreateElementList(documentList);
                    }
                    SoaResponse.AddParameter("Documents", documents);
                    SoaResponse.AddParameter("Displaycolumns", displayColumns.DisplayColumns);
                }
            }
            else
            {
                SoaResponse.AddParameter("Displaycolumns", DocumentDisplayColumns.Default.DisplayColumns);
                using (DocumentResults documents = folder.GetDocuments())
                {
                    SoaResponse.AddParameter("Documents", DocumentDisplayColumns.Default.Serializer.CreateElementList(documents));
                }
            }
        }

        [ServiceMethod("ExecuteCQ")]
        [ServiceParameter("querytoken", true, ServiceParameterDirection.Input)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Output)]
        [ServiceParameter("folders", true, ServiceParameterDirection.Output)]
        private void ExecuteCQ()
        {
            // Runs a folder query stored earlier in the session cache under querytoken, and marks
            // it for history when it matches anything. When the cache map or the token is missing,
            // query stays null and is passed on as it is.
            string queryToken = Convert.ToString(SoaRequest["querytoken"]);
            CacheMap cacheMap = null;
            FolderQuery query = null;
            if (Session.Cache.TryGetItem<CacheMap>(CacheKey.FolderQueries, out cacheMap))
                cacheMap.TryGetValue<FolderQuery>(queryToken, out query);
            ExecuteFolderCustomQuery(query, true);
        }

        [ServiceMethod("ExecuteCookie")]
        [ServiceParameter("cookie", true, ServiceParameterDirection.Input)]
        [ServiceParameter("displaycolumns", true, ServiceParameterDirection.Output)]
        [ServiceParameter("folders", true, ServiceParameterDirection.Output)]
        private void ExecuteCookie()
        {
            // Uses the same cache lookup as ExecuteCQ, keyed by cookie. Unlike ExecuteCQ, it
            // throws a descriptive exception when no query is found and never marks the query for
            // history.
            string cookie = Convert.ToString(SoaRequest["cookie"]);
            FolderQuery query = null;
            CacheMap cacheMap = null;
            if (Session.Cache.TryGetItem<CacheMap>(CacheKey.FolderQueries, out cacheMap))
                cacheMap.TryGetValue<FolderQuery>(cookie, out query);
            if (query == null)
                throw new Exception(string.Format("Query for cookie {0} not found in session cache.", cookie));
            ExecuteFolderCustomQuery(query, false);
        }

        [ServiceMethod("PrepareSendFolderAsLink")]
        [ServiceParameter("FolderID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Folder", true, ServiceParameterDirection.Output)]
        private void PrepareSendFolderAsLink()
        {
            // Returns the folder's ID and the display name for a mail link, chosen by
            // _folderLinkSerializer from the data source's system properties.
            Folder folder = FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), true, false);
            SoaResponse.AddParameter("Folder", _folderLinkSerializer.CreateElement(folder));
        }

        /// <summary>
        /// Turns the flat keyword element list into one KeywordRecordList, walking the container's
        /// record types in order. Standard and single-instance groups match top-level elements
        /// whose ID equals a keyword type ID. Multi-instance groups take top-level elements whose
        /// GroupID equals the record type ID, each holding its own keywords list. Record types of
        /// any other storage type add nothing.
        /// </summary>
        private KeywordRecordList getKeywordRecordListFromElementList(ElementList keywordRecordElements, IKeywordTypeContainer keywordTypeContainer)
        {
            KeywordRecordList keywordRecords = new KeywordRecordList();
            foreach (KeywordRecordType recordType in keywordTypeContainer.KeywordRecordTypes)
            {
                KeywordTypeList keywordTypes = recordType.KeywordTypes;
                if (recordType.Type == KeywordStorageType.Standard)
                {
                    // Standard group: one record for the whole group collects every matching
                    // element, so a keyword type may get several values. A keyword for which
                    // IsKeywordPresent already reports true is skipped.
                    KeywordRecord record = recordType.CreateKeywordRecord((ISession)Session);
                    foreach (KeywordType keywordType in keywordTypes)
                    {
                        // IDs are compared as text: the keyword type ID is turned into a string
                        // and matched against each element's ID property.
                        ElementList matches = (ElementList)keywordRecordElements.FindByProperty("ID", keywordType.ID.ToString());
                        foreach (Element element in matches)
                        {
                            Keyword keyword = KeywordFromElement(keywordType, element);
                            if (!record.Keywords.IsKeywordPresent(keyword))
                                record.AddKeyword(keyword);
                        }
                    }
                    keywordRecords.Add(record);
                }
                else if (recordType.Type == KeywordStorageType.SingleInstance)
                {
                    // Single-instance group: at most one element may match each keyword type, or
                    // ApplicationException is thrown. The record is added even when nothing
                    // matched, and IsNew is set to false in every case.
                    KeywordRecord record = recordType.CreateKeywordRecord((ISession)Session);
                    foreach (KeywordType keywordType in keywordTypes)
                    {
                        ElementList matches = (ElementList)keywordRecordElements.FindByProperty("ID", keywordType.ID.ToString());
                        if (matches.Count > 1)
                            throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
                        if (matches.Count == 1)
                        {
                            Keyword keyword = KeywordFromElement(keywordType, (Element)matches[0]);
                            record.SetKeyword(keyword);
                        }
                    }
                    record.IsNew = false;
                    keywordRecords.Add(record);
                }
                else if (recordType.Type == KeywordStorageType.MultiInstance)
                {
                    // Multi-instance group: each top-level element whose GroupID equals this
                    // record type's ID becomes a separate record, so three such elements give
                    // three records.
                    foreach (Element recordElement in keywordRecordElements)
                    {
                        if (Convert.ToInt64(recordElement["GroupID"]) != recordType.ID)
                            continue;

                        KeywordRecord record = recordType.CreateKeywordRecord((ISession)Session);
                        // An element ID of 1 or more marks an existing record, whose ID is copied
                        // and IsNew cleared. An ID of 0 or less leaves the record as created.
                        if (Convert.ToInt64(recordElement["ID"]) >= 1L)
                        {
                            record.ID = Convert.ToInt64(recordElement["ID"]);
                            record.IsNew = false;
                        }

                        // Within one instance, each keyword type may appear at most once in that
                        // element's keywords list; two matches throw ApplicationException.
                        ElementList keywordElements = (ElementList)recordElement["keywords"];
                        foreach (KeywordType keywordType in keywordTypes)
                        {
                            ElementList matches = (ElementList)keywordElements.FindByProperty("ID", keywordType.ID.ToString());
                            if (matches.Count > 1)
                                throw new ApplicationException("Multiple instances of keywords on a single-instance keyword group found");
                            if (matches.Count == 1)
                            {
                                Keyword keyword = KeywordFromElement(keywordType, (Element)matches[0]);
                                record.SetKeyword(keyword);
                            }
                        }
                        keywordRecords.Add(record);
                    }
                }
            }
            return keywordRecords;
        }

        private Keyword KeywordFromElement(KeywordType keywordType, Element element)
        {
            // Builds one keyword of the given type from an element's value property.
            // currencyFormat is applied only to SpecificCurrency keywords with a non-zero format
            // ID, and before the value is set. For other data types the property is read and
            // ignored.
            Keyword keyword = keywordType.CreateKeyword((ISession)Session);
            if (element.ContainsProperty("currencyFormat"))
            {
                long currencyFormatId = Convert.ToInt64(element["currencyFormat"]);
                if (keyword.DataType == KeywordDataType.SpecificCurrency && currencyFormatId != 0L)
                    keyword.CurrencyFormat = Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId) as Meldanix.Common.Core.CurrencyFormat;
            }
            // The value is converted with ToString and applied through SetNormalizedString.
            keyword.SetNormalizedString(element["value"].ToString());
            return keyword;
        }

        private ElementList GetFolderPathRecursive(Folder f, ElementList elementList)
        {
            // Appends f and then each ancestor, so the list runs from the requested folder up to
            // its file cabinet. Folder 30 under 20 under cabinet 10 gives [30, 20, 10], and the
            // recursion depth equals the folder's depth. A null f can only be the starting folder,
            // because a null parent with a positive ID is rejected before recursing.
            if (f == null)
                throw new InvalidOperationException(Strings.GetString("STR_UC_NORIGHTSTOFOLDER"));

            long parentFolderId = f.ParentFolderID;
            // The parent is looked up before its ID is checked, so for a file cabinet the helper
            // is also called with ID 0, and that result is then ignored.
            Folder parentFolder = FolderingHelper.GetFolder(Session, parentFolderId, true, false);
            // ParentFolderID 0 marks a file cabinet, which has to be among the cabinets the
            // session sees. A positive ID whose folder cannot be loaded counts as a parent without
            // rights. A negative ID passes both checks and ends the walk after this folder.
            if (parentFolderId == 0L)
            {
                if (!HasRightsToFileCabinet(f.ID))
                    throw new InvalidOperationException(Strings.GetString("STR_RC_NO_RIGHTS_TO_FILE_CABINET"));
            }
            else if (parentFolderId > 0L && parentFolder == null)
            {
                throw new InvalidOperationException(Strings.GetString("STR_RC_NO_RIGHTS_TO_PARENT_FOLDER"));
            }

            elementList.Add(_folderSerializer.CreateElement(f));
            if (parentFolderId > 0L)
                return GetFolderPathRecursive(parentFolder, elementList);
            return elementList;
        }

        private bool HasRightsToFileCabinet(long fileCabinetId)
        {
            // Plain linear scan of the session's file cabinets, matching by ID.
            FolderManager folderManager = FolderManager.GetFolderManager(Session);
            foreach (Folder fileCabinet in folderManager.FileCabinets)
            {
                if (fileCabinet.ID == fileCabinetId)
                    return true;
            }
            return false;
        }

        private void LogViewFolderActivity(Folder folder)
        {
            StandardFolderLogItem logItem;
            // Writes one audit entry per call: FolderViewChildren when the folder type has
            // ChildContentsFlag set, FolderViewed otherwise. Save runs at once.
            if (((long)folder.FolderType.FolderTypeFlags & ChildContentsFlag) > 0L)
                logItem = AuditEntry.NewEntry<LogTransactionItem.FolderViewChildren>(Session);
            else
                logItem = AuditEntry.NewEntry<LogTransactionItem.FolderViewed>(Session);
            logItem.Folder = folder;
            logItem.Save();
        }

        private void ExecuteFolderCustomQuery(FolderQuery query, bool bAddToHistory)
        {
            // With bAddToHistory, the query is counted first and AddToHistory is set only when at
            // least one folder matches. A query that counts zero is executed without that flag.
            if (bAddToHistory && query.ExecuteCount() > 0L)
                query.AddToHistory = true;

            using (FolderResults results = query.Execute())
            {
                // All rows are read into a FolderList before the column set is chosen.
                FolderList folders = new FolderList();
                while (results.MoveNext())
                    folders.Add(results.Current);

                // Configured display items produce keyed columns whose values come from each
                // folder's DisplayItems through the indexer. Without them, the fixed columns from
                // GetFolderElementDisplayColumns are paired with _folderColumnsSerializer, whose
                // property names match those keys.
                if (results.DisplayItems != null && results.DisplayItems.Count > 0)
                {
                    FolderDisplayColumns displayColumns = GetConfigurableDisplayColumns(results.DisplayItems);
                    DisplayItemIndexer indexer = new DisplayItemIndexer(results.DisplayItems);
                    ElementList folderElements = displayColumns.Serializer.CreateElementList(folders, indexer.GetEnumerator());
                    SoaResponse.AddParameter("folders", folderElements);
                    SoaResponse.AddParameter("displaycolumns", displayColumns.DisplayColumns);
                    return;
                }

                SoaResponse.AddParameter("folders", _folderColumnsSerializer.CreateElementList(folders));
                SoaResponse.AddParameter("displaycolumns", GetFolderElementDisplayColumns());
            }
        }

        private static string GenerateRandomOnBaseAttachmentFileName()
        {
            // Path.GetRandomFileName returns a random name with a three-character extension.
            // Removing the dot leaves eleven random characters, so "abcdefgh.ijk" becomes
            // "abcdefghijk".
            return Path.GetRandomFileName().Replace(".", string.Empty);
        }

        private DisplayColumnList GetFolderDisplayColumns()
        {
            // Fixed columns for folder lists from GetSubFoldersAndColumns and GetRelatedFolders:
            // icon, name as markup and scroll tip, type and date. The type and date keys here are
            // FolderTypeName and FolderDate.
            return new DisplayColumnList
            {
                new DisplayColumn("IconID", Strings.GetString("STR_RC_ICON"), IconHeadingWidth, false, false, true),
                new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"), 400L) { IsMarkup = true, IsScrollTipField = true },
                new DisplayColumn("FolderTypeName", Strings.GetString("STR_RC_TYPE"), 180L),
                new DisplayColumn("FolderDate", Strings.GetString("STR_RC_DATE"), 100L, true, false)
            };
        }

        private DisplayColumnList GetFolderElementDisplayColumns()
        {
            // The same four columns, keyed FTName and FDate, the names _folderColumnsSerializer
            // writes; used when an executed folder query has no display items.
            return new DisplayColumnList
            {
                new DisplayColumn("IconID", Strings.GetString("STR_RC_ICON"), IconHeadingWidth, false, false, true),
                new DisplayColumn("Name", Strings.GetString("STR_RC_NAME"), 400L) { IsMarkup = true, IsScrollTipField = true },
                new DisplayColumn("FTName", Strings.GetString("STR_RC_TYPE"), 180L),
                new DisplayColumn("FDate", Strings.GetString("STR_RC_DATE"), 100L, true, false)
            };
        }

        public FolderDisplayColumns GetConfigurableDisplayColumns(QueryDisplayItemList displayItems)
        {
            // Builds a column list and a matching serializer from a query's display items. Every
            // row always gets IconID, ID, Name, ChildDisplay, IsMngd, MngdStatus, FTName and
            // FDate, but only IconID gets a column. Each displayed item then adds one keyed column
            // and one value; items with Display false add neither.
            DisplayColumnList columns = new DisplayColumnList();
            IStartSerialization<Folder> builder = ElementSerializerFactory.BuildSerializer<Folder>();
            columns.Add(new DisplayColumn("IconID", Strings.GetString("STR_RC_ICON"), IconHeadingWidth, false, false, true));

            IPostAddValue<Folder> serializer = builder.AddValue<long>("IconID", f => f.FolderType.SmallIconID);
            serializer = serializer.AddValue<long>("ID", f => f.ID);
            serializer = serializer.AddValue<string>("Name", f => f.DecoratedNameLocalized);
            serializer = serializer.AddValue<long>("ChildDisplay", f => (long)f.FolderType.ChildFolderDisplayType);
            serializer = serializer.AddValue<bool>("IsMngd", f => f.IsManaged);
            serializer = serializer.AddValue<long>("MngdStatus", f => (long)f.FolderManagedStatus);
            serializer = serializer.AddValue<string>("FTName", f => f.FolderType.NameLocalized);
            serializer = serializer.AddValue<DateTime>("FDate", f => f.FolderModifiedDate);

            foreach (QueryDisplayItem item in displayItems)
            {
                if (!item.Display)
                    continue;

                // A column key is "K" plus the heading's string hash, so a hash of -123 gives
                // "K-123". Two items with the same heading get the same key. On .NET Core string
                // hash codes are randomized per process, so a key only holds within one run.
                string key = "K" + item.Heading.GetHashCode().ToString();
                DisplayColumn column = new DisplayColumn(key, item.Heading);
                // Each type flag is set on its own comparison; Currency and SpecificCurrency both
                // set IsCurrency, Numeric9 sets IsInteger and Numeric20 sets IsLong.
                column.IsDate = item.DataType == KeywordDataType.Date;
                column.IsDateTime = item.DataType == KeywordDataType.DateTime;
                column.IsCurrency = item.DataType == KeywordDataType.Currency || item.DataType == KeywordDataType.SpecificCurrency;
                column.IsInteger = item.DataType == KeywordDataType.Numeric9;
                column.IsLong = item.DataType == KeywordDataType.Numeric20;
                // Width comes from the item through FixedColumnsWidth. Only the folder-name token
                // is rendered as markup and used as the scroll tip.
                column.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(item.ColumnWidth);
                column.IsMarkup = item.TokenValue == DisplayItemAttribute.FolderName;
                column.IsScrollTipField = item.TokenValue == DisplayItemAttribute.FolderName;
                // Text wraps only for the four alphanumeric data types.
                column.TextWrapping = item.DataType == KeywordDataType.Alphanumeric
                    || item.DataType == KeywordDataType.AlphanumericCSInsensitive
                    || item.DataType == KeywordDataType.AlphanumericSingleTable
                    || item.DataType == KeywordDataType.AlphanumericCSInsensitiveSingleTable;
                // Filter type, filter index and group index are copied unchanged from the display
                // item.
                column.FilterType = (long)item.FilterType;
                column.FilterIndex = item.FilterIndex;
                column.GroupIndex = item.GroupIndex;
                columns.Add(column);

                // Date and date-time columns serialize a DateTime; every other type serializes the
                // item's Value string.
                if (column.IsDate || column.IsDateTime)
                {
                    serializer = serializer.AddValue<DateTime>(key, (Folder f, object state) =>
                    {
                        // The state is the enumerator from the DisplayItemIndexer passed to
                        // CreateElementList, shared across the whole list. Each keyed value
                        // advances it once and reads that index in the current folder's
                        // DisplayItems. The indexes must therefore come in keyed-column order,
                        // folder after folder: two displayed items over three folders use six
                        // indexes.
                        IEnumerator<int> indexes = state as IEnumerator<int>;
                        indexes.MoveNext();
                        return f.DisplayItems[indexes.Current].GetValue<DateTime>();
                    });
                }
                else
                {
                    serializer = serializer.AddValue<string>(key, (Folder f, object state) =>
                    {
                        IEnumerator<int> indexes = state as IEnumerator<int>;
                        indexes.MoveNext();
                        return f.DisplayItems[indexes.Current].Value;
                    });
                }
            }

            // The column list and the serializer are returned together, so the column keys and the
            // row values stay aligned.
            return new FolderDisplayColumns(columns, serializer.CreateSerializer());
        }

        private static string GetUsageText(FolderProperties props)
        {
            // Any usage other than Workflow or RecordsManagement is shown as the client text.
            if (props.GeneralInfo.Usage == FolderType.FolderUsage.Workflow)
                return Strings.GetString("STR_RC_WORKFLOW");
            if (props.GeneralInfo.Usage == FolderType.FolderUsage.RecordsManagement)
                return Strings.GetString("STR_RC_RECORDSMANAGEMENT");
            return Strings.GetString("STR_RC_CLIENT");
        }

        private static string GetContentTypeText(FolderProperties props)
        {
            // Builds the content text in priority order. FoldersOnly overrides the content bits;
            // otherwise Static wins, with Dynamic and Managed appended; then Dynamic, then
            // DynamicGroup, then Unknown. The child-contents suffix is added in every case.
            // Content 3 on a records-management type with ChildContentsFlag gives Static / Dynamic
            // / Managed / child contents; content 6 gives only Static.
            StringBuilder text = new StringBuilder(1024);
            long contentType = (long)props.GeneralInfo.ContentType;
            if (((long)props.GeneralInfo.FolderTypeFlags & FoldersOnlyFlag) != 0L)
            {
                text.Append(Strings.GetString("STR_RC_FOLDERSONLY"));
            }
            else if ((contentType & StaticContentFlag) != 0L)
            {
                text.Append(Strings.GetString("STR_RC_STATIC"));
                if ((contentType & DynamicContentFlag) != 0L)
                    text.AppendFormat(" / {0}", Strings.GetString("STR_RC_DYNAMIC"));
                if (props.GeneralInfo.Usage == FolderType.FolderUsage.RecordsManagement)
                    text.AppendFormat(" / {0}", Strings.GetString("STR_RC_MANAGED"));
            }
            else if ((contentType & DynamicContentFlag) != 0L)
            {
                text.Append(Strings.GetString("STR_RC_DYNAMIC"));
            }
            else if ((contentType & DynamicGroupContentFlag) != 0L)
            {
                text.Append(Strings.GetString("STR_RC_DYNAMICGROUP"));
            }
            else
            {
                text.Append(Strings.GetString("STR_RC_UNKNOWN"));
            }

            if (((long)props.GeneralInfo.FolderTypeFlags & ChildContentsFlag) != 0L)
                text.AppendFormat(" / {0}", Strings.GetString("STR_RC_CHILDCONTENTS"));
            return text.ToString();
        }

        private static string GetCreatedByText(FolderProperties props, object state)
        {
            // The state must be a Session. Otherwise, or when the creator is not in the cached
            // user list, the literal "Unknown" is returned rather than a localized string.
            string createdBy = "Unknown";
            Session session = state as Session;
            if (session != null)
            {
                UserInfo creator = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(props.GeneralInfo.CreatedUserId);
                if (creator != null)
                    createdBy = creator.DisplayName;
            }
            return createdBy;
        }

        private static string GetDateRangeText(FolderProperties props)
        {
            // Any option not listed returns the literal "--".
            switch (props.GeneralInfo.DateRange)
            {
                case FolderType.FilterByDateOption.Daily:
                    return Strings.GetString("STR_RC_DAILY");
                case FolderType.FilterByDateOption.Weekly:
                    return Strings.GetString("STR_RC_WEEKLY");
                case FolderType.FilterByDateOption.Monthly:
                    return Strings.GetString("STR_RC_MONTHLY");
                case FolderType.FilterByDateOption.Quarterly:
                    return Strings.GetString("STR_RC_QUARTERLY");
                case FolderType.FilterByDateOption.BiAnnually:
                    return Strings.GetString("STR_RC_BIANNUALLY");
                case FolderType.FilterByDateOption.Yearly:
                    return Strings.GetString("STR_RC_YEARLY");
                default:
                    return "--";
            }
        }
    }
}
