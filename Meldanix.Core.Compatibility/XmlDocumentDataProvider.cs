/*
 * Renders a document rendition as an XML string under a Document root, combining base64 content, a
 * PropertyBag of document properties and keyword data as selected by RenderOptions flags. Both
 * public Get methods write through an XmlTextWriter into a StringBuilder and return its text once
 * the writer is disposed; they differ only in which keyword writers they call. Content comes from
 * a DocumentDataProvider built on the same session. Properties come from DocumentProperties or
 * from an instance the caller supplies, and the inWorkflow value comes from the workflow queue
 * service. RenderProperties takes any XmlWriter, so callers can also write properties into their
 * own output.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
    public class XmlDocumentDataProvider
    {
        #region Private Members
        /// <summary>
        /// Session used for the default property query and for the data source name in the workflow
        /// lookup.
        /// </summary>
        Session _session = null;
        /// <summary>
        /// Supplies the rendition's page data for the DocumentData element.
        /// </summary>
        DocumentDataProvider _ddp = null;
        #endregion

        #region Public Members
        /// <summary>
        /// Flags are combined to choose what is rendered; for example Data | Properties, value 0x5,
        /// writes content and properties but no keywords.
        /// </summary>
        [Flags]
        public enum RenderOptions
        {
            None = 0x0,
            Data = 0x1,
            Keywords = 0x2,
            Properties = 0x4,
            KeywordRecords = 0x8,
            /// <summary>
            /// Only affects the Properties section, where it adds rawRevisionFlags and
            /// rawDocTypeFlags from the document type.
            /// </summary>
            AddRawDocTypeFlags = 0x10,
        }
        #endregion

        #region Constructor

        public XmlDocumentDataProvider(Session session)
        {
            _session = session;
            _ddp = new DocumentDataProvider(session);
        }

        #endregion

        #region IXmlDocumentDataProvider Members

        /// <summary>
        /// props is only used when Data is set, inside renderData, which rejects a null value; the
        /// other options never read it. No XML declaration is written, so the result starts at the
        /// Document element.
        /// </summary>
        public string GetDocument(Rendition rendition, ContentType contentType,
            GetDocumentProperties props, RenderOptions renderOptions)
        {
            Guard.VerifyArgumentNotNull(rendition, "Rendition");

            Document doc = rendition.Document;

            // Open the XMLTextWriter and write the Document root element.
            StringBuilder sb = new StringBuilder(128);

            // The StringBuilder is read only after the using block ends, so the writer has been
            // disposed and its output flushed by then.
            using (XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(sb)))
            {
                xmlWriter.WriteStartElement("Document");

                // Data
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Data))
                    renderData(xmlWriter, rendition, contentType, props);

                // Properties
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Properties))
                    RenderProperties(xmlWriter, rendition, null, Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.AddRawDocTypeFlags));

                // Keywords
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Keywords))
                {
                    // Keywords takes precedence: when both Keywords and KeywordRecords are set,
                    // only the Keywords list of the document's keyword records is written and the
                    // per-record output is skipped.
                    renderKeywords(xmlWriter, doc.KeywordRecords.Keywords);
                }
                // Keyword Records
                else if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.KeywordRecords))
                {
                    renderKeywordRecords(xmlWriter, doc);
                }

                xmlWriter.WriteEndElement();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same element order, flag checks and precedence as GetDocument, except that keywords and
        /// keyword records go through the NonCascading writers.
        /// </summary>
        public string GetDocumentNonCascading(Rendition rendition, ContentType contentType,
            GetDocumentProperties props, RenderOptions renderOptions)
        {
            Guard.VerifyArgumentNotNull(rendition, "Rendition");

            Document doc = rendition.Document;

            // Open the XMLTextWriter and write the Document root element.
            StringBuilder sb = new StringBuilder(128);

            using (XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(sb)))
            {
                xmlWriter.WriteStartElement("Document");

                // Data
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Data))
                    renderData(xmlWriter, rendition, contentType, props);

                // Properties
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Properties))
                    RenderProperties(xmlWriter, rendition, null, Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.AddRawDocTypeFlags));

                // Keywords
                if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.Keywords))
                {
                    renderKeywordsNonCascading(xmlWriter, doc.KeywordRecords.Keywords);
                }
                // Keyword Records
                else if (Meldanix.Common.FlagUtility.IsFlagSet(renderOptions, RenderOptions.KeywordRecords))
                {
                    renderKeywordRecordsNonCascading(xmlWriter, doc);
                }

                xmlWriter.WriteEndElement();
            }

            return sb.ToString();
        }


        /// <summary>
        /// Writes a PropertyBag of PROPERTY nodes. When props is null, the query asks for General,
        /// Display, Lock, Rendering, RevisionRendition and Rights, so the Platter and Print
        /// sections appear only when a caller passes properties that were queried with those flags.
        /// Each section is written only if props.Flags includes it, while inWorkflow is written
        /// every time, as the last entry.
        /// </summary>
        public void RenderProperties(XmlWriter writer, Rendition rendition, DocumentProperties props, bool doRawFlags)
        {
            if (props == null)
            {
                DocumentProperties.QueryFlags flags =
                    DocumentProperties.QueryFlags.General |
                    DocumentProperties.QueryFlags.Display |
                    DocumentProperties.QueryFlags.Lock |
                    DocumentProperties.QueryFlags.Rendering |
                    DocumentProperties.QueryFlags.RevisionRendition |
                    DocumentProperties.QueryFlags.Rights;

                props = DocumentProperties.GetDocumentProperties(_session, rendition, flags);
            }

            writer.WriteStartElement("PropertyBag");
            // Besides the display info, this section writes identifiers from the rendition's file
            // type; realDisplayTypeID carries the same DisplayType value as displayTypeID.
            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Display))
            {
                writeProperty(writer, "autoDisplayOverlay", props.DisplayInfo.AutoDisplayOverlay);
                writeProperty(writer, "lockOverlay", props.DisplayInfo.LockOverlay);
                writeProperty(writer, "overlay", props.DisplayInfo.Overlay);
                writeProperty(writer, "textSearch", props.DisplayInfo.TextSearch);
                // Casting the enum flags to long selects the Long overload, so they are written as
                // numbers with DATATYPE Long.
                writeProperty(writer, "OverlayPrintFlags", (long) props.DisplayInfo.OverlayPrintFlags);
                writeProperty(writer, "OverlayFaxFlags", (long) props.DisplayInfo.OverlayFaxFlags);
                writeProperty(writer, "displayTypeID", (long) rendition.FileType.DisplayType);
                writeProperty(writer, "fileTypeID", (long) rendition.FileType.FileTypeID);

                writeProperty(writer, "realDisplayTypeID", (long) rendition.FileType.DisplayType);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.General))
            {
                // Dates use the DateTime overload: the value text follows the date format string,
                // DATATYPE names the kind (DateTimeOfDay here, DateTime for DocumentDate), and
                // FORMAT records the matching core format string.
                writeProperty(writer, "ArchivalDate", props.GeneralInfo.archivalDate,
                    Common.DateTimeFormatUtility.GetDateFormatString(Common.DateTimeFormat.DateTimeOfDay),
                    "DateTimeOfDay",
                    Common.DateTimeFormatUtility.GetCoreFormatString(Common.DateTimeFormat.DateTimeOfDay));
                writeProperty(writer, "batchID", props.GeneralInfo.BatchId);
                writeProperty(writer, "createdUserID", props.GeneralInfo.CreatedUserId);
                writeProperty(writer, "DecoratedName", props.GeneralInfo.DecoratedName);
                writeProperty(writer, "DocumentDate", props.GeneralInfo.documentDate,
                    Common.DateTimeFormatUtility.GetDateFormatString(Common.DateTimeFormat.DateRoundTrip),
                    "DateTime",
                    Common.DateTimeFormatUtility.GetCoreFormatString(Common.DateTimeFormat.DateRoundTrip));
                writeProperty(writer, "DocumentTypeID", props.GeneralInfo.DocumentTypeId);
                writeProperty(writer, "ID", props.GeneralInfo.ID);
                writeProperty(writer, "Name", props.GeneralInfo.Name);
                writeProperty(writer, "status", props.GeneralInfo.Status);
                writeProperty(writer, "fileExtension", props.GeneralInfo.FileExtension);
                writeProperty(writer, "nativeContentType", props.GeneralInfo.NativeContentType);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Lock))
            {
                writeProperty(writer, "isLocked", props.LockInfo.IsLocked);
                writeProperty(writer, "isLockedAndEmpty", props.LockInfo.IsLockedAndEmpty);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Platter))
            {
                writeProperty(writer, "platterMounted", props.PlatterInfo.PlatterMounted);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Print))
            {
                writeProperty(writer, "defaultPrintFormat", props.PrintInfo.DefaultPrintFormat);
                writeProperty(writer, "printTitle", props.PrintInfo.PrintTitle);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Rendering))
            {
                writeProperty(writer, "charactersPerLine", props.RenderingInfo.CharactersPerLine);
                writeProperty(writer, "fontHeight", props.RenderingInfo.FontHeight);
                writeProperty(writer, "fontWidth", props.RenderingInfo.FontWidth);
                writeProperty(writer, "pageCount", props.RenderingInfo.PageCount);
                writeProperty(writer, "mimeType", props.RenderingInfo.MimeType);
                writeProperty(writer, "mappedExtension", props.RenderingInfo.MappedExtension);
                writeProperty(writer, "allowNativeFormat", props.RenderingInfo.AllowNativeFormat);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.RevisionRendition))
            {
                writeProperty(writer, "allowPersistentCheckOut", props.RevisionRenditionInfo.AllowPersistentCheckout);
                writeProperty(writer, "allowsMarkups", props.RevisionRenditionInfo.AllowsMarkups);
                writeProperty(writer, "compound", props.RevisionRenditionInfo.Compound);
                writeProperty(writer, "currentRevisionID", props.RevisionRenditionInfo.CurrentRevisionId);
                writeProperty(writer, "maxDocumentRevisionID", props.RevisionRenditionInfo.MaxDocumentRevisionId);
                writeProperty(writer, "maxDocumentVersion", props.RevisionRenditionInfo.MaxDocumentVersion);
                writeProperty(writer, "renditionable", props.RevisionRenditionInfo.Renditionable);
                writeProperty(writer, "revisionable", props.RevisionRenditionInfo.Revisionable);
                writeProperty(writer, "revisionID", props.RevisionRenditionInfo.RevisionId);
                writeProperty(writer, "versionAvailable", props.RevisionRenditionInfo.VersionAvailable);
            }

            if (Common.FlagUtility.IsFlagSet(props.Flags, DocumentProperties.QueryFlags.Rights))
            {
                writeProperty(writer, "documentPrivileges", props.RightsInfo.DocumentPrivileges);
                writeProperty(writer, "readOnly", props.RightsInfo.ReadOnly);
                writeProperty(writer, "readOnlyHTML", props.RightsInfo.ReadOnlyHtml);
            }

            if (doRawFlags)
            {
                writeProperty(writer, "rawRevisionFlags", rendition.Document.DocumentType.RawRevisionFlags);
                writeProperty(writer, "rawDocTypeFlags", rendition.Document.DocumentType.RawDocTypeFlags);
            }

            // Asks the queue provider from the service container for the queues holding this
            // document in the session's data source; inWorkflow is true when the result has items.
            bool workItem = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueuesForItem(_session.DataSourceName, rendition.Document, true).HasItems();
            writeProperty(writer, "inWorkflow", workItem);

            writer.WriteEndElement();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Streams the rendition content into DocumentData as base64 one 4096-byte buffer at a
        /// time, so the content is never held whole in memory. The xmlns:dt declaration and the
        /// dt:dt attribute label the text as bin.base64 under the datatypes namespace.
        /// </summary>
        void renderData(XmlWriter writer, Rendition rendition, ContentType contentType, GetDocumentProperties props)
        {
            Guard.VerifyArgumentNotNull(props, "GetDocumentProperties");

            writer.WriteStartElement("DocumentData");
            writer.WriteAttributeString("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("dt:dt", "bin.base64");

            // The using block disposes the page data even if reading or writing throws.
            using (PageData pd = _ddp.GetDocument(rendition, contentType, props))
            {
                int byteCount = 0;
                byte[] buf = new byte[4096];

                // Read returns 0 at the end of the stream, which ends the loop; if every read
                // fills the buffer, 10000 bytes go out as 4096, 4096 and 1808.
                while (((byteCount = pd.Stream.Read(buf, 0, buf.Length))) > 0)
                {
                    writer.WriteBase64(buf, 0, byteCount);
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// The writeProperty overloads all produce the upper-case PROPERTY, DATATYPE and NAME form
        /// that VerbosePropertyBag's reader checks first; the C# type of the value decides which
        /// overload runs and which DATATYPE text appears.
        /// </summary>
        void writeProperty(XmlWriter writer, string name, string value)
        {
            writer.WriteStartElement("PROPERTY");
            writer.WriteAttributeString("DATATYPE", "String");
            writer.WriteAttributeString("NAME", name);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        void writeProperty(XmlWriter writer, string name, bool value)
        {
            writer.WriteStartElement("PROPERTY");
            writer.WriteAttributeString("DATATYPE", "Boolean");
            writer.WriteAttributeString("NAME", name);
            // Booleans are written as lower-case true and false.
            writer.WriteValue(value ? "true" : "false");
            writer.WriteEndElement();
        }

        void writeProperty(XmlWriter writer, string name, long value)
        {
            writer.WriteStartElement("PROPERTY");
            writer.WriteAttributeString("DATATYPE", "Long");
            writer.WriteAttributeString("NAME", name);
            writer.WriteValue(value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// format shapes the value text, formatName becomes DATATYPE, and formatString is written
        /// into FORMAT next to the value.
        /// </summary>
        void writeProperty(XmlWriter writer, string name, DateTime value,
            string format, string formatName, string formatString)
        {
            writer.WriteStartElement("PROPERTY");
            writer.WriteAttributeString("DATATYPE", formatName);
            writer.WriteAttributeString("NAME", name);
            writer.WriteAttributeString("FORMAT", formatString);
            writer.WriteValue(value.ToString(format));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each keyword gets TypeID, TypeName, Value and DataType children, all as CDATA; Value is
        /// the keyword's localized text and DataType is the numeric value of its data type enum.
        /// XmlTextWriter throws ArgumentException if any of these texts contains the sequence that
        /// ends a CDATA section.
        /// </summary>
        void renderKeywords(XmlWriter writer, KeywordList keywords)
        {
            writer.WriteStartElement("KeywordCollection");
            foreach (Common.Core.Keywords.Keyword kw in keywords)
            {
                writer.WriteStartElement("Keyword");
                writer.WriteStartElement("TypeID");
                writer.WriteCData(kw.KeywordType.ID.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("TypeName");
                writer.WriteCData(kw.KeywordType.Name);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                writer.WriteCData(kw.GetLocalizedString());
                writer.WriteEndElement();
                writer.WriteStartElement("DataType");
                writer.WriteCData(((int) kw.DataType).ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the same four CDATA children per keyword as renderKeywords, and closes each
        /// Keyword element after its DataType child, before the next keyword starts.
        /// </summary>
        void renderKeywordsNonCascading(XmlWriter writer, KeywordList keywords)
        {
            writer.WriteStartElement("KeywordCollection");
            foreach (Common.Core.Keywords.Keyword kw in keywords)
            {
                writer.WriteStartElement("Keyword");
                writer.WriteStartElement("TypeID");
                writer.WriteCData(kw.KeywordType.ID.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("TypeName");
                writer.WriteCData(kw.KeywordType.Name);
                writer.WriteEndElement();
                writer.WriteStartElement("Value");
                writer.WriteCData(kw.GetLocalizedString());
                writer.WriteEndElement();
                writer.WriteStartElement("DataType");
                writer.WriteCData(((int) kw.DataType).ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each record becomes a KeywordRecord holding GroupID, taken from its record type ID, and
        /// ID as plain text elements, followed by its keywords nested through renderKeywords.
        /// </summary>
        void renderKeywordRecords(XmlWriter writer, Document doc)
        {
            writer.WriteStartElement("KeywordRecordCollection");
            foreach (Common.Core.Keywords.KeywordRecord kwr in doc.KeywordRecords)
            {
                writer.WriteStartElement("KeywordRecord");
                writer.WriteElementString("GroupID", kwr.KeywordRecordTypeID.ToString());
                writer.WriteElementString("ID", kwr.ID.ToString());
                renderKeywords(writer, kwr.Keywords);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Same record layout as renderKeywordRecords, but each record's keywords are nested
        /// through renderKeywordsNonCascading.
        /// </summary>
        void renderKeywordRecordsNonCascading(XmlWriter writer, Document doc)
        {
            writer.WriteStartElement("KeywordRecordCollection");
            foreach (Common.Core.Keywords.KeywordRecord kwr in doc.KeywordRecords)
            {
                writer.WriteStartElement("KeywordRecord");
                writer.WriteElementString("GroupID", kwr.KeywordRecordTypeID.ToString());
                writer.WriteElementString("ID", kwr.ID.ToString());
                renderKeywordsNonCascading(writer, kwr.Keywords);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
