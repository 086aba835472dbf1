/*
 * Turns domain objects such as scan batches, notes, keywords, keyword records, folders, print
 * settings, custom queries and documents into generic property-bag elements of the caller's
 * element and element-list types. Each builder constructs an element through the new() constraint,
 * initializes it with the session and a fixed type name, and adds named properties. It then either
 * returns the element or appends it to a list the caller supplies. Nested data such as display
 * tokens, keyword collections and keyword types is built into fresh element lists, which are
 * stored as properties of the parent element. Overloads delegate to one another, so keyword
 * records build keywords and keyword groups build keyword types under the same rules. The class
 * keeps no state of its own: results depend only on the arguments and on the privileges, licenses
 * and providers queried through the session during the call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
//External Helpers
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Text;
using Meldanix.Workflow;
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using Meldanix.Public;
using Meldanix.Drawing;

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// The ElementProviderUtility is used by paperless
    /// to create Elements for the compatibility framework.
    /// </summary>
    ///
    public static class ElementProviderUtility<Telement, TelementList>
        where Telement : class, ICompatibleElement, new()
        where TelementList : class, ICompatibleElementList, new()
    {

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="qdi">The qdi.</param>
        /// <param name="list">The list</param>
        public static void CreateElement(Session session, QueryDisplayItem qdi, TelementList list)
        {
            // Every builder in this class follows the same pattern: create an element through the
            // new() constraint, initialize it for the session under a fixed name, then add named
            // properties. Here the name is DisplayColumn, and the values come from one
            // QueryDisplayItem: its keyword type, heading, width, order and sort settings.
            Telement element = new Telement();
            element.Initialize(session, "DisplayColumn");
            // A display item with a null KeywordType leaves the ID at 0 instead of throwing, so a
            // KeywordTypeID of 0 marks a column with no keyword type behind it.
            long sid = 0;

            if (qdi.KeywordType != null)
                sid = qdi.KeywordType.ID;

            element.Properties.Add("KeywordTypeID", sid);
            // Enum values are widened with Convert.ToInt64, so the property holds the numeric
            // value of the data type rather than its name; later enum-valued properties converted
            // the same way behave alike.
            element.Properties.Add("KeywordDataType", Convert.ToInt64(qdi.DataType));

            // Amount and currency columns read the currency format through qdi.KeywordType without
            // the null check used above, so a caller must supply such columns with a keyword type
            // that has a currency format.
            if (qdi.DataType == KeywordDataType.AmountType || qdi.DataType == KeywordDataType.CurrencyType)
                element.Properties.Add("CurrencyFormat", qdi.KeywordType.CurrencyFormat.CurrencyFormatId);

            element.Properties.Add("Heading", qdi.Heading);
            element.Properties.Add("Width", qdi.ColumnWidth);
            // DisplayIndex is zero-based while DisplayOrder is one-based: the first column, at
            // index 0, is stored with DisplayOrder 1, and index 3 becomes 4.
            element.Properties.Add("DisplayOrder", qdi.DisplayIndex + 1);
            element.Properties.Add("SortOrder", Convert.ToInt64(qdi.SortOrder));
            element.Properties.Add("Type", Convert.ToInt64(qdi.Type));
            // The token attribute is stored as the name returned by
            // QueryDisplayItem.AttributeToName, not as its numeric value.
            element.Properties.Add("Attribute", QueryDisplayItem.AttributeToName(qdi.TokenValue));

            // A NoteID column is fully built but not appended, so note IDs never show up as
            // columns in the list; each other token value is added.
            if (qdi.TokenValue != DisplayItemAttribute.NoteID)
                list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="batch">The batch.</param>
        /// <returns></returns>
        public static Telement CreateElement(Session session, BatchScan batch)
        {
            // Returns the element instead of appending it, so the caller decides where a batch
            // element is placed.
            Telement element = new Telement();
            element.Initialize(session, "Batch");
            // The batch ID is written twice, under batchID and under ID, so either key yields the
            // same value.
            element.Properties.Add("batchID", batch.ID);
            element.Properties.Add("batchName", batch.Name);
            // These status enums are cast straight to Int64 rather than run through
            // Convert.ToInt64; both give the underlying numeric value.
            element.Properties.Add("batchIndexStatus", (Int64)batch.BatchIndexStatus);
            element.Properties.Add("endDate", batch.EndDate);
            element.Properties.Add("ID", batch.ID);

            // A batch with no scan queue gets neither queueID nor queueName, so readers must treat
            // both keys as optional instead of expecting zero or empty values.
            if (batch.ScanQueue != null)
            {
                element.Properties.Add("queueID", batch.ScanQueue.ID);
                element.Properties.Add("queueName", batch.ScanQueue.Name);
            }
            element.Properties.Add("startDate", batch.StartDate);
            element.Properties.Add("status", (Int64)batch.Status);
            element.Properties.Add("totalDocuments", batch.TotalDocuments);
            element.Properties.Add("unindexedDocuments", batch.UnindexedDocuments);
            element.Properties.Add("userID", batch.UserID);

            return element;
        }

        /// <summary>
        /// Creates the element for results.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="xTextItem">The x text item.</param>
        /// <returns></returns>
        public static Telement CreateElementForResults(Session session, ExternalTextQueryItem xTextItem)
        {
            // Builds one hit of an external text search: the document's name, ID and privileges,
            // the hit's page and rectangle, and a DisplayToken collection whose values are taken
            // from the fixed external-text column list.
            Telement element = new Telement();
            element.Initialize(session, "ExternalTextQueryItem");
            element.Properties.Add("Name", xTextItem.Document.Name);
            element.Properties.Add("ID", xTextItem.Document.ID);
            // Document-type privileges are evaluated for this session and stored as a numeric flag
            // value.
            element.Properties.Add("documentPrivileges", (Int64)xTextItem.Document.DocumentType.GetDocumentTypePrivileges(session));

            // The file type of the latest revision's default rendition is read while the View and
            // LaunchRendition document-type privilege checks are overridden; the override object
            // is disposed right after this single statement, so the lines below run under the
            // session's normal checks again.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.View, DocumentPrivilege.LaunchRendition }))
                element.Properties.Add("fileTypeID", xTextItem.Document.DefaultRenditionOfLatestRevision.FileType.ID);

            // Each geometry value is nullable, and a missing one is stored as 0, so an absent
            // position cannot be told apart from a real 0.
            element.Properties.Add("length", xTextItem.Length ?? 0);
            element.Properties.Add("page", xTextItem.Page ?? 0);
            element.Properties.Add("xPos", xTextItem.XPos ?? 0);
            element.Properties.Add("yPos", xTextItem.YPos ?? 0);
            element.Properties.Add("width", xTextItem.SizeX ?? 0);
            element.Properties.Add("height", xTextItem.SizeY ?? 0);
            // The child list is attached to the element before it is filled; since the list is a
            // class instance, tokens added in the loop below are seen through the
            // DisplayTokenCollection property.
            TelementList child_list = new TelementList();
            child_list.Initialize(session, "DisplayToken");
            element.Properties.Add("DisplayTokenCollection", child_list);

            // Columns come from the static ExternalTextDisplayColumns list, not from the hit, so
            // every hit carries the same tokens in the same order.
            foreach (QueryDisplayItem dispItem in ExternalTextDisplayColumns.ExternalTextDisplayItemList)
            {
                Telement listelement = new Telement();
                listelement.Initialize(session, "DisplayToken");
                // The token is appended before its properties are set; the list holds the same
                // object that the following lines fill, so the order has no effect on the result.
                child_list.Add(listelement);
                listelement.Properties.Add("Attribute", QueryDisplayItem.AttributeToName(dispItem.TokenValue));
                listelement.Properties.Add("DisplayOrder", dispItem.DisplayIndex + 1);
                listelement.Properties.Add("Heading", dispItem.Heading);

                // Only four attributes get a Value; any other attribute in the column list yields
                // a token with Attribute, DisplayOrder and Heading but no Value key.
                switch (dispItem.TokenValue)
                {
                    case DisplayItemAttribute.DisplayName:
                        listelement.Properties.Add("Value", xTextItem.Document.Name);
                        break;
                    case DisplayItemAttribute.Line:
                        listelement.Properties.Add("Value", xTextItem.Line + 1 ?? 0);
                        break;
                    case DisplayItemAttribute.LineText:
                        // A missing line of text is stored as an empty string rather than null.
                        listelement.Properties.Add("Value", xTextItem.LineText ?? string.Empty);
                        break;
                    case DisplayItemAttribute.Page:
                        // Same lifted arithmetic as Line: page 0 becomes 1 and a null page becomes
                        // 0. The hit-level page property added above stays zero-based, while this
                        // token value is one-based.
                        listelement.Properties.Add("Value", xTextItem.Page + 1 ?? 0);
                        break;
                }
            }
            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="es">The ExternalSystem</param>
        /// <param name="list">The TelementList.</param>
        public static void CreateElement(Session session, ExternalSystem es, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "ExternalSystem");
            // An external system element carries only its ID and name.
            element.Properties.Add("ID", es.ID);
            element.Properties.Add("Name", es.Name);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, PrintQueue queue, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "PrintQueue");
            element.Properties.Add("bitmapID", queue.BitmapID);
            element.Properties.Add("iconID", queue.IconID);
            element.Properties.Add("ID", queue.ID);
            element.Properties.Add("Name", queue.Name);
            // The print queue type is stored as its numeric enum value; the other queue fields are
            // copied as exposed.
            element.Properties.Add("printQueueType", Convert.ToInt64(queue.PrintQueueType));
            element.Properties.Add("printSizeWarning", queue.PrintSizeWarning);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="format">The format.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, PrintFormat format, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "PrintFormat");
            // Print format settings are copied field by field with no conversion, so each property
            // keeps the type that PrintFormat exposes.
            element.Properties.Add("border", format.Border);
            element.Properties.Add("bottomMargin", format.BottomMargin);
            element.Properties.Add("duplex", format.Duplex);
            element.Properties.Add("fontID", format.FontID);
            element.Properties.Add("headerOnTop", format.HeaderOnTop);
            element.Properties.Add("horizontalGutter", format.HorizontalGutter);
            element.Properties.Add("ID", format.ID);
            element.Properties.Add("leftMargin", format.LeftMargin);
            element.Properties.Add("Name", format.Name);
            // NumberOfPrintColumns and NumberOfPrintRows are the only fields renamed more than by
            // casing, to numColumns and numRows.
            element.Properties.Add("numColumns", format.NumberOfPrintColumns);
            element.Properties.Add("numRows", format.NumberOfPrintRows);
            element.Properties.Add("orientation", format.Orientation);
            element.Properties.Add("overlayFaxCompatible", format.OverlayFaxCompatible);
            element.Properties.Add("overlayID", format.OverlayID);
            element.Properties.Add("paperSize", format.PaperSize);
            element.Properties.Add("paperSource", format.PaperSource);
            element.Properties.Add("printAnnotationOnDocument", format.PrintAnnotationOnDocument);
            element.Properties.Add("printCurrentPageInHeader", format.PrintCurrentPageInHeader);
            element.Properties.Add("printDateInHeader", format.PrintDateInHeader);
            element.Properties.Add("printInColor", format.PrintInColor);
            element.Properties.Add("printKeywords", format.PrintKeywords);
            element.Properties.Add("printNoteTextAfterDocument", format.PrintNoteTextAfterDocument);
            element.Properties.Add("printNoteWindowOnDocument", format.PrintNoteWindowOnDocument);
            element.Properties.Add("printOrder", format.PrintOrder);
            element.Properties.Add("printTimeInHeader", format.PrintTimeInHeader);
            element.Properties.Add("printTotalPagesInHeader", format.PrintTotalPagesInHeader);
            element.Properties.Add("rightMargin", format.RightMargin);
            element.Properties.Add("scaleOneToOne", format.ScaleOneToOne);
            element.Properties.Add("showDocumentOverlay", format.ShowDocumentOverlay);
            element.Properties.Add("singleJob", format.SingleJob);
            element.Properties.Add("textFontID", format.TextFontID);
            element.Properties.Add("titles", format.Titles);
            element.Properties.Add("topMargin", format.TopMargin);
            element.Properties.Add("useHeader", format.UseHeader);
            element.Properties.Add("verticalGutter", format.VerticalGutter);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="type">The note type.</param>
        /// <param name="list">The note type list</param>
        public static void CreateElement(Session session, NoteType type, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "NoteType");
            // Display settings of the note type are copied as they are; flags and flavor are
            // converted to numbers.
            element.Properties.Add("autoNameString", type.AutonameString);
            element.Properties.Add("bitmapID", type.BitmapID);
            element.Properties.Add("defaultText", type.DefaultText);
            element.Properties.Add("fontID", type.FontID);
            element.Properties.Add("iconID", type.IconID);
            element.Properties.Add("ID", type.ID);
            element.Properties.Add("name", type.Name);
            element.Properties.Add("noteColor", type.NoteColor);
            element.Properties.Add("noteDisplayFlags", Convert.ToInt64(type.NoteTypeDisplayFlag));
            element.Properties.Add("noteFlavor", Convert.ToInt64(type.NoteFlavor));
            // GetPrivileges receives the session, so this value is evaluated per call rather than
            // read from the note type alone.
            element.Properties.Add("privileges", Convert.ToInt64(type.GetPrivileges(session)));

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="note"></param>
        /// <param name="list"></param>
        public static void CreateElement(Session session, Note note, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "Note");
            // Bitmap, icon, font, color, display flags and flavor are read from the note's type
            // rather than from the note, so notes of one type share those values.
            NoteType type = note.NoteType;
            element.Properties.Add("bitmapID", type.BitmapID);
            // creationDate goes through SetProperty with the DateOnly format, so its text follows
            // the shared date formatting rules used by elements.
            element.SetProperty("creationDate", note.CreationDate, DateTimeFormat.DateOnly);
            // creationDateTime uses a fixed pattern under the invariant culture: month and day
            // without leading zeros, a four-digit year, a 12-hour clock with two-digit fields and
            // an AM or PM marker, independent of the server's culture.
            element.Properties.Add("creationDateTime", note.CreationDateTime.ToString("M-d-yyyy hh:mm:ss tt", CultureInfo.InvariantCulture));
            element.Properties.Add("displayName", note.DisplayName);
            element.Properties.Add("documentID", note.DocumentID);
            element.Properties.Add("documentRevisionID", note.DocumentRevisionID);
            element.Properties.Add("fontID", type.FontID);
            element.Properties.Add("height", note.Size.Height);
            element.Properties.Add("iconID", type.IconID);
            element.Properties.Add("ID", note.ID);
            element.Properties.Add("noteColor", type.NoteColor);
            element.Properties.Add("noteDisplayFlags", Convert.ToInt64(type.NoteTypeDisplayFlag));
            element.Properties.Add("noteFlags", Convert.ToInt64(note.NoteFlags));
            element.Properties.Add("noteFlavor", Convert.ToInt64(type.NoteFlavor));
            element.Properties.Add("noteText", note.Text);
            element.Properties.Add("noteTitle", note.Title);
            element.Properties.Add("noteTypeID", type.ID);
            element.Properties.Add("noteTypeName", type.Name);
            element.Properties.Add("pageID", note.Page);
            // Unlike the note type element, which passes the session, the note's privileges come
            // from note.GetPrivileges() with no session argument.
            element.Properties.Add("privileges", Convert.ToInt64(note.GetPrivileges()));

            // Only some flavors add an extra key: facesheet and system notes get stapleDocumentID,
            // medical-records checklist notes get missingInfoText, and all other flavors add
            // neither.
            switch (type.NoteFlavor)
            {
                case NoteTypeFlavor.FacesheetNote:
                case NoteTypeFlavor.SystemNote:
                    element.Properties.Add("stapleDocumentID", note.StapledDocumentID);
                    break;
                case NoteTypeFlavor.MedicalRecordsChecklistNote:
                    // A NoteDataAccess bound to this session is created for each checklist note to
                    // fetch its missing-information text.
                    NoteDataAccess nda = new NoteDataAccess(session);
                    element.Properties.Add("missingInfoText", nda.GetMedRecordsMissingInfoText(note));
                    break;
            }

            element.Properties.Add("userID", Convert.ToInt64(note.UserID));
            element.Properties.Add("userName", note.UserName);
            element.Properties.Add("width", note.Size.Width);
            // Position and size come from the note itself, not from its type.
            element.Properties.Add("xPos", note.Position.X);
            element.Properties.Add("yPos", note.Position.Y);

            //if there is a font id, then fill in the font info
            if (type.FontID > 0)
            {
                // Font details are fetched by data source name and font ID only when the type's
                // font ID is positive; a type with font ID 0 or less yields a note element with
                // fontID but none of the font-prefixed keys.
                FontSettings font = FontUtility.GetFontInfo(session.DataSourceName, type.FontID);
                element.Properties.Add("fontCharset", font.Charset);
                element.Properties.Add("fontFaceName", font.FaceName);
                element.Properties.Add("fontHeight", font.Height);
                element.Properties.Add("fontItalic", font.Italics);
                element.Properties.Add("fontPitchAndFamily", font.PitchAndFamily);
                element.Properties.Add("fontStrikethrough", font.Strikeout);
                element.Properties.Add("fontUnderline", font.Underline);
                // Weight is cast to int, the same way the Font element built further down stores
                // it.
                element.Properties.Add("fontWeight", (int)font.Weight);
            }
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyset">The keyset.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, Keyset keyset, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "Keyset");
            element.Properties.Add("ID", keyset.ID);
            element.Properties.Add("Name", keyset.Name);
            element.Properties.Add("allowMultiSelect", keyset.AllowMultipleSelect);
            element.Properties.Add("expandAll", keyset.ExpandAllMatches);

            // The first keyword type of the keyset is taken as the primary one; firstKTID stays
            // null until that type is seen, which also tells the loop when a comma separator is
            // needed.
            long? firstKTID = null;
            // The capacity is an estimate of four characters per ID; the StringBuilder grows past
            // it when the IDs are longer.
            StringBuilder sb = new StringBuilder(keyset.KeywordTypes.Count * 4);
            foreach (KeywordType kt in keyset.KeywordTypes)
            {
                if (firstKTID == null)
                {
                    firstKTID = kt.ID;
                    sb.Append(kt.ID);
                    continue;
                }

                // Later IDs are prefixed with a comma. For keyword types with IDs 7, 12 and 3 in
                // that order, orderedKeywordTypes is "7,12,3" and primaryKeywordTypeID is 7.
                sb.Append(",").Append(kt.ID);
            }
            // A keyset with no keyword types yields a primary ID of 0 instead of null, together
            // with an empty orderedKeywordTypes string.
            element.Properties.Add("primaryKeywordTypeID", (firstKTID == null) ? 0 : firstKTID.Value);
            element.Properties.Add("orderedKeywordTypes", sb.ToString());
            element.Properties.Add("readOnlySecondaries", keyset.ReadOnlySecondaries);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keysetValue">The keysetvalue.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, KeysetValue keysetValue, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "Keyword");
            KeywordType kt = keysetValue.KeywordType;
            element.Properties.Add("DataLength", kt.DataLength);
            element.Properties.Add("DataType", Convert.ToInt64(kt.DataType));
            element.Properties.Add("TypeID", kt.ID);
            element.Properties.Add("TypeName", kt.GetLocalizedName());
            // The keyword type's ID, localized name, length and data type are stored beside the
            // localized string form of the keyset value.
            element.Properties.Add("Value", keysetValue.GetLocalizedString(true));
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="folderType">The folder type.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, FolderType folderType, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "FolderType");
            // The folder type's name is localized; content type and flags are stored as numbers.
            element.Properties.Add("ID", folderType.ID);
            element.Properties.Add("Name", folderType.NameLocalized);
            element.Properties.Add("FolderColor", folderType.FolderColor);
            element.Properties.Add("ContentType", Convert.ToInt64(folderType.FolderContentType));
            element.Properties.Add("FolderIcon", folderType.IconID);
            element.Properties.Add("FolderTypeFlags", Convert.ToInt64(folderType.FolderTypeFlags));
            element.Properties.Add("ParentFolderTypeID", folderType.ParentFolderTypeID);
            
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="template">The FolderTemplate.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, FolderTemplate template, TelementList list)
        {
            Telement element = new Telement();
            // The element is named FolderTemplateCollection even though each call describes a
            // single template, with only its ID and localized name.
            element.Initialize(session, "FolderTemplateCollection");
            element.Properties.Add("ID", template.ID);
            element.Properties.Add("Name", template.NameLocalized);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="fileType">The FileType.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, FileType fileType, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "FileType");
            // DisplayType is converted to its numeric value, while Flags is stored as FileType
            // exposes it.
            element.Properties.Add("commandLine", fileType.CommandLine);
            element.Properties.Add("displayID", Convert.ToInt64(fileType.DisplayType));
            element.Properties.Add("fileTypeFlags", fileType.Flags);
            element.Properties.Add("ID", fileType.ID);
            element.Properties.Add("Name", fileType.Name);
            element.Properties.Add("extension", fileType.Extension);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="name">The name</param>
        public static Telement CreateElement(Session session, Folder folder, string name)
        {
            // The element name comes from the caller, so the same folder layout can be emitted
            // under different names; the list overload below passes the name through unchanged.
            Telement element = new Telement();
            element.Initialize(session, name);
            // Most of these properties describe the folder's type (display options, default
            // template, color, icons, flags, static text); only the trailing ID, managed status,
            // name, keyword-editing flag and parent ID come from the folder itself.
            FolderType folderType = folder.FolderType;
            element.Properties.Add("ChildFolderDisplayOption", folderType.ChildFolderDisplayOption);
            element.Properties.Add("ContentType", Convert.ToInt64(folderType.FolderContentType));
            element.Properties.Add("DefaultTemplateID", folderType.DefaultTemplateID);
            element.Properties.Add("FolderColor", folderType.FolderColor);
            element.Properties.Add("MinCharactersForPopupQuery", folderType.MinCharactersForPopupQuery);
            element.Properties.Add("FolderNameAsTabName", folderType.FolderNameAsTabName);
            element.Properties.Add("FolderSmallIcon", folderType.SmallIconID);
            element.Properties.Add("FolderTypeFlags", Convert.ToInt64(folderType.FolderTypeFlags));
            element.Properties.Add("FolderTypeStaticText", folderType.StaticNameTextForChildren);
            element.Properties.Add("FolderTypeID", folderType.ID);
            element.Properties.Add("FolderTypeName", folderType.NameLocalized);
            element.Properties.Add("ID", folder.ID);
            element.Properties.Add("isManaged", folder.IsManaged);
            element.Properties.Add("managedStatus", Convert.ToInt64(folder.FolderManagedStatus));
            element.Properties.Add("Name", folder.NameLocalized); 
            element.Properties.Add("disableKeywordEditing", folder.DisableKeywordEditing);
            element.Properties.Add("ParentID", folder.ParentFolderID);

            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="list">The list.</param>
        /// <param name="name">The name</param>
        public static void CreateElement(Session session, Folder folder, TelementList list, string name)
        {
            // Reuses the returning overload, so a folder element is built the same way whether it
            // is returned or appended.
            list.Add(CreateElement(session, folder, name));
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="font">The font.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, FontSettings font, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "Font");
            // Quality and weight are cast to int; the other font fields are stored as FontSettings
            // exposes them.
            element.Properties.Add("quality", (int)font.Quality);
            element.Properties.Add("italic", font.Italics);
            element.Properties.Add("outputPrecision", font.OutPrecision);
            element.Properties.Add("weight", (int)font.Weight);
            element.Properties.Add("pitchAndFamily", font.PitchAndFamily);
            element.Properties.Add("strikethrough", font.Strikeout);
            element.Properties.Add("interlineSpacing", font.InterlineSpacing);
            element.Properties.Add("faceName", font.FaceName);
            element.Properties.Add("charset", font.Charset);
            element.Properties.Add("escapement", font.Escapement);
            element.Properties.Add("ID", font.ID);
            element.Properties.Add("height", font.Height);
            element.Properties.Add("width", font.Width);
            element.Properties.Add("orientation", font.Orientation);
            element.Properties.Add("color", font.Color);
            element.Properties.Add("spacingType", font.SpacingType);
            element.Properties.Add("name", font.Name);
            element.Properties.Add("underline", font.Underline);

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="dtr">The document type relationship.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, DocumentTypeRelationship dtr, TelementList list)
        {
            // The content flags pick the base element: the document type is used when its flag is
            // set, and the document type group only otherwise. The document type overload is
            // called with usePrivs false, so this element has no documentTypePrivileges key.
            Telement element = null;
            if (dtr.Content.IsFlagSet(DocumentTypeRelationship.ContentType.DocumentType))
            {
                element = CreateElement(session, dtr.DocumentType, false);
            }
            else if (dtr.Content.IsFlagSet(DocumentTypeRelationship.ContentType.DocumentTypeGroup))
            {
                element = CreateElement(session, dtr.DocumentTypeGroup);
            }
            // When keyword types belong to the relationship, each one is built by the single
            // keyword type overload, without any document or folder context, and collected in a
            // DynamicKeywordTypes list on the element chosen above.
            if (dtr.Content.IsFlagSet(DocumentTypeRelationship.ContentType.KeywordTypes))
            {
                TelementList dktList = new TelementList();
                dktList.Initialize(session, "DynamicKeywordTypes");
                foreach (var kt in dtr.KeywordTypes)
                {
                    Telement dkt = CreateElement(session, kt);
                    dktList.Add(dkt, false);
                }
                element.Properties.Add("DynamicKeywordTypes", dktList);
            }

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="cq">The query.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, CustomQuery cq, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "CustomQuery");
            element.Properties.Add("binaryOperator", cq.BinaryOperator);

            // Date options are mapped to fixed strings; a DateOptions value other than the three
            // listed adds no dateOptions key.
            CustomQuery.CQDateConstant conq = cq.DateOptions;
            switch (conq)
            {
                case CustomQuery.CQDateConstant.NoDate:
                    element.Properties.Add("dateOptions", "noDate");
                    break;
                case CustomQuery.CQDateConstant.SingleDate:
                    element.Properties.Add("dateOptions", "singleDate");
                    break;
                case CustomQuery.CQDateConstant.ToFromDate:
                    element.Properties.Add("dateOptions", "toFromDate");
                    break;
            }

            // Each default range bound is formatted as DateOnly when present and stored as an
            // empty string when absent, so both keys are always written.
            DateTime? result = cq.GetDefaultDateRangeEnd();
            string value = string.Empty;
            if (result.HasValue)
            {
                value = DateTimeFormatUtility.ToString(result.Value, DateTimeFormat.DateOnly);
            }
            element.Properties.Add("DefaultDateRangeEnd", value);

            result = cq.GetDefaultDateRangeStart();
            value = string.Empty;
            if (result.HasValue)
            {
                value = DateTimeFormatUtility.ToString(result.Value, DateTimeFormat.DateOnly);
            }
            element.Properties.Add("DefaultDateRangeStart", value);

            element.Properties.Add("Directions", cq.Instructions);
            element.Properties.Add("IconID", cq.IconID);
            element.Properties.Add("ID", cq.ID);
            element.Properties.Add("keywordDropDown", cq.KeywordDropDown);
            element.Properties.Add("keywordEdit", cq.UseKeywordEdit);
            element.Properties.Add("Name", cq.NameLocalized);
            // The query type is stored by its enum name via ToString, unlike the enums converted
            // with Convert.ToInt64 elsewhere in this class.
            element.Properties.Add("queryType", cq.Type.ToString());
            element.Properties.Add("queryWarningLevel", cq.QueryWarningLevel);
            element.Properties.Add("rawCustomQueryFlags", cq.RawFlags);
            element.Properties.Add("SmallIconID", cq.SmallIconID);
            element.Properties.Add("unaryOperator", cq.UnaryOperator);
            // GetSequenceNumber receives the session, so this value is evaluated per call rather
            // than read from the query alone.
            element.Properties.Add("userQuerySequenceNumber", cq.GetSequenceNumber(session));

            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="cf">The currency format.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, Meldanix.Common.Core.CurrencyFormat cf, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "CurrencyFormat");
            // CurrencyFormatName uses the localized name here; AppendToElement, which writes the
            // same keys onto a keyword type element, uses the unlocalized Name instead.
            element.Properties.Add("CurrencyFormatID", cf.ID);
            element.Properties.Add("CurrencyFormatName", cf.NameLocalized);
            element.Properties.Add("CurrencyMask", Convert.ToInt64(cf.CurrencyMask));
            element.Properties.Add("CurrencySymbol", cf.CurrencySymbol);
            element.Properties.Add("DecimalPlaces", cf.DecimalPlaces);
            element.Properties.Add("DecimalSymbol", cf.DecimalSymbol);
            element.Properties.Add("GroupDigits", cf.GroupingDigits);
            element.Properties.Add("GroupSymbol", cf.GroupingSymbol);
            element.Properties.Add("ISOCurrencyName", cf.IsoCurrencyName);
            
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="sk">The security keyword.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, SecurityKeyword sk, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "SecurityKeyword");
            // The element's ID is the keyword type ID, not an ID of the security keyword; operator
            // and type flags are stored as numbers.
            element.Properties.Add("ID", sk.KeywordTypeID);
            element.Properties.Add("Value", sk.Value);
            element.Properties.Add("Operator", Convert.ToInt64(sk.OperatorFlags));
            element.Properties.Add("Type", Convert.ToInt64(sk.TypeFlags));
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="vbscript">The vbscript.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, VBScript vbscript, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "VBScript");
            element.Properties.Add("ID", vbscript.ID);
            element.Properties.Add("Name", vbscript.Name);
            element.Properties.Add("Flags", Convert.ToInt64(vbscript.Flags));
            element.Properties.Add("ApiSecurityID", vbscript.ApiSecurityId);
            // Code is taken from ExpandedVBScript, and the flags are stored as their numeric
            // value.
            element.Properties.Add("Code", vbscript.ExpandedVBScript);
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="user">The User.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, UserGroupInfo user, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "UserGroup");
            element.Properties.Add("ID", user.ID);
            element.Properties.Add("name", user.Name);
            element.Properties.Add("timeout", user.Timeout);
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The sesssion.</param>
        /// <param name="usermailinfo">The user mail info.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, UserMailInfo usermailinfo, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "UserMailProperties");
            element.Properties.Add("ID", usermailinfo.ID);
            element.Properties.Add("postOffice", usermailinfo.PostOffice);
            element.Properties.Add("mailLogin", usermailinfo.MailLogin);
            element.Properties.Add("mailPassword", usermailinfo.MailPassword);
            element.Properties.Add("mailAccount", usermailinfo.MailAccount);
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The sesssion.</param>
        /// <param name="user">The user.</param>
        /// <param name="list">The list.</param>
        public static void CreateElement(Session session, UserInfo user, TelementList list)
        {
            Telement element = new Telement();
            element.Initialize(session, "User");
            element.Properties.Add("ID", user.ID);
            element.Properties.Add("DisplayName", user.DisplayName);
            element.Properties.Add("emailAddress", user.EmailAddress);
            // Institution holds the user's institution ID, and institutionalSuperUser the
            // IsSuperUser flag.
            element.Properties.Add("Institution", user.InstitutionID);
            element.Properties.Add("Name", user.Name);
            element.Properties.Add("realName", user.RealName);
            element.Properties.Add("institutionalSuperUser", user.IsSuperUser);
            list.Add(element);
        }

        ///
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="recordType">The record type.</param>
        /// <param name="list">The list.</param>
        /// <param name="context"></param>
        public static void CreateElement(Session session, 
                                         KeywordRecordType recordType, 
                                         TelementList list,
                                         IKeywordTypeContainer context = null)
        {
            // A KeywordGroup element nests a KeywordType list built from the record type's keyword
            // types.
            Telement element = new Telement();
            element.Initialize(session, "KeywordGroup");
            element.Properties.Add("ID", recordType.ID);
            element.Properties.Add("Name", recordType.NameLocalized);
            element.Properties.Add("Type", Convert.ToInt64(recordType.Type));
            TelementList kt_list = new TelementList();
            kt_list.Initialize(session, "KeywordType");
            foreach (KeywordType kt in recordType.KeywordTypes)
            {
                // The optional context is passed to each keyword type, so document- or
                // folder-specific options are added to every nested keyword type element.
                CreateElement(session, kt, kt_list, context);
            }
            element.Properties.Add("KeywordTypeCollection", kt_list);
            list.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="record">The record.</param>
        /// <param name="list">The list.</param>
        /// <param name="localizeKeywordValue">if false, sends back data in normalized form</param>
        ///<param name="protect">Force masked specified</param>
        /// <param name="forceAdd">force keyword to be added instead of checking for emptiness first</param>
        /// <param name="includeHidden">
        /// Compose the KeywordRecord with both visible and hidden keywords; 
        /// when false, hidden keywords are filtered out.
        /// </param>
        /// <param name="docType">
        /// The KeywordTypes in the KeywordRecord for a Document can be different based upon the DocType;
        /// visibility for a KeywordType is defined by the DocType it is used in.
        /// This parameter allows one to specify the DocType for the KeywordRecord.
        /// </param>
        ///
        public static void CreateElement(Session session,
                                         KeywordRecord record,
                                         TelementList list,
                                         bool localizeKeywordValue = false, 
                                         ForceSecurityMask protect = ForceSecurityMask.Default, 
                                         bool forceAdd = false,
                                         bool includeHidden = true,
                                         DocumentType docType = null)
        {
            Telement grp_element = new Telement();
            grp_element.Initialize(session, "KeywordRecord");
            // GroupID is the ID of the record's type; InstanceID is written only for
            // multi-instance record types.
            grp_element.Properties.Add("ID", record.ID);
            grp_element.Properties.Add("GroupID", record.KeywordRecordType.ID);
            if (record.KeywordRecordType.IsMultiInstance())
            {
                grp_element.Properties.Add("InstanceID", record.InstanceID);
            }

            TelementList list_element = new TelementList();
            list_element.Initialize(session, "Keyword");
            foreach (Keyword kw in record.Keywords)
            {
                // includeHidden short-circuits the test, so docType is dereferenced only when
                // hidden keywords are filtered; a caller passing includeHidden false must
                // therefore supply a document type.
                if(includeHidden || !docType.IsKeywordTypeHiddenForSession(session, kw.KeywordType))
                {
                    // Each keyword goes through the record-aware overload, which decides whether a
                    // blank keyword is still added.
                    CreateElement(session, kw, list_element, record, localizeKeywordValue, protect, forceAdd);
                }
            }
            // When hidden keywords are filtered out, the KeywordRecord is only added if at least one visible keyword remains
            // or the record is stand-alone
            if (includeHidden || list_element.Count > 0 || record.KeywordRecordType.IsStandAlone())
            {
                // KeywordCollection is attached only when the record element itself is appended,
                // so a skipped record leaves no trace in the output list.
                grp_element.Properties.Add("KeywordCollection", list_element);
                list.Add(grp_element);
            }
        }

        /// <summary>
        /// Creates the element
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="keywordType">The keyword type</param>
        /// <returns>The Keyword type element</returns>
        public static Telement CreateElement(Session session, KeywordType keywordType)
        {
            Telement element = new Telement();

            element.Initialize(session, "KeywordType");
            element.Properties.Add("ID", keywordType.ID);
            element.Properties.Add("Name", keywordType.GetLocalizedName());
            // Mask, Masked and Static are copied as stored; the separate SecurityMasked flag below
            // also depends on the session's privileges.
            element.Properties.Add("Mask", keywordType.Mask);
            element.Properties.Add("Masked", keywordType.Masked);
            element.Properties.Add("Static", keywordType.Static);
            element.Properties.Add("DataType", Convert.ToInt64(keywordType.DataType));
            element.Properties.Add("DataLength", keywordType.DataLength);
            element.Properties.Add("CaseSensitive", keywordType.CaseSensitive);
            element.Properties.Add("currencyFormat", keywordType.CurrencyFormatID);
            element.Properties.Add("distributionType", keywordType.DistributionType);
            element.Properties.Add("InformationOnly", keywordType.InformationOnly);
            element.Properties.Add("MustExist", keywordType.MustExist);
            element.Properties.Add("MustBeUnique", keywordType.MustBeUnique);
            element.Properties.Add("ProcessFilename", keywordType.ProcessFileName);
            element.Properties.Add("rawKeyTypeFlags", keywordType.RawKeyTypeFlags);
            element.Properties.Add("UseDataSet", keywordType.UsesDataSet);
            element.Properties.Add("keysetID", keywordType.KeysetID);
            element.Properties.Add("NotForRetrieval", keywordType.NotForRetrieval);
            // Hidden carries the keyword type's Invisible flag; hiding per document type is
            // reported separately as HiddenDT by the context overload.
            element.Properties.Add("Hidden", keywordType.Invisible);
            element.Properties.Add("ForceLeftToRight", keywordType.ForceLeftToRight);
            // SecurityMasked is true only when the type is security masked and the session lacks
            // the IgnoreSecurityMask privilege.
            element.Properties.Add("SecurityMasked", IsRestrictedBySecurityMask(session, keywordType));

            // A positive CurrencyFormatID loads the format from the session's provider and merges
            // its keys directly into this element, so keyword type elements carry currency details
            // without a nested object.
            if (keywordType.CurrencyFormatID > 0) // Get the CurrencyFormat used for this KeywordType.
            {
                Meldanix.Common.Core.CurrencyFormat cf = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(keywordType.CurrencyFormatID);
                ElementProviderUtility<Telement, TelementList>.AppendToElement(element, cf);
            }
            return element;
        }

        /// <summary>
        /// Create the KeywordType Element list
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="keywordType">The keyword type</param>
        /// <param name="list">The list</param>
        public static void CreateElement(Session session, KeywordType keywordType, TelementList list, IKeywordTypeContainer context = null)
        {
            // The context is tested against DocumentType and FolderType with as-casts; a null
            // context, or any other container, leaves both null and only the base keyword type
            // properties are emitted.
            var doc = context as DocumentType;
            var folder = context as FolderType;

            var element = CreateElement(session, keywordType);

            //if the context is document type, then get those options as well
            if (doc != null)
            {
                // Document-type options come from the keyword type's link to this document type.
                // ReadOnly is evaluated for the session on the document type, and HiddenDT
                // combines the link's Hidden flag with the IgnoreHideKeywords privilege.
                Meldanix.Common.Core.DocumentTypeXKeywordType dtkt = keywordType.GetDTKeywordType(doc);
                element.Properties.Add("ReadOnly", doc.IsKeywordTypeReadOnlyForSession(session, keywordType));
                element.Properties.Add("NewDocUnique", dtkt.NewDocUnique);
                element.Properties.Add("RequiredArchival", dtkt.RequiredForArchival);
                element.Properties.Add("RequiredRetrieval", dtkt.RequiredForRetrieval);
                element.Properties.Add("DefaultValue", dtkt.DefaultValue);
                element.Properties.Add("CascadingDataSetID", doc.GetCascadingDataSetID(keywordType));
                element.Properties.Add("HiddenDT", IsHiddenKeywordOnDocType(session, dtkt));
            }

            //if the context is folder type, then get folder type options
            if (folder != null)
            {
                // Folder contexts fill the same keys where they can: the required flags come from
                // the folder link, DefaultValue is always empty, and ReadOnly is derived from the
                // security mask rather than from a per-folder setting.
                Meldanix.Common.Core.FolderTypeXKeywordType ftkt = keywordType.GetFTKeywordType(folder.ID);
                element.Properties.Add("RequiredArchival", ftkt.NewDocRequired);
                element.Properties.Add("RequiredRetrieval", ftkt.RetrievalRequired);
                element.Properties.Add("DefaultValue", string.Empty);
                element.Properties.Add("CascadingDataSetID", folder.GetCascadingDataSetID(keywordType));
                element.Properties.Add("ReadOnly", IsRestrictedBySecurityMask(session, keywordType));
            }

            list.Add(element);
        }

        /// <summary>
        /// Create the Keyword Type Element of type ExternalSystemKeywordType, 
        /// which contains additional properties to accommodate the ExternalSystem mapping
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="eskt">The ExternalSystemKeywordType</param>
        /// <param name="list">The list</param>
        public static void CreateElement(Session session, ExternalSystemKeywordType eskt, TelementList list)
        {
            // The plain keyword type element is built first and then extended with the external
            // system mapping keys.
            var element = CreateElement(session, eskt.KeywordType);
            element.Properties.Add("SystemID", eskt.SystemID);
            element.Properties.Add("MappedName", eskt.MappedName);
            element.Properties.Add("DocumentTypeID", eskt.DocumentTypeID);

            list.Add(element);
        }

        private static bool IsRestrictedBySecurityMask(Session session, KeywordType kt)
        {
            // Both conditions must hold: a security-masked type counts as restricted unless the
            // session holds the IgnoreSecurityMask privilege.
            return kt.IsSecurityMasked && !User.AccessPermissions(session, ClientPrivilege.IgnoreSecurityMask);
        }

        /// <summary>
        /// Determines if <paramref name="dtkt"/> is hidden for <paramref name="session"/>.
        /// KeywordTypes can be hidden for individual users and even when a KeywordType is not hidden for a session, it may be hidden for a KeywordType used in a given DocumentType.
        /// </summary>
        /// <param name="session">The session for which to check if the <paramref name="dtkt"/> is hidden.</param>
        /// <param name="dtkt">The DT KeywordType.</param>
        /// <returns>True if it is hidden; otherwise false.</returns>
        private static bool IsHiddenKeywordOnDocType(Session session, Meldanix.Common.Core.DocumentTypeXKeywordType dtkt)
        {
            // Same shape as the security mask test: hidden on the document type, and the session
            // lacks the IgnoreHideKeywords privilege.
            return dtkt.Hidden && !User.AccessPermissions(session, ClientPrivilege.IgnoreHideKeywords);
        }

        /// <summary>
        /// Creates an Element with unlocalized keyword values.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyword">The keyword.</param>
        /// <returns></returns>
        public static Telement CreateElement(Session session, Keyword keyword)
        {
            // Chains to the full overload with normalized values and, through the next overload,
            // the default security mask option.
            return CreateElement(session, keyword, false);
        }

        /// <summary>
        /// Creates an element for a keyword.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyword">The keyword.</param>
        /// <param name="localizeKeywordValue">Set to true to localized keyword values, otherwise keyword is normalized.</param>
        /// <returns></returns>
        public static Telement CreateElement(Session session, Keyword keyword, bool localizeKeywordValue)
        {
            return CreateElement(session, keyword, localizeKeywordValue, ForceSecurityMask.Default);
        }

        /// <summary>
        /// Creates an element for a keyword.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyword">The keyword.</param>
        /// <param name="localizeKeywordValue">Set to true to localized keyword values, otherwise keyword is normalized.</param>
        /// <returns></returns>
        public static Telement CreateElement(Session session, Keyword keyword, bool localizeKeywordValue, ForceSecurityMask securityMaskOption)
        {
            Telement element = new Telement();
            element.Initialize(session, "Keyword");
            // A blank keyword keeps this empty string, so the Value key is written even when the
            // keyword has no data.
            string value = String.Empty;

            if (!keyword.IsBlank) //only display keyword if it is not blank
            {
                // This was changed to normalized because the
                // PowerShell commands are outputting the value as a double
                if (localizeKeywordValue)
                {
                    value = keyword.GetLocalizedString(securityMaskOption);
                }
                else
                {
                    // Normalized output depends on the keyword type's data type: dates use the
                    // invariant culture with the DateOnly or DateTime format strings, currency is
                    // localized only when it has a currency format, floats get six fixed decimals,
                    // and every other type falls back to the localized string.
                    switch (keyword.KeywordType.DataType)
                    {
                        case KeywordDataType.DateType:
                            value = keyword.GetValue<DateTime>().ToString(DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.DateOnly), CultureInfo.InvariantCulture);
                            break;
                        case KeywordDataType.DateTimeType:
                            value = keyword.GetValue<DateTime>().ToString(DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.DateTime), CultureInfo.InvariantCulture);
                            break;
                        case KeywordDataType.CurrencyType:
                            if (keyword.KeywordType.CurrencyFormatID > 0)
                            {
                                value = keyword.GetLocalizedString(securityMaskOption); // Use localized keyword so user gets currency sybmol.
                            }
                            else
                            {
                                // Without a currency format the normalized string has its leading
                                // zeros removed, so a string such as 000125.50 becomes 125.50.
                                value = keyword.GetNormalizedString(securityMaskOption);
                                value = value.TrimStart(new char[] { '0' });
                            }
                            break;

                        case KeywordDataType.FloatType:
                            // F6 always writes six digits after the decimal separator, so 2.5
                            // becomes 2.500000; no culture is passed, so the current culture
                            // supplies the separator.
                            value = keyword.GetValue<double>().ToString("F6");
                            break;
                        default:
                            value = keyword.GetLocalizedString(securityMaskOption);
                            break;
                    }
                }
            }

            element.Properties.Add("Value", value);

            // Masked is added only when the keyword is forced masked; otherwise the key is absent
            // rather than false.
            if (keyword.ForcedSecurityMask() == ForceSecurityMask.Masked)
            {
                element.Properties.Add("Masked", true);
            }
            element.Properties.Add("DataType", Convert.ToInt64(keyword.DataType));

            // Amount and currency keywords also carry the keyword's currency format ID.
            if (keyword.KeywordType.DataType == KeywordDataType.AmountType ||
                keyword.KeywordType.DataType == KeywordDataType.CurrencyType)
            {
                element.Properties.Add("currencyFormat", keyword.CurrencyFormatID);
            }

            KeywordType kt = keyword.KeywordType;

            // Type ID, localized type name and data length let the reader identify the keyword's
            // type without a separate lookup.
            element.Properties.Add("TypeID", kt.ID);
            element.Properties.Add("TypeName", kt.GetLocalizedName());
            element.Properties.Add("DataLength", kt.DataLength);

            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyword">The keyword.</param>
        /// <param name="list">The list.</param>
        /// <param name="localizeKeywordValue">if false, sends back data in normalized form</param>
        public static void CreateElement(Session session, Keyword keyword, TelementList list, bool localizeKeywordValue = false)
        {
            // Blank keywords are skipped here, unlike the record-aware overload below, which can
            // still add them.
            if (!keyword.IsBlank)
            {
                list.Add(CreateElement(session, keyword, localizeKeywordValue));
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="keyword">The keyword.</param>
        /// <param name="list">The list.</param>
        /// <param name="keywordRecord">The keywordRecord</param>
        /// <param name="localizeKeywordValue">if false, sends back data in normalized form</param>
        /// <param name="protect">Force masked specified</param>
        /// <param name="forceAdd">forces keyword to be added, no checking done</param>
        public static void CreateElement(Session session, Keyword keyword, TelementList list, Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord, bool localizeKeywordValue = false, ForceSecurityMask protect = ForceSecurityMask.Default, bool forceAdd = false)
        {
            // A keyword is added when it has data or when forceAdd is set; otherwise two kinds of
            // record still bring it in.
            bool addKeyword = !keyword.IsBlank || forceAdd;

            if (!addKeyword)
            {
                if ((keywordRecord.KeywordRecordType.Type == KeywordStorageType.DocumentLastPage) &&
                    (keyword.KeywordType.DataType == KeywordDataType.BooleanType))
                {
                    // A blank boolean keyword in a DocumentLastPage record is added anyway, with
                    // an empty Value.
                    addKeyword = true; // Special case of boolean type and last doc page keywordrecord.
                }
                else
                    if (keywordRecord.KeywordRecordType.Type == KeywordStorageType.DocumentInformation &&
                        !keywordRecord.KeywordRecordType.AllowNulls)
                {
                    // Blank keywords in a DocumentInformation record whose type disallows nulls
                    // are also added, so every such keyword is present even when empty.
                    addKeyword = true; // Special case to allow nulls
                }
            }
            if (addKeyword)
            {
                // The element is built with the caller's localization choice and security mask
                // option.
                list.Add(CreateElement(session, keyword, localizeKeywordValue, protect));
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document type group.</param>
        /// <param name="list">The list.</param>
        internal static void CreateElement(Session session, Meldanix.Core.DocumentTypeGroup doc, TelementList list)
        {
            list.Add(CreateElement(session, doc));
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document type group.</param>
        /// <returns></returns>
        private static Telement CreateElement(Session session, Meldanix.Core.DocumentTypeGroup doc)
        {
            Telement element = new Telement();
            element.Initialize(session, "DocumentTypeGroup");
            // Group elements carry ID, name and the group-search flag.
            element.Properties.Add("ID", doc.ID);
            element.Properties.Add("Name", doc.Name);
            element.Properties.Add("GroupSearch", doc.GroupSearchEnabled);

            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document type.</param>
        /// <param name="list">The list.</param>
        internal static void CreateElement(Session session, DocumentType doc, TelementList list)
        {
            // The list overload includes documentTypePrivileges for the session, while the
            // document type relationship path calls the private overload with usePrivs false.
            list.Add(CreateElement(session, doc, true));
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document type.</param>
        /// <param name="usePrivs">Use privs</param>
        /// <returns></returns>
        private static Telement CreateElement(Session session, DocumentType doc, bool usePrivs)
        {
            Telement element = new Telement();
            element.Initialize(session, "DocumentType");
            element.Properties.Add("ID", doc.ID);
            element.Properties.Add("Name", doc.NameLocalized);
            element.Properties.Add("GroupID", doc.DocumentTypeGroupID);
            element.Properties.Add("rawDocTypeFlags", doc.RawDocTypeFlags);
            element.Properties.Add("rawRevisionFlags", doc.RawRevisionFlags);
            element.Properties.Add("uiFlags", doc.UIFlags);
            element.Properties.Add("FileTypeID", doc.FileTypeID);

            // Report model file, key group and keyset come from DocumentTypeProperties for this
            // document type rather than from DocumentType directly.
            DocumentTypeProperties p = DocumentTypeProperties.GetDocumentTypeProperties(doc);
            element.Properties.Add("monarchReportModelFile", p.ReportModelFile);
            element.Properties.Add("keyGroupID", p.KeyGroupID);
            element.Properties.Add("keysetID", p.KeysetID);
            element.Properties.Add("autoExpandMIKG", doc.Options.AutoExpandMIKG);
            element.Properties.Add("autoNameString", doc.AutoNameString);
            element.Properties.Add("redactedDocumentTypeID", doc.RedactedDocumentTypeID);
            element.Properties.Add("DocumentDateDisplayName", doc.DocumentDateDisplayName);

            if (usePrivs)
            {
                // Privileges are evaluated for the given session and stored as a number, and only
                // when usePrivs is true.
                element.Properties.Add("documentTypePrivileges", Convert.ToInt64(doc.GetDocumentTypePrivileges(session)));
            }
            return element;
        }


        /// <summary>
        /// Creates an element for results.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public static Telement CreateElementForResults(Session session, Document doc)
        {
            Telement element = new Telement();
            element.Initialize(session, "Document");
            DocumentTypeProperties.GetDocumentTypeProperties(doc);
            DocumentType docType = doc.DocumentType;

            // The license manager for the session's data source, together with the document type's
            // retention type, decides hasDocRetention.
            LicenseManager lm = LicenseManager.GetLicenseManager(session.DataSourceName);
            element.Properties.Add("documentPrivileges", Convert.ToInt64(DocumentUtility.GetDocumentPrivileges(session, doc)));
            // DocumentTypeEDMOptions carries the raw revision flags of the document's type.
            element.Properties.Add("DocumentTypeEDMOptions", docType.RawRevisionFlags);
            element.Properties.Add("ID", doc.ID);
            element.Properties.Add("maxDocumentRevisionID", doc.MaximumRevisionID);
            // The bool is stored in its string form, True or False; the non-short-circuit &
            // evaluates both operands, so GetRetentionType runs even without the license.
            element.Properties.Add("hasDocRetention", (lm.IsProductLicensePresent(ProductType.DocumentRetention) & docType.GetRetentionType() != 0).ToString());

            long tempVersion = -1;
            // maxDocumentVersion stays -1 unless the type allows versioning and the document's
            // versioning privilege level compares at or below All; hasVersions below depends only
            // on HighestVersion and ignores that check.
            if (docType.Options.AllowVersioning && doc.GetVersioningPrivilegeLevel() <= Document.VersionPrivilegeLevel.All)
            {
                tempVersion = doc.HighestVersion;
            }
            element.Properties.Add("maxDocumentVersion", tempVersion);

            bool hasVersions = false;
            if (doc.HighestVersion > 0)
            {
                hasVersions = true;
            }
            element.Properties.Add("hasVersions", hasVersions);

            //Name
            string tempDocName = doc.NameLocalized;
            element.Properties.Add("Name", tempDocName);

            //DecoratedName (Only showing DecoratedName if it is different from Name)
            string tempDecoratedName = doc.DecoratedNameLocalized;
            // DecoratedName is written only when it differs from Name, so its absence means the
            // two are equal.
            if (tempDocName != tempDecoratedName)
            {
                element.Properties.Add("DecoratedName", tempDecoratedName);
            }

            // A document with no display items gets no DisplayTokenCollection at all, but the
            // workflow properties are still added at the end.
            if (doc.DisplayItems != null)
            { //DisplayToken collection
                TelementList disptknlist = new TelementList();
                disptknlist.Initialize(session, "DisplayToken");
                element.Properties.Add("DisplayTokenCollection", disptknlist);
                IQueue queue = null;
                // The queue number is read from the document's property container, and
                // Convert.ToInt64 of a null object yields 0; the queue looked up with it is
                // fetched once and shared by every token in the loop.
                long queueID = Convert.ToInt64(((IPropertyContainer)doc)["QueueNum"]);
                queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(session, queueID);

                //Walk all the display item tokens on the document
                foreach (DocumentDisplayItem dispItem in doc.DisplayItems)
                {
                    Telement listelement = new Telement();
                    listelement.Initialize(session, "DisplayToken");
                    listelement.Properties.Add("Attribute", QueryDisplayItem.AttributeToName(dispItem.TokenValue));
                    listelement.Properties.Add("DisplayOrder", dispItem.DisplayIndex + 1);
                    listelement.Properties.Add("Heading", dispItem.Heading);

                    switch (dispItem.TokenValue)
                    {
                        case DisplayItemAttribute.QueueName:
                            // The lifecycle is looked up only when a queue was found, and each
                            // QueueName token looks it up again.
                            Meldanix.Workflow.ILifeCycle lifeCycle = queue == null ? null : Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ILifeCycleProvider>().GetLifeCycle(session, queue.LifeCycleID);
                            if (lifeCycle != null &&
                                string.IsNullOrEmpty(dispItem.Value))
                            {
                                // HS16372 If the QueueName DisplayItem value is empty, then use the name of the queue's lifecycle
                                listelement.Properties.Add("Value", lifeCycle.NameLocalized);
                            }
                            else
                            {
                                // With no queue or lifecycle, or a non-empty stored value, the
                                // stored value is kept as is, even when it is empty.
                                listelement.Properties.Add("Value", dispItem.Value);
                            }
                            disptknlist.Add(listelement);
                            break;
                        case DisplayItemAttribute.QueuePath:
                            if (queue != null &&
                                string.IsNullOrEmpty(dispItem.Value))
                            {
                                // HS16372 If the QueuePath DisplayItem value is empty, then build the path from the Queue's name
                                listelement.Properties.Add("Value", queue.NameLocalized);
                            }
                            else
                            {
                                // A missing queue, or a non-empty stored value, leaves the display
                                // item's own value in place.
                                listelement.Properties.Add("Value", dispItem.Value);
                            }
                            disptknlist.Add(listelement);
                            break;
                        case DisplayItemAttribute.QueuePosition:
                            // Queue position is stored zero-based and shown one-based: a value of
                            // "0" becomes 1. Convert.ToInt64 of a null string gives 0, so a
                            // missing position also shows as 1.
                            listelement.Properties.Add("Value", Convert.ToInt64(dispItem.Value) + 1);
                            disptknlist.Add(listelement);
                            break;
                        case DisplayItemAttribute.NoteID:
                            // NoteID is not a column: its value becomes a noteID property on the
                            // document element and no token is appended.
                            element.Properties.Add("noteID", Convert.ToInt64(dispItem.Value));
                            break;
                        default:
                            if (dispItem.Type == DisplayItemTokenType.Keyword && 
                                dispItem.KeywordType.Masked) // Trying to get a masked keyword, need to get it localized to protect it.
                            {
                                // A fresh keyword of the column's type receives the display value
                                // and, when the column has one, its currency format; reading it
                                // back through GetLocalizedString emits the value through the
                                // keyword's own localization rather than as stored.
                                Keyword masked = KeywordType.CreateKeyword(session, dispItem.KeywordType);
                                if (dispItem.CurrencyFormatID > 0) // Get the CurrencyFormat used for this KeywordType.
                                    masked.CurrencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(dispItem.CurrencyFormatID) as Meldanix.Common.Core.CurrencyFormat;
                                masked.SetLocalizedString(dispItem.Value);
                                listelement.Properties.Add("Value", masked.GetLocalizedString());
                            }
                            else
                            {
                                listelement.Properties.Add("Value", dispItem.Value);
                            }

                            if (dispItem.DataType == KeywordDataType.AmountType ||
                                dispItem.DataType == KeywordDataType.CurrencyType)
                            {
                                // Amount and currency tokens also carry the raw decimal read from
                                // the display item, next to the formatted Value.
                                listelement.Properties.Add("RawValue", dispItem.GetValue<decimal>());
                            }
                            disptknlist.Add(listelement);
                            break;
                    }
                }
            }
            // Workflow properties are added last, after all display tokens.
            ElementProviderUtility<Telement, TelementList>.doWorkflowDocumentWork(element, doc);
            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public static Telement CreateElement(Session session, Document doc)
        {
            // A plain document element is built exactly like a search result element.
            return CreateElementForResults(session, doc);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="doc">The document</param>
        /// <param name="list">The list</param>
        public static void CreateElement(Session session, Document doc, TelementList list)
        {
            list.Add(CreateElement(session, doc));
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="columnIndexList">The column index list</param>
        /// <param name="list">The list</param>
        internal static void CreateElement(Session session, ColumnIndexList columnIndexList, TelementList list)
        {
            // One element per column index, in the collection's enumeration order.
            foreach (ColumnIndex columnIndex in columnIndexList)
            {
                list.Add(CreateElement(session, columnIndex));
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="columnIndex">The column index</param>
        /// <returns>The column index element</returns>
        private static Telement CreateElement(Session session, ColumnIndex columnIndex)
        {
            Telement element = new Telement();
            element.Initialize(session, "ColumnIndex");
            element.Properties.Add("description", columnIndex.Description);
            element.Properties.Add("endColumn", columnIndex.EndColumn);
            // parentID holds the column index's own ID.
            element.Properties.Add("parentID", columnIndex.ID);
            element.Properties.Add("startColumn", columnIndex.StartColumn);

            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="comDocColl">The composite document collection</param>
        /// <param name="list">The list</param>
        internal static void CreateElement(Session session, CompositeDocumentCollection comDocColl, TelementList list)
        {
            // Add type to the CompoundDocuments list
            list.Initialize(session, "CompoundDocument");

            // The caller's list has just been re-initialized under the CompoundDocument name,
            // while each item is named CompositeDocument.
            foreach (CompositeDocument comDoc in comDocColl)
            {
                list.Add(CreateElement(session, comDoc));
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="comDoc">The composite document</param>
        /// <returns>The composite document element</returns>
        private static Telement CreateElement(Session session, CompositeDocument comDoc)
        {
            Telement element = new Telement();
            element.Initialize(session, "CompositeDocument");
            element.Properties.Add("documentID", comDoc.ID);
            element.Properties.Add("originalFilePath", comDoc.OriginalFilePath);
            element.Properties.Add("fileName", comDoc.FileName);
            element.Properties.Add("relationFilePath", comDoc.RelationFilePath);

            return element;
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="markupDataColl">The markup data collection</param>
        /// <param name="list">The list</param>
        internal static void CreateElement(Session session, PageDataList markupDataColl, TelementList list)
        {
            // Add type to the MarkupCollections list
            list.Initialize(session, "PageData");

            // The caller's list is re-initialized as PageData, and each page's markup becomes one
            // MarkupCollection element.
            foreach (PageData pageData in markupDataColl)
            {
                list.Add(ElementProviderUtility<Telement, TelementList>.CreateElement(session, pageData));
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="pageData">The page data</param>
        /// <returns>The page data element</returns>
        private static Telement CreateElement(Session session, PageData pageData)
        {
            Telement element = new Telement();
            Stream stream = null;

            try
            {
                element.Initialize(session, "MarkupCollection");
                // The whole page stream is read into memory and emitted as Base64 under
                // getPage-Data; n bytes yield 4 * ceil(n / 3) characters, so 300 bytes become 400.
                stream = pageData.Stream;
                long lLength = stream.Length;
                byte[] buffer = new byte[lLength];
                stream.Read(buffer, 0, (int)lLength);
                stream.Close();

                element.Properties.Add("getPage-Data", Convert.ToBase64String(buffer));
                // fileName and pageID come from the page's general properties.
                element.Properties.Add("fileName", pageData.GeneralProperties.BackingFile);
                element.Properties.Add("pageID", pageData.GeneralProperties.PageNumber);
            }
            finally
            {
                // The finally block also closes the stream when reading or adding properties
                // throws, so the stream is not left open on failure.
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return element;
        }


        /// <summary>
        /// Adds data from the CurrencyFormat cf to the Element element.
        /// </summary>
        /// <param name="element">The Element to add data to</param>
        /// <param name="cf">The CurrencyFormat</param>
        public static void AppendToElement(Telement element, Meldanix.Common.Core.CurrencyFormat cf)
        {
            // Writes the currency format's keys straight onto an existing element, beside its own
            // keys; CurrencyFormatName uses Name here, not the localized name.
            element.Properties.Add("CurrencyFormatID", cf.ID);
            element.Properties.Add("CurrencyFormatName", cf.Name);
            element.Properties.Add("CurrencyMask", Convert.ToInt64(cf.CurrencyMask));
            element.Properties.Add("CurrencySymbol", cf.CurrencySymbol);
            element.Properties.Add("DecimalPlaces", cf.DecimalPlaces);
            element.Properties.Add("DecimalSymbol", cf.DecimalSymbol);
            element.Properties.Add("GroupDigits", cf.GroupingDigits);
            element.Properties.Add("GroupSymbol", cf.GroupingSymbol);
            element.Properties.Add("ISOCurrencyName", cf.IsoCurrencyName);
        }

        #region Private Methods
        /// <summary>
        /// Performs work on Document object whose properties are related to workflow
        /// </summary>
        /// <param name="element">The element</param>
        /// <param name="doc">The Document object</param>
        private static void doWorkflowDocumentWork(Telement element, Document doc)
        {
            // The document is read through its IPropertyContainer view, so workflow values are
            // fetched by key.
            IPropertyContainer propContainer = doc;

            if (propContainer != null)
            {
                object entryDate = propContainer["EntryDate"];

                // When EntryDate is null, none of the four workflow keys are added.
                if (entryDate != null)
                {
                    // Queue number and exclusive-view flag are stored as strings; a non-null
                    // EntryDate must be a DateTime for the cast below to succeed.
                    element.Properties.Add("QueueNum", propContainer["QueueNum"].ToString());
                    element.Properties.Add("QueueExclusiveView", propContainer["QueueExclusiveView"].ToString());

                    // Capture the worflow properties
                    element.Properties.Add("EntryDate", (DateTime)entryDate);
                    element.Properties.Add("QueueName", propContainer["QueueName"].ToString());
                }
            }
        }
        #endregion
    }
}
