/*
 * Helper extensions shared by document composition. They copy keyword records into info objects,
 * read Open XML content-control tags into typed tags, find, create or copy Open XML elements, and
 * write placeholder comments and barcodes into a document part. They also gate composition behind
 * licensing, load templates, build a currency-format flag mask from the current culture, and
 * decide whether placeholder data is a prompt. The only static state is the three compiled regexes
 * that UsesDMCorexAPI reads. ProcessComment numbers each new comment through GetCurrentCommentID,
 * and ProcessBarcode falls back on the placeholder node's plain-text insertion or deletion.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Meldanix.Common;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Core;
using Meldanix.Core.Audit.DocumentComposition;
using Meldanix.Core.Configuration;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Logger = Meldanix.Logging.Logger;

namespace Meldanix.DocumentComposition.Core
{
    public static class Utility 
    {
        /// <summary>
        /// Copies the record's type ID into GroupID and copies its ID. It then appends one
        /// KeywordInfo per keyword, in order, through the overload below. Entries already in
        /// keywordRecordInfo.Keywords are kept, so calling this twice doubles the list.
        /// </summary>
        public static void Initialize(this KeywordRecordInfo keywordRecordInfo, KeywordRecord keywordRecord)
        {
            keywordRecordInfo.GroupID = keywordRecord.KeywordRecordTypeID;
            keywordRecordInfo.ID = keywordRecord.ID;
            foreach (var kw in keywordRecord.Keywords)
            {
                KeywordInfo keywordInfo = new KeywordInfo();
                keywordInfo.Initialize(kw);
                keywordRecordInfo.Keywords.Add(keywordInfo);
            }
        }

        /// <summary>
        /// Takes the type name and type ID from keyword.KeywordType and the value as text from
        /// GetLocalizedString.
        /// </summary>
        public static void Initialize(this KeywordInfo keywordInfo, Keyword keyword)
        {
            keywordInfo.KeyTypeName = keyword.KeywordType.Name;
            keywordInfo.KeyTypeID = keyword.KeywordType.ID;
            keywordInfo.LocalizedValue = keyword.GetLocalizedString();
        }

        /// <summary>
        /// Matches ScriptAPI.CoreSession or DMCorex as a whole word, ignoring case. Each must sit
        /// at a line edge or next to a non-word character, so "DMCorexHelper" does not match but "x
        /// = DMCorex.Run" does.
        /// </summary>
        private static Regex _sqlRegex = new Regex(@"(\W|^)(" + "ScriptAPI.CoreSession" + "|DMCorex)(\\W|$)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Finds the line that opens Function Main. The [^']* part cannot cross an apostrophe, so a
        /// line where Function Main appears after a ' comment marker does not match.
        /// </summary>
        private static Regex _mainFunction = new Regex(@"^[\\t ]*[^']*[\\t ]*Function[\\t ]+Main", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Marks the end of the Main block. The pattern is not anchored, so it is only tried on
        /// trimmed, non-comment lines inside Main.
        /// </summary>
        private static Regex _endFunction = new Regex(@"End[\\t ]+Function", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Reads the control's tag string and splits it on dots. The tag must have two to four
        /// parts, the first being "ob" and the second a ContentControlType name; otherwise the
        /// result is Unknown with -1. For example, "ob.File.42" yields File with 42 in the numeric
        /// slot, and "xy.File.42" yields Unknown.
        /// </summary>
        public static ContentControlTag CreateContentControlTag(this OpenXmlElement node)
        {
            string tagString = node.GetTagString();
            if (StringUtils.IsNullOrEmpty(tagString))
            {
                return new ContentControlTag(ContentControlType.Unknown, "", "", -1, "");
            }

            string[] values = tagString.Split('.');
            ContentControlType controlType = ContentControlType.Unknown;

            // Enum.TryParse is case-sensitive here. It also accepts numeric text, including
            // numbers that are not defined members, so a part such as "3" parses without a name.
            if (values.Length < 2 ||
                values.Length > 4 ||
                values[0] != "ob" ||
                !Enum.TryParse(values[1], out controlType))
            {
                return new ContentControlTag(ContentControlType.Unknown, "", "", -1, "");
            }

            switch (controlType)
            {
                case ContentControlType.Drawing:
                case ContentControlType.File:
                case ContentControlType.Barcode:
                case ContentControlType.Label:
                    // These types need exactly three parts with a numeric third part; for example,
                    // "ob.Barcode.7" gives 7. "ob.Barcode.x" or a four-part tag falls through to
                    // the generic return with -1.
                    if (values.Length == 3 && long.TryParse(values[2], out long id))
                    {
                        return new ContentControlTag(controlType, "", "", id, "");
                    }

                    break;
                case ContentControlType.Image:
                    // A three-part image tag such as "ob.Image.logo" keeps its third part in the
                    // first text slot and has no number.
                    if (values.Length == 3)
                    {
                        return new ContentControlTag(controlType, values[2], "", -1, "");
                    }
                    else if (values.Length == 4)
                    {
                        // With four parts, a fourth part that parses as a number becomes the
                        // number ("ob.Image.logo.12" gives 12). Otherwise it is kept in the second
                        // text slot ("ob.Image.logo.wide") with -1 as the number.
                        if (long.TryParse(values[3], out long imageId))
                        {
                            return new ContentControlTag(controlType, values[2], "", imageId, "");
                        }
                        else
                        {
                            return new ContentControlTag(controlType, values[2], values[3], -1, "");
                        }
                    }

                    break;
            }

            // Reached by a valid type that has no case above, or whose parts did not fit its case,
            // such as "ob.Image". The type is kept, every text slot is empty and the number is -1.
            return new ContentControlTag(controlType, "", "", -1, "");
        }

        /// <summary>
        /// Returns the first direct child of type T. Only when there is none is a new empty T
        /// created and appended, so it lands after any existing children.
        /// </summary>
        public static T RetrieveOrCreate<T>(this OpenXmlElement source) where T : OpenXmlElement, new()
        {
            T childElement = source.GetFirstChild<T>();

            if (childElement == null)
            {
                var element = new T();
                source.AppendChild(element);
                return element;
            }
            else
            {
                return childElement;
            }
        }

        /// <summary>
        /// With copy false this returns source itself as T, so later edits change the original
        /// tree. With copy true it returns a detached deep clone. In both cases a source that is
        /// not a T yields null rather than an exception.
        /// </summary>
        public static T CopyOrReturn<T>(this OpenXmlElement source, bool copy) where T : OpenXmlElement
        {
            T returnValue = source as T;
            if (copy)
            {
                returnValue = source.CloneNode(true) as T;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads code line by line and returns true at the first line that names
        /// ScriptAPI.CoreSession or DMCorex. It also returns true at the first non-blank line
        /// inside Function Main that neither starts with an apostrophe nor is End Function. A Main
        /// whose only body line is a ' comment gives false, while a Main containing "x = 1" gives
        /// true. Empty code gives false, and null code makes StringReader throw
        /// ArgumentNullException.
        /// </summary>
        public static bool UsesDMCorexAPI(string code)
        {
            var line = string.Empty;
            var returnValue = false;
            var insideFunction = false;
            using (var lines = new StringReader(code))
            {
                while ((line = lines.ReadLine()) != null)
                {
                    // This test runs on every raw line, including comment lines and lines outside
                    // Main.
                    if (_sqlRegex.Match(line).Success)
                    {
                        returnValue = true;
                        break;
                    }
                    else
                    {
                        // Get around comments.
                        if (!insideFunction && _mainFunction.Match(line).Success)
                        {
                            // Only the flag is set for the opening line, so anything after
                            // Function Main on that same line is not checked as body code.
                            insideFunction = true;
                        }
                        else if (insideFunction)
                        {
                            // Trimming lets indented comments and whitespace-only lines be
                            // recognised by the next test.
                            line = line.Trim();
                            if ((!StringUtils.IsNullOrEmpty(line)) && line[0] != '\'')
                            {
                                // End Function closes the block, and a later Function Main line
                                // can open it again.
                                if (_endFunction.Match(line).Success)
                                {
                                    insideFunction = false;
                                }
                                else
                                {
                                    // Any other statement inside Main counts as use of the API.
                                    returnValue = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Adds a new Element holding one property, name set to propertyString, to the end of the
        /// list. Entries that already use the same name are not merged.
        /// </summary>
        public static void AddToElementList(this ElementList el, string name, string propertyString)
        {

            var element = new Element();
            element[name] = propertyString;
            el.Add(element);

        }

        /// <summary>
        /// Builds one Comment with a paragraph for each PlaceholderData comment: the descriptor
        /// text, then the value in bold when it is non-empty. Preserve keeps leading and trailing
        /// spaces in both runs. The comment is appended and the comments part saved at once. A null
        /// comments root makes this do nothing, and a placeholder with no comment data still adds
        /// an empty comment.
        /// </summary>
        public static void ProcessComment(Comments comments, PlaceholderData placeholderData)
        {
            if (comments != null)
            {
                // The ID is the current child count, so it must be taken before the append below.
                // With three existing comments, this one gets "3".
                Comment comment = new Comment() { Author = "", Id = GetCurrentCommentID(comments) };
                foreach (var commentData in placeholderData.Comments)
                {
                    Paragraph commentParagraph = new Paragraph();
                    Text descriptor = new Text() { Space = SpaceProcessingModeValues.Preserve, Text = commentData.Descriptor };
                    Run descriptorRun = new Run(descriptor);
                    commentParagraph.AppendChild(descriptorRun);
                    if (!string.IsNullOrEmpty(commentData.Value))
                    {
                        Text commentText = new Text() { Space = SpaceProcessingModeValues.Preserve, Text = commentData.Value };
                        Run commentRun = new Run(commentText) { RunProperties = new RunProperties(new Bold()) };
                        commentParagraph.AppendChild(commentRun);
                    }
                    comment.AppendChild(commentParagraph);

                }
                comments.AppendChild(comment);
                comments.Save();
            }
        }

        /// <summary>
        /// Uses the number of child elements as the next ID, or "0" when comments is null. This
        /// gives a new ID only while existing comments are numbered 0, 1, 2 and so on without gaps.
        /// </summary>
        public static string GetCurrentCommentID(Comments comments)
        {
            return comments?.ChildElements.Count.ToString() ?? "0";
        }

        /// <summary>
        /// Renders the placeholder's value as a barcode bitmap and inserts it at the node in
        /// documentPart. A failure to produce the bitmap is logged with the placeholder name and
        /// rethrown. A null bitmap is handled by case: table cells get empty text through
        /// InsertPlainText, test runs delete the placeholder, and other runs throw
        /// InvalidOperationException naming the placeholder ID, name and template.
        /// </summary>
        public static void ProcessBarcode(Composer.PlaceholderNode placeholderNode, PlaceholderData placeholderData, OpenXmlPart documentPart, bool testing, Comments comments = null)
        {
            Bitmap barcode = null;
            try
            {
                placeholderData.Value = placeholderData.Value;
                barcode = placeholderData.ValueAsBarcode;
            }
            catch (Exception exception)
            {
                // Two entries are written: first the placeholder name as a structured value, then
                // the exception itself.
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Document Composition", $@"There was an error while retrieving barcode data for placeholder: {{PlaceholderName}}", placeholderData.Name);
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Document Composition", exception);
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
            if (barcode == null)
            {
                // The table-cell test comes first, so even a test run inserts empty text into a
                // cell rather than deleting the placeholder.
                if (placeholderNode.IsTableCell)
                {
                    placeholderNode.InsertPlainText(string.Empty, testing, comments);
                }
                else if (testing)
                {
                    placeholderNode.DeletePlaceholder();
                }
                else
                {
                    throw new InvalidOperationException($"Failed to create barcode for Placeholder {placeholderData.PlaceholderID} ({placeholderData.Name}) on Template {placeholderData.TemplateID}.");
                }
            }
            else
            {
                placeholderNode.InsertBarCodeImage(barcode, documentPart);
            }
        }

        /// <summary>
        /// LabelExpress templates are always rejected, Office templates go through the license
        /// check and any other type throws, so only Office can pass.
        /// </summary>
        public static void CheckLicense(ISession session, TemplateType templateType)
        {
            switch (templateType)
            {
                case TemplateType.LabelExpress:
                    throw new InvalidOperationException("Document Composition V1 is deprecated.");
                case TemplateType.Office:
                    CheckLicense(session);
                    break;
                default:
                    throw new InvalidOperationException("Cannot check the license of an unknown composition type.");
            }
        }

        // Check if Document Composition or Plan Review Transaction Management product is licensed
        public static void CheckLicense(ISession session)
        {
            if (!IsLicensed(session))
            {
                throw new InvalidOperationException("Document Composition is not licensed");
            }
        }

        public static bool IsLicensed(ISession session)
        {
            var licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            // Any one of the three grants the license. Evaluation stops at the first true result,
            // so Module.HasPlanReviewLicense runs only when both product checks fail.
            return licenseManager.IsProductLicensed(ProductType.DocumentComposition) ||
                   licenseManager.IsProductLicensed(ProductType.PlanReviewTransactionManagement) ||
                   Modules.Module.HasPlanReviewLicense(session);
        }

        /// <summary>
        /// Loads the template through DataAccess. When none exists, an InvalidTemplateId audit
        /// entry with the ID is saved before the ArgumentException with a localized not-found
        /// message is thrown. With appendDocTypeNameToTemplate set, the destination document type's
        /// localized name is filled in.
        /// </summary>
        public static Template GetTemplate(ISession session, long templateID, bool appendDocTypeNameToTemplate = false)
        {
            Template template = new DataAccess(session).GetTemplate(templateID);
            if (template == null)
            {
                var auditEntry =
                    Meldanix.Core.Audit.AuditEntry.NewEntry<DocCompRuntimeLogItem.InvalidTemplateId>(session.DataSourceName);
                auditEntry.TemplateId = templateID;
                auditEntry.Save();
                throw new ArgumentException(Strings.GetString("STR_RC_DC_TEMPLATENOTFOUND", templateID));
            }
            else
            {
                if (appendDocTypeNameToTemplate)
                {
                    addDocTypeName(session, template);
                }
            }

            return template;
        }
        /// <summary>
        /// Looks up the template's destination document type by ID. If none matches,
        /// DestinationDocumentTypeName is left as it was.
        /// </summary>
        private static void addDocTypeName(ISession session, Template template)
        {
            var dt = Meldanix.Core.DocumentType.GetDocumentTypes(session.DataSourceName).Find(template.DestDocumentTypeID);
            if (dt != null)
            {
                template.DestinationDocumentTypeName = dt.NameLocalized;
            }
        }

        /// <summary>
        /// Builds a CurrencyFlags bit mask from the current culture. CurrencySymbol and
        /// NegativeSignPos start set, and the positive pattern (0 to 3) sets the symbol's space and
        /// position flags. The negative pattern then sets NegativeSignPos, CurrencySymbolSpace,
        /// CurrencySymbolPos, NegativeSignSpace and NegativeSignCurrencySymbolSequence. Every
        /// negative case rewrites the space and position flags, so the positive pattern's choice
        /// survives only when the negative pattern has no case below.
        /// </summary>
        public static long GetCurrencyMask()
        {
            long flags = 0;
            FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbol, true);
            FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
            // Any other positive pattern leaves both flags unset at this point.
            switch (CultureInfo.CurrentCulture.NumberFormat.CurrencyPositivePattern)
            {
                case 0:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    break;
                case 1:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    break;
                case 2:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    break;
                case 3:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    break;
            }

            // Example: positive pattern 2 sets CurrencySymbolSpace to true and CurrencySymbolPos
            // to false. Negative pattern 1 then sets CurrencySymbolSpace to false, keeps
            // CurrencySymbolPos false, and leaves NegativeSignPos, NegativeSignSpace and
            // NegativeSignCurrencySymbolSequence at true, false and false.
            switch (CultureInfo.CurrentCulture.NumberFormat.CurrencyNegativePattern)
            {
                case 0:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 1:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 2:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 3:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 4:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 5:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 6:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 7:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 8:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, false);
                    break;
                case 9:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 10:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 11:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 12:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 13:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 14:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
                case 15:
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignPos, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolSpace, false);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.CurrencySymbolPos, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignSpace, true);
                    FlagUtility.SetFlag(ref flags, CurrencyFlags.NegativeSignCurrencySymbolSequence, true);
                    break;
            }

            return flags;
        }

        /// <summary>
        /// Null data is not a prompt. Conditional data is looked through: expression-tree data asks
        /// resolvePrompts for the placeholder to test, with null meaning no prompt, and other
        /// conditional data uses its SourcePlaceholderData. The result is true for the Prompt and
        /// Token types only.
        /// </summary>
        public static bool IsPrompt(this PlaceholderData placeholderData)
        {
            if (placeholderData == null)
            {
                return false;
            }

            if (placeholderData.HasConditions)
            {
                var etd = placeholderData as ExpressionTreePlaceholderData;
                if (etd != null)
                {
                    // The parameter is reassigned, so the type test at the end applies to the
                    // resolved placeholder rather than the one passed in.
                    placeholderData = etd.resolvePrompts();
                    if (placeholderData == null)
                    {
                        return false;
                    }
                }
                else
                {
                    placeholderData = (placeholderData as ConditionPlaceholderData).SourcePlaceholderData;
                }
            }

            return placeholderData.PlaceholderType == Meldanix.Common.Core.DocumentComposition.PlaceholderType.Prompt || 
                     placeholderData.PlaceholderType == Meldanix.Common.Core.DocumentComposition.PlaceholderType.Token;
        }

        /// <summary>
        /// A namespace manager over the request XML's name table that knows the prefixed namespaces
        /// declared on its document element.
        /// </summary>
        public static System.Xml.XmlNamespaceManager CreateXmlNamespaceManager(System.Xml.XPath.XPathNavigator navigator)
        {
            // The manager shares the navigator's name table, so prefixes and names are compared as
            // the same atomized strings used in the document.
            var namespaceManager = new System.Xml.XmlNamespaceManager(navigator.NameTable);
            // Working on a clone leaves the caller's navigator where it was.
            var root = navigator.Clone();
            root.MoveToRoot();
            if (root.MoveToFirstChild())
            {
                // Local scope returns only declarations made on the document element itself, so
                // namespaces declared deeper in the tree are not registered.
                foreach (var ns in root.GetNamespacesInScope(System.Xml.XmlNamespaceScope.Local))
                {
                    // The default namespace has an empty key and is skipped. XPath 1.0 queries
                    // need a prefix to reach elements in it.
                    if (!string.IsNullOrEmpty(ns.Key))
                    {
                        namespaceManager.AddNamespace(ns.Key, ns.Value);
                    }
                }
            }

            return namespaceManager;
        }
    }
}
