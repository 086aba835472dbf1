/*
 * Exposes document-level operations to the Canvas client as named service methods: checkouts,
 * revision and version listings, note display and editing, redaction, deletion, DocPop checksums,
 * scripts and document retention. Each method reads request parameters, resolves a document or
 * rendition for the current Session through DocumentHelper, and writes named output parameters to
 * SoaResponse, often through the static ElementSerializer fields declared at the top. Notes
 * created in this session are tracked by ID in the session cache. Serializers and SaveNote then
 * treat those notes as editable until RemoveAddedNotesFromCache forgets them. Checksum settings
 * are read by the static constructor when the type is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Applications.Web.Security;
using Meldanix.BarCodes;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.CheckoutManagement;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Batch;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Canvas;
using static Meldanix.Core.DocumentProperties;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Drawing;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Common;
using Meldanix.Scanning;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using Version = Meldanix.Core.Version;
using DocumentProperties = Meldanix.Core.DocumentProperties;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Enumerations = Meldanix.Common.Core.Enumerations;
using UserInformation = Meldanix.Common.Core.Model.CheckoutManagement.UserInformation;
using CfgRetentionType = Meldanix.Common.Core.RetentionType;
using Meldanix.Common.Core.Model;
using Meldanix.StateStore.Abstractions;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Workflow;
using static Meldanix.Services.ServiceParameter;
using Meldanix.PlatformRuntimeServices;
using StorageContext = Meldanix.Core.StorageOptions;
using Meldanix.Core.PlatformRuntimeServicesExtensions;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Service class registered under the "Core\\Document" path for CanvasProvider. Its private
    /// methods marked ServiceMethod are the request entry points. The static serializer fields
    /// carry ServiceParameterSerializer attributes that name the service method and output
    /// parameter each one is paired with.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\Document")]
    class DocumentServiceClass : ServiceClassBase
    {
        /// <summary>
        /// Carries the note-lock flag into the canModify and canDelete lambdas of _noteSerializer.
        /// GetDocumentNotes fills it from the document's NoteLock state, while AddNote sets it to
        /// false.
        /// </summary>
        private class GetDocumentNotesSerializationState
        {
            public bool IsLocked { get; set; }
        }

        /// <summary>
        /// A single queue-name column with a fixed width of 180, built by the static constructor
        /// and not changed afterwards.
        /// </summary>
        private static readonly DisplayColumnList _queueDisplayColumns;
        /// <summary>
        /// Key passed to ChecksumCreator by GetDocPopUrlChecksum, loaded from
        /// AppServerPopConfigSection in the static constructor. When it is null or whitespace, the
        /// error is logged and no checksum is returned.
        /// </summary>
        private static string _checkSumKey;
        /// <summary>
        /// When false, GetDocPopUrlChecksum returns without a Checksum parameter right after its
        /// privilege check.
        /// </summary>
        private static bool _enableChecksum;
        /// <summary>
        /// Selects ChecksumCreator.CreateChecksum(1) instead of the parameterless overload. It is
        /// set once from configuration.
        /// </summary>
        private static bool _enableLegacyChecksumCreation;

        /// <summary>
        /// Checkout rows for GetCheckouts. The file and display type IDs come from page 0 of the
        /// latest revision's default rendition. They are read inside an AllowDynamicTables and
        /// Modify override, so users without those document-type privileges still get the IDs.
        /// Pages[0] needs the rendition to have at least one page.
        /// </summary>
        [ServiceParameterSerializer("GetCheckouts", "checkouts")]
        readonly static ElementSerializer<CheckOutItemPersistent> _checkoutSerializer = ElementSerializerFactory.BuildSerializer<CheckOutItemPersistent>()
            .AddValue("docid", p => p.Document.ID)
            .AddValue("guid", p => p.GUID)
            .AddValue("docname", p => p.Document.Name)
            .AddValue("filetypeid", p => { long id = 0; using (p.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables | DocumentPrivilege.Modify)) { id = p.Document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID; } return id; })
            .AddValue("displaytypeid", p => { long id = 0; using (p.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables | DocumentPrivilege.Modify)) { id = (long)p.Document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID; } return id; })
            .AddValue("checkoutpath", p => p.CheckOutPath)
            .CreateSerializer();

        /// <summary>
        /// Minimal rows for documents named by stale checkouts: the document ID as docid and
        /// NameLocalized as docname.
        /// </summary>
        [ServiceParameterSerializer("GetCheckoutOrphans", "docs")]
        readonly static ElementSerializer<Document> _checkoutOrphanSerializer = ElementSerializerFactory.BuildSerializer<Document>()
            .AddProperty("ID")
            .RenameTo("docid")
            .AddProperty("NameLocalized")
            .RenameTo("docname")
            .CreateSerializer();

        /// <summary>
        /// Administrator checkout rows. They match _checkoutSerializer without displaytypeid, and
        /// add UserID plus the display name of the user who checked the document out, found in the
        /// cached user list of the document type's data source.
        /// </summary>
        [ServiceParameterSerializer("GetAllCheckouts", "checkouts")]
        readonly static ElementSerializer<CheckOutItemPersistent> _checkoutAdminSerializer = ElementSerializerFactory.BuildSerializer<CheckOutItemPersistent>()
            .AddValue("docid", p => p.Document.ID)
            .AddValue("guid", p => p.GUID)
            .AddValue("docname", p => p.Document.Name)
            .AddValue("filetypeid", p =>
            {
                long id = 0;
                // This overload takes a list of privileges instead of a combined flag value. The
                // override ends with the using block, so only the page lookup runs with relaxed
                // document-type checks.
                using (p.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
                {
                    id = p.Document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID;
                }
                return id;
            })
            .AddProperty("UserID")
            .AddValue("user", checkoutItem => UserInfoList.GetCachedUserInfo(checkoutItem.Document.DocumentType.DataSourceName)
            .Find(checkoutItem.UserID)
            .DisplayName
            ).CreateSerializer();

        /// <summary>
        /// Gets maximum number of documents allowed in a single request.
        /// </summary>
        private static int DocumentQueryLimit
        {
            get
            {
                int limit;
                // A missing or non-numeric DocumentQueryLimit app setting gives 10000, so
                // GetDocPopUrlChecksum always has a ceiling.
                return int.TryParse(ConfigurationManager.AppSettings["DocumentQueryLimit"], out limit) ? limit : 10000;
            }
        }

        #region Serializers
        /// <summary>
        /// Summary properties of a rendition's document for GetDocumentProperties. revision and
        /// latestAllowedRev add 1 to the stored IDs, so revision ID 0 is shown as 1. UserName falls
        /// back to an empty string when the storing user is not in the cache. unindexed is true
        /// only for DocumentStatus.Unindexed.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentProperties", "properties")]
        readonly static ElementSerializer<Rendition> _renditionFromIdSerializer = ElementSerializerFactory.BuildSerializer<Rendition>()
            .AddValue("id", rev => rev.Document.ID)
            .AddValue("Name", rev => DateTimeFormatUtility.FormatDateInAutoNameString(
                    rev.Document.NameLocalized))
            .AddValue("batchnumber", rev => rev.Document.BatchID)
            .AddValue("docdate", rev => rev.Document.DocumentDate)
            .AddValue("DateStored", rev => rev.Document.DateStored)
            .AddValue("revision", rev => rev.RevisionID + 1)
            .AddValue("latestAllowedRev", rev => rev.Document.LatestRevisionID + 1)
            .AddValue("Status", rev => (long)rev.Document.Status)
            .AddValue("doctype", rev => rev.Document.DocumentType.NameLocalized)
            .AddValue("doctypeno", rev => rev.Document.DocumentTypeID)
            .AddValue("IconId", rev => DocumentTypeProperties.GetDocumentTypeProperties(rev.Document).IconID)
            .AddValue("doctyperevision", rev => rev.Document.DocumentTypeRevisionID)
            .AddValue("UserName", rev => UserInfoList.GetCachedUserInfo(rev.Document.Session.DataSourceName).Find(rev.Document.UserID) is var userInfo && userInfo != null ? userInfo.DisplayName : string.Empty)
            .AddValue("unindexed", rev => rev.Document.Status == DocumentStatus.Unindexed)
            .CreateSerializer();
        /// <summary>
        /// Per-rendition rows shared by GetRenditionProperties, GetRevisionsRenditions and
        /// GetStampVersionDetails. Unlike _renditionFromIdSerializer, revisionId is sent as stored.
        /// username reads DisplayName straight from the cache lookup, with no empty-string
        /// fallback.
        /// </summary>
        [ServiceParameterSerializer("GetRenditionProperties", "properties")]
        [ServiceParameterSerializer("GetRenditionsRevisions", "revinfo")]
        readonly static ElementSerializer<Rendition> _renditionSerializer = ElementSerializerFactory.BuildSerializer<Rendition>()
            .AddProperty("Document.DocumentType.ID").RenameTo("docTypeId")
            .AddValue("fileTypeId", r => r.FileType.ID)
            .AddValue("revisionId", rend => rend.RevisionID)
            .AddValue("fileformat", r => r.FileType.NameLocalized)
            .AddProperty("Date")
            .AddProperty("Comment")
            .AddValue("username", rend => UserInfoList.GetCachedUserInfo(rend.Document.DocumentType.DataSourceName).Find(rend.UserID).DisplayName)
            .CreateSerializer();

        /// <summary>
        /// Note rows for GetDocumentNotes and AddNote. The lambdas that take state cast it to
        /// GetDocumentNotesSerializationState with as, so callers must pass that type; both callers
        /// in this class do. The disallow flags are read from the note type's display flags through
        /// TestFlag.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentNotes", "notes")]
        [ServiceParameterSerializer("AddNote", "note")]
        readonly static ElementSerializer<Note> _noteSerializer = ElementSerializerFactory.BuildSerializer<Note>()
            .AddProperty("ID")
                .RenameTo("id")
            .AddProperty("NameLocalized")
                .RenameTo("title")
            .AddProperty("Text")
                .RenameTo("text")
            .AddProperty("NoteType.IconID")
                .RenameTo("iconId")
            .AddProperty("NoteType.FontID")
                .RenameTo("fontId")
            .AddProperty("NoteType.NameLocalized")
                .RenameTo("typeName")
            .AddProperty("DisplayName")
                .RenameTo("creatorName")
            .AddProperty("CreationDateTime")
                .RenameTo("creationDateTime")
            .AddProperty("DisplayOnAllPages")
                .RenameTo("displayOnAllPages")
            .AddValue("alwaysPrints", note => note.AlwaysPrint)
            .AddValue("neverPrints", note => note.NeverPrint)
            .AddProperty("DisplayOnAllRevisions")
                .RenameTo("displayOnAllRevisions")
            .AddValue("color", note => ConvertCOLORREFToHexString(note.NoteType.NoteColor))
            .AddValue("flavor", note => note.NoteType.NoteFlavor.ToString())
            .AddValue("canModify", (Note note, object state) => {
                GetDocumentNotesSerializationState serializationState =
                    state as GetDocumentNotesSerializationState;
                // A note is editable when the user holds Update on its type, or when it was
                // created earlier in this session (isNewNote). Either way, the document must not
                // hold a NoteLock.
                return (note.CanI(NoteTypePrivilege.Update) || isNewNote(note)) && !serializationState.IsLocked;
            })
            .AddValue("canDelete", (Note note, object state) => {
                GetDocumentNotesSerializationState serializationState =
                    state as GetDocumentNotesSerializationState;
                // Delete needs the Delete privilege on the note type and no NoteLock. Being a new
                // note does not help here, unlike canModify.
                return note.CanI(NoteTypePrivilege.Delete) && !serializationState.IsLocked;
            })
            .AddValue("pageId", note => note.Page)
            .AddValue("allowPrivacyOptions", note => {
                // Privacy options are offered only when the note type does not set
                // NoPrivacyOptions and the current user passes IsCurrentUserNoteOwner.
                // SaveNotePrivacyOptions enforces the same two tests.
                bool allowPriv = !TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoPrivacyOptions);
                bool useOwnerCheck = IsCurrentUserNoteOwner(note.Session, note.UserID);
                return (allowPriv && useOwnerCheck);
            })
            .AddValue("noteFlags", note => Convert.ToInt64(note.NoteFlags))
            .AddValue("noteTypeDisallowDelete", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteDelete))
            .AddValue("noteTypeDisallowUpdate", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteUpdate))
            .AddValue("noteTypeDisallowView", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteView))
            .AddValue("StapledDocumentID", note => note.StapledDocumentID)
            .AddValue("StapledPageID", thisNote => {
                // For a staple note, reports the page of the partner note on the other document.
                // It searches the other document's latest default rendition for the note whose ID
                // equals OtherStapleID. It returns 0 when this note is not stapled, when the other
                // document or rendition is not found, or when no matching note exists.
                if (thisNote.StapledDocumentID > 0)
                {
                    Document otherDoc = DocumentHelper.GetDocument(
                        thisNote.Session, thisNote.StapledDocumentID);
                    if (otherDoc != null)
                    {
                        Rendition otherRendition;
                        // DefaultRenditionOfLatestRevision is read inside an AllowDynamicTables
                        // and Modify override, the same pattern used elsewhere in this class
                        // before touching revisions.
                        using (thisNote.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
                        {
                            otherRendition = otherDoc.DefaultRenditionOfLatestRevision;
                        }

                        if (otherRendition != null)
                        {
                            // Only the ID is matched; FirstOrDefault returns null when the partner
                            // note has been removed, which leads to the 0 result below.
                            Note otherNote = otherRendition.Notes
                                .FirstOrDefault(n => n.ID == thisNote.OtherStapleID);
                            if (otherNote != null)
                            {
                                return otherNote.Page;
                            }
                        }
                    }
                }
                return 0;
            })
            .CreateSerializer();

        /// <summary>
        /// Note types for GetNoteTypes. color goes through ConvertCOLORREFToHexString and flavor is
        /// sent as the enum name.
        /// </summary>
        [ServiceParameterSerializer("GetNoteTypes", "notetypes")]
        readonly static ElementSerializer<NoteType> _noteTypeSerializer
            = ElementSerializerFactory.BuildSerializer<NoteType>()
                .AddProperty("ID")
                .RenameTo("id")
                .AddValue("Name", n => n.NameLocalized)
                .AddProperty("IconID")
                .RenameTo("iconId")
                .AddValue("color", noteType => ConvertCOLORREFToHexString(noteType.NoteColor))
                .AddValue("flavor", noteType => noteType.NoteFlavor.ToString())
                .AddValue("showOpenOnCreation", noteType =>
                {
                    // If OpenOnCreation is set the result is true; otherwise it is true exactly
                    // when NoWindow is not set. A type that sets both gives true.
                    return FlagUtility.IsFlagSet(noteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.OpenOnCreation) ||
                           !FlagUtility.IsFlagSet(noteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoWindow);
                })
                .AddValue("isAnnotation", noteType => noteType.IsAnnotation)
                .AddValue("hasViewerBounds", noteType => OnBaseUtility.IsFlagSet(noteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.UseBounds))
                .AddValue("oneClickCreate", noteType => noteType.NoteFlavor == NoteTypeFlavor.Stamp
                    && FlagUtility.IsFlagSet(noteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.StampOneClickCreate))
                .CreateSerializer();

        /// <summary>
        /// Display-ready note data for the viewer, used by GetDocumentNotesForDisplay and
        /// AddNoteForDisplay. The state is a Hashtable built by those callers, holding isText,
        /// hasOverlay, dataSource and isLocked, plus bitDepth in GetDocumentNotesForDisplay only. A
        /// key that is read but not present returns null, which Convert turns into 0 or false.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentNotesForDisplay", "notesDisplayInfo")]
        [ServiceParameterSerializer("AddNoteForDisplay", "noteDisplayInfo")]
        public static ElementSerializer<Note> _noteDisplayInfoSerializer = ElementSerializerFactory.BuildSerializer<Note>()
            .AddProperty("ID")
                .RenameTo("id")
            .AddProperty("NameLocalized")
                .RenameTo("title")
            .AddProperty("DisplayName")
                .RenameTo("creatorName")
            .AddProperty("CreationDateTime")
                .RenameTo("creationDateTime")
            .AddProperty("DisplayOnAllPages")
                .RenameTo("displayOnAllPages")
            .AddProperty("DisplayOnAllRevisions")
                .RenameTo("displayOnAllRevisions")
            .AddProperty("Page")
                .RenameTo("page")
            .AddValue("absoluteBounds", (note, state) => {
                // Builds the bounds element from the stored position and size, changing values
                // only for notes saved without pixel flags.
                Element absoluteBoundsElement = new Element("relativeBounds");
                long xPosition = note.Position.X;
                long yPosition = note.Position.Y;
                long width = note.Size.Width;
                long height = note.Size.Height;

                Hashtable state2 = (Hashtable)state;

                // Coordinates are adjusted only when neither PixelAbsolute nor PixelRelative is
                // set. Notes carrying either flag are returned exactly as stored.
                if ((note.NoteFlags & (NoteDisplayFlags.PixelAbsolute | NoteDisplayFlags.PixelRelative)) == 0)
                {
                    // bitDepth comes from the request. GetDocumentNotesForDisplay defaults it to
                    // -1, and AddNoteForDisplay leaves it out of the state, so
                    // Convert.ToInt32(null) gives 0. In both cases no halving happens.
                    if (Convert.ToInt32(state2["bitDepth"]) > 1)
                    {
                        bool isText = Convert.ToBoolean(state2["isText"]);
                        bool hasOverlay = Convert.ToBoolean(state2["hasOverlay"]);

                        // Halving is skipped only for a text rendition that also has an overlay.
                        // Example: with bitDepth 8 on an image page, x 401 and width 200 become
                        // 200 and 100, because long division truncates.
                        if (!isText || !hasOverlay)
                        {
                            xPosition /= 2;
                            yPosition /= 2;
                            width /= 2;
                            height /= 2;
                        }
                    }
                }

                absoluteBoundsElement.Properties.Add("xPosition", xPosition);
                absoluteBoundsElement.Properties.Add("yPosition", yPosition);
                // MrHotkey notes have some weird sizing
                if (note.NoteType.NoteFlavor == NoteTypeFlavor.MedicalRecordsMissingInfo || note.NoteType.NoteFlavor == NoteTypeFlavor.MedicalRecordsDetails)
                {
                    // For the two medical-records flavors, a Rotate90 flag swaps the reported
                    // width and height. SetNoteProperties swaps them on save when mrNoteRotation
                    // is 90 and the width is the larger value.
                    if ((note.NoteFlags & NoteDisplayFlags.Rotate90) == NoteDisplayFlags.Rotate90)
                    {
                        absoluteBoundsElement.Properties.Add("width", height);
                        absoluteBoundsElement.Properties.Add("height", width);
                    }
                    else
                    {
                        absoluteBoundsElement.Properties.Add("width", width);
                        absoluteBoundsElement.Properties.Add("height", height);
                    }
                }
                else
                {
                    absoluteBoundsElement.Properties.Add("width", width);
                    absoluteBoundsElement.Properties.Add("height", height);
                }
                return absoluteBoundsElement;
            })
            .AddProperty("NoteType.FontID")
                .RenameTo("fontId")
            .AddProperty("NoteType.BitmapID")
                .RenameTo("bitmapId")
            .AddProperty("NoteType.IconID")
                .RenameTo("iconId")
            .AddProperty("NoteType.NameLocalized")
                .RenameTo("typeName")
            .AddValue("text", note => note.NoteType.NoteFlavor == NoteTypeFlavor.MedicalRecordsMissingInfoText ? note.GetMedRecordsMissingInfoText() : note.Text)
            .AddValue("color", note => ConvertCOLORREFToHexString(note.NoteType.NoteColor))
            .AddValue("flavor", note => note.NoteType.NoteFlavor.ToString())
            .AddValue("canModify", (note, state) => {
                // Same editability rule as in _noteSerializer, but the lock comes from the
                // isLocked key of the Hashtable state.
                Hashtable state2 = (Hashtable)state;
                return (note.CanI(NoteTypePrivilege.Update) || isNewNote(note)) && !Convert.ToBoolean(state2["isLocked"]);
            })
            .AddValue("canDelete", (note, state) => {
                Hashtable state2 = (Hashtable)state;
                return note.CanI(NoteTypePrivilege.Delete) && !Convert.ToBoolean(state2["isLocked"]);
            })
            .AddValue("isAnnotation", note => note.NoteType.IsAnnotation)
            .AddValue("alwaysPrints", note => note.AlwaysPrint)
            .AddValue("isMovable", (note, state) =>
            {
                Hashtable state2 = (Hashtable)state;
                // Because ^ binds tighter than &&, this means (not annotation XOR NoDrag) and not
                // locked. A plain note without NoDrag and an annotation with NoDrag are movable. A
                // plain note with NoDrag and an annotation without it are not. Nothing is movable
                // on a document holding a NoteLock.
                return (!note.NoteType.IsAnnotation) ^ ((note.NoteType.NoteTypeDisplayFlag & NoteTypeDisplayFlag.NoDrag)
                                                         == NoteTypeDisplayFlag.NoDrag) &&
                       !Convert.ToBoolean(state2["isLocked"]);
            })
            .AddValue("redactionType", note =>
            {
                // Bit mask for the client: 1 when RedactionStampText is set, 2 when
                // RedactionStampFields is set, 3 when both are set and 0 when neither is.
                NoteTypeDisplayFlag displayFlags = note.NoteType.NoteTypeDisplayFlag;
                long type = 0;

                if ((displayFlags & NoteTypeDisplayFlag.RedactionStampText) == NoteTypeDisplayFlag.RedactionStampText)
                {
                    type |= 0x01;
                }

                if ((displayFlags & NoteTypeDisplayFlag.RedactionStampFields) == NoteTypeDisplayFlag.RedactionStampFields)
                {
                    type |= 0x02;
                }

                return type;
            })
            .AddValue("isOpaqueInViewer", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.ViewerTransparent))
            .AddValue("isDefaultOpen", note => {
                // A note opens on view when OpenOnInquire is set. Otherwise only a note created in
                // this session opens, and only if its type opens on creation or does not hide its
                // window.
                bool isOpen = OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.OpenOnInquire);
                if (!isOpen)
                {
                    bool noteWindowIsHidden = OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoWindow);
                    bool noteWindowOpens = OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.OpenOnCreation);
                    isOpen = (isNewNote(note) && (noteWindowOpens || !noteWindowIsHidden));
                }
                return isOpen;
            })
            .AddValue("isWindowHidden", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoWindow))
            .AddValue("isOpenOnCreation", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.OpenOnCreation))
            .AddValue("hasViewerBounds", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.UseBounds))
            .AddValue("isStampNativeSize", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.StampOneClickCreate))
            .AddValue("isStampTransparent", note => OnBaseUtility.IsFlagSet(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.StampTransparent))
            .AddValue("font", (note, state) => {
                // Resolves the note type's font in the data source named in state and serializes
                // it with _fontSerializer. The property therefore holds a nested element rather
                // than a scalar.
                FontSettings font = FontUtility.GetFontInfo((string)((Hashtable)state)["dataSource"], note.NoteType.FontID);
                return _fontSerializer.CreateElement(font);
            })
            .AddValue("mrNoteRotation", note => ((long)note.NoteFlags & 0x03) * 90)
            .AddValue("defaultText", note => note.NoteType.DefaultText)
            .AddValue("allowPrivacyOptions", note => {
                // Same privacy-option rule as in _noteSerializer: the type must allow privacy
                // options and the caller must pass the owner test.
                bool allowPriv = !TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoPrivacyOptions);
                bool useOwnerCheck = IsCurrentUserNoteOwner(note.Session, note.UserID);
                return (allowPriv && useOwnerCheck);
            })
            .AddValue("noteFlags", note => Convert.ToInt64(note.NoteFlags))
            .AddValue("noteTypeDisallowDelete", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteDelete))
            .AddValue("noteTypeDisallowUpdate", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteUpdate))
            .AddValue("noteTypeDisallowView", note => TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.DisallowNoteView))
            .AddValue("StapledDocumentID", note => note.StapledDocumentID)
            .AddValue("StapledPageID", thisNote => {
                // Same stapled-page lookup as in _noteSerializer, returning 0 whenever the partner
                // note cannot be reached.
                if (thisNote.StapledDocumentID > 0)
                {
                    Document otherDoc = DocumentHelper.GetDocument(
                        thisNote.Session, thisNote.StapledDocumentID);
                    if (otherDoc != null)
                    {
                        Rendition otherRendition;
                        using (thisNote.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
                        {
                            otherRendition = otherDoc.DefaultRenditionOfLatestRevision;
                        }
                        if (otherRendition != null)
                        {
                            Note otherNote = otherRendition.Notes
                                .FirstOrDefault(n => n.ID == thisNote.OtherStapleID);
                            if (otherNote != null)
                            {
                                return otherNote.Page;
                            }
                        }
                    }
                }
                return 0;
            })
            .CreateSerializer();

        /// <summary>
        /// Storage-level page rows for GetDocumentPages. fileformat joins the localized file type
        /// name with its ID in parentheses, so a type named X with ID 7 becomes "X (7)".
        /// </summary>
        readonly static ElementSerializer<DocumentPage> _pageSerializer = ElementSerializerFactory.BuildSerializer<DocumentPage>()
            .AddProperty("Page")
                .RenameTo("page")
            .AddProperty("DiskgroupID")
                .RenameTo("diskgroup")
            .AddProperty("LogicalPlatterID")
                .RenameTo("volume")
            .AddProperty("PageCount")
                .RenameTo("numberpages")
            .AddProperty("TextLineCount")
                .RenameTo("numberlines")
            .AddProperty("Size")
                .RenameTo("itemsize")
            .AddProperty("Offset")
                .RenameTo("itemoffset")
            .AddProperty("RelativePath")
                .RenameTo("filepath")
            .AddValue("fileformat", page => page.FileType.NameLocalized + " (" + page.FileTypeID + ")")
            .CreateSerializer();

        /// <summary>
        /// Folder rows for GetDocumentFolderLocations. The small icon of the folder type is sent as
        /// IconID, and the managed status is cast to long as MngdStatus.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentFolderLocations", "FolderLocations")]
        readonly static ElementSerializer<Folder> _folderLocationSerializer
            = ElementSerializerFactory.BuildSerializer<Folder>()
                .AddProperty("ID")
                .AddValue("Name", f => f.NameLocalized)
                .AddProperty("FolderType.SmallIconID")
                .RenameTo("IconID")
                .AddProperty("IsManaged")
                .RenameTo("IsMngd")
                .AddValue("MngdStatus", f => (long)f.FolderManagedStatus)
                .CreateSerializer();

        /// <summary>
        /// Script hook rows shared by the three script lookup methods and
        /// CreateNewDocumentFromExistingPages. UnityOperatorID, KeyKeyType and SequenceNumber are
        /// renamed to ID, Type and SeqNum.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentScripts", "Scripts")]
        [ServiceParameterSerializer("GetDocumentScriptsOfType", "Scripts")]
        [ServiceParameterSerializer("GetDocTypeScriptsOfType", "Scripts")]
        [ServiceParameterSerializer("CreateNewDocumentFromExistingPages", "sendToNewDocScripts")]
        readonly static ElementSerializer<ScriptHook> _scriptHookSerializer
            = ElementSerializerFactory.BuildSerializer<ScriptHook>()
                .AddProperty("UnityOperatorID")
                .RenameTo("ID")
                .AddProperty("KeyKeyType")
                .RenameTo("Type")
                .AddProperty("SequenceNumber")
                .RenameTo("SeqNum")
                .CreateSerializer();

        /// <summary>
        /// Font description for viewer notes. size takes the absolute Height and scales it by
        /// 96/72, so a Height of -12 becomes 16. fontWeight goes through
        /// FontWeight.FromOpenTypeWeight, which accepts weights from 1 to 999 and names 400 as
        /// Normal and 700 as Bold.
        /// </summary>
        readonly static ElementSerializer<FontSettings> _fontSerializer = ElementSerializerFactory.BuildSerializer<FontSettings>()
            .AddProperty("FaceName")
                .RenameTo("name")
            .AddValue("size", font => Convert.ToDouble(Math.Abs(font.Height), CultureInfo.InvariantCulture) / 72 * 96)
            .AddValue("fontStyle",
                font => font.Italics ? "Italic" : "Normal")
            .AddValue("textDecorations", font => {
                // Both flags set give the combined string "Strikethrough, Underline"; neither flag
                // gives an empty string.
                if (font.Underline && font.Strikeout)
                {
                    return "Strikethrough, Underline";
                }
                else if (font.Underline)
                {
                    return "Underline";
                }
                else if (font.Strikeout)
                {
                    return "Strikethrough";
                }
                return string.Empty;
            })
            .AddValue("fontWeight", font => System.Windows.FontWeight.FromOpenTypeWeight((int)font.Weight).ToString())
            .CreateSerializer();

        #endregion

        /// <summary>
        /// Checks out the given document persistently and returns the checkout identifier.
        /// </summary>
        [ServiceMethod("PersistentCheckout")]
        [ServiceParameter("docid", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("guid", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void PersistentCheckout()
        {
            // Checks out the document with an empty third argument and returns the GUID of the new
            // checkout item. docid falls back to -1 when it is not sent.
            long docId = GetRequestProperty("docid", -1);
            Document document = DocumentHelper.GetDocument(Session, docId);
            CheckOutItemPersistent checkedOutDocument = CheckOutItemPersistent.CheckOut(Session, document, "");
            SoaResponse.AddParameter("guid", checkedOutDocument.GUID);
        }

        [ServiceMethod("GetCheckouts")]
        [ServiceParameter("checkouts", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetCheckouts()
        {
            // The user's own listing: passes false to GetAllCheckOutItems, where GetAllCheckouts
            // passes true.
            var checkouts = CheckOutItemPersistent.GetAllCheckOutItems(Session, false);
            SoaResponse.AddParameter("checkouts", _checkoutSerializer.CreateElementList(checkouts));
        }

        [ServiceMethod("GetCheckoutOrphans")]
        [ServiceParameter("ids", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("docs", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetCheckoutOrphans()
        {
            // Each input element contributes its id property, or 0 when the property is missing.
            // IDs that do not resolve to a document for this session are dropped, so the output
            // can be shorter than the input.
            ElementList requestElements = GetRequestElementList("ids");
            ElementList responseElements = new ElementList("docs");
            foreach (Element element in requestElements)
            {
                long id = GetPropertyFromElement<long>(element, "id", 0);
                Document document = DocumentHelper.GetDocument(Session, id);
                if (document != null)
                {
                    responseElements.Add(_checkoutOrphanSerializer.CreateElement(document));
                }
            }
            SoaResponse.AddParameter("docs", responseElements);
        }

        [ServiceMethod("GetAllCheckouts")]
        [ServiceParameter("userid", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("checkouts", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("displayColumns", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetAllCheckouts()
        {
            // Returns the caller's user ID alongside the checkout list and the column layout from
            // BuildCheckoutDisplayColumnList.
            SoaResponse.AddParameter("userid", Session.User.ID);
            ElementList elementList = new ElementList("checkouts");
            IEnumerable checkouts = CheckOutItemPersistent.GetAllCheckOutItems(Session, true);

            foreach (CheckOutItemPersistent item in checkouts)
            {
                // Only items with RegisterNum equal to 0 are listed; items with any other value
                // are skipped.
                if (item.RegisterNum == 0)
                {
                    elementList.Add(_checkoutAdminSerializer.CreateElement(item));
                }
            }

            SoaResponse.AddParameter("checkouts", elementList);
            SoaResponse.AddParameter("displayColumns", BuildCheckoutDisplayColumnList());
        }

        /// <summary>
        /// Clears specific persistent checkout entry information for the given document record in the database
        /// </summary>
        [ServiceMethod("ClearPersistentCheckout")]
        [ServiceParameter("docid", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("undo", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        private void ClearPersistentCheckout()
        {
            long docid = Convert.ToInt64(SoaRequest["docid"]);

            CheckOutItemPersistent checkedOutItem;
            // When no checkout item exists for the document, the method returns without changing
            // anything or writing output.
            if (CheckOutItemPersistent.TryGetCheckOutItem(Session, docid, out checkedOutItem))
            {
                // undo true discards the checkout. false checks the document back in with an empty
                // comment and then removes it from ItemCacher, so later reads load the checked-in
                // state.
                if (GetRequestProperty("undo", false))
                {
                    // "Undo" really means "undo check-out"
                    checkedOutItem.Undo();
                }
                else
                {
                    checkedOutItem.CheckIn(string.Empty);
                    ItemCacher.RemoveDocument(Session, docid);
                }
            }
        }

        /// <summary>
        /// Determines what permissions the current user has in regards to persisted checkouts.
        /// </summary>
        [ServiceMethod("GetCheckoutPermissions")]
        [ServiceParameter("docid", IsRequired = true)]
        [ServiceParameter("supportSustainedLock", IsRequired = false)]
        [ServiceParameter("canCheckOut", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("errorMessage", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("checkoutType", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetCheckoutPermissions()
        {
            // Works out which checkout mechanism the first page's file and display type support,
            // and whether the user may use it. A missing document leaves the defaults: canCheckOut
            // false, an empty message and type None.
            string errorMessage = string.Empty;

            EDMCheckoutType checkoutType = EDMCheckoutType.None;
            bool canCheckoutDocument = false;
            bool supportSustainedLock = GetRequestProperty("supportSustainedLock", false);
            long docid = GetRequestProperty("docid", 0);
            
            Document document = DocumentHelper.GetDocument(Session, docid);
            if (document != null)
            {
                DocumentPage firstPage;
                // Page 0 of the latest default rendition is read under an AllowDynamicTables and
                // Modify override. Its file type decides checkout support for the whole document.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
                {
                    firstPage = document.DefaultRenditionOfLatestRevision.Pages[0];
                }
                checkoutType = EDMCheckoutUtility.GetSupportedCheckoutType(
                    firstPage.FileTypeID,
                    (long)firstPage.DisplayTypeID);

                // None reports the file-type error. DocumentTypePersisted checks the
                // PersistentCheckout privilege. KeywordSustainedLock is checked only when the
                // client sends supportSustainedLock, and then uses the Print privilege. Any other
                // type, or a sustained lock from a client without that support, returns
                // canCheckOut false with an empty message.
                if (checkoutType == EDMCheckoutType.None)
                {
                    errorMessage = EDMCheckoutDetails.CHECKOUT_PERM_FILETYPE_NOT_ALLOWED;
                }
                else if(checkoutType == EDMCheckoutType.DocumentTypePersisted)
                {
                    canCheckoutDocument = canCheckout(document, DocumentPrivilege.PersistentCheckout, out errorMessage);
                }
                else if (supportSustainedLock && checkoutType == EDMCheckoutType.KeywordSustainedLock)
                {
                    canCheckoutDocument = canCheckout(document, DocumentPrivilege.Print, out errorMessage);
                }
            }

            SoaResponse.AddParameter("canCheckOut", canCheckoutDocument);
            SoaResponse.AddParameter("errorMessage", errorMessage);
            SoaResponse.AddParameter("checkoutType", (long)checkoutType);
        }

        /// <summary>
        /// Checkout needs three things: the document type allows persistent checkout, the user
        /// holds privilegeToCheck on the type, and isCheckoutDenied is false. Because &amp;&amp;
        /// short-circuits, the lock probe in isCheckoutDenied runs only when the first two hold.
        /// </summary>
        private bool canCheckout(Document doc, DocumentPrivilege privilegeToCheck, out string errorMessage)
        {
            bool hasPersistentCheckoutPrivilege = User.GetDocumentTypePrivileges(Session, privilegeToCheck, doc.DocumentTypeID);
            bool canCheckout = doc.DocumentType.Options.AllowPersistentCheckout
                               && hasPersistentCheckoutPrivilege
                               && !isCheckoutDenied(doc);

            errorMessage = string.Empty;
            if (!canCheckout)
            {
                // A missing option or privilege reports NO_PERMISSIONS. When both are present, the
                // failure came from the lock probe and is reported as ALREADY_LOCKED.
                if (!(doc.DocumentType.Options.AllowPersistentCheckout && hasPersistentCheckoutPrivilege))
                {
                    errorMessage = EDMCheckoutDetails.CHECKOUT_PERM_NO_PERMISSIONS;
                }
                else
                {
                    errorMessage = EDMCheckoutDetails.CHECKOUT_PERM_ALREADY_LOCKED;
                }

            }

            return canCheckout;
        }

        /// <summary>
        /// Tests availability by actually taking a PersistentLock. If the lock was taken and its
        /// status is LockedByThisApplication, it is released at once. The answer then depends on
        /// whether the attempt succeeded or the session already held the lock.
        /// </summary>
        private static bool isCheckoutDenied(Document doc)
        {
            DocumentLockStatus lockStatus;
            bool gotlock = doc.TryLock(LockTypes.PersistentLock, out lockStatus);

            if (gotlock)
            {
                ClearLockIfAcquiredLocally(doc, lockStatus);
            }

            return DenyUnlessCheckoutObtained(lockStatus, gotlock);
        }

        /// <summary>
        /// Denies unless the lock attempt succeeded or the existing lock belongs to this session. A
        /// lock held by another session or application denies.
        /// </summary>
        private static bool DenyUnlessCheckoutObtained(DocumentLockStatus status, bool gotlock)
        {
            if(gotlock)
            {
                return false;
            }

            if(status.Status == DocumentLock.LockedByThisSession)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases only for the LockedByThisApplication status. A LockedByThisSession status
        /// leaves the lock in place.
        /// </summary>
        private static void ClearLockIfAcquiredLocally(Document doc, DocumentLockStatus status)
        {
            if(status.Status == DocumentLock.LockedByThisApplication)
            {
                doc.TryUnlock(LockTypes.PersistentLock);
            }
        }

        [ServiceMethod("GetRenditionProperties")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("properties", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetRenditionProperties()
        {
            // Omitted IDs are passed to GetRenditionFromIds as -1. The result is one
            // _renditionSerializer element.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);

            SoaResponse.AddParameter("properties", _renditionSerializer.CreateElement(rendition));
        }

        [ServiceMethod("GetDocumentProperties")]
        [ServiceParameter("DocumentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("RevisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("properties", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentProperties()
        {
            // Always passes -1 as the rendition ID, so the element describes whichever rendition
            // GetRenditionFromIds resolves for that document and revision.
            long documentId = GetRequestProperty("DocumentId", -1);
            long revisionId = GetRequestProperty("RevisionId", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, -1);

            Element props = _renditionFromIdSerializer.CreateElement(rendition);

            SoaResponse.AddParameter("properties", props);
        }

        [ServiceMethod("GetRevisionsRenditions")]
        [ServiceParameter("DocumentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revinfo", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetRevisionsRenditions()
        {
            // Lists every rendition of every revision, revision by revision. The revision
            // collection is read while AllowDynamicTables is overridden.
            long docId = GetRequestProperty("DocumentId", -1);
            Document file = DocumentHelper.GetDocument(Session, docId);

            ElementList rVInfo = new ElementList("revinfo");
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
            {
                foreach (Revision rev in file.Revisions)
                {
                    foreach (Rendition r in rev.Renditions)
                    {
                        rVInfo.Add(_renditionSerializer.CreateElement(r));
                    }
                }
            }

            SoaResponse.AddParameter("revinfo", rVInfo);
        }

        [ServiceMethod("GetRevisionsAndVersionsInfo")]
        [ServiceParameter("DocumentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("displaycolumns", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("revisionList", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void GetRevisionsAndVersionsInfo()
        {
            // Builds the combined revision and version table. The document is removed from
            // ItemCacher first, so the lists reflect the stored state.
            long docId = GetRequestProperty("DocumentId", -1);
            ItemCacher.RemoveDocument(Session, docId);
            Document file = DocumentHelper.GetDocument(Session, docId);

            // Obtain necessary rendition/revision lists BEFORE modifying permissions
            bool appliedFilter = !User.GetDocumentTypePrivileges(Session, DocumentPrivilege.AllowDynamicTables, file);

            RenditionList renditionList = new RenditionList();
            // Users without AllowDynamicTables see only versions, and only when the type allows
            // versioning; otherwise they get an empty list. Users with it see every rendition of
            // every revision, read inside an override.
            if (appliedFilter)
            {
                if (file.DocumentType.Options.AllowVersioning)
                {
                    foreach (Version version in file.Versions)
                    {
                        renditionList.Add(version.Rendition);
                    }
                }
            }
            else
            {
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
                {
                    foreach (Revision rev in file.Revisions)
                    {
                        foreach (Rendition r in rev.Renditions)
                        {
                            renditionList.Add(r);
                        }
                    }
                }
            }

            //generate a table of Data Objects to be passed to the JS file
            ElementList rVInfo = new ElementList("revisionList");
            // System database, system store, temporary store and transaction file renditions are
            // skipped, so they never appear as rows.
            foreach (Rendition rendition in renditionList)
            {
                //exclude irrelevant files
                if (rendition.FileType.FileTypeID == FileTypes.SystemDB ||
                    rendition.FileType.FileTypeID == FileTypes.SystemStore ||
                    rendition.FileType.FileTypeID == FileTypes.SystemStoreTemp ||
                    rendition.FileType.FileTypeID == FileTypes.TransFile) { continue; }

                Element revisionRendition = new Element("RevisionRendition");

                //revision is always necessary
                UserInfo releaseUser = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(rendition.ReleaseUserID);
                revisionRendition["releaseUserName"] = (releaseUser != null) ? releaseUser.DisplayName : string.Empty;
                revisionRendition["releaseName"] = rendition.ReleaseName;
                revisionRendition["releaseDate"] = Utility.DateTimeToEpoch(rendition.ReleaseDate);
                revisionRendition["noteText"] = rendition.Comment;

                // Per-rendition date and user are used when the type is renditionable or
                // revisable, or when at least two renditions are listed. For a single rendition of
                // a plain type, the document's storing user and DateStored are used instead.
                if (file.DocumentType.Options.Renditionable ||
                    file.DocumentType.Options.Revisable ||
                    renditionList.HasAtLeast<Rendition>(2))
                {
                    // An empty revision date (BelviZaEmptyTime.Value) gives a blank user and a
                    // null date instead of an epoch value for the empty time.
                    if (rendition.RevisionDate == BelviZaEmptyTime.Value)
                    {
                        revisionRendition["userName"] = string.Empty;
                        revisionRendition["date"] = null;
                    }
                    else
                    {
                        UserInfo renditionUser = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(rendition.UserID);
                        revisionRendition["userName"] = (renditionUser != null) ? renditionUser.DisplayName : string.Empty;
                        revisionRendition["date"] = Utility.DateTimeToEpoch(rendition.RevisionDate);
                    }
                }
                else
                {
                    //the file doesn't store the date / userName, so use the info from the whole file
                    UserInfo documentUser = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(file.UserID);
                    revisionRendition["userName"] = (documentUser == null) ? string.Empty : documentUser.DisplayName;
                    revisionRendition["date"] = Utility.DateTimeToEpoch(file.DateStored);
                }

                revisionRendition["fileTypeName"] = rendition.FileType.NameLocalized;
                revisionRendition["fileTypeID"] = rendition.FileTypeID;
                // Revision IDs are shown with 1 added. A VersionID of 0 means no version and is
                // sent as an empty string.
                revisionRendition["documentRevisionID"] = rendition.RevisionID + 1;
                revisionRendition["versionNum"] = (rendition.VersionID != 0) ?
                    rendition.VersionID.ToString() : string.Empty;
                // Both flags are computed per row. AllowVersioningOrRevisions depends only on the
                // document, so every row gets the same allowVersioning value.
                revisionRendition["canVersionStamp"] = CanVersionStamp(file, rendition.RevisionID);
                revisionRendition["allowVersioning"] = AllowVersioningOrRevisions(Session, file);
                rVInfo.Add(revisionRendition);
            }

            SoaResponse.AddParameter("displaycolumns", BuildRevisionDisplayColumnList(Session, file));
            SoaResponse.AddParameter("revisionList", rVInfo);
        }

        [ServiceMethod("GetVersionInfo")]
        [ServiceParameter("DocumentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("displaycolumns", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("versionList", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void GetVersionInfo()
        {
            // Lists versions only, and only when the document type allows versioning.
            // allowVersioning here reflects the AllowDynamicTables privilege on the type, not
            // AllowVersioningOrRevisions.
            long docId = GetRequestProperty("DocumentId", -1);
            Document file = DocumentHelper.GetDocument(Session, docId);

            VersionList versionList = new VersionList();
            if (file.DocumentType.Options.AllowVersioning)
            {
                foreach (Version version in file.Versions)
                {
                    versionList.Add(version);
                }
            }

            //generate a table of Data Objects to be passed to the JS file
            ElementList rVInfo = new ElementList("versionList");
            foreach (Version v in versionList)
            {
                //exclude irrelevant files
                if (v.Rendition.FileType.FileTypeID == FileTypes.SystemDB ||
                    v.Rendition.FileType.FileTypeID == FileTypes.SystemStore ||
                    v.Rendition.FileType.FileTypeID == FileTypes.SystemStoreTemp ||
                    v.Rendition.FileType.FileTypeID == FileTypes.TransFile) { continue; }

                Element revisionRendition = new Element("RevisionRendition");

                //revision is always necessary
                UserInfo releaseUser = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(v.ReleaseUserID);
                revisionRendition["releaseUserName"] = (releaseUser != null) ? releaseUser.DisplayName : string.Empty;
                revisionRendition["releaseName"] = v.Name;
                revisionRendition["releaseDate"] = Utility.DateTimeToEpoch(v.ReleaseDate);
                revisionRendition["fileTypeID"] = v.Rendition.FileTypeID;
                revisionRendition["documentRevisionID"] = v.Rendition.RevisionID + 1;
                revisionRendition["versionNum"] = (v.ID != 0) ?
                    v.ID.ToString() : string.Empty;
                revisionRendition["canVersionStamp"] = false; //not using this
                revisionRendition["allowVersioning"] = User.GetDocumentTypePrivileges(
                    Session,
                    DocumentPrivilege.AllowDynamicTables,
                    file.DocumentTypeID);

                rVInfo.Add(revisionRendition);
            }

            SoaResponse.AddParameter("displaycolumns", BuildVersionDisplayColumnList(Session, file));
            SoaResponse.AddParameter("versionList", rVInfo);
        }

        [ServiceMethod("DoesForceComments")]
        [ServiceParameter("docID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("forceComments", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("allowComments", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void DoesForceComments()
        {
            // forceComments mirrors the type's ForceComment option. allowComments needs a
            // revisable type whose comments are not disabled.
            long docId = GetRequestProperty("docID", -1);
            DocumentType docType = DocumentHelper.GetDocument(Session, docId).DocumentType;
            SoaResponse.AddParameter("forceComments", docType.Options.ForceComment);
            //used in the stamp version functionality. If doc type is not revisable or comments are disabled, old revision numbers will be used
            bool allowComments = (docType.Options.Revisable && (!docType.Options.DisableComments));
            SoaResponse.AddParameter("allowComments", allowComments);
        }

        [ServiceMethod("GetStampVersionDetails")]
        [ServiceParameter("documentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionInfo", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("nextVersion", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetStampVersionDetails()
        {
            // Returns the chosen rendition's properties and the number the next stamp would take:
            // HighestVersion plus one, so a document already at version 3 reports 4.
            long documentID = GetRequestProperty("documentID", -1);
            long revisionID = GetRequestProperty("revisionID", -1);
            long renditionId = GetRequestProperty("renditionId", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentID, revisionID, renditionId);
            Element emblem = _renditionSerializer.CreateElement(rendition);
            SoaResponse.AddParameter("revisionInfo", emblem);
            SoaResponse.AddParameter("nextVersion", rendition.Document.HighestVersion + 1);
        }

        [ServiceMethod("StampVersion")]
        [ServiceParameter("documentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("versionName", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("errorMessage", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void StampVersion()
        {
            // Exceptions from the lookup or the stamp are not rethrown. Their message is returned
            // as errorMessage, so a missing errorMessage means success. versionName defaults to an
            // empty string.
            try
            {
                long documentID = GetRequestProperty("documentID", -1);
                long revisionID = GetRequestProperty("revisionID", -1);
                long renditionId = GetRequestProperty("renditionId", -1);
                Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentID, revisionID, renditionId);
                string versionName = GetRequestProperty("versionName", string.Empty);
                rendition.Document.StampVersion(rendition, false, versionName);
            }
            catch (Exception ex)
            {
                SoaResponse.AddParameter("errorMessage", ex.Message);
            }
        }

        [ServiceMethod("GetDocumentNotes")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("applyKeywordLock", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("notes", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("name", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("typeName", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("keywordLockAcquired", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("showPositionalDataMessage", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentNotes()
        {
            // Returns the notes of one rendition with the document's name and type name, and can
            // take the keyword lock at the same time.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);
            bool applyKeywordLock = GetRequestProperty("applyKeywordLock", false);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, true);
            long? pageId = null;
            // pageId is optional. When it is absent every viewable note is returned. When it is
            // present, only notes on that page and notes shown on all pages are returned.
            if (SoaRequest.Parameters.Values.ContainsKey("pageId"))
            {
                pageId = Convert.ToInt64(SoaRequest["pageId"]);
            }

            if (applyKeywordLock)
            {
                // gotLock is true when the lock is newly taken or already held by this session;
                // any other holder gives false. TryLock assigns lockStatus on both outcomes, so
                // reading it after a failed attempt is defined.
                DocumentLockStatus lockStatus;
                bool gotLock = DocumentHelper.GetDocument(Session, documentId)
                    .TryLock(LockTypes.KeywordValueLock, out lockStatus)
                    || lockStatus.Status == DocumentLock.LockedByThisSession;
                SoaResponse.AddParameter("keywordLockAcquired", gotLock);
            }
            else
            {
                SoaResponse.AddParameter("keywordLockAcquired", false);
            }

            // The NoteLock state is read once and shared by every note's canModify and canDelete.
            GetDocumentNotesSerializationState state = new GetDocumentNotesSerializationState();
            state.IsLocked = rendition.Document.IsLocked(LockTypes.NoteLock);

            // Where is deferred, so this filter runs once for each enumeration: once in
            // LogEachNoteViewed and again when the serializer builds the list.
            IEnumerable<Note> notes = rendition.Notes
                .Where(note =>
                {
                    bool show = false;
                    if (note.DisplayOnAllPages || (pageId.HasValue && note.Page == pageId.Value))
                    {
                        show = true;
                    }
                    else if (!pageId.HasValue)
                    {
                        show = true;
                    }
                    return show && note.CanI(NoteTypePrivilege.View);
                });

            // Audit entries are saved before the response is built, so notes are logged as viewed
            // even if serialization fails afterwards.
            LogEachNoteViewed(rendition.Document, notes);
            SoaResponse.AddParameter("notes", _noteSerializer.CreateElementList(notes, state));

            SoaResponse.AddParameter("name", DateTimeFormatUtility.FormatDateInAutoNameString(rendition.Document.NameLocalized));
            SoaResponse.AddParameter("typeName", rendition.Document.DocumentType.NameLocalized);
            // showPositionalDataMessage looks at all notes of the rendition, not only the filtered
            // ones.
            SoaResponse.AddParameter("showPositionalDataMessage", GetShowPositionalDataMessage(rendition));
        }

        /// <summary>
        /// True when at least one note has a positive size or position and the rendition is a
        /// native Excel file in spreadsheet or formula display. The loop stops at the first such
        /// note. A rendition without notes gives false.
        /// </summary>
        private bool GetShowPositionalDataMessage(Rendition rendition)
        {
            bool show = false;
            foreach (Note note in rendition.Notes)
            {
                show = (Convert.ToInt64(note.Size.Height) > 0 ||
                        Convert.ToInt64(note.Size.Width) > 0 ||
                        Convert.ToInt64(note.Position.X) > 0 ||
                        Convert.ToInt64(note.Position.Y) > 0) &&
                       (rendition.FileType.FileTypeID == FileTypes.NativeMSExcel &&
                        (rendition.DisplayType == DisplayType.SpreadSheetFormat ||
                         rendition.DisplayType == DisplayType.FormulaFormat));
                if (show)
                {
                    break;
                }
            }

            return show;
        }

        [ServiceMethod("GetDocumentNoteCount")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("notecount", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentNoteCount()
        {
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, true);
            // Counts every note on the rendition except medical-records types; View privilege is
            // not checked here.
            long count = rendition.Notes
                .Where(n => n.NoteType.IsMedicalRecords == false)
                .Count();

            SoaResponse.AddParameter("notecount", count);
        }

        [ServiceMethod("GetDocumentNotesForDisplay")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("hasOverlay", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("dpiX", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("bitDepth", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("notesDisplayInfo", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("canCreateStapleNoteTypes", IsRequired = true, Direction = ServiceParameterDirection.Output)]

        private void GetDocumentNotesForDisplay()
        {
            // Returns display data for the notes of one page. Request values and rendition facts
            // are packed into a Hashtable state that the lambdas of _noteDisplayInfoSerializer
            // read.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, true);
            bool isLocked = rendition.Document.IsLocked(LockTypes.NoteLock);
            bool hasOverlay = GetRequestProperty("hasOverlay", false);
            // When bitDepth is not sent it defaults to -1, which turns off coordinate halving in
            // the absoluteBounds lambda.
            long bitDepth = GetRequestProperty("bitDepth", -1);
            long notePageId = Convert.ToInt64(SoaRequest["pageId"]);
            bool isText = rendition.FileType.DisplayType == DisplayType.Text;
            long dpiX = GetRequestProperty("dpiX", -1);

            bool canCreateStaplesOnAnyDocuments = false;
            // Looks up note type 10. The flag is false when that type does not exist; otherwise it
            // reflects the user's New privilege on it.
            NoteType stapleType = NoteType.GetNoteTypes(Session).Find(10);
            if (stapleType != null)
            {
                canCreateStaplesOnAnyDocuments = stapleType.CanI(Session, NoteTypePrivilege.New);
            }
            SoaResponse.AddParameter("canCreateStapleNoteTypes", canCreateStaplesOnAnyDocuments);

            // isText compares the file type's display type with Text. dataSource feeds the font
            // lambda, and isLocked feeds the edit and move flags.
            Hashtable state = new Hashtable();
            state.Add("isText", isText);
            state.Add("hasOverlay", hasOverlay);
            state.Add("dataSource", Session.DataSourceName);
            state.Add("bitDepth", bitDepth);
            state.Add("isLocked", isLocked);

            // linesPerPage is added for text renditions only. With an overlay, the font size comes
            // from the overlay's view font scaled for dpiX, and the four view margins are added.
            // Without an overlay, the rendering info's font size is used. Image renditions with an
            // overlay get margins but no font size.
            if (isText)
            {
                state.Add("linesPerPage", DocumentTypeProperties.GetDocumentTypeProperties(rendition.Document).LinesPerPage);
            }

            if (isText && hasOverlay)
            {
                OverlayItem overlayItem = rendition.Document.GetOverlayItem();
                Size size = FontUtility.GetFontInfo(Session.DataSourceName, overlayItem.FontIDView).GetFontSizeForDPI(dpiX);

                state.Add("fontWidth", Convert.ToDouble(size.Width, CultureInfo.InvariantCulture));
                state.Add("fontHeight", Convert.ToDouble(size.Height, CultureInfo.InvariantCulture));

                state.Add("topMargin", overlayItem.TopMarginView);
                state.Add("leftMargin", overlayItem.LeftMarginView);
                state.Add("rightMargin", overlayItem.RightMarginView);
                state.Add("bottomMargin", overlayItem.BottomMarginView);
            }
            else if (isText)
            {
                DocumentProperties docProps = DocumentProperties.GetDocumentProperties(Session, rendition.Document, QueryFlags.GetRenderingInfo);
                state.Add("fontWidth", Convert.ToDouble(docProps.RenderingInfo.FontWidth, CultureInfo.InvariantCulture));
                state.Add("fontHeight", Convert.ToDouble(docProps.RenderingInfo.FontHeight, CultureInfo.InvariantCulture));
            }
            else if (hasOverlay)
            {
                OverlayItem overlayItem = rendition.Document.GetOverlayItem();
                state.Add("topMargin", overlayItem.TopMarginView);
                state.Add("leftMargin", overlayItem.LeftMarginView);
                state.Add("rightMargin", overlayItem.RightMarginView);
                state.Add("bottomMargin", overlayItem.BottomMarginView);
            }

            Document predicateDocument = rendition.Document;
            // The override has to wrap both the filtering and the serialization. notes is a
            // deferred query, and its predicate reads Revisions while CreateElementList runs.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
            {
                IEnumerable<Note> notes = rendition.Revision.GetNotesForRevision().Where(note => {
                    // Each note's own revision is looked up. A spreadsheet formula note whose
                    // revision is missing is mapped to the latest revision.
                    Revision theRevision = predicateDocument.Revisions[note.DocumentRevisionID];
                    if (note.NoteType.NoteFlavor == NoteTypeFlavor.SpreadsheetFormula && theRevision == null)
                    {
                        // formula is always stored on latest revision
                        theRevision = predicateDocument.LatestRevision;
                    }

                    DisplayType displayType = theRevision.DefaultRendition.FileType.DisplayType;

                    long notePage = Convert.ToInt64(SoaRequest["pageId"]);

                    // A note is returned when the user has View on its type and the note is shown
                    // on all pages or on the requested pageId.
                    return note.CanI(NoteTypePrivilege.View) && (note.DisplayOnAllPages || note.Page == notePage);
                });

                LogEachNoteViewed(predicateDocument, notes);
                SoaResponse.AddParameter("notesDisplayInfo", _noteDisplayInfoSerializer.CreateElementList(notes, state));
            }
        }

        [ServiceMethod("GetNoteTypes")]
        [ServiceParameter("notetypes", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetNoteTypes()
        {
            // Offers only the note types the user may create, leaving out both medical-records
            // alert flavors. The serializer state is null because these lambdas need none.
            SoaResponse.AddParameter(
                "notetypes",
                _noteTypeSerializer.CreateElementList(
                    NoteType.GetNoteTypes(Session),
                    null,
                    noteType =>
                        noteType.NoteFlavor != NoteTypeFlavor.MedicalRecordsAlert &&
                        noteType.NoteFlavor !=
                        NoteTypeFlavor.MedicalRecordsAlertWithReviewAndAckReq &&
                        noteType.CanI(Session, NoteTypePrivilege.New)));
        }

        [ServiceMethod("AddNote")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteTypeId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("absoluteBounds", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("text", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("note", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void AddNote()
        {
            // Creates and attaches the note through CreateNote, records its ID as new in the
            // session cache, and serializes it with an unlocked state.
            Note newNote = CreateNote();
            rememberNewNote(newNote);

            GetDocumentNotesSerializationState state = new GetDocumentNotesSerializationState();
            state.IsLocked = false;

            SoaResponse.AddParameter("note", _noteSerializer.CreateElement(newNote, state));
        }

        [ServiceMethod("AddNoteForDisplay")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteTypeId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("absoluteBounds", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("text", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("hasOverlay", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("dpiX", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteDisplayInfo", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void AddNoteForDisplay()
        {
            // Builds the same Hashtable state as GetDocumentNotesForDisplay, without bitDepth or
            // margins, then creates the note and serializes it with the display serializer.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);
            bool hasOverlay = GetRequestProperty("hasOverlay", false);
            long noteTypeId = Convert.ToInt64(SoaRequest["noteTypeId"]);
            long notePageId = Convert.ToInt64(SoaRequest["pageId"]);
            long dpiX = GetRequestProperty("dpiX", -1);
            bool isText = rendition.FileType.DisplayType == DisplayType.Text;
            bool isLocked = rendition.Document.IsLocked(LockTypes.NoteLock);

            // No bitDepth key is added here, so the absoluteBounds lambda never halves the
            // coordinates of a newly added note.
            Hashtable state = new Hashtable();
            state.Add("isText", isText);
            state.Add("hasOverlay", hasOverlay);
            state.Add("dataSource", Session.DataSourceName);
            state.Add("isLocked", isLocked);

            if (isText)
            {
                state.Add("linesPerPage", DocumentTypeProperties.GetDocumentTypeProperties(rendition.Document).LinesPerPage);
            }

            if (hasOverlay && isText)
            {
                Size fontSize = FontUtility.GetFontInfo(Session.DataSourceName, rendition.Document.GetOverlayItem().FontIDView).GetFontSizeForDPI(dpiX);

                state.Add("fontWidth", Convert.ToDouble(fontSize.Width, CultureInfo.InvariantCulture));
                state.Add("fontHeight", Convert.ToDouble(fontSize.Height, CultureInfo.InvariantCulture));
            }
            else if (isText)
            {
                DocumentProperties docProps = DocumentProperties.GetDocumentProperties(Session, rendition.Document, QueryFlags.GetRenderingInfo);
                state.Add("fontWidth", Convert.ToDouble(docProps.RenderingInfo.FontWidth, CultureInfo.InvariantCulture));
                state.Add("fontHeight", Convert.ToDouble(docProps.RenderingInfo.FontHeight, CultureInfo.InvariantCulture));
            }

            // CreateNote reads documentId, revisionId and renditionId again and resolves its own
            // rendition, separately from the one resolved above.
            Note newNote = CreateNote();
            rememberNewNote(newNote);

            SoaResponse.AddParameter("noteDisplayInfo", _noteDisplayInfoSerializer.CreateElement(newNote, state));
        }

        [ServiceMethod("RemoveAddedNotesFromCache")]
        [ServiceParameter("addedNoteIds", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        private void RemoveAddedNotesFromCache()
        {
            // The list elements carry the IDs under the noteid property. Those IDs are removed
            // from the new-note list kept in the session cache.
            ElementList addedNoteIds = SoaRequest.Parameters.AccessList("addedNoteIds") as ElementList;
            forgetNewNotes(addedNoteIds);
        }

        /// <summary>
        /// Keeps the IDs of newly created notes in a List&lt;long&gt; under
        /// CacheKey.KeysToNewlyPlacedNotes in the session cache. The list is created on first use,
        /// and later additions change the cached list in place.
        /// </summary>
        private void rememberNewNote(Note newNote)
        {
            object o;
            if (Session.Cache.TryGetItem(CacheKey.KeysToNewlyPlacedNotes, out o))
            {
                ((List<long>)o).Add(newNote.ID);
            }
            else
            {
                List<long> noteIds = new List<long>();
                noteIds.Add(newNote.ID);
                Session.Cache.AddItem(CacheKey.KeysToNewlyPlacedNotes, noteIds);
            }
        }

        /// <summary>
        /// Removes each listed ID once from the cached list. If the cache entry does not exist,
        /// nothing happens; IDs not in the list are ignored by List.Remove.
        /// </summary>
        private void forgetNewNotes(ElementList addedNoteIds)
        {
            object o;
            if (Session.Cache.TryGetItem(CacheKey.KeysToNewlyPlacedNotes, out o))
            {
                List<long> noteIds = (List<long>)o;
                foreach (Element addedNoteId in addedNoteIds)
                {
                    long noteId = Convert.ToInt64(addedNoteId["noteid"]);
                    noteIds.Remove(noteId);
                }
            }
        }

        /// <summary>
        /// Convenience overload that takes the session and ID from the note itself.
        /// </summary>
        private static bool isNewNote(Note note)
        {
            return isNewNote(note.Session, note.ID);
        }

        /// <summary>
        /// True only when the session cache holds the new-note list and that list contains noteId.
        /// canModify and SaveNote use this to let a note created in this session be edited without
        /// the Update privilege.
        /// </summary>
        private static bool isNewNote(Session session, long noteId)
        {
            bool newNote = false;

            object o;
            if (session.Cache.TryGetItem(CacheKey.KeysToNewlyPlacedNotes, out o)
                && ((List<long>)o).Contains(noteId))
            {
                newNote = true;
            }

            return newNote;
        }

        [ServiceMethod("DeleteNote")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        private void DeleteNote()
        {
            // Deletes one note after checking Delete privilege on its type.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);

            long noteId = Convert.ToInt64(SoaRequest["noteId"]);

            // Without the privilege, an InvalidOperationException naming the user and the note
            // type is thrown and nothing is removed.
            if (!rendition.Document.Notes.Find(noteId).CanI(NoteTypePrivilege.Delete))
            {
                throw new InvalidOperationException(string.Format(
                    "User {0} does not have rights to delete note of type {1}.",
                        Session.User.Name,
                        rendition.Document.Notes.Find(noteId).NoteType.Name));
            }

            rendition.RemoveNote(rendition.Document.Notes.Find(noteId));
        }

        [ServiceMethod("SaveNote")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("absoluteBounds", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("hasOverlay", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("dpiX", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("text", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("mrNoteRotation", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        private void SaveNote()
        {
            // Saves changes to an existing note. It resolves the note, checks rights, collects the
            // optional bounds, text and rotation from the request, applies them through
            // SetNoteProperties and saves against the document.
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);

            long pageId = GetRequestProperty("pageId", 0L);
            long noteid = Convert.ToInt64(SoaRequest["noteId"]);
            bool hasOverlay = GetRequestProperty("hasOverlay", false);
            long dpiX = GetRequestProperty("dpiX", -1);

            // A note not in the document's note list is searched for among all the revision's
            // notes without security. It is then used only if the user may create its type;
            // otherwise the call returns silently.
            Note note = rendition.Document.Notes.Find(noteid);
            if (note == null)
            {
                note = rendition.Revision.GetAllNotesForRevisionWithoutSecurity().FirstOrDefault(tempNote => tempNote.ID == noteid);

                if (note == null || !note.CanI(NoteTypePrivilege.New))
                {
                    return;
                }
            }

            // Notes created in this session skip the Update check. Any other note needs Update on
            // its type, or the call throws.
            bool noteIsNew = isNewNote(Session, noteid);

            if (!noteIsNew && !note.CanI(NoteTypePrivilege.Update))
            {
                throw new InvalidOperationException(string.Format(
                    "User {0} does not have rights to modify note of type {1}.",
                        Session.User.Name,
                        note.NoteType.Name));
            }

            double? absoluteXOffset = null;
            double? absoluteYOffset = null;
            double? absoluteWidth = null;
            double? absoluteHeight = null;

            string text = null;
            int? mrNoteRotation = null;
            
            // absoluteBounds arrives as XML. Each of xPosition, yPosition, width and height is
            // optional and is parsed with the invariant culture, so decimals use a period.
            if (SoaRequest.Parameters.Values.ContainsKey("absoluteBounds"))
            {
                Element absoluteBounds = new Element("absoluteBounds");
                absoluteBounds.ReadXml(SoaRequest["absoluteBounds"]);

                if (absoluteBounds.ContainsProperty("xPosition"))
                {
                    absoluteXOffset = Convert.ToDouble(absoluteBounds["xPosition"], CultureInfo.InvariantCulture);
                }

                if (absoluteBounds.ContainsProperty("yPosition"))
                {
                    absoluteYOffset = Convert.ToDouble(absoluteBounds["yPosition"], CultureInfo.InvariantCulture);
                }

                if (absoluteBounds.ContainsProperty("width"))
                {
                    absoluteWidth = Convert.ToDouble(absoluteBounds["width"], CultureInfo.InvariantCulture);
                }

                if (absoluteBounds.ContainsProperty("height"))
                {
                    absoluteHeight = Convert.ToDouble(absoluteBounds["height"], CultureInfo.InvariantCulture);
                }
            }

            // Unlike CreateNote, an empty text is kept and overwrites the note's text; only a
            // missing parameter leaves the text unchanged.
            if (SoaRequest.Parameters.Values.ContainsKey("text"))
            {
                text = (string)SoaRequest["text"];
            }

            // mrNoteRotation has an effect in SetNoteProperties only for the two medical-records
            // flavors.
            if (SoaRequest.Parameters.Values.ContainsKey("mrNoteRotation"))
            {
                mrNoteRotation = Convert.ToInt32(SoaRequest["mrNoteRotation"], CultureInfo.InvariantCulture);
            }

            // pageId defaults to 0 here rather than null, so the page and bounds branch of
            // SetNoteProperties always runs.
            SetNoteProperties(rendition, pageId, note, text, absoluteXOffset, absoluteYOffset, absoluteWidth, absoluteHeight, hasOverlay, dpiX, mrNoteRotation);

            // any note you get now will have no rights because of performance improvements
            // one time scenario where you need to be able to save this "new" note means there may
            // be services that have no business creating note types that have no rights
            if (noteIsNew)
            {
                using (Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Update))
                {
                    note.Save(rendition.Document);
                }
            }
            else
            {
                note.Save(rendition.Document);
            }
        }

        [ServiceMethod("SaveNotePrivacyOptions")]
        [ServiceParameter("documentId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("noteFlags", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        private void SaveNotePrivacyOptions()
        {
            // Changes the privacy flags of a note. A note not found on the document is ignored
            // silently. A note whose type disallows privacy options, or that the caller does not
            // own under IsCurrentUserNoteOwner, causes an exception.
            long documentId = GetRequestProperty("documentId", -1);
            Document document = DocumentHelper.GetDocument(Session,documentId);
            long noteId = Convert.ToInt64(SoaRequest["noteId"]);
            Note note = document.Notes.Find(noteId);
            if (note == null)
            {
                return;
            }
            if (TestFlag(note.NoteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.NoPrivacyOptions)
                || !IsCurrentUserNoteOwner(Session, note.UserID))
            {
                throw new InvalidOperationException(string.Format(
                    "User {0} does not have rights to change privacy options of note of type {1}.",
                        Session.User.Name,
                        note.NoteType.Name));
            }
            if (SoaRequest.Parameters.Values.ContainsKey("noteFlags"))
            {
                // When present, noteFlags replaces the whole flag set, not only the privacy bits.
                // Without it, the existing flags are saved again.
                note.NoteFlags = (NoteDisplayFlags)Convert.ToInt64(SoaRequest["noteFlags"]);
            }

            note.SavePrivacyOptions(document);
        }

        /// <summary> Logs that each note was viewed, if any. </summary>
        /// <remarks> Each note is logged individually so that none is missed. </remarks>
        /// <param name="document"> The document the notes are on.</param>
        /// <param name="notes"> The list of notes on this document. </param>
        private void LogEachNoteViewed(Document document, IEnumerable<Note> notes)
        {
            // Builds one DocumentNoteViewed entry per non-null note and saves the whole list in
            // one call against the session's data source.
            TransactionLogAuditEntryList auditList = new TransactionLogAuditEntryList();
            
            foreach (Note note in notes)
            {
                if (note != null)
                {
                    auditList.Add(new LogTransactionItem.DocumentNoteViewed
                                     {
                                         Session = Session,
                                         Document = document,
                                         NoteID = Convert.ToInt64(note.ID),
                                         NoteTypeID = Convert.ToInt64(note.NoteType.ID),
                                     });
                }
            }
            
            // Save and send the entries all at once.
            auditList.Save(Session.DataSourceName);
        }

        [ServiceMethod("GetCrossReferences")]
        [ServiceParameter("documentid", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("displaycolumns", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("documents", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("name", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("typeName", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("hasNonKeywordCrossReferences", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void GetCrossReferences()
        {
            // Returns the documents cross-referenced from the given document, along with the
            // columns to show them in.
            long docId = GetRequestProperty("documentId", -1);
            Document document = DocumentHelper.GetDocument(Session, docId);
            DocumentDataProvider docProvider = new DocumentDataProvider(Session);

            ElementList documentElements = new ElementList();
            DocumentDisplayColumns columns = DocumentDisplayColumns.Default;
            // The results are disposed at the end of this block, so documents and display items
            // are serialized inside it. Display items returned by the query bring their own
            // columns and serializer; otherwise the default columns and serializer are used.
            using (CrossReferenceResults results = docProvider.CrossReference(document))
            {
                DocumentList docList = results.GetDocuments();
                DocumentDisplayColumns resultColumns = DocumentDisplayColumnsHelper.FromResults(results);
                columns = resultColumns;
                if (results.DisplayItems != null)
                {
                    DisplayItemIndexer indexer = new DisplayItemIndexer(results.DisplayItems);
                    documentElements = resultColumns.Serializer.CreateElementList(docList, indexer.GetEnumerator());
                }
                else
                {
                    documentElements = DocumentDisplayColumns.Default.Serializer.CreateElementList(docList);
                }
            }

            // hasNonKeywordCrossReferences is added only when some configured cross-reference has
            // no keyword type or keyword type ID 0. Otherwise the parameter is absent rather than
            // false.
            foreach (CrossReferenceInfo item in document.DocumentType.CrossReferenceStandardInformation)
            {
                if (item.KeywordType == null || item.KeywordType.ID == 0)
                {
                    SoaResponse.AddParameter("hasNonKeywordCrossReferences", true);
                    break;
                }
            }

            SoaResponse.AddParameter("displaycolumns", columns.DisplayColumns);
            SoaResponse.AddParameter("documents", documentElements);
            SoaResponse.AddParameter("name", DateTimeFormatUtility.FormatDateInAutoNameString(document.NameLocalized));
            SoaResponse.AddParameter("typeName", document.DocumentType.NameLocalized);
        }

        [ServiceMethod("Delete")]
        [ServiceParameter("documents", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("failedtodelete", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void DeleteDocument()
        {
            // Deletes each listed document on its own. A failure is recorded and the loop
            // continues, so one bad ID does not stop the others.
            ElementList inputDocs = SoaRequest.Parameters.AccessList("documents") as ElementList;
            ElementList failedDocs = new ElementList("documents");

            foreach (Element docElem in inputDocs)
            {
                long docID = Convert.ToInt64(docElem["id"]);
                Document doc = DocumentHelper.GetDocument(Session, docID);

                BatchScan openBatch = null;
                CommittedBatchScan committedBatch = null;

                try
                {
                    // Documents in a batch are removed through that batch. The open batch is tried
                    // first, and the committed batch only when no open batch has that ID. A
                    // BatchID of 0 or less goes straight to doc.Delete.
                    if (doc.BatchID > 0)
                    {
                        openBatch = BatchScan.FromID(Session, doc.BatchID);
                        committedBatch = openBatch == null ? CommittedBatchScan.FromID(Session, doc.BatchID) : null;
                    }

                    if (openBatch != null)
                    {
                        // Removal from an open batch runs with RemovePageFromNewBatch and
                        // SkipValidationInIndependentBatch overridden. An open or committed batch
                        // left empty is purged.
                        using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.RemovePageFromNewBatch))
                        {
                            using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.SkipValidationInIndependentBatch))
                            {
                                openBatch.DeleteBatchDocument(docID, true);
                                openBatch.PurgeIfEmpty();
                            }
                        }
                    }
                    else if (committedBatch != null)
                    {
                        committedBatch.DeleteBatchDocument(docID, true);
                        committedBatch.PurgeIfEmpty();
                    }
                    else
                    {
                        // The result of the DocumentMove permission check is passed to Delete as
                        // pendingMove.
                        var pendingMove = User.AccessPermissions(Session, ClientPrivilege.DocumentMove);
                        doc.Delete(pendingMove);
                    }

                    // The cache entry is removed only after the delete succeeds.
                    ItemCacher.RemoveDocument(Session, docID);
                }
                catch (Exception ex)
                {
                    // A failure entry holds the name, id and the exception's HResult. When the
                    // lookup returned null, reading BatchID throws, and the entry is added with a
                    // null name.
                    Element elem = new Element("document");
                    elem["name"] = doc?.NameLocalized;
                    elem["id"] = docID;
                    elem["errorcode"] = ex.HResult;
                    failedDocs.Add(elem);
                }
            }

            // failedtodelete is added only when at least one delete failed.
            if (failedDocs.Count > 0)
            {
                SoaResponse.AddParameter("failedtodelete", failedDocs);
            }
        }

        [ServiceMethod("DeleteAdditionalPagesScannedIntoDoc")]
        [ServiceParameter("docId", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("startPos", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("numPages", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("aptro", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        private void DeleteAdditionalPagesScannedIntoDoc()
        {
            // Removes a run of pages scanned into an existing document. Nothing happens unless
            // docId is positive, startPos is at least 0 and numPages is positive, or when the
            // document is not found.
            long docId = GetRequestProperty("docId", 0L);
            long startPos = GetRequestProperty("startPos", -1L);
            long numPages = GetRequestProperty("numPages", -1L);
            bool allPageTypesOverride = GetRequestProperty("aptro", false);

            if (docId > 0 && startPos >= 0 && numPages > 0)
            {
                Document doc = Document.FromID(Session, docId);

                if (doc != null)
                {
                    // The range is inclusive: startPos 3 with numPages 2 covers pages 3 and 4.
                    // When aptro is false, both conditional using statements receive null, which
                    // using accepts and skips, so neither the overwrite nor the PersistentCheckout
                    // override applies.
                    PageRangeSet pages = PageRangeSet.FromPageRange(startPos, startPos + numPages - 1);

                    // In DocumentScanManager (client counterpart) we allow overriding security in this case... but you can't for some reason when using the SOA
                    // even though both calls attain the same privileges. If we ever allow for adding pages to a doc SOA wide, we'll need to make this change
                    // The overrides last for this deletion only, as the client counterpart's do.
                    using (allPageTypesOverride ? Session.Security.OverrideDocumentTypeOverwriteConfiguration() : null)
                    using (allPageTypesOverride ? Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PersistentCheckout) : null)
                    {
                        Rendition rendition;
                        using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
                        {
                            rendition = doc.DefaultRenditionOfLatestRevision;
                        }

                        // Indexed documents lose the pages through a new revision carrying the
                        // localized discard comment. Unindexed ones have the pages removed
                        // directly from the rendition.
                        if (rendition.Document.Status == DocumentStatus.Indexed)
                        {
                            // MTN Types will fail on the delete so we're splitting up the delete handling between unindexed and indexed docs
                            StorageHandler.DeletePagesFromRevision(Session, rendition, pages, Strings.GetString("STR_ADDITIONAL_SCANNED_PAGES_DISCARDED"));
                        }
                        else
                        {
                            StorageHandler.DeletePagesFromRendition(Session, rendition, pages);
                        }
                    }
                }
            }
        }

        [ServiceMethod("DocPopLinkPrefix")]
        [ServiceParameter("prefix", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void DocPopLinkPrefix()
        {
            // Returns the DocPopLinkPrefix app setting, or null when it is not configured.
            SoaResponse.AddParameter("prefix", ConfigurationManager.AppSettings["DocPopLinkPrefix"]);
        }

        [ServiceMethod("GetDocPopUrlChecksum")]
        [ServiceParameter("DocumentIds", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Checksum", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void GetDocPopUrlChecksum()
        {
            // Produces a checksum over a list of document IDs for DocPop links. Each guard below
            // logs and returns without a Checksum parameter, so a missing Checksum is the only
            // failure signal the client gets.
            EnsureValidSession();
            if (!User.AccessPermissionsWithOverrides(Session, ClientPrivilege.CreateWebLink))
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("User {0} attempted to generate a DocPop checksum without Create Hyperlink privilege", Session.User.Name));
                return;
            }

            // The privilege check runs before the configuration checks, so a call without the
            // privilege is logged even when checksums are disabled.
            if (!_enableChecksum)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(_checkSumKey))
            {
                DiagnosticsLogger.WriteErrorMessage("ChecksumKey is not configured, please add the appropriate key for Pop Integrations");
                return;
            }

            // Get a list of document ids to generate a checksum for
            var docElementList = GetRequestElementList("DocumentIds");
            // A list longer than DocumentQueryLimit is refused as a whole, not truncated.
            if (docElementList.Count > DocumentQueryLimit)
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("User {0} attempted to generate a DocPop checksum for {1} Documents. Documents list is too large", Session.User.Name, docElementList.Count));
                return;
            }

            // IDs that do not parse as long become -1 and are dropped. The count comparison below
            // then marks the list as malformed, so one bad entry rejects the whole request.
            var docIds = docElementList.Select(element =>
            {
                long docId;
                return long.TryParse(element["Id"].ToString(), out docId) ? docId : -1;
            }).Where(docId => docId != -1).ToList();

            // Both operands are plain bools, so the non-short-circuit | gives the same result as
            // ||: an empty list or any malformed entry stops here.
            bool hasMalformedDocId = docIds.Count != docElementList.Count;
            if (docIds.Count == 0 | hasMalformedDocId)
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("User {0} attempted to generate a DocPop checksum with an empty or malformed list of Document IDs", Session.User.Name));
                return;
            }

            // The user must have the correct privileges to view these documents in order to create a checksum for them
            bool userHasDocumentVisibility = docIds.Distinct()
                .Any(docId => DocumentHelper.GetDocument(Session, docId) == null);
            // The flag is true when any distinct ID resolves to no document for this session; in
            // that case no checksum is produced.
            if (userHasDocumentVisibility)
            {
                DiagnosticsLogger.WriteErrorMessage(string.Format("User {0} attempted to generate a DocPop checksum for a Document they do not have privileges for", Session.User.Name));
                return;
            }

            // Create the checksum
            ChecksumCreator creator = new ChecksumCreator(HttpUtility.UrlEncode(String.Join(",", docIds)), _checkSumKey);
            // The IDs are joined in request order with commas and URL-encoded before the checksum
            // is made, so IDs 101 and 202 give "101%2c202". A different order, or a duplicate ID,
            // changes the checksum.
            var checksum = _enableLegacyChecksumCreation ? creator.CreateChecksum(Convert.ToInt64(1)) : creator.CreateChecksum();

            SoaResponse.AddParameter("Checksum", checksum);
        }

        [ServiceMethod("GetDocumentPages")]
        [ServiceParameter("DocumentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("RevisionID", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        // There are many required properties on the DocumentPage object that WILL NOT have view permissions,
        // because they are considered the "internals" of the document. View privileges are not required
        // to see those properties, therefore not required to be flagged as such.
        [ServiceParameter("Pages", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentPages()
        {
            // Serializes every page of the resolved rendition under an AllowDynamicTables and
            // Modify override, because _pageSerializer reads page storage details.
            long docId = GetRequestProperty("DocumentID", -1L);
            long revisionId = GetRequestProperty("RevisionID", -1L);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, docId, revisionId, -1);

            using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
            {
                SoaResponse.AddParameter("Pages", _pageSerializer.CreateElementList(rendition.Pages));
            }
        }

        /// <summary>
        /// Gets properties for a page in CANVAS.
        /// </summary>
        [ServiceMethod("GetPageProperties")]
        [ServiceParameter("documentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionID", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("renditionID", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("fileTypeID", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("pageReturned", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        public void GetPageProperties()
        {
            // Reports which document, revision and rendition a page belongs to and whether they
            // are the latest.
            long docId = GetRequestProperty("documentID", -1);
            long revisionId = GetRequestProperty("revisionID", -1);
            long renditionId = GetRequestProperty("renditionID", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, docId, revisionId, renditionId);
            long pageId = GetRequestProperty("pageID", -1);
            long fileTypeId = GetRequestProperty("fileTypeID", -1);

            // A fileTypeID of 1 together with any pageID other than -1 is rejected with
            // ArgumentOutOfRangeException.
            if (pageId != -1 && fileTypeId == 1)
            {
                throw new ArgumentOutOfRangeException("pageID", pageId, "'pageID' may only be -1 if 'fileTypeID' is equal to one.");
            }

            Element pageProperties = new Element("pageProperties");
            pageProperties.Properties.Add("documentId", docId);
            pageProperties.Properties.Add("pageId", pageId);
            pageProperties.Properties.Add("revisionId", revisionId);
            pageProperties.Properties.Add("renditionId", rendition.ID);
            // isLatestRevision compares revision IDs. isLatestRendition is checked separately
            // below, against the latest revision's default rendition.
            pageProperties.Properties.Add("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);

            bool isLatestRendition = false;
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
            {
                if (rendition.Document.LatestRevision != null && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID)
                {
                    isLatestRendition = true;
                }
            }

            pageProperties.Properties.Add("isLatestRendition", isLatestRendition);

            SoaResponse.AddParameter("pageReturned", pageProperties);
        }

        /// <summary>
        /// Logs that printing has taken place
        /// </summary>
        [ServiceMethod("LogPrinting")]
        [ServiceParameter("printedDocuments", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("printQueueName", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        private void LogPrinting()
        {
            // Writes one DocModPrinted audit entry per distinct printed document, with the queue
            // name and, when sent, the page count.
            ElementList printedDocs = SoaRequest.Parameters.AccessList("printedDocuments") as ElementList;
            string printerName = GetRequestProperty("printQueueName", string.Empty);

            DocumentQuery printDocs = new DocumentQuery(Session);
            Dictionary<long, long?> docIdToDocPageCount = new Dictionary<long, long?>(printedDocs.Count);

            foreach (Element printedDoc in printedDocs)
            {
                // The first element for an ID wins; later duplicates, including their PageCount,
                // are ignored. ID must parse as a long, or long.Parse throws.
                long docId = (long.Parse(printedDoc["ID"].ToString()));
                if (!docIdToDocPageCount.ContainsKey(docId))
                {
                    long? docPagesPrinted = null;
                    if (printedDoc.ContainsProperty("PageCount"))
                    {
                        docPagesPrinted = long.Parse(printedDoc["PageCount"].ToString());
                    }

                    docIdToDocPageCount.Add(docId, docPagesPrinted);
                    printDocs.AddID(docId);
                }
            }

            // The query returns distinct documents, and an ID it does not return gets no audit
            // entry. Every returned doc.ID was added above, so the dictionary lookup finds it.
            printDocs.ForceDistinctResults = true;
            using (DocumentResults results = printDocs.Execute())
            {
                foreach (Document doc in results)
                {
                    LogTransactionItem.DocModPrinted printedAudit = AuditEntry.NewEntry<LogTransactionItem.DocModPrinted>(Session);
                    printedAudit.PrintName = printerName;
                    printedAudit.Document = doc;

                    // Without a PageCount in the request, the entry's page count is left unset
                    // rather than set to 0.
                    if (docIdToDocPageCount[doc.ID].HasValue)
                    {
                        printedAudit.PageCount = docIdToDocPageCount[doc.ID].GetValueOrDefault();
                    }

                    printedAudit.Save();
                }
            }
        }

        [ServiceMethod("GetLinksForClipboard")]
        [ServiceParameter("documents", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("links", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetLinksForClipboard()
        {
            // Splits the comma-separated ID list and returns each document's localized name as a
            // link value, in input order and including duplicates.
            string[] documentIDs = Convert.ToString(SoaRequest["documents"]).Split(',');

            ElementList links = new ElementList("links");
            foreach (string id in documentIDs)
            {
                Document doc = DocumentHelper.GetDocument(Session, Convert.ToInt64(id));
                Element link = new Element("link");
                link.Properties["value"] = doc.NameLocalized;
                links.Add(link);
            }

            SoaResponse.AddParameter("links", links);
        }

        [ServiceMethod("CanRedactDocument")]
        [ServiceParameter("documentID", IsRequired = true)]
        [ServiceParameter("revisionID", IsRequired = false)]
        [ServiceParameter("renditionID", IsRequired = false)]
        [ServiceParameter("errorMessage", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void CanRedactDocument()
        {
            // Checks the redaction preconditions in order and reports the first failure as
            // errorMessage; no errorMessage means the rendition can be redacted.
            long documentId = GetRequestProperty("documentID", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);

            // Only the maximum revision may be redacted, then only file type ID 2, and then only
            // when the document type has a redacted document type configured (non-zero).
            if (rendition.Revision.ID != rendition.Document.MaximumRevisionID)
            {
                SoaResponse.AddParameter("errorMessage", Strings.GetString("STR_RC_REDACTION_USELATESTREVISION"));
                return;
            }

            if (rendition.FileType.ID != 2)
            {
                SoaResponse.AddParameter("errorMessage", Strings.GetString("STR_RC_REDACTION_IMAGEONLY"));
                return;
            }

            if (rendition.Document.DocumentType.RedactedDocumentTypeID == 0)
            {
                SoaResponse.AddParameter("errorMessage", Strings.GetString("STR_RC_REDACTION_NOTCONFIGURED"));
                return;
            }
        }

        [ServiceMethod("GetRedactionRevisionCommentInfo")]
        [ServiceParameter("documentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("commentRequired", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("promptForComment", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetRedactionRevisionCommentInfo()
        {
            // Tells the client whether a revision comment is required and whether to ask for one
            // when storing redactions.
            long docID = GetRequestProperty("documentID", -1);
            DocumentType docType = DocumentHelper.GetDocument(Session, docID).DocumentType;
            DocumentType.DocumentTypeOptions options = docType.Options;
            SoaResponse.AddParameter("commentRequired", options.ForceComment);

            // this specification includes the check in StampVersion
            bool promptForComment = true;
            // && binds tighter than ||. The prompt is off for a non-revisable type, for disabled
            // comments, or when a redacted type ID other than -1 is set together with
            // SaveFirstRevisionNoComment.
            if (!options.Revisable || options.DisableComments ||
                docType.RedactedDocumentTypeID != -1 && options.SaveFirstRevisionNoComment)
            {
                promptForComment = false;
            }
            SoaResponse.AddParameter("promptForComment", promptForComment);
        }

        [ServiceMethod("StoreRedactions")]
        [ServiceParameter("docID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("fileTypeID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("convertToBW", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("deleteNotes", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revisionComment", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("docInfo", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("deletedOriginal", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("errorMessage", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void StoreRedactions()
        {
            // Turns the redaction notes on the latest revision into image modifications and stores
            // the result through StorageProvider.StoreRedaction.
            DocumentStorageProperties properties = new DocumentStorageProperties();
            long docId = GetRequestProperty("docID", -1);
            // The cached document is removed first, so the storage check and the revision lookup
            // use current data.
            ItemCacher.RemoveDocument(Session, docId);
            Document document = DocumentHelper.GetDocument(Session, docId);
            properties.DocumentProperties.Document = document;
            string returnErrorMessage;
            // When CanRedactionBeStored rejects the document, its message is returned and nothing
            // is stored.
            if (!BatchStorageUtility.CanRedactionBeStored(document, out returnErrorMessage))
            {
                SoaResponse.AddParameter("errorMessage", returnErrorMessage);
                return;
            }

            long revisionId = GetRequestProperty("revisionID", -1L);
            long fileTypeId = GetRequestProperty("fileTypeID", -1L);

            Rendition rendition;
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AllowDynamicTables, DocumentPrivilege.Modify }))
            {
                // The revision and rendition are chosen by ID. Anything other than the maximum
                // revision throws InvalidOperationException.
                rendition = document.Revisions[revisionId].Renditions[fileTypeId];

                if (!rendition.IsMaximumRevision)
                {
                    throw new InvalidOperationException("Saving is only supported on the latest revision");
                }

                properties.DocumentProperties.Rendition = rendition;
            }

            // deleteNotes defaults to false, and the revision comment defaults to an empty string.
            properties.DocumentProperties.DeleteNotesAfterRedaction = GetRequestProperty("deleteNotes", false);

            bool convertToBW = GetRequestProperty("ConvertToBW", false);
            properties.DocumentProperties.ConvertRedactionToBitonal = convertToBW;
            properties.PageLayoutProperties.UseColor = !convertToBW;

            properties.DocumentProperties.Comment = GetRequestProperty("revisionComment", string.Empty);

            // Add redaction notes as image modifications.
            foreach (Note redaction in rendition.Notes.GetRedactions())
            {
                // Each redaction's position and size are cast to int, and its type's font is
                // resolved for the markup text.
                Point position = new Point((int)redaction.Position.X, (int)redaction.Position.Y);
                Size size = new Size((int)redaction.Size.Width, (int)redaction.Size.Height);
                FontSettings font = FontUtility.GetFontInfo(Session.DataSourceName, redaction.NoteType.FontID);
                properties.DocumentProperties.ImageModifications.Add(extractMarkup(redaction, position, size, font));
            }

            // With no redaction notes nothing is stored, and the STR_RC_REDACTIONS_NONOTES message
            // is returned.
            if (properties.DocumentProperties.ImageModifications.HasItems())
            {
                Document document1;
                // Storing runs with all four note-type privileges overridden. The PageDataList is
                // disposed once StoreRedaction returns.
                using (Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.New | NoteTypePrivilege.Update | NoteTypePrivilege.Delete | NoteTypePrivilege.View))
                {
                    // Save the document to the database and add a revision.
                    using (PageDataList pages = new PageDataList())
                    {
                        StorageProvider provider = new StorageProvider(Session);
                        document1 = provider.StoreRedaction(pages, properties);
                    }
                }

                Element docInfo = new Element("DocInfo");
                docInfo.Properties["DocID"] = document1.ID;
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
                {
                    docInfo.Properties["RevID"] = document1.LatestRevision.ID;
                }

                SoaResponse.AddParameter("docInfo", docInfo);
                // deletedOriginal reflects the source type's DeleteOriginalRendition option. The
                // resulting document is then removed from the cache.
                SoaResponse.AddParameter("deletedOriginal", properties.DocumentProperties.Document.DocumentType.Options.DeleteOriginalRendition);
                
                ItemCacher.RemoveDocument(Session, document1.ID);
            }
            else
            {
                SoaResponse.AddParameter("errorMessage", Strings.GetString("STR_RC_REDACTIONS_NONOTES"));
            }
        }

        /// <summary>
        /// Extracts a markup definiton from a redaction note.
        /// </summary>
        /// <param name="redaction">The redaction to extract the markup definition from.</param>
        /// <param name="position">The position to use.</param>
        /// <param name="size">The size to use.</param>
        /// <param name="font">The font information to use.</param>
        /// <returns>Returns the extracted markup definition.</returns>
        private static IImageModification extractMarkup(
            Note redaction,
            Point position,
            Size size,
            FontSettings font)
        {
            // Copies a redaction note into an opaque image modification on the note's page,
            // carrying over its text and every font attribute. Boolean font settings become bytes
            // 1 or 0.
            IImageModification modification = ImageModification.GetModification();

            ImageModificationProperties properties = modification.Properties;

            properties.IsOpaque = true;
            properties.Flavor = GetRedactionType(redaction.NoteType);
            properties.MarkupColor = redaction.redactionColor();
            // Location is the note's stored position and size; the Normalized metric tells the
            // consumer how to read those values.
            properties.Metric = RedactionMetric.Normalized;
            properties.Location = new Rectangle(
                position.X,
                position.Y,
                size.Width,
                size.Height);
            properties.FromDB = true;
            properties.Page = redaction.Page;
            properties.MarkupText = redaction.Text;
            properties.MarkupTextFontCharSet = font.Charset;
            properties.MarkupTextFontClipPrecision = font.ClipPrecision;
            properties.MarkupTextFontEscapement = (int)font.Escapement;
            properties.MarkupTextFontHeight = (int)font.Height;
            properties.MarkupTextFontItalic = (byte)(font.Italics ? 1 : 0);
            properties.MarkupTextFontName = font.FaceName;
            properties.MarkupTextFontOrientation = (int)font.Orientation;
            properties.MarkupTextFontOutPrecision = font.OutPrecision;
            properties.MarkupTextFontPitchAndFamily = font.PitchAndFamily;
            properties.MarkupTextFontQuality = (byte)font.Quality;
            properties.MarkupTextFontStrikeout = (byte)(font.Strikeout ? 1 : 0);
            properties.MarkupTextFontUnderline = (byte)(font.Underline ? 1 : 0);
            properties.MarkupTextFontWeight = (int)font.Weight;
            properties.MarkupTextFontWidth = (int)font.Width;

            return modification;
        }

        [ServiceMethod("GetRedactedDocuments")]
        [ServiceParameter("docID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("revID", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("displayColumns", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("redactionList", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetRedactedDocuments()
        {
            // Lists documents produced by redacting the given document revision, keeping only
            // those that exist and that the user may view.
            long docID = GetRequestProperty("docID", -1L);
            Document document = DocumentHelper.GetDocument(Session, docID);
            // revID defaults to the document's LatestRevisionID when it is not sent.
            long revID = GetRequestProperty("revID", document.LatestRevisionID);

            ItemRedactionList redactions = ItemRedaction.GetRedactionsForDocument(Session, docID, revID);

            ElementList redactionList = new ElementList("redactionList");
            foreach (ItemRedaction redaction in redactions)
            {
                Document redactedDoc = DocumentHelper.GetDocument(Session, redaction.DestinationItemNum);
                if (redactedDoc != null && User.GetDocumentTypePrivileges(Session, DocumentPrivilege.View, redactedDoc))
                {
                    Element element = new Element("redaction");
                    element["date"] = redaction.Date;
                    element["user"] = redaction.GetUserName(Session);
                    element["docID"] = redaction.DestinationItemNum;
                    element["docName"] = redactedDoc.NameLocalized;
                    redactionList.Add(element);
                }
            }

            SoaResponse.AddParameter("displayColumns", BuildRedactionDisplayColumnList());
            SoaResponse.AddParameter("redactionList", redactionList);
        }

        [ServiceMethod("GetDocumentFolderLocations")]
        [ServiceParameter("DocumentID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("FolderLocations", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentFolderLocations()
        {
            // Combines the static and dynamic folders that contain the document and sorts them by
            // localized name. Only folders whose folder type grants View are kept.
            long docId = GetRequestProperty("DocumentID", -1L);
            Document document = DocumentHelper.GetDocument(Session, docId);

            FolderQuery folderQuery = new FolderQuery(Session);
            FolderList folders = folderQuery.GetStaticFoldersForDocument(document.ID);
            folders.AddRange(folderQuery.GetDynamicFoldersForDocument(document));
            folders.SortByNameLocalized();

            ElementList locations = new ElementList("FolderLocations");

            foreach (Folder folder in folders)
            {
                if (User.GetFolderTypePrivileges(Session, FolderPrivilege.View, folder.FolderTypeID))
                {
                    locations.Add(_folderLocationSerializer.CreateElement(folder));
                }
            }

            SoaResponse.AddParameter("FolderLocations", locations);
        }

        [ServiceMethod("GetSendToDeleteSetting")]
        [ServiceParameter("deleteCopiedPagesDefault", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetSendToDeleteSetting()
        {
            // Returns the data source's SendToDelete system setting, used as the default for
            // deleting copied pages.
            bool setting = SystemSettingUtility.GetSendToDelete(Session.DataSourceName);
            SoaResponse.AddParameter("deleteCopiedPagesDefault", setting);
        }

        /// <summary>
        /// Creates a new document from pages of one document
        /// </summary>
        [ServiceMethod("CreateNewDocumentFromExistingPages")]
        [ServiceParameter("srcDocId", IsRequired = true)]
        [ServiceParameter("srcRevId", IsRequired = true)]
        [ServiceParameter("srcRendId", IsRequired = true)]
        [ServiceParameter("docTypeId", IsRequired = true)]
        [ServiceParameter("pages", IsRequired = false)]
        [ServiceParameter("move", IsRequired = true)]
        [ServiceParameter("revise", IsRequired = true)]
        [ServiceParameter("wf", IsRequired = true)]
        [ServiceParameter("docDate", IsRequired = true)]
        [ServiceParameter("kws", IsRequired = true)]
        [ServiceParameter("keywordGUID", IsRequired = true)]
        [ServiceParameter("context", IsRequired = true)]
        [ServiceParameter("comment", IsRequired = false)]
        [ServiceParameter("newDocId", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("sendToNewDocScripts", IsRequired = false, Direction = ServiceParameterDirection.Output)]
        private void CreateNewDocumentFromExistingPages()
        {
            // Copies pages of a source rendition into a new document or into a new revision of the
            // source, copying notes as well. It reports the resulting document ID and any scripts
            // for a new document.
            long sourceDocumentId = GetRequestProperty("srcDocId", -1L);
            long sourceRevisionId = GetRequestProperty("srcRevId", -1L);
            long sourceRenditionId = GetRequestProperty("srcRendId", -1L);
            long documentTypeId = GetRequestProperty("docTypeId", -1L);
            string pages = GetRequestProperty("pages", string.Empty);
            bool move = GetRequestProperty("move", true);
            bool revise = GetRequestProperty("revise", false);
            bool workflow = GetRequestProperty("wf", false);
            // A missing docDate falls back to BelviZaEmptyTime.Value.
            DateTime? date = GetRequestProperty("docDate", BelviZaEmptyTime.Value);
            ElementList indexing = SoaRequest.Parameters.AccessList("kws") as ElementList;
            string comment = GetRequestProperty("comment", string.Empty);
            string keywordGUID = GetRequestProperty("keywordGUID", string.Empty);
            // context is read as a long and cast to KeywordDisplayContext flags, and is 0 when
            // absent.
            KeywordDisplayContext context = (KeywordDisplayContext)SoaRequest.GetParameter<long>("context", 0L);

            Rendition sourceRendition = DocumentHelper.GetRenditionFromIds(Session, sourceDocumentId, sourceRevisionId, sourceRenditionId);
            DocumentType destinationDocType = DocumentType.FromID(Session, documentTypeId);

            DocumentStorageProperties storageProperties = new DocumentStorageProperties();
            // CopyNotes is always set, and batch transition is always off.
            storageProperties.DocumentProperties.CopyNotes = true;
            storageProperties.DocumentProperties.DocumentType = destinationDocType;
            storageProperties.DocumentProperties.Rendition = sourceRendition;
            storageProperties.BatchProperties.TransitionBatch = false;

            // pages is a one-based range string. move deletes those pages from the source only
            // when a range was given.
            if (StringUtils.IsNotNullOrEmpty(pages))
            {
                storageProperties.PageLayoutProperties.PageRange = PageRangeSet.FromOneBasedString(pages);
                if (move)
                {
                    storageProperties.PageLayoutProperties.DeletePagesFromSourceRendition = true;
                }
            }

            // Without wf, the store is marked with the Explicit storage option.
            if (!workflow)
            {
                storageProperties.StorageOptions |= StorageContext.Explicit;
            }

            if (StringUtils.IsNotNullOrEmpty(comment))
            {
                storageProperties.DocumentProperties.Comment = comment;
            }

            storageProperties.SystemProperties.DocumentDate = date;
            // Keyword values from kws are turned into records for the destination type before
            // validation.
            storageProperties.KeywordProperties.KeywordRecords = KeywordUtility.GetKeywordRecordListFromElementList(Session, destinationDocType, indexing);

            IStateStore stateStore = PlatformRuntimeServicesFactory.Instance.GetServices(Session.AsAuthContext()).StateStore;
            HashedKeywordDataCache hashedKeywordDataCache = new HashedKeywordDataCache(Session, stateStore);
            // Under an EditWorkflow context the source document is the validation target;
            // otherwise -1 is passed. A failed validation throws before anything is stored.
            long keyTargetDocid = context.HasFlag(KeywordDisplayContext.EditWorkflow) ? sourceDocumentId : -1L;
            bool validated = hashedKeywordDataCache.ValidateRestrictedKeywordData(keywordGUID, destinationDocType, storageProperties.KeywordProperties.KeywordRecords, keyTargetDocid);
            if (!validated)
            {
                throw new InvalidOperationException("An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. This user session does not have the required Access Restricted Keyword privilege.");
            }

            long outputDocId;
            DocumentStatus destinationDocStatus;

            StorageProvider storageProvider = new StorageProvider(Session);
            // revise stores a new revision on the source and reports the source's ID and status.
            // Otherwise a new document is stored, and its ID and status are used.
            if (revise)
            {
                storageProvider.StoreRevisionFromPages(sourceRendition, storageProperties);
                outputDocId = sourceRendition.DocumentID;
                destinationDocStatus = sourceRendition.Document.Status;
            }
            else
            {
                Document newDocument = storageProvider.StoreNewDocumentFromPages(sourceRendition, storageProperties);
                outputDocId = newDocument.ID;
                destinationDocStatus = newDocument.Status;

                // Page count in new document may be different than original, account for that here.
                PageRangeSet pageRangeSet = new PageRangeSet();

                if (newDocument != null)
                {
                    // Update the source document's revision history with a message stating the pages were copied
                    // to a new document.
                    if (!String.IsNullOrEmpty(pages) && !pages.Equals("All", StringComparison.OrdinalIgnoreCase))
                    {
                        // A specific range is logged as given. For an empty string or All, the
                        // zero-based range 0 to page count minus 1 is logged, so four source pages
                        // give 0 to 3.
                        pageRangeSet = PageRangeSet.FromOneBasedString(pages);
                    }
                    else
                    {
                        // If it was All, they're all chosen actually.
                        var numPages = sourceRendition.Pages.Count - 1;
                        pageRangeSet.AddRange(0, numPages);
                    }

                    // Log the copied pages
                    LogTransactionItem.DocumentProcessPagesCopiedNew auditEntry;
                    // The audit entry goes on the source document and records the new document's
                    // ID, name and copied ranges.
                    auditEntry = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessPagesCopiedNew>(Session);
                    auditEntry.Document = ItemCacher.GetDocument(Session, sourceDocumentId);
                    auditEntry.NewDocumentID = newDocument.ID;
                    auditEntry.NewDocumentAutoName = newDocument.Name;
                    auditEntry.PageRanges = pageRangeSet;
                    auditEntry.Save();

                    // Set up document-related scripting (per-document scripting).
                    ScriptHookList scriptHooks = DocumentType.GetScriptsByType(Session.DataSourceName, newDocument.DocumentTypeID, ScriptHooks.PostFetch | ScriptHooks.PreStore | ScriptHooks.PostStore | ScriptHooks.PreVersionStamp);
                    // sendToNewDocScripts is added only when the new document's type has
                    // PostFetch, PreStore, PostStore or PreVersionStamp hooks.
                    if (scriptHooks != null && scriptHooks.Count > 0)
                    {
                        SoaResponse.AddParameter("sendToNewDocScripts", _scriptHookSerializer.CreateElementList(scriptHooks));
                    }
                }
            }

            // An unindexed result gets a View override for that document ID, added to the
            // session's security map.
            if (destinationDocStatus == DocumentStatus.Unindexed)
            {
                // Apply document privilege overrides to the new document (if it is unindexed) so that we can always
                // view it without having to change user filters and/or privileges.
                Session.Security.AddKeyToSecurityMapList(Session.Security.OverrideDocumentPrivilegeChecks(outputDocId, DocumentPrivilege.View));
            }

            SoaResponse.AddParameter("newDocId", outputDocId);
        }

        [ServiceMethod("GetDocName")]
        [ServiceParameter("docID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("name", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("typeName", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocName()
        {
            // Returns the localized name after FormatDateInAutoNameString, together with the type
            // name.
            long docID = GetRequestProperty("docID", -1);
            Document doc = DocumentHelper.GetDocument(Session, docID);

            SoaResponse.AddParameter("name", DateTimeFormatUtility.FormatDateInAutoNameString(doc.NameLocalized));
            SoaResponse.AddParameter("typeName", doc.DocumentType.NameLocalized);
        }

        [ServiceMethod("GetIfDocumentIsValid")]
        [ServiceParameter("id", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("valid", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetIfDocumentIsValid()
        {
            long id = GetRequestProperty("id", -1L);
            Document doc = DocumentHelper.GetDocument(Session, id);
            // A document counts as valid only when it resolves for this session and its status is
            // Indexed.
            if ((doc == null) || (doc.Status != DocumentStatus.Indexed))
            {
                SoaResponse.AddParameter("valid", false);
                return;
            }

            SoaResponse.AddParameter("valid", true);
        }
        
        [ServiceMethod("GetDocumentScripts")]
        [ServiceParameter("ID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Revision", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Scripts", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentScripts()
        {
            // Revision -1 means the latest revision, and all script types are returned.
            long id = GetRequestProperty("ID", -1L);
            long revision = GetRequestProperty("Revision", -1L);

            SoaResponse.AddParameter("Scripts", getScripts(id, revision));
        }

        [ServiceMethod("GetDocumentScriptsOfType")]
        [ServiceParameter("ID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Revision", IsRequired = false, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("ScriptHookType", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Scripts", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocumentScriptsOfType()
        {
            long id = GetRequestProperty("ID", -1L);
            long revision = GetRequestProperty("Revision", -1L);
            // This function is currently only used for Office Docs where the ScriptHookTypes correspond exactly with values of the ScriptHooks enum.
            // If you wish to pass other ScriptHookTypes make sure to look out for the ability to properly cast them.
            long scriptHookType = GetRequestProperty("ScriptHookType", -1L);

            // The requested hook type is cast to ScriptHooks as sent; -1 means all scripts in
            // getScripts.
            SoaResponse.AddParameter("Scripts", getScripts(id, revision, scriptHookType));
        }

        [ServiceMethod("GetDocTypeScriptsOfType")]
        [ServiceParameter("DocTypeID", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("ScriptHookType", IsRequired = true, Direction = ServiceParameterDirection.Input)]
        [ServiceParameter("Scripts", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetDocTypeScriptsOfType()
        {
            // Looks up scripts by document type alone. A null result becomes an empty Scripts
            // list.
            long docTypeId = GetRequestProperty("DocTypeID", -2L);
            long scriptHookType = GetRequestProperty("ScriptHookType", -1L);

            ScriptHookList scripts = DocumentType.GetScriptsByType(Session.DataSourceName, docTypeId, (ScriptHooks)scriptHookType);
            ElementList lstScripts;

            if (scripts != null)
            {
                lstScripts = _scriptHookSerializer.CreateElementList(scripts);
            }
            else
            {
                lstScripts = new ElementList("Scripts");
            }

            SoaResponse.AddParameter("Scripts", lstScripts);
        }

        [ServiceMethod("AddDocRetentionExclusion")]
        [ServiceParameter("DocID", IsRequired = true)]
        [ServiceParameter("Reason", IsRequired = true)]
        [ServiceParameter("IsExcluded", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void AddDocRetentionExclusion()
        {
            // An unlicensed database throws. A licensed user without DocumentRetentionAddExclusion
            // gets IsExcluded false with no error.
            if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.DocumentRetention))
            {
                throw new InvalidOperationException("Database is not licensed for Document Retention.");
            }

            long docId = GetRequestProperty("DocID", -1L);
            string reason = GetRequestProperty("Reason", string.Empty);

            Document doc = DocumentHelper.GetDocument(Session, docId);

            bool excluded = false;
            if (User.AccessPermissions(Session, ClientPrivilege.DocumentRetentionAddExclusion))
            {
                excluded = doc.ExcludeFromRetention(reason);
            }

            SoaResponse.AddParameter("IsExcluded", excluded);
        }

        [ServiceMethod("CheckDocRetentionExclusion")]
        [ServiceParameter("DocID", IsRequired = true)]
        [ServiceParameter("IsCfgDocRetention", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        [ServiceParameter("IsExcluded", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void CheckDocRetentionExclusion()
        {
            // Both outputs stay false unless the database is licensed and the user holds any of
            // add exclusion, remove exclusion or DocumentMove. Exclusion is checked only when the
            // document has a retention type.
            long docId = GetRequestProperty("DocID", -1L);

            Document doc = DocumentHelper.GetDocument(Session, docId);

            bool isCfgDocRetention = false;
            bool isExcluded = false;

            if (LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.DocumentRetention))
            {

                if (User.AccessPermissions(Session, ClientPrivilege.DocumentRetentionAddExclusion) ||
                    User.AccessPermissions(Session, ClientPrivilege.DocumentRetentionRemoveExclusion) ||
                    User.AccessPermissions(Session, ClientPrivilege.DocumentMove))
                {
                    isCfgDocRetention = (doc.GetRetentionType() != CfgRetentionType.None);
                    isExcluded = (isCfgDocRetention) ? doc.CheckRetentionExclusion() : false;
                }
            }
            SoaResponse.AddParameter("IsCfgDocRetention", isCfgDocRetention);
            SoaResponse.AddParameter("IsExcluded", isExcluded);
        }

        [ServiceMethod("RemoveDocRetentionExclusion")]
        [ServiceParameter("DocID", IsRequired = true)]
        [ServiceParameter("IsRemoved", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void RemoveDocRetentionExclusion()
        {
            // Counterpart of AddDocRetentionExclusion that checks
            // DocumentRetentionRemoveExclusion.
            if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.DocumentRetention))
            {
                throw new InvalidOperationException("Database is not licensed for Document Retention.");
            }

            long docId = GetRequestProperty("DocID", -1L);

            Document doc = DocumentHelper.GetDocument(Session, docId);

            bool isRemoved = false;
            if (User.AccessPermissions(Session, ClientPrivilege.DocumentRetentionRemoveExclusion))
            {
                isRemoved = doc.RemoveRetentionExclusion();
            }

            SoaResponse.AddParameter("IsRemoved", isRemoved);
        }

        [ServiceMethod("GetRetentionSettings")]
        [ServiceParameter("documentIDs", IsRequired = true)]
        [ServiceParameter("hasDocRetention", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        private void GetRetentionSettings()
        {
            // Answers whether any of the semicolon-separated documents has a retention type. Any
            // exception, including one from a non-numeric ID, is written to the error viewer, and
            // the answer stays false.
            bool hasDocRetention = false;

            try
            {
                if (LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.DocumentRetention))
                {
                    string documentIDs = GetRequestProperty("documentIDs", string.Empty);
                    if (!String.IsNullOrEmpty(documentIDs))
                    {
                        DocumentQuery docQuery = new DocumentQuery(Session);
                        docQuery.ConsumeQuery = false;
                        // Each ID is added as a one-ID range. The first document with a type other
                        // than None ends the scan.
                        foreach (string docID in documentIDs.Split(';'))
                        {
                            long id = Convert.ToInt64(docID);
                            docQuery.AddIDRange(id, id);
                        }

                        using (Meldanix.Core.DocumentResults results = docQuery.Execute())
                        {
                            while (results.MoveNext())
                            {
                                if (results.Current.GetRetentionType() != CfgRetentionType.None)
                                {
                                    hasDocRetention = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                ErrorViewerWriter.Write(ex1);
            }

            SoaResponse.AddParameter("hasDocRetention", hasDocRetention);
        }

        [ServiceMethod("GetRetentionProperties")]
        [ServiceParameter("DocumentId", IsRequired = true)]
        [ServiceParameter("DocumentRetentionProperties", IsRequired = true, Direction = ServiceParameterDirection.Output)]
        public void GetRetentionProperties()
        {
            try
            {
                // Builds the retention properties model. An unlicensed database or a user without
                // DocumentRetentionInformation throws inside the try, so the error is logged and
                // no output parameter is returned.
                bool hasLicense = LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicenseAccessible(Session, ProductType.DocumentRetention);
                bool hasPrivilege = User.AccessPermissions(Session, ClientPrivilege.DocumentRetentionInformation);

                if (!(hasLicense && hasPrivilege))
                {
                    throw new InvalidOperationException("Database is not licensed for Document Retention and/or user " + Session.User.Name + " does not have the Document Retention Information client privilege.");
                }

                long docId = GetRequestProperty("DocumentId", -1L);

                Document doc = DocumentHelper.GetDocument(Session, docId);

                DocumentRetentionPropertiesModel docRetentionModel = new DocumentRetentionPropertiesModel();

                // Cases in order: destroyed by retention, no retention, permanent, and otherwise a
                // policy with period, date source, hold status, disposition date and type.
                if (doc.IsDestroyedByDocumentRetention)
                {
                    docRetentionModel.DestroyedDate = doc.RetentionDestroyedDate() 
                        ?? throw new ArgumentException($"Retention destroyed date with document ID of {docId} does not exist.");
                    docRetentionModel.RetentionTabViewType = DocumentRetentionPropertiesViewType.HasHistory;
                }
                else if (doc.GetRetentionType() == CfgRetentionType.None)
                {
                    docRetentionModel.RetentionTabViewType = DocumentRetentionPropertiesViewType.NoRetentionConfigured;
                }
                else if (doc.GetRetentionType() == CfgRetentionType.Permanent)
                {
                    docRetentionModel.RetentionTabViewType = DocumentRetentionPropertiesViewType.PermanentHold;
                }
                else
                {
                    // In this branch the type is neither None nor Permanent, so GetRetentionType
                    // returns Static or Dynamic text unless the type is some other value.
                    docRetentionModel.DocumentName = doc.NameLocalized;
                    docRetentionModel.IconID = doc.IconID;
                    docRetentionModel.RetentionPeriod = GetRetentionPeriod(doc.DocumentType.Options.RetentionPeriod);
                    docRetentionModel.DateOption = GetRetentionDateOption(doc);
                    docRetentionModel.OnHold = doc.CheckRetentionExclusion();
                    docRetentionModel.DispositionDate = doc.GetDispositionDate();
                    docRetentionModel.RetentionType = GetRetentionType(doc);
                    docRetentionModel.RetentionTabViewType = DocumentRetentionPropertiesViewType.HasPolicy;
                }

                SoaResponse.AddParameter("DocumentRetentionProperties", docRetentionModel.BackingElement);
            }
            catch (Exception ex1)
            {
                ErrorViewerWriter.Write(ex1);
            }
        }

        /// <summary>
        /// Reads the three POP settings once, when the type is first used, and builds the queue
        /// column list.
        /// </summary>
        static DocumentServiceClass()
        {
            _checkSumKey = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value;
            _enableChecksum = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableChecksum.Value;
            _enableLegacyChecksumCreation = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableLegacyChecksumCreation.Value;

            _queueDisplayColumns = new DisplayColumnList();
            DisplayColumn column = new DisplayColumn("queuename", "Queue Name")
            {
                Size = DisplayColumn.SizeInfo.FixedColumnsWidth(180)
            };
            _queueDisplayColumns.Add(column);
        }

        /// <summary>
        /// Columns depend on AllowDynamicTables and Modify on the document type, each counting only
        /// with a Core license. Both give the full set; AllowDynamicTables alone drops versionNum;
        /// Modify alone gives version columns; neither gives revision, file type, date and comment.
        /// </summary>
        internal static DisplayColumnList BuildRevisionDisplayColumnList(
            Session session, Document document)
        {
            bool coreLicense = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ProductType.Core);
            bool viewDynamicTablesPriv = User.GetDocumentTypePrivileges(session, DocumentPrivilege.AllowDynamicTables, document.DocumentTypeID)
                                         && coreLicense;
            bool overwritePriv = User.GetDocumentTypePrivileges(session, DocumentPrivilege.Modify, document.DocumentTypeID)
                                         && coreLicense;

            DisplayColumnList displayColumnList = new DisplayColumnList();
            if (viewDynamicTablesPriv && overwritePriv)
            {
                displayColumnList.Add(new DisplayColumn("versionNum", Strings.GetString("STR_RC_VERSIONNUMBER"), 75L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("documentRevisionID", Strings.GetString("STR_RC_REVISIONNUMBER"), 75L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("fileTypeName", Strings.GetString("STR_RC_FILETYPE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("date", Strings.GetString("STR_RC_DATE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("noteText", Strings.GetString("STR_RC_COMMENT"), 300L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("userName", Strings.GetString("STR_RC_USERNAME"), 200L, isSortable: false));
            }
            else if (viewDynamicTablesPriv)
            {
                displayColumnList.Add(new DisplayColumn("documentRevisionID", Strings.GetString("STR_RC_REVISIONNUMBER"), 75L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("fileTypeName", Strings.GetString("STR_RC_FILETYPE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("date", Strings.GetString("STR_RC_DATE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("noteText", Strings.GetString("STR_RC_COMMENT"), 300L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("userName", Strings.GetString("STR_RC_USERNAME"), 200L, isSortable: false));
            }
            else if (overwritePriv)
            {
                displayColumnList.Add(new DisplayColumn("versionNum", Strings.GetString("STR_RC_VERSIONNUMBER"), 75L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("date", Strings.GetString("STR_RC_DATE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("releaseName", Strings.GetString("STR_RC_VERSIONNAME"), 200L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("userName", Strings.GetString("STR_RC_USERNAMETBL"), 200L, isSortable:false));
            }
            else
            {
                displayColumnList.Add(new DisplayColumn("documentRevisionID", Strings.GetString("STR_RC_REVISIONNUMBER"), 75L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("fileTypeName", Strings.GetString("STR_RC_FILETYPE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("date", Strings.GetString("STR_RC_DATE"), 150L, isSortable: false));
                displayColumnList.Add(new DisplayColumn("noteText", Strings.GetString("STR_RC_COMMENT"), 300L, isSortable: false));
            }

            return displayColumnList;
        }

        /// <summary>
        /// Version columns appear only with Modify on the type and a Core license; otherwise the
        /// list is empty.
        /// </summary>
        internal static DisplayColumnList BuildVersionDisplayColumnList(Session session, Document document)
        {
            DisplayColumnList displayColumnList = new DisplayColumnList();
            User user = session.User;
            bool coreLicense = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ProductType.Core);
            bool overwritePriv = User.GetDocumentTypePrivileges(session, DocumentPrivilege.Modify, document.DocumentTypeID) && coreLicense;

            if (overwritePriv)
            {
                displayColumnList.Add(new DisplayColumn("versionNum", Strings.GetString("STR_RC_VERSIONNUMBER"), 75, isSortable: false));
                displayColumnList.Add(new DisplayColumn("releaseDate", Strings.GetString("STR_RC_DATE"), 150, isSortable: false));
                displayColumnList.Add(new DisplayColumn("releaseName", Strings.GetString("STR_RC_VERSIONNAME"), 200, isSortable: false));
                displayColumnList.Add(new DisplayColumn("releaseUserName", Strings.GetString("STR_RC_USERNAMETBL"), 200, isSortable: false));
            }

            return displayColumnList;
        }

        /// <summary>
        /// Fixed columns for GetRedactedDocuments: document name, date and user.
        /// </summary>
        internal static DisplayColumnList BuildRedactionDisplayColumnList()
        {
            return new DisplayColumnList()
            {
                new DisplayColumn("docName", Strings.GetString("STR_RC_DOCUMENTNAME"), 400),
                new DisplayColumn("date", Strings.GetString("STR_RC_DATE"), 120),
                new DisplayColumn("user", Strings.GetString("STR_RC_USERNAMETBL"), 160)
            };
        }

        /// <summary>
        /// Returns whether or not the provided document can be versioned or revised
        /// </summary>
        internal static bool AllowVersioningOrRevisions(Session session, Document document)
        {
            bool coreLicense = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ProductType.Core);
            bool viewDynamicTablesPriv = User.GetDocumentTypePrivileges(session, DocumentPrivilege.AllowDynamicTables, document.DocumentTypeID)
                                         && coreLicense;
            bool overwritePriv = User.GetDocumentTypePrivileges(session, DocumentPrivilege.Modify, document.DocumentTypeID)
                                         && coreLicense;

            // With both privileges and a Core license, versioning must be enabled on the type and
            // at least one version must exist.
            if (viewDynamicTablesPriv && overwritePriv)
            {
                return document.DocumentType.Options.AllowVersioning && document.Versions.Count > 0;
            }
            else
            {
                return viewDynamicTablesPriv && false;
            }
        }

        /// <summary>
        /// A revision can be stamped only when the type allows versioning, the user's versioning
        /// level is Create, no existing version sits on this revision or a later one, and the
        /// revision's default rendition has no version yet. Example: with the highest version on
        /// revision 2, unstamped revision 3 gives true and revision 2 gives false.
        /// </summary>
        internal static bool CanVersionStamp(Document document, long revisionID)
        {
            Revision revision;
            using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
            {
                revision = document.Revisions.Find(revisionID);
            }

            bool allowVersioning = document.DocumentType.Options.AllowVersioning;
            if (allowVersioning)
            {
                allowVersioning = document.GetVersioningPrivilegeLevel() ==
                                  Document.VersionPrivilegeLevel.Create;
            }

            if (allowVersioning)
            {
                Revision highestVersionRevision = document.RevisionOfHighestVersion;
                allowVersioning = (highestVersionRevision == null ||
                                   highestVersionRevision.ID < revision.ID);
            }

            if (allowVersioning)
            {
                allowVersioning = revision.DefaultRendition.VersionID == 0;
            }

            return allowVersioning;
        }

        /// <summary>
        /// Fixed columns for checkout listings. docname is flagged as markup and as the scroll-tip
        /// field.
        /// </summary>
        internal static DisplayColumnList BuildCheckoutDisplayColumnList()
        {
            return new DisplayColumnList()
            {
                new DisplayColumn("docname", Strings.GetString("STR_RC_DOCUMENTNAME"), 400) {IsMarkup = true, IsScrollTipField = true},
                new DisplayColumn("user", Strings.GetString("STR_RC_USER"), 205)
            };
        }

        /// <summary>
        /// True when any bit of flagToTestFor is set in flagCollection; for a single-bit flag this
        /// is a plain membership test.
        /// </summary>
        private static bool TestFlag(NoteTypeDisplayFlag flagCollection, NoteTypeDisplayFlag flagToTestFor)
        {
            return (ulong)(flagCollection & flagToTestFor) != 0;
        }

        /// <summary>
        /// The owner test accepts the note's creator, the special BatchProcess and Supervisor user
        /// IDs, and any service account.
        /// </summary>
        private static bool IsCurrentUserNoteOwner(Session currentSession, long creatorUserID)
        {
            User user = currentSession.User;
            long loggedInUserId = user.ID;
            return (loggedInUserId == creatorUserID) ||
                   (loggedInUserId == Convert.ToInt64(Enumerations.SpecialUserID.BatchProcess)) ||
                   (loggedInUserId == Convert.ToInt64(Enumerations.SpecialUserID.Supervisor)) || user.IsServiceAccount;
        }

        /// <summary>
        /// Creates a note of the requested type on the resolved rendition after checking the New
        /// privilege, applies page, bounds and text, and attaches it with AddNote. Without New
        /// privilege it throws InvalidOperationException.
        /// </summary>
        private Note CreateNote()
        {
            long documentId = GetRequestProperty("documentId", -1);
            long revisionId = GetRequestProperty("revisionId", -1);
            long renditionId = GetRequestProperty("renditionId", -1);
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);

            bool hasOverlay = GetRequestProperty("hasOverlay", false);
            long noteTypeId = Convert.ToInt64(SoaRequest["noteTypeId"]);
            long? pageId = null;
            if (SoaRequest.Parameters.Values.ContainsKey("pageId"))
            {
                pageId = Convert.ToInt64(SoaRequest["pageId"]);
            }

            long dpiX = GetRequestProperty("dpiX", -1);

            NoteType noteType = NoteType.GetNoteTypes(Session).Find(noteTypeId);
            if (!noteType.CanI(Session, NoteTypePrivilege.New))
            {
                throw new InvalidOperationException(string.Format(
                    "User {0} does not have rights to create note of type {1}.",
                        Session.User.Name,
                        NoteType.GetNoteTypes(Session).Find(noteTypeId).Name));
            }

            // Creation and setup run under an Update override, so the new note can be configured
            // before the user holds any rights on it.
            using (Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Update))
            {
                Note newNote = noteType.CreateNote(Session, true, 0);

                double? absoluteXOffset = null;
                double? absoluteYOffset = null;
                double? absoluteWidth = null;
                double? absoluteHeight = null;

                string text = null;
                if (SoaRequest.Parameters.Values.ContainsKey("absoluteBounds"))
                {
                    Element absoluteBounds = new Element("absoluteBounds");
                    absoluteBounds.ReadXml(SoaRequest["absoluteBounds"]);

                    if (absoluteBounds.ContainsProperty("xPosition"))
                    {
                        absoluteXOffset = Convert.ToDouble(absoluteBounds["xPosition"], CultureInfo.InvariantCulture);
                    }

                    if (absoluteBounds.ContainsProperty("yPosition"))
                    {
                        absoluteYOffset = Convert.ToDouble(absoluteBounds["yPosition"], CultureInfo.InvariantCulture);
                    }

                    // A one-click stamp takes its size from its icon bitmap and ignores any width
                    // and height sent, but only when absoluteBounds was sent at all.
                    if (noteType.NoteFlavor == NoteTypeFlavor.Stamp &&
                        FlagUtility.IsFlagSet(noteType.NoteTypeDisplayFlag, NoteTypeDisplayFlag.StampOneClickCreate))
                    {
                        Size size = BitmapIconUtility.GetBitmapIconSize(Session, noteType.IconID, true);
                        absoluteWidth = size.Width;
                        absoluteHeight = size.Height;
                    }
                    else
                    {

                        if (absoluteBounds.ContainsProperty("width"))
                        {
                            absoluteWidth = Convert.ToDouble(absoluteBounds["width"], CultureInfo.InvariantCulture);
                        }

                        if (absoluteBounds.ContainsProperty("height"))
                        {
                            absoluteHeight = Convert.ToDouble(absoluteBounds["height"], CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Empty text is turned into null, so SetNoteProperties leaves the text as the note
                // was created.
                if (SoaRequest.Parameters.Values.ContainsKey("text"))
                {
                    text = (string)SoaRequest["text"];
                    if (StringUtils.IsNullOrEmpty(text))
                    {
                        text = null;
                    }
                }

                // pageId stays null when the request has none, and then SetNoteProperties sets
                // neither the page nor the bounds.
                SetNoteProperties(rendition, pageId, newNote, text, absoluteXOffset, absoluteYOffset, absoluteWidth, absoluteHeight, hasOverlay, dpiX);

                rendition.AddNote(newNote);
                return newNote;
            }
        }

        /// <summary>
        /// Converts a Windows COLORREF (0x00BBGGRR) to an #AARRGGBB string with alpha FF. Example:
        /// 0x000000FF gives bytes FF,00,00, which are reordered to 00,00,FF,FF, read as 0xFFFF0000
        /// and written as #FFFF0000. BitConverter must use little-endian byte order.
        /// </summary>
        private static string ConvertCOLORREFToHexString(long colorref)
        {
            byte[] colorBytes = BitConverter.GetBytes(colorref);
            return ("#" + BitConverter.ToUInt32(new byte[] { colorBytes[2], colorBytes[1], colorBytes[0], 0xFF }, 0).ToString("X"));
        }

        /// <summary>
        /// Applies page, text, rotation swap and bounds to a note. Bounds are applied only when
        /// pageId has a value and at least one bound was sent; bounds not sent keep the note's
        /// current values.
        /// </summary>
        private void SetNoteProperties(Rendition rendition, long? pageId, Note note, string text, double? xAbsolutePosition, double? yAbsolutePosition, double? widthAbsolute, double? heightAbsolute, bool hasOverlay, long dpiX, int? mrNoteRotation = null)
        {
            bool isText = rendition.FileType.DisplayType == DisplayType.Text;

            if (text != null)
            {
                note.Text = text;
            }

            // For medical-records flavors rotated by 90, width and height are swapped when the
            // width is larger, so 300 by 100 becomes 100 by 300. If either bound is null the
            // comparison is false and nothing is swapped.
            if (mrNoteRotation.HasValue && (note.NoteType.NoteFlavor == NoteTypeFlavor.MedicalRecordsMissingInfo || note.NoteType.NoteFlavor == NoteTypeFlavor.MedicalRecordsDetails))
            {
                if (mrNoteRotation == 90 && widthAbsolute > heightAbsolute)
                {
                    double? tempDouble = widthAbsolute;
                    widthAbsolute = heightAbsolute;
                    heightAbsolute = tempDouble;
                }
            }

            if (pageId.HasValue)
            {
                note.Page = pageId.Value;

                if (xAbsolutePosition != null || yAbsolutePosition != null || widthAbsolute != null || heightAbsolute != null)
                {
                    if (isText)
                    {
                        if (hasOverlay)
                        {
                            Size size = FontUtility.GetFontInfo(Session.DataSourceName, rendition.Document.GetOverlayItem().FontIDView).GetFontSizeForDPI(dpiX);
                            long fontWidth = size.Width;
                            long fontHeight = size.Height;
                        }
                        else
                        {
                            DocumentProperties docProps = DocumentProperties.GetDocumentProperties(Session, rendition.Document, QueryFlags.GetRenderingInfo);
                            long fontWidth = docProps.RenderingInfo.FontWidth;
                            long fontHeight = docProps.RenderingInfo.FontHeight;
                        }

                        DocumentTypeProperties documentDocumentTypeProperties = DocumentTypeProperties.GetDocumentTypeProperties(rendition.Document.DocumentType);
                        long numLinesPerPage = documentDocumentTypeProperties.LinesPerPage;
                    }

                    // Position starts from the current values and is replaced only by coordinates
                    // that were sent. The cast to long truncates doubles toward zero.
                    position noteAbsolutePosition = new position();
                    noteAbsolutePosition.X = note.Position.X;
                    noteAbsolutePosition.Y = note.Position.Y;

                    if (xAbsolutePosition != null)
                    {
                        noteAbsolutePosition.X = (long)xAbsolutePosition;
                    }

                    if (yAbsolutePosition != null)
                    {
                        noteAbsolutePosition.Y = (long)yAbsolutePosition;
                    }

                    // A coordinate outside ±int.MaxValue resets both coordinates to 0 and logs an
                    // error instead of throwing.
                    if (noteAbsolutePosition.X > int.MaxValue || noteAbsolutePosition.X < -int.MaxValue
                        || noteAbsolutePosition.Y > int.MaxValue || noteAbsolutePosition.Y < -int.MaxValue)
                    {
                        noteAbsolutePosition.X = 0;
                        noteAbsolutePosition.Y = 0;
                        ErrorViewerWriter.Write(0, "Note was outside legal bounds and has been reset back to 0,0 position.", LogLevel.Error);
                    }

                    // Size follows the same rule: current values unless a new width or height is
                    // sent.
                    size noteAbsoluteSize = new size();
                    noteAbsoluteSize.Width = note.Size.Width;
                    noteAbsoluteSize.Height = note.Size.Height;

                    if (widthAbsolute != null)
                    {
                        noteAbsoluteSize.Width = (long)widthAbsolute;
                    }

                    if (heightAbsolute != null)
                    {
                        noteAbsoluteSize.Height = (long)heightAbsolute;
                    }

                    // Position and size are written before the flags are checked. Once either
                    // pixel flag is set, later saves skip the flag choice below.
                    note.Position = noteAbsolutePosition;
                    note.Size = noteAbsoluteSize;

                    // If this note does not have the PIXEL flags set...
                    if (((note.NoteFlags & NoteDisplayFlags.PixelAbsolute) != NoteDisplayFlags.PixelAbsolute) &&
                        ((note.NoteFlags & NoteDisplayFlags.PixelRelative) != NoteDisplayFlags.PixelRelative))
                    {
                        // And this note has the "Bounds" bit set even though it doesn't have any real bounds...
                        if ((note.NoteType.NoteTypeDisplayFlag & NoteTypeDisplayFlag.UseBounds) == NoteTypeDisplayFlag.UseBounds)
                        {
                            // Set regular pixel coordinates (for when this note moves).
                            note.NoteFlags |= NoteDisplayFlags.PixelAbsolute;
                        }
                        else
                        {
                            // Add flag to store the position (but, not bounds) as a percentage.
                            note.NoteFlags |= NoteDisplayFlags.PixelRelative;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the note flavor to a redaction flavor. Any flavor other than the four listed
        /// becomes StampText when RedactionStampText is set, and StampFields otherwise.
        /// </summary>
        private static Meldanix.Drawing.RedactionFlavor GetRedactionType(NoteType type)
        {
            switch(type.NoteFlavor)
            {
                case NoteTypeFlavor.Text:
                    return RedactionFlavor.Highlight;
                case NoteTypeFlavor.Line:
                    return RedactionFlavor.Line;
                case NoteTypeFlavor.AutoImage:
                    return RedactionFlavor.AutoImage;
                case NoteTypeFlavor.InlineText:
                    return RedactionFlavor.InlineText;
            }

            return type.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.RedactionStampText) ? RedactionFlavor.StampText : RedactionFlavor.StampFields;
        }

        private ElementList getScripts(long docID, long revisionID)
        {
            return getScripts(docID, revisionID, -1);
        }

        /// <summary>
        /// Returns the document type's scripts, either all of them or one hook type, as a Scripts
        /// list. The list is empty when the document, revision or hook list is missing.
        /// </summary>
        private ElementList getScripts(long docID, long revisionID, long scriptHookType)
        {
            ElementList scripts = new ElementList("Scripts");
            Document document = DocumentHelper.GetDocument(Session, docID);
            if (document != null)
            {
                Revision revision;
                // An explicit revision is read under an AllowDynamicTables override; -1 uses the
                // latest revision.
                if (revisionID != -1)
                {
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AllowDynamicTables))
                    {
                        revision = document.Revisions[revisionID];
                    }
                }
                else
                {
                    revision = document.LatestRevision;
                }

                if (revision != null)
                {
                    ScriptHookList scriptHooks;
                    if (scriptHookType != -1)
                    {
                        scriptHooks = DocumentType.GetScriptsByType(Session.DataSourceName, revision.Document.DocumentTypeID, (ScriptHooks)scriptHookType);
                    }
                    else
                    {
                        scriptHooks = DocumentType.GetScripts(Session.DataSourceName, revision.Document.DocumentTypeID);
                    }

                    if (scriptHooks != null)
                    {
                        scripts = _scriptHookSerializer.CreateElementList(scriptHooks);
                    }
                }
            }

            return scripts;
        }

        /// <summary>
        /// Turns the stored retention period into localized years, months and days text.
        /// </summary>
        private string GetRetentionPeriod(long retentionPeriod)
        {
            // Convert the period back into years, months and days.
            long years = 0;
            long months = 0;
            long days = 0;

            // Retention on a database created within the past week would otherwise show 52 years.
            if (DateTime.Now.Date < DateTime.FromBinary(retentionPeriod).AddDays(7).Date)
            {
                retentionPeriod = 1;
            }

            // DocRetentionUtility splits the period into the three parts passed to the
            // STR_RC_YEARSMONTHSDAYS format.
            DocRetentionUtility.GetRetentionPeriod(retentionPeriod, out years, out months, out days);

            // Display the period in text format.
            return Strings.GetString(
                "STR_RC_YEARSMONTHSDAYS",
                years,
                months,
                days);
        }

        /// <summary>
        /// Names the date a retention period counts from. An unrecognized source returns an empty
        /// string.
        /// </summary>
        private string GetRetentionDateOption(Document document)
        {
            string dateOption = string.Empty;

            // Display the description based on the retention source.
            RetentionSource retentionSource = document.DocumentType.GetRetentionSource();
            switch (retentionSource)
            {
                case RetentionSource.DateStored:
                    dateOption = Strings.GetString("STR_RC_DATESTORED");
                    break;
                case RetentionSource.DocDate:
                    dateOption = Strings.GetString("STR_RC_DOCUMENTDATE");
                    break;
                case RetentionSource.Keyword:
                    long keyTypeID = document.DocumentType.Options.RetentionDateKeyTypeNum;
                    KeywordType keyType = KeywordType.FromID(Session.DataSourceName, keyTypeID);
                    // The keyword type name is added only when the type exists, is not invisible
                    // and is not hidden for this session; otherwise only the generic label is
                    // shown.
                    if (keyType != null && !keyType.Invisible && !document.DocumentType.IsKeywordTypeHiddenForSession(Session, keyType))
                    {
                        dateOption = $"{Strings.GetString("STR_RC_KEYWORD")} ({keyType.NameLocalized})";
                    }
                    else
                    {
                        dateOption = Strings.GetString("STR_RC_KEYWORD");
                    }
                    break;
            }

            return dateOption;
        }

        /// <summary>
        /// Returns localized text for Static, Dynamic or Permanent; any other type, such as None,
        /// throws.
        /// </summary>
        private string GetRetentionType(Document document)
        {
            CfgRetentionType retentionType = document.GetRetentionType();

            // Display the current retention type in text format.
            if (retentionType == CfgRetentionType.Static)
            {
                return Strings.GetString("STR_RC_STATIC");
            }
            else if (retentionType == CfgRetentionType.Dynamic)
            {
                return Strings.GetString("STR_RC_DYNAMIC");
            }
            else if (retentionType == CfgRetentionType.Permanent)
            {
                return Strings.GetString("STR_RC_PERMANENT");
            }

            throw new Exception("The current document has an invalid retention type setting.");
        }
    }
}
