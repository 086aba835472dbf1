using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using Meldanix.Core;
using Meldanix.DocumentComposition;
using Meldanix.DocumentComposition.Core;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Logging;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Exceptions;
using System.Xml;
using ValidationErrorInfo = DocumentFormat.OpenXml.Validation.ValidationErrorInfo;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Main composition class.
    /// </summary>
    internal class Composer : Meldanix.DocumentComposition.Composer.IComposer
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="Composer"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public Composer(ISession session)
        {
            Session = session;
            IsInteractive = false;
            CollapseEmptyPlaceholders = true;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="Composer"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="isInteractive">Whether the composition is interactive.</param>
        public Composer(Meldanix.Core.Session session, bool isInteractive) : this((ISession)session)
        {
            IsInteractive = isInteractive;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is interactive.
        /// </summary>
        /// <value><c>true</c> if this instance is interactive; otherwise, <c>false</c>.</value>
        public bool IsInteractive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether placeholders without content are collapsed during composition.
        /// The default is true.
        /// </summary>
        /// <value><c>true</c> if this instance should collapse empty placeholders; otherwise, <c>false</c>.</value>
        public bool CollapseEmptyPlaceholders { get; set; }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>The session.</value>
        private ISession Session { get; set; }
        #endregion

        /// <returns>
        /// Returns false if the user is prompted for inputs, otherwise returns true to indicate that the document was fully composed
        /// </returns>
        /// <remarks>
        /// High level summary of what this method does:
        /// 1. Invokes the Unity Script or user inputs.
        /// 2. Sets up relationships for styles, numbering, and comments on the document.
        /// 3. Calls the method to create the main part of the document.
        /// 4. Validates the created document.
        /// </remarks>
        public bool Compose(WordprocessingDocument document, PlaceholderDataList placeholderData, DocumentRequestInfo requestInfo, MemoryStream documentStream, bool testing, bool protectDocument)
        {
            // Compose may run twice for one request: once to scan for prompts, then again or
            // through ContinueCompose once prompts are answered. The parts created here are the
            // same instances that get cached, so the resumed run works on the same objects.
            MainDocumentPart documentPart = document.MainDocumentPart;
            StyleDefinitionsPart styleXml = document.MainDocumentPart.StyleDefinitionsPart;
            // Templates without a styles part still get one, so later style merging always has a
            // Styles root to add to.
            if (styleXml == null)
            {
                styleXml = documentPart.AddNewPart<StyleDefinitionsPart>();
            }

            if (styleXml.Styles == null)
            {
                styleXml.Styles = new Styles();
            }
            
            // Numbering gets the same treatment as styles, because formatted fragments can bring
            // list definitions that need a Numbering root to land in.
            NumberingDefinitionsPart numberingXml = document.MainDocumentPart.NumberingDefinitionsPart;
            if (numberingXml == null)
            {
                numberingXml = documentPart.AddNewPart<NumberingDefinitionsPart>();
            }

            if (numberingXml.Numbering == null)
            {
                numberingXml.Numbering = new Numbering();
            }

            // Comments stays null unless testing is set. Any code that writes comments must
            // therefore check testing first, as CreateMain and the insert helpers do.
            Comments comments = null;
            if (testing)
            {
                // An existing comments part is reused instead of adding a second one, so comments
                // already in the template stay alongside the test comments.
                if (document.MainDocumentPart.GetPartsCountOfType<WordprocessingCommentsPart>() > 0)
                {
                    comments = document.MainDocumentPart.WordprocessingCommentsPart.Comments;
                }
                else
                {
                    WordprocessingCommentsPart commentsPart = document.MainDocumentPart.AddNewPart<WordprocessingCommentsPart>();
                    commentsPart.Comments = new Comments();
                    comments = commentsPart.Comments;
                }
            }

            // First call each script within the document to cache the user prompts, unless no prompts are present
            // Ex. a file name script wouldn't have any prompts
            // The remainder of the document will not be composed until all prompts complete to completion
            if ((IsInteractive || requestInfo.TemplateInfo.IsUnityScript))
            {
                using (Meldanix.DocumentComposition.Core.Modules.Module module = new Meldanix.DocumentComposition.Core.Modules.Module(this.Session))
                {
                    // Check whole document for potential interactivity within unity scripts. User prompts inside of headers/footers are
                    // not currently supported inside of Unity Scripts. If interactivity is found, we store the document/placeholder/style/numbering
                    // states in the cache so that we don't need to run the whole thing again... just need to restart where we left off
                    List<OpenXmlElement> allTemplateNodes = new List<OpenXmlElement>();
                    // The list holds only header and footer roots. The scan gets the main part
                    // separately through documentPart.
                    foreach(HeaderPart currentHeaderPart in document.MainDocumentPart.HeaderParts)
                    {
                        allTemplateNodes.Add(currentHeaderPart.Header);
                    }
                    foreach (FooterPart currentFooterPart in document.MainDocumentPart.FooterParts)
                    {
                        allTemplateNodes.Add(currentFooterPart.Footer);
                    }

                    // When prompts are found, everything later steps need is stored under the
                    // request ID, so composition can resume without reopening the package. The
                    // stream is stored too, because the document stays open on it.
                    if (module.ScanForUserPrompts(allTemplateNodes, documentPart, styleXml, numberingXml, placeholderData, requestInfo, document))
                    {
                        CompositionCache compCache = module.GetCompositionCache(requestInfo.ID);
                        compCache.DocumentStream = documentStream;
                        compCache.DocumentPart = documentPart;
                        compCache.StyleXml = styleXml;
                        compCache.NumberingXml = numberingXml;
                        compCache.WordprocessingDocument = document;
                        compCache.Comments = comments;

                        // A non-interactive Unity Script template that has prompts falls through
                        // and composes now, even though its state was cached.
                        if (IsInteractive)
                        {
                            // when interactive, we rely on the caller to resume the context after we finish prompting
                            return false;
                        }
                    }
                }
            }

            // We've already found form field placeholders based on passed in placeholder data, we need to determine if we will insert them as form fields
            // based on the IsExclusiveEdit property of the actual core.templateFieldFormat table.  There's no way to do this via SDK, so we're doing it here.
            requestInfo.ContainsFormFields = placeholderData.IsAllowFormFieldsOnMainTemplate && placeholderData.Any(p => p.Field.TemplateFieldFormat.IsExclusiveEdit);

            // This runs only when no prompts are pending, or when the composer is not interactive.
            ContinueCompose(document, placeholderData, documentPart, styleXml, numberingXml, comments, requestInfo, testing, protectDocument);

            return true;
        }

        /// <summary>
        /// Method to handle restarting document composition once all user prompts have completed.
        /// </summary>
        internal void ContinueCompose(WordprocessingDocument document, PlaceholderDataList placeholderData, MainDocumentPart documentPart, StyleDefinitionsPart styleXml, 
            NumberingDefinitionsPart numberingXml, Comments comments, DocumentRequestInfo requestInfo, bool testing, bool protectDocument)
        {
            // Invoke the Unity Script if there is one associated with the request
            if (requestInfo.TemplateInfo.ScriptID > 0)
            {
                // The script runs before any placeholder is filled, so values it sets in
                // placeholderData are the ones inserted.
                using (ScriptModule module = new ScriptModule(this.Session, requestInfo, placeholderData))
                {
                    module.ExecuteScript();
                }
            }

            // Call the method to create the main part of the document
            CreateMain(documentPart, styleXml, numberingXml, placeholderData, testing, comments);
            // Header and footer parts are fetched once. The same lists drive both the composing
            // step and the write-back loops further down, so both always cover the same parts.
            List<HeaderPart> headers = OpenXMLTools.GetHeaderParts(document);
            List<FooterPart> footers = OpenXMLTools.GetFooterParts(document);

            ComposeHeaderAndFooter(headers, footers, styleXml, numberingXml, placeholderData, testing, comments);
            // Fragment marker nodes are removed only after headers and footers are composed, as
            // the last structural change to the body.
            OpenXMLTools.RemoveFragmentNodes(documentPart.Document, false);

            // Images are pruned after all placeholders are filled, because deleted placeholders
            // and collapsed images may leave image parts that nothing references.
            OpenXMLTools.RemoveUnreferencedImages(document, documentPart);
            OpenXMLTools.MarkProofStateAsDirty(document, documentPart);

            // Create variables for sub-parts and create them if not already created
            MainDocumentPart mainPart = document.MainDocumentPart;

            // These are looked up again after composition so that the write-back below targets
            // whatever parts the document holds now.
            StyleDefinitionsPart styleDefinitionsPart = document.MainDocumentPart.StyleDefinitionsPart;
            NumberingDefinitionsPart numberingDefinitionsPart = document.MainDocumentPart.NumberingDefinitionsPart;
            DocumentSettingsPart documentSettingsPart = document.MainDocumentPart.DocumentSettingsPart;

            if (styleDefinitionsPart == null)
            {
                styleDefinitionsPart = document.MainDocumentPart.AddNewPart<StyleDefinitionsPart>();
            }

            if (numberingDefinitionsPart == null)
            {
                numberingDefinitionsPart = document.MainDocumentPart.AddNewPart<NumberingDefinitionsPart>();
            }

            if (documentSettingsPart == null)
            {
                documentSettingsPart = document.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
            }

            if (documentSettingsPart.Settings == null)
            {
                documentSettingsPart.Settings = new Settings();
            }

            // Log any validation errors of the composed document
            DocumentFormat.OpenXml.Validation.OpenXmlValidator validator = new DocumentFormat.OpenXml.Validation.OpenXmlValidator();
            // Validation only logs at Debug level. An invalid document is still saved and
            // returned.
            EnumerableUtils.SafeForEach<ValidationErrorInfo>(validator.Validate(document), error =>
            {
                Logger.ILogger.LogWithProfile(LogLevel.Debug, "Document Composition", error.Description);
            });

            // Write the xml to the actual document part
            using (System.Xml.XmlWriter doc = System.Xml.XmlWriter.Create(mainPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
            {
                doc.WriteRaw(documentPart.Document.OuterXml);
            }

            // Protect the document for modification (i.e. "Read-Only")
            if (protectDocument)
            {
                // Protection must be added before the settings are serialized below, or it would
                // not reach the saved package.
                OpenXMLTools.AddDocumentProtection(documentSettingsPart);
            }
            using (System.Xml.XmlWriter ds = System.Xml.XmlWriter.Create(documentSettingsPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
            {
                // Settings are read from documentPart while the stream comes from
                // documentSettingsPart; both reach the same DocumentSettingsPart through the main
                // part.
                ds.WriteRaw(documentPart.DocumentSettingsPart.Settings.OuterXml);
            }

            // Write the styles to the style definitions part
            using (System.Xml.XmlWriter style = System.Xml.XmlWriter.Create(styleDefinitionsPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
            {
                // The styles are written from styleXml, the instance built before composition,
                // which may differ from a part re-fetched above.
                if (styleXml.Styles == null)
                {
                    styleXml.Styles = new Styles();
                }

                style.WriteRaw(styleXml.Styles.OuterXml);
            }

            using (System.Xml.XmlWriter num = System.Xml.XmlWriter.Create(numberingDefinitionsPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
            {
                // The null check is on numberingDefinitionsPart, but the content written comes
                // from numberingXml.
                if (numberingDefinitionsPart.Numbering == null)
                {
                    numberingDefinitionsPart.Numbering = new Numbering();
                }

                num.WriteRaw(numberingXml.Numbering.OuterXml);
            }

            // i walks in step with the foreach, so headers[i] is the same part as headerPart. If
            // reading Header throws, the loop stops and that part and the rest keep their stored
            // content.
            int i = 0;
            foreach(HeaderPart headerPart in headers)
            {
                Header header = null;
                try { header = headers[i].Header; }
                catch { break; }

                using (XmlWriter head = XmlWriter.Create(headerPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
                {
                    head.WriteRaw(header.OuterXml);
                }

                i++;
            }

            i = 0;
            foreach (FooterPart footerPart in footers)
            {
                Footer footer = null;
                try { footer = footers[i].Footer; }
                catch { break; }

                using (XmlWriter foot = XmlWriter.Create(footerPart.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite)))
                {
                    foot.WriteRaw(footer.OuterXml);
                }

                i++;
            }
            // Closing the package flushes all part streams into the underlying stream, so nothing
            // can be added to the document after this call.
            document.Close();
        }

        /// <summary>
        /// Creates the main document part of the Word document.
        /// </summary>
        /// <param name="documentPart">The document part.</param>
        /// <param name="styleXml">The style XML.</param>
        /// <param name="numberingXml">The numbering XML.</param>
        /// <param name="placeholderData">The placeholder data.</param>
        /// <param name="testing">if set to <c>true</c> we are in testing mode.</param>
        /// <param name="comments">The comment docs to create comments on.</param>
        private void CreateMain(OpenXmlPart documentPart, StyleDefinitionsPart styleXml, NumberingDefinitionsPart numberingXml, 
                                PlaceholderDataList placeholderData, bool testing, Comments comments)
        {
            // The same method composes the body, each header and each footer, so placeholders are
            // searched only within the part passed in.
            List<PlaceholderNode> placeholders = OpenXMLTools.GetPlaceholders(documentPart);

            // Inserting repeating placeholders changes the tree, so the list is rebuilt. Otherwise
            // the loop would miss the new copies or act on stale nodes.
            if (OpenXMLTools.InsertRepeatingPlaceholders(placeholderData, placeholders, null))
            {
                placeholders = OpenXMLTools.GetPlaceholders(documentPart);
            }

            // Find and replace. Each placeholder was added as a Title in the Word document. This causes the
            // placeholder to be placed in a content control in the exported Open XML
            foreach (var placeholder in placeholders)
            {
                var placeholderDataItem = placeholderData.FindPlaceholderByLocalID(placeholder.ID);

                //placeholder is supported within content control, but not included in placeholder data and will be deleted to allow for document composition
                if (placeholderDataItem == null)
                {
                    Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "Document Composition", "No placeholder was found in the database for the content control with ID {PlaceholderId}",
                        new Dictionary<string, object>
                        {
                            { "Context", "Document Composition" }
                        }, placeholder.ID);
                    OpenXMLTools.DeletePlaceholder(placeholder);
                    continue;
                }

                // Check to see if the placeholder needs to be a form field
                placeholder.IsInsertAsFormField = placeholderData.IsAllowFormFieldsOnMainTemplate && placeholderDataItem.Field.TemplateFieldFormat.IsExclusiveEdit;

                if (OpenXMLTools.IsRepeatingTableContentControl(placeholder))
                {
                    // Old style table row replacement for scripts. These tables contain a content control for the placeholder in the first table cell with
                    // separate environment variables for each column containing its own a ParaFlow tag. Keep this code so that older templates will continue to function.
                    continue;
                }

                if (OpenXMLTools.IsRepeatingTableInstance(placeholder))
                {
                    // This is a new style "repeating" table. Find the autogenerated content control we inserted for it and replace it with the placeholder value.
                    var autoGenPlaceholder = placeholders.FirstOrDefault(p => p.ID == placeholder.ID && OpenXMLTools.IsRepeatingTableContentControl(p));
                    var tableNode = autoGenPlaceholder?.OpenXmlNode.GetFirstChild<SdtContentBlock>()
                                                        ?.GetFirstChild<Table>();
                    // ProcessRepeatingTable inserts into placeholder and deletes
                    // autoGenPlaceholder.
                    if (autoGenPlaceholder != null)
                    {
                        ProcessRepeatingTable(placeholder, tableNode, autoGenPlaceholder);
                    }
                }
                else if (placeholderDataItem.IsTable)
                {
                    // populate the placeholder content controls with the specified values
                    this.ProcessTable(placeholder, placeholderDataItem);
                }
                else if (placeholderDataItem.IsBase64Image)
                {
                    this.ProcessBase64Image(placeholder, placeholderDataItem, documentPart, testing, comments);
                }
                else if (placeholderDataItem.PlaceholderContents == PlaceholderContents.PlainText)
                {
                    if (placeholderDataItem.IsBarcode)
                    {
                        Utility.ProcessBarcode(placeholder, placeholderDataItem, documentPart, testing, comments);
                    }
                    else
                    {
                        this.ProcessPlainText(placeholder, placeholderDataItem, testing, comments);
                    }
                }
                else if (placeholderDataItem.PlaceholderContents == PlaceholderContents.FormattedText)
                {
                    this.ProcessFormattedText(placeholder, placeholderDataItem, styleXml.Styles, numberingXml.Numbering, documentPart, testing, comments);
                }

                // Check to see if we still have required but empty placeholders, as we would have thrown an exception parsing the value.
                if (placeholderDataItem.Required && !placeholderDataItem.HasValue)
                {
                    throw new RequiredPlaceholderHasNoValueException(placeholderDataItem);
                }

                if (testing)
                {
                    // One comment is added per placeholder handled in testing mode. That includes
                    // headers and footers, which all share one Comments root.
                    Utility.ProcessComment(comments, placeholderDataItem);
                }
            }
        }

        private void ComposeHeaderAndFooter(List<HeaderPart> headers, List<FooterPart> footers, StyleDefinitionsPart styleXml, NumberingDefinitionsPart numberingXml,
                                            PlaceholderDataList placeholderData, bool testing, Comments comments)
        {
            foreach(OpenXmlPart headerPart in headers)
            {
                CreateMain(headerPart, styleXml, numberingXml, placeholderData, testing, comments);
            }

            foreach (OpenXmlPart footerPart in footers)
            {
                CreateMain(footerPart, styleXml, numberingXml, placeholderData, testing, comments);
            }
        }

        /// <summary>
        /// Processes the plain text.
        /// </summary>
        private void ProcessPlainText(PlaceholderNode placeholderNode, PlaceholderData placeholderData, bool testing, Comments comments)
        {
            // If Value is not a string, the as cast gives null, and null is treated like an empty
            // value.
            string plainText = string.Empty;

            try
            {
                plainText = placeholderData.Value as string;
            }
            catch (RequiredPlaceholderHasNoValueException)
            {
                // if this is a required placeholder and no value was provided throw the exception so the parent scope can mark this as a bad document
                throw;
            }

            // If the placeholder is contained in a table cell, do not collapse the table cell even if the placeholder has
            // no value. Otherwise we would end up with invalid Open XML.
            // If the placeholder has no content lets just remove it from the document.
            if (this.CollapseEmptyPlaceholders && string.IsNullOrEmpty(plainText) && !placeholderNode.IsTableCell && placeholderNode.Parent is TableCell)
            {
                // If the parent element has no child paragraphs, add a blank paragraph so the delete will not remove the entire parent element
                if (!placeholderNode.Parent.Elements<Paragraph>().HasItems())
                {
                    placeholderNode.Parent.AppendChild(new Paragraph());
                }

                OpenXMLTools.DeletePlaceholder(placeholderNode);
            }
            else if (this.CollapseEmptyPlaceholders && string.IsNullOrEmpty(plainText) && !placeholderNode.IsTableCell)
            {
                OpenXMLTools.DeletePlaceholder(placeholderNode);
            }
            else
            {
                OpenXMLTools.InsertPlainText(placeholderNode, plainText, testing, comments);
            }
        }

        /// <summary>
        /// Processes the formatted text.
        /// </summary>
        private void ProcessFormattedText(PlaceholderNode placeholderNode, PlaceholderData placeholderData, DocumentFormat.OpenXml.Wordprocessing.Styles styleXml, DocumentFormat.OpenXml.Wordprocessing.Numbering numberingXml, OpenXmlPart documentPart, bool testing, Comments comments)
        {
            // MatchDestinationStyle inserts the fragment using the template's formatting.
            // Otherwise the source formatting is brought in, with its styles and numbering merged
            // into the passed roots.
            if (placeholderData.MatchDestinationStyle)
            {
                OpenXMLTools.InsertFragmentAsPlainText(placeholderNode, styleXml, numberingXml, placeholderData, documentPart, testing, comments);
            }
            else
            {
                OpenXMLTools.InsertFormattedText(placeholderNode, styleXml, numberingXml, placeholderData, documentPart, testing, comments);
            }
        }

        /// <summary>
        /// Processes the table.
        /// </summary>
        private void ProcessTable(PlaceholderNode placeholderNode, PlaceholderData placeholderData)
        {
            // ConditionPlaceholderData tables are built fresh, while other table data is passed to
            // InsertTable.
            if (placeholderData is ConditionPlaceholderData)
            {
                OpenXMLTools.InsertNewTable(placeholderNode, placeholderData);
            }
            else
            {
                OpenXMLTools.InsertTable(placeholderNode, placeholderData);
            }
        }
        
        /// <summary>
        /// Processes the New style "Repeating" tables.
        /// </summary>
        private void ProcessRepeatingTable(PlaceholderNode placeholderNode, Table tableNode, PlaceholderNode autoGenPlaceholder)
        {
            // Insert the repeating table content into the placeholderNode.
            OpenXMLTools.InsertRepeatingTable(placeholderNode, tableNode);
            // Delete the autogenerated content control.
            OpenXMLTools.DeletePlaceholder(autoGenPlaceholder);
        }

        /// <summary>
        /// Processes the base64 image.
        /// </summary>
        private void ProcessBase64Image(PlaceholderNode placeholderNode, PlaceholderData placeholderData, OpenXmlPart documentPart, bool testing, Comments comments)
        {
            string base64ImageString = string.Empty;

            try
            {
                base64ImageString = placeholderData.Value as string;
            }
            catch (RequiredPlaceholderHasNoValueException)
            {
                // if this is a required placeholder and no value was provided throw the exception so the parent scope can mark this as a bad document
                throw;
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "There was an error while retrieving image data for placeholder: {PlaceholderName}", placeholderData.Name);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex, (string)null);
                throw;
            }

            if (this.CollapseEmptyPlaceholders && string.IsNullOrEmpty(base64ImageString))
            {
                // A table-cell placeholder is filled with empty text instead of being deleted, so
                // the cell stays in place.
                if (placeholderNode.IsTableCell)
                {
                    OpenXMLTools.InsertPlainText(placeholderNode, string.Empty, testing, comments);
                }
                else
                {
                    OpenXMLTools.DeletePlaceholder(placeholderNode);
                }
            }
            else
            {
                // This branch is also reached with an empty string when CollapseEmptyPlaceholders
                // is false.
                OpenXMLTools.InsertBase64Image(placeholderNode, base64ImageString, documentPart);
            }
        }
    }
}
