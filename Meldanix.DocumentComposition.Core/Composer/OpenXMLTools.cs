using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Meldanix.DocumentComposition.Core.Composer {
    public static class OpenXMLTools {
        private const string RelationshipsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        public static PlaceholderDataList GetPlaceholderDataList(Modules.Module module, Common.Core.DocumentComposition.DocumentRequestInfo requestInfo, WordprocessingDocument templateDocument, long templateID, PlaceholderCache cache) { throw new NotImplementedException(); }
        public static Fragment GetFragmentOrRepeater(WordprocessingDocument templateDocument, long placeholderID, PlaceholderDataList placeholderDataList, bool keepSourceStyles, Common.Core.DocumentComposition.ContentControlType contentControlType, bool allowInActiveRepeaters, bool exclusiveEdit) { throw new NotImplementedException(); }
        /// <summary>
        /// True for the content element of a content control (block, run, cell or row level).
        /// </summary>
        public static bool IsSdtContent(OpenXmlElement element) =>
            element is SdtContentBlock || element is SdtContentRun || element is SdtContentCell || element is SdtContentRow;
        /// <summary>
        /// True when the placeholder is a block-level content control, which holds whole paragraphs.
        /// </summary>
        public static bool IsParagraphLevel(OpenXmlElement node) => node is SdtBlock;
        /// <summary>
        /// Replaces every content control in the document by its content; true when any was removed.
        /// Inner controls go first, so their content moves out through the outer ones.
        /// </summary>
        public static bool RemoveContentControlWrappers(Document document) {
            var removed = false;
            foreach (var sdt in document.Descendants<SdtElement>().Reverse().ToList()) {
                var content = sdt.ChildElements.FirstOrDefault(IsSdtContent);
                if (content != null) {
                    foreach (var child in content.ChildElements.ToList()) {
                        child.Remove();
                        sdt.InsertBeforeSelf(child);
                    }
                }
                sdt.Remove();
                removed = true;
            }
            return removed;
        }
        public static Fragment CreateFragment(OpenXmlElement source, Styles stylePartNodes, Numbering numberingPartNodes, PlaceholderDataList placeholderDataList, WordprocessingDocument document,
            IEnumerable<HyperlinkRelationship> hyperlinkRelationships = null, bool rebuild = false, bool arg8 = false, bool arg9 = false, bool arg10 = false) { throw new NotImplementedException(); }
        /// <summary>
        /// The placeholders ("ob." content controls) of a part, in document order.
        /// </summary>
        public static List<PlaceholderNode> GetPlaceholders(OpenXmlPart part) => GetPlaceholders(part.RootElement);

        /// <summary>
        /// The placeholders ("ob." content controls) under an element, in document order.
        /// </summary>
        public static List<PlaceholderNode> GetPlaceholders(OpenXmlElement element) =>
            element.Descendants<SdtElement>().Select(sdt => new PlaceholderNode(sdt)).Where(node => node.IsOBContentControl).ToList();

        /// <summary>
        /// The tag text of a content control; null for any other element or an untagged control.
        /// </summary>
        public static string GetTagString(this OpenXmlElement node) =>
            node is SdtElement ? node.GetFirstChild<SdtProperties>()?.GetFirstChild<Tag>()?.Val?.Value : null;
        /// <summary>
        /// The styles of the style part that the node uses (paragraph, run and table styles), with the
        /// styles they are based on or linked to; copies, in the style part's order.
        /// </summary>
        public static Styles GetReferencedStyles(OpenXmlElement documentNode, Styles stylePartNodes) {
            var ids = new HashSet<string>(documentNode.Descendants<ParagraphStyleId>().Select(e => e.Val?.Value)
                .Concat(documentNode.Descendants<RunStyle>().Select(e => e.Val?.Value))
                .Concat(documentNode.Descendants<TableStyle>().Select(e => e.Val?.Value))
                .Where(id => id != null));
            var styles = stylePartNodes.Elements<Style>().Where(st => st.StyleId?.Value != null)
                .GroupBy(st => st.StyleId.Value).ToDictionary(g => g.Key, g => g.First());
            var pending = new Stack<string>(ids);
            while (pending.Count > 0) {
                if (!styles.TryGetValue(pending.Pop(), out var style)) {
                    continue;
                }
                foreach (var next in new[] { style.BasedOn?.Val?.Value, style.LinkedStyle?.Val?.Value }) {
                    if (next != null && ids.Add(next)) {
                        pending.Push(next);
                    }
                }
            }
            var referenced = new Styles();
            foreach (var style in stylePartNodes.Elements<Style>().Where(st => st.StyleId?.Value != null && ids.Contains(st.StyleId.Value))) {
                referenced.Append(style.CloneNode(true));
            }
            return referenced;
        }

        /// <summary>
        /// The numbering instances the node's paragraphs use and the abstract numberings behind them;
        /// copies, abstract numberings first as numbering.xml requires.
        /// </summary>
        public static Numbering GetReferencedNumberingStyles(OpenXmlElement documentNode, Numbering numberingPartNodes) {
            var numIds = new HashSet<int>(documentNode.Descendants<NumberingId>().Where(e => e.Val != null).Select(e => e.Val.Value));
            var instances = numberingPartNodes.Elements<NumberingInstance>()
                .Where(num => num.NumberID != null && numIds.Contains(num.NumberID.Value)).ToList();
            var abstractIds = new HashSet<int>(instances.Select(num => num.AbstractNumId?.Val).Where(v => v != null).Select(v => v.Value));
            var referenced = new Numbering();
            foreach (var abstractNum in numberingPartNodes.Elements<AbstractNum>()
                .Where(an => an.AbstractNumberId != null && abstractIds.Contains(an.AbstractNumberId.Value))) {
                referenced.Append(abstractNum.CloneNode(true));
            }
            foreach (var instance in instances) {
                referenced.Append(instance.CloneNode(true));
            }
            return referenced;
        }
        public static bool InsertRepeatingPlaceholders(PlaceholderDataList placeholderDataList, List<PlaceholderNode> placeholders, RepeatingPlaceholderData scopedRepeater) { throw new NotImplementedException(); }
        public static Fragment CreateRepeatingTableRowFragment(OpenXmlElement source, Styles stylePartNodes, Numbering numberingPartNodes, PlaceholderDataList placeholderDataList, WordprocessingDocument document, bool arg6, bool arg7) { throw new NotImplementedException(); }
        /// <summary>
        /// The placeholders of all the fragment's nodes, in fragment order.
        /// </summary>
        public static PlaceholderNodeList GetPlaceholderNodes(Fragment fragment) {
            var nodes = new PlaceholderNodeList();
            foreach (var compositeNode in fragment) {
                if (compositeNode.DocumentNode == null) {
                    continue;
                }
                if (compositeNode.DocumentNode is SdtElement) {
                    var self = new PlaceholderNode(compositeNode.DocumentNode);
                    if (self.IsOBContentControl) {
                        nodes.Add(self);
                    }
                }
                nodes.AddRange(GetPlaceholders(compositeNode.DocumentNode));
            }
            return nodes;
        }
        /// <summary>
        /// The image parts of the document's main part.
        /// </summary>
        public static List<ImagePart> ExtractImages(WordprocessingDocument document) => document.MainDocumentPart.ImageParts.ToList();
        public static object InsertFragmentAsPlainText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { throw new NotImplementedException(); }
        public static object InsertFragmentAsPlainText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7) { throw new NotImplementedException(); }
        public static object InsertFormattedText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { throw new NotImplementedException(); }
        public static object InsertFormattedText(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6, object arg7) { throw new NotImplementedException(); }
        public static object InsertNewTable(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object InsertTable(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object InsertRepeatingTable(object arg1, object arg2) { throw new NotImplementedException(); }
        /// <summary>
        /// Removes the placeholder's content control, content and all, from the document.
        /// </summary>
        public static void DeletePlaceholder(PlaceholderNode placeholderNode) => placeholderNode?.OpenXmlNode?.Remove();
        public static List<HeaderPart> GetHeaderParts(WordprocessingDocument document) => document.MainDocumentPart.HeaderParts.ToList();
        public static List<FooterPart> GetFooterParts(WordprocessingDocument document) => document.MainDocumentPart.FooterParts.ToList();
        public static object RemoveFragmentNodes(object arg1, bool arg2) { throw new NotImplementedException(); }
        /// <summary>
        /// Deletes the main part's image parts that no relationship attribute of its document names.
        /// </summary>
        public static void RemoveUnreferencedImages(WordprocessingDocument document, MainDocumentPart documentPart) {
            var referenced = new HashSet<string>(documentPart.Document.Descendants()
                .SelectMany(e => e.GetAttributes())
                .Where(a => a.NamespaceUri == RelationshipsNamespace)
                .Select(a => a.Value));
            foreach (var imagePart in documentPart.ImageParts.ToList()) {
                if (!referenced.Contains(documentPart.GetIdOfPart(imagePart))) {
                    documentPart.DeletePart(imagePart);
                }
            }
        }
        /// <summary>
        /// Marks spelling and grammar as not yet checked, so Word proofs the composed text again.
        /// </summary>
        public static void MarkProofStateAsDirty(WordprocessingDocument document, MainDocumentPart documentPart) {
            var settings = (documentPart.DocumentSettingsPart ?? document.MainDocumentPart.DocumentSettingsPart)?.Settings;
            if (settings == null) {
                return;
            }
            var proofState = settings.GetFirstChild<ProofState>();
            if (proofState == null) {
                proofState = new ProofState();
                settings.AddChild(proofState, false);
            }
            proofState.Spelling = ProofingStateValues.Dirty;
            proofState.Grammar = ProofingStateValues.Dirty;
        }
        /// <summary>
        /// Makes the document read-only: enforced protection that allows no editing.
        /// </summary>
        public static void AddDocumentProtection(DocumentSettingsPart documentSettingsPart) {
            var settings = documentSettingsPart.Settings ?? (documentSettingsPart.Settings = new Settings());
            settings.RemoveAllChildren<DocumentProtection>();
            settings.AddChild(new DocumentProtection {
                Edit = DocumentProtectionValues.ReadOnly,
                Enforcement = OnOffValue.FromBoolean(true)
            }, false);
        }
        public static bool IsRepeatingTableContentControl(this PlaceholderNode placeholderNode) { throw new NotImplementedException(); }
        public static bool IsRepeatingTableInstance(this PlaceholderNode placeholderNode) { throw new NotImplementedException(); }
        /// <summary>
        /// True for a table row, which a repeating row fragment is built from.
        /// </summary>
        public static bool IsTableRow(this OpenXmlElement element) => element is TableRow;
        /// <summary>
        /// Puts the text in the placeholder's place, in the placeholder's run style: a run for a
        /// run-level control, a paragraph for a block-level one, and the cell's only paragraph for
        /// a cell. Line breaks in the text become breaks in the run.
        /// </summary>
        public static void InsertPlainText(PlaceholderNode placeholderNode, string text, bool testing, Comments comments = null) {
            var node = placeholderNode.OpenXmlNode;
            var run = new Run();
            var runProperties = placeholderNode.RunProperties;
            if (runProperties != null) {
                run.AppendChild((RunProperties)runProperties.CloneNode(true));
            }
            var lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            for (var i = 0; i < lines.Length; i++) {
                if (i > 0) {
                    run.AppendChild(new Break());
                }
                run.AppendChild(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            if (node is TableCell cell) {
                var cellProperties = cell.TableCellProperties;
                cell.RemoveAllChildren();
                if (cellProperties != null) {
                    cell.AppendChild(cellProperties);
                }
                cell.AppendChild(new Paragraph(run));
                return;
            }
            OpenXmlElement replacement = run;
            if (node is SdtBlock) {
                replacement = new Paragraph(run);
            }
            else if (node is SdtCell) {
                replacement = new TableCell(new Paragraph(run));
            }
            node.InsertBeforeSelf(replacement);
            node.Remove();
        }
        public static object InsertBase64Image(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        /// <summary>
        /// Puts a barcode image in the placeholder's place: the bitmap goes in as PNG, the way an
        /// image placeholder's base64 value does.
        /// </summary>
        public static void InsertBarCodeImage(this PlaceholderNode placeholderNode, System.Drawing.Bitmap barcode, OpenXmlPart documentPart) {
            using (var stream = new System.IO.MemoryStream()) {
                barcode.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                InsertBase64Image(placeholderNode, Convert.ToBase64String(stream.ToArray()), documentPart);
            }
        }
    }
}
