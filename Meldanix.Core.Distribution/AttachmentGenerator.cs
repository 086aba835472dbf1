/*
 * Turns a list of e-mail attachment records into AttachmentInfo objects ready to send. The
 * constructors fix one AttachmentMode for the whole list, along with the session's distribution
 * settings and the subject. Enumeration then passes each attachment through
 * GenerateAttachmentInfo, which picks a builder by mode. File mode renders the latest default
 * rendition with overlay and note options taken from the settings. The two automation modes
 * serialise an XML automation file into memory, and the secure package mode builds a signed
 * package.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Common.Core.Utility;
using Meldanix.Canvas.Automation;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Distribution
{
    public class AttachmentGenerator : IEnumerable<AttachmentInfo>
    {
        #region Constructor

        public AttachmentGenerator( Session session, EmailAttachmentList attachments, string subject, AttachmentMode mode )
        {
            Initialize( session, attachments, subject, mode );
        }

        /// <summary>
        /// The flags are checked in order, so the first set one wins: workflow automation file,
        /// then plain automation file, then secure package. If none is set, the attachment is a
        /// normal file.
        /// </summary>
        public AttachmentGenerator( Session session, EmailDistributionInfo emailInfo )
        {
            Guard.VerifyArgumentNotNull( emailInfo, "emailInfo" );

            AttachmentMode mode = AttachmentMode.FileAttachment;

            if( emailInfo.SendAttachmentsAsWorkflowUPop )
            {
                mode = AttachmentMode.WorkflowUpop;
            }
            else if( emailInfo.SendAttachmentsAsUPop )
            {
                mode = AttachmentMode.Upop;
            }
            else if( emailInfo.SendAttachmentsAsSecurePackage )
            {
                mode = AttachmentMode.SecurePackage;
            }

            Initialize( session, emailInfo.Attachments, emailInfo.Subject, mode );
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Called by both constructors. The attachments are copied into a new list, so later
        /// changes to the caller's list do not affect enumeration. Attachments with the type
        /// filtered below are dropped here and never produced.
        /// </summary>
        private void Initialize( Session session, EmailAttachmentList attachments, string subject,
                                AttachmentMode mode )
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            _mode = mode;
            _session = session;
            _settings = DistributionServiceSettings.GetDistributionServiceSettings( _session.DataSourceName );

            _includeNotes = _settings.AddNotes;
            _includeOverlays = _settings.AddOverlay;

            _attachments = new EmailAttachmentList();
            _attachments.AddRange( attachments.Where( attachment => attachment.AttachmentType != EmailAttachmentType.NonOnBaseDocument ) );

            _subject = subject;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// _mode is set once in Initialize, so every attachment of one generator goes through the
        /// same builder. An undefined mode value throws, naming the attachment's request id.
        /// </summary>
        private AttachmentInfo GenerateAttachmentInfo( EmailAttachment attachment )
        {
            switch( _mode )
            {
                case AttachmentMode.FileAttachment:
                    return CreateAttachInfo( attachment );
                case AttachmentMode.WorkflowUpop:
                    return CreateWorkflowUpopAttachInfo( attachment );
                case AttachmentMode.Upop:
                    return CreateUPopAttachInfo( attachment );
                case AttachmentMode.SecurePackage:
                    return CreateSecurePackageAttachInfo( attachment );
                default:
                    throw new InvalidConfigurationException( string.Format( CultureInfo.InvariantCulture, "Invalid attachment mode set on email request ({0})", attachment.RequestId ) );
            }
        }

        public static void WriteAutomationFile(UpopAutomationFile file, Stream stream)
        {
            // Make sure we update the signature before writing the file.
            file.UpdateSignature();

            // The stream is flushed but neither closed nor rewound; callers reset Position before
            // reading.
            var serializer = new System.Xml.Serialization.XmlSerializer( typeof( UpopAutomationFile ) );
            serializer.Serialize( stream, file );
            stream.Flush();
        }

        /// <summary>
        /// A missing document throws InvalidAttachmentException. When file type overrides are
        /// configured, the MIME type of the first override matching the rendition's file type is
        /// passed on. Otherwise an empty string lets AttachmentInfo choose the type.
        /// </summary>
        private AttachmentInfo CreateAttachInfo(EmailAttachment attachment)
        {
            Document doc = Document.FromID(_session, attachment.ItemNum);
            if (doc == null)
            {
                throw new InvalidAttachmentException(attachment.ItemNum);
            }

            PageData pageData = GetPageData(doc);

            string overrideMimeType = string.Empty;
            if (_settings != null
                && _settings.FileTypeOverrides != null
                && _settings.FileTypeOverrides.HasItems())
            {
                Rendition rendition = doc.DefaultRenditionOfLatestRevision;
                if (rendition == null)
                {
                    ErrorViewerWriter.WriteMessage(LogLevel.Error, string.Format("Failed to retrieve default rendition of latest revision for document {0}", doc.ID));
                    throw new InvalidAttachmentException(attachment.ItemNum);
                }
                overrideMimeType = GetOverrideContentType(rendition.FileTypeID);
            }

            return new AttachmentInfo(_session.DataSourceName, pageData, GetDocumentFileName(doc), overrideMimeType);
        }

        /// <summary>
        /// Returns "" when nothing matches: overrides for file types 2 and 5 with a rendition of
        /// type 3 give "", so AttachmentInfo falls back to the page data content type.
        /// </summary>
        private string GetOverrideContentType(long fileType)
        {
            string mimeType = string.Empty;

            EmailFileTypeOverride overrideSetting = _settings.FileTypeOverrides.FirstOrDefault(o => o.FileTypeNum == fileType);

            if (overrideSetting != null)
            {
                mimeType = overrideSetting.MimeType;
            }

            return mimeType;
        }

        /// <summary>
        /// Resolves the latest default rendition, throwing if it is missing, and reads its
        /// rendering and display properties. It then chooses a content type and builds a request
        /// whose overlay and note flags depend on the document and the settings. Finally it renders
        /// through DocumentDataProvider.
        /// </summary>
        private PageData GetPageData(Document document)
        {
            Rendition rendition = document.DefaultRenditionOfLatestRevision;
            if (rendition == null)
            {
                ErrorViewerWriter.WriteMessage(LogLevel.Error, string.Format("Failed to retrieve default rendition of latest revision for document {0}", document.ID));
                throw new InvalidAttachmentException(document.ID);
            }

            const DocumentProperties.QueryFlags queryFlags =
                DocumentProperties.QueryFlags.Rendering | DocumentProperties.QueryFlags.Display;
            DocumentProperties documentProperties =
                DocumentProperties.GetDocumentProperties( this._session, rendition, queryFlags );

            // Initialize the content type from the file type.
            ContentType contentType = GetDefaultContentType( rendition.FileTypeID );

            // If the mime type is text/html, use the specific type TextHtml.
            string mimeType = documentProperties.RenderingInfo.MimeType;
            if( 0 == String.Compare( "text/html", mimeType, StringComparison.OrdinalIgnoreCase ) )
            {
                contentType = ContentType.TextHtml;
            }

            // Determine if we should ask the get document request to render markup or not
            GetDocumentProperties getDocRequest = new GetDocumentProperties();
            // Overlay settings are only set when the display info reports an overlay; otherwise
            // the request keeps its default.
            if( documentProperties.DisplayInfo.Overlay )
            {
                if( this._includeOverlays )
                {
                    getDocRequest.OverlaySettings = OverlaySetting.OverlayOn;
                }
                else
                {
                    getDocRequest.OverlaySettings = OverlaySetting.OverlayOff;
                }
            }

            // For documents without notes, both note flags keep the request defaults. With notes,
            // annotations and note text both follow the AddNotes setting.
            if( document.Notes.HasItems())
            {
                getDocRequest.RenderNoteAnnotations = this._includeNotes;
                getDocRequest.RenderNoteText = this._includeNotes;
            }

            DocumentDataProvider ddp = new DocumentDataProvider(_session);
            PageData pageData = ddp.GetDocument(rendition, contentType, getDocRequest);
            return pageData;
        }

        /// <summary>
        /// Only id 57, and only when it is a defined FileTypes value, gives TiffImage; every other
        /// id gives AutoDetect. A "text/html" MIME type in GetPageData overrides either result.
        /// </summary>
        private ContentType GetDefaultContentType(long fileTypeID)
        {
            ContentType contentType = ContentType.AutoDetect;
            if (Enum.IsDefined(typeof(FileTypes), fileTypeID))
            {
                if (fileTypeID == 57)
                {
                    contentType = ContentType.TiffImage;
                }
            }
            return contentType;
        }

        /// <summary>
        /// Builds an automation file that opens the item in workflow using the attachment's item,
        /// class and lifecycle ids. The document itself is not loaded, and the e-mail subject is
        /// used as the base file name.
        /// </summary>
        private AttachmentInfo CreateWorkflowUpopAttachInfo( EmailAttachment attachment )
        {
            var memStream = new MemoryStream();
            WriteAutomationFile( CreateWorkflowUpopAutomationFile( attachment ), memStream );
            memStream.Flush();
            // Rewound after writing so the attachment is read from its start.
            memStream.Position = 0;

            var pageData = new PageData( memStream, "upop" );
            pageData.GeneralProperties.ContentType = "application/x-onbase-upop";

            string name = _subject;
            return new AttachmentInfo( _session.DataSourceName, pageData, name );
        }

        private static UpopAutomationFile CreateWorkflowUpopAutomationFile( EmailAttachment upopInfo )
        {
            var upFile = new UpopAutomationFile();
            upFile.AddAction( new OpenItemInWorkflowAction()
            {
                ID = upopInfo.ItemNum,
                ClassID= upopInfo.ClassID,
                LifecycleID = upopInfo.LifeCycleNum
            } );

            return upFile;
        }

        /// <summary>
        /// Same layout as the workflow builder, but the automation file only shows the document by
        /// id, and the name comes from the loaded document.
        /// </summary>
        private AttachmentInfo CreateUPopAttachInfo( EmailAttachment attachment )
        {
            var memStream = new MemoryStream();
            WriteAutomationFile( CreateAutomationFileFromID( attachment.ItemNum ), memStream );
            memStream.Flush();
            memStream.Position = 0;

            var pageData = new PageData( memStream, "upop" );
            pageData.GeneralProperties.ContentType = "application/x-onbase-upop";

            var name = GetDocumentFileName( Document.FromID( _session, attachment.ItemNum ) );
            return new AttachmentInfo( _session.DataSourceName, pageData, name );
        }

        private static UpopAutomationFile CreateAutomationFileFromID( long itemnum )
        {
            var upFile = new UpopAutomationFile();
            upFile.AddAction( new ShowDocumentAction() { DocId = itemnum } );

            return upFile;
        }

        /// <summary>
        /// Signs only the default rendition of the latest revision. Checks for the two listed
        /// privileges are overridden only for the duration of the signing call.
        /// </summary>
        private AttachmentInfo CreateSecurePackageAttachInfo( EmailAttachment attachment )
        {
            Document document = Document.FromID( _session, attachment.ItemNum );
            if( document == null )
            {
                throw new InvalidAttachmentException( attachment.ItemNum );
            }

            List<DocumentPrivilege> privileges = new List<DocumentPrivilege> { DocumentPrivilege.DocumentProperties, DocumentPrivilege.ViewText };

            Stream secureStream;
            using( _session.Security.OverrideDocumentTypePrivilegeChecks( privileges ) )
            {
                secureStream = DigitalSignatureUtility.CreateSignedPackage( _session, new List<Rendition>() { document.DefaultRenditionOfLatestRevision }, false );
            }

            // The signed stream goes into PageData, which the resulting AttachmentInfo disposes.
            var pageData = new PageData( secureStream, "hssp" );
            pageData.GeneralProperties.ContentType = "application/octet-stream";

            string name = GetDocumentFileName( document );
            return new AttachmentInfo( _session.DataSourceName, pageData, name );
        }

        /// <summary>
        /// The base name comes from the localized auto-name first, then the print title. When
        /// neither system option is enabled, a new GUID is used, so each such attachment gets a
        /// different name.
        /// </summary>
        private string GetDocumentFileName(Document document)
        {
            string fileName;
            var systemProperties = SystemProperties.GetSystemProperties(_session.DataSourceName);
            if (systemProperties.UseAutonameForMailAttachment)
            {
                fileName = document.NameLocalized;
            }
            else if (systemProperties.UsePrintTitleForMailAttachment)
            {
                fileName = document.PrintTitle;
            }
            else
            {
                fileName = Guid.NewGuid().ToString();
            }

            //Check for any invalid characters in files names and replaces them before returning the file name
            fileName = PackageUtils.CreateSafeFileName(fileName);
            return fileName;
        }
        #endregion

        #region IEnumerable<AttachmentInfo> Members

        /// <summary>
        /// Lazy: each attachment is built only when the caller advances to it, so builder
        /// exceptions surface during iteration. A second enumeration builds everything again with
        /// new streams. Each yielded AttachmentInfo owns its page data and is for the consumer to
        /// dispose.
        /// </summary>
        public IEnumerator<AttachmentInfo> GetEnumerator()
        {
            foreach( EmailAttachment field in this._attachments )
            {
                yield return GenerateAttachmentInfo( field );
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Private Members

        private Session _session;
        private AttachmentMode _mode;
        private EmailAttachmentList _attachments;
        private string _subject;
        private DistributionServiceSettings _settings;

        /// <summary>
        /// Replaced in Initialize from the distribution settings before any attachment is built.
        /// </summary>
        private bool _includeNotes = true;
        private bool _includeOverlays = true;
        #endregion
    }
}
