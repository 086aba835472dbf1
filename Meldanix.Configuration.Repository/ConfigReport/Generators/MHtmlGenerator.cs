/*
 * Renders a configuration report as a single MHTML message: an HTML page with its images packed in
 * as MIME parts. The report driver calls Initialize first, then for each item the heading,
 * setting, nested-item and placeholder callbacks and ProcessItemFooter, and ReportFinished last.
 * Setting callbacks add rows to a tree of HTMLTable objects reached through _tableStack. A section
 * pushes a nested table and its end pops it, and the footer renders the tree into _htmlPage. Image
 * bytes are gathered along the way in dictionaries keyed by the name each img tag uses, and
 * ReportFinished writes the page as quoted-printable followed by one base64 part per image.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Meldanix.Configuration.Repository.ConfigReport.Generators
{
    public class MHtmlGenerator : IGenerator
    {
        /// <summary>
        /// In-memory table whose rows and cells are filled in first and turned into markup only
        /// when ToHtml is called, so nested section tables can keep growing after their parent row
        /// has been added.
        /// </summary>
        private class HTMLTable
        {
            private List<HTMLTableRow> _rowList = new List<HTMLTableRow>();

            public HTMLTableRow AddRow()
            {
                HTMLTableRow row = new HTMLTableRow();
                _rowList.Add(row);
                return row;
            }

            /// <summary>
            /// Recurses into cells that hold an inner table, so a whole nest of sections comes out
            /// as nested table elements; top alignment keeps a name cell level with the top of a
            /// taller neighbouring cell.
            /// </summary>
            public string ToHtml()
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("<table>");
                foreach (HTMLTableRow row in _rowList)
                {
                    sb.Append("<tr>");

                    foreach (HTMLTableCell cell in row.Cells)
                    {
                        sb.Append("<td style=\"vertical-align:top\">");

                        // A cell holds either text or an inner table, depending on which
                        // constructor built it; a cell built with null text renders as an empty
                        // td.
                        if (cell.Contents != null)
                            sb.Append(cell.Contents);
                        else if (cell.InnerTable != null)
                            sb.Append(cell.InnerTable.ToHtml());

                        sb.Append("</td>");
                    }

                    sb.Append("</tr>");
                }

                sb.AppendLine("</table>");

                return sb.ToString();
            }
        }

        private class HTMLTableRow
        {
            private List<HTMLTableCell> _cellList = new List<HTMLTableCell>();

            public IList<HTMLTableCell> Cells
            {
                get { return _cellList; }
            }
        }

        private class HTMLTableCell
        {
            public HTMLTableCell(string contents)
            {
                this.Contents = contents;
            }

            public HTMLTableCell(HTMLTable innerTable)
            {
                this.InnerTable = innerTable;
            }

            /// <summary>
            /// Ready-made HTML, already encoded by the paragraph helpers, which ToHtml appends
            /// without escaping.
            /// </summary>
            public string Contents
            {
                get;
                private set;
            }

            public HTMLTable InnerTable
            {
                get;
                private set;
            }
        }

        private StringBuilder _report;
        private StringBuilder _htmlPage;
        /// <summary>
        /// True once the document title block is out, or from the start when the options disable
        /// the header, so that block is written at most once per report.
        /// </summary>
        private bool _docHeadingWritten;
        private Func<long, byte[]> _fnGetImageData;
        private Func<byte[]> _fnHeadingImage;
        private ConfigReportOptions _options;
        /// <summary>
        /// The top entry is the table that setting rows go into: either the item's root table or
        /// the innermost open section's table.
        /// </summary>
        private Stack<HTMLTable> _tableStack;
        private IConfigReportItem _rootItem;
        /// <summary>
        /// Icon bytes keyed by image id and fetched once per id through _fnGetImageData; each entry
        /// becomes a MIME part named img plus the id in lowercase hex plus .png.
        /// </summary>
        private Dictionary<long, byte[]> _imageId2Data;
        private byte[] _headingImageData;
        /// <summary>
        /// Placeholder images keyed by a fresh GUID string; each one becomes a PNG part named
        /// img{guid}.png.
        /// </summary>
        private Dictionary<string, ImageSource> _id2PlaceholderImageSource;
        private Encoding _encoding;

        public MHtmlGenerator(Func<long, byte[]> fnGetImageData, Func<byte[]> fnHeadingImage, Encoding encoding)
        {
            _fnGetImageData = fnGetImageData;
            _fnHeadingImage = fnHeadingImage;
            _encoding = encoding;
        }

        /// <summary>
        /// _report is built only in ReportFinished, so reading this before then throws
        /// NullReferenceException; HtmlPage is usable from Initialize on.
        /// </summary>
        public string Report
        {
            get { return _report.ToString(); }
        }

        public string HtmlPage
        {
            get { return _htmlPage.ToString(); }
        }

        /// <summary>
        /// Resets all per-report state and opens the HTML page with its style block and a title
        /// taken from the root item's display name; the body is left open for the callbacks to
        /// fill.
        /// </summary>
        void IGenerator.Initialize(ConfigReportOptions options, IConfigReportItem rootItem)
        {
            _options = options;
            _rootItem = rootItem;
            _docHeadingWritten = !options.IncludeHeader;

            _tableStack = new Stack<HTMLTable>();
            _imageId2Data = new Dictionary<long, byte[]>();
            _id2PlaceholderImageSource = new Dictionary<string, ImageSource>();

            _htmlPage = new StringBuilder();
            _htmlPage.AppendLine("<html><head><style>");
            _htmlPage.AppendLine("* {");
            _htmlPage.AppendLine("font-size: 10pt;");
            _htmlPage.AppendLine(" font-family: Helvetica, Arial, Verdana, Lucida Console; Courier New");
            _htmlPage.AppendLine("}");
            _htmlPage.AppendLine("td {");
            _htmlPage.AppendLine("padding:3px;");
            _htmlPage.AppendLine("}");
            _htmlPage.AppendLine("table {");
            _htmlPage.AppendLine("margin-left:10px;");
            _htmlPage.AppendLine("border-collapse:collapse");
            _htmlPage.AppendLine("}");
            _htmlPage.AppendLine("</style>");

            _htmlPage.AppendFormat("<title>{0}</title>", _rootItem.DisplayName);

            _htmlPage.AppendLine("</head><body>");
        }

        /// <summary>
        /// Closes the page and wraps it in a MIME multipart/related envelope. The HTML part comes
        /// first with Content-Location MainPage.htm. Each later part follows a boundary line and
        /// names a Content-Location equal to an img src used in the page, and that match is how
        /// viewers pair each image with its tag.
        /// </summary>
        void IGenerator.ReportFinished()
        {
            _htmlPage.AppendLine("</body></html>");

            _report = new StringBuilder();
            _report.AppendLine("From: \"Saved by OnBase Studio\"");
            _report.AppendLine(string.Format("Subject: {0}", _rootItem.DisplayName));
            _report.AppendLine(string.Format("Date: {0}", DateTime.Now.ToString("r")));
            _report.AppendLine("MIME-Version: 1.0");
            _report.AppendLine("Content-Type: multipart/related;");
            _report.AppendLine("        type=\"text/html\";");
            _report.AppendLine("        boundary=\"----=_NextPart_000_0000_01CDC3FC.1E25C8A0\"");
            _report.AppendLine();
            _report.AppendLine("This is a multi-part message in MIME format.");
            _report.AppendLine();
            _report.AppendLine("------=_NextPart_000_0000_01CDC3FC.1E25C8A0");
            _report.AppendLine("Content-Type: text/html;");
            _report.AppendLine("    charset=\"utf-8\"");
            _report.AppendLine("Content-Transfer-Encoding: quoted-printable");
            _report.AppendLine("Content-Location: MainPage.htm");
            _report.AppendLine();

            // The page is encoded with _encoding and then as quoted-printable, so every output
            // line stays within that transfer encoding's 76-character limit.
            _report.Append(ConvertToQuotedPrintable(_htmlPage.ToString(), _encoding));
            _report.AppendLine();
            _report.AppendLine();

            // Set only when the root heading was written and a heading image callback was
            // supplied.
            if (_headingImageData != null)
            {
                _report.AppendLine("------=_NextPart_000_0000_01CDC3FC.1E25C8A0");
                _report.Append(CreateMimeSectionForHeading(_headingImageData));
                _report.AppendLine();
            }

            foreach (KeyValuePair<long, byte[]> pair in _imageId2Data)
            {
                _report.AppendLine("------=_NextPart_000_0000_01CDC3FC.1E25C8A0");

                _report.Append(CreateMimeSectionForImage(pair.Key, pair.Value));
                _report.AppendLine();
            }
            foreach (KeyValuePair<string, ImageSource> pair in _id2PlaceholderImageSource)
            {
                _report.AppendLine("------=_NextPart_000_0000_01CDC3FC.1E25C8A0");

                _report.Append(CreateMimeSectionForImage(pair.Key, pair.Value));
                _report.AppendLine();
            }

            // The boundary followed by two hyphens closes the multipart body.
            _report.AppendLine("------=_NextPart_000_0000_01CDC3FC.1E25C8A0--");
            _report.AppendLine();
        }

        #region Heading

        /// <summary>
        /// The first heading for the root item becomes the centred document title block: the name,
        /// the localized report caption, the current time and an optional heading image. Every
        /// other heading, including the root's when the header is disabled, becomes a numbered item
        /// line, but only when IncludeChildHeaders is set.
        /// </summary>
        void IGenerator.ProcessItemHeading(ReportItemInfo itemInfo)
        {
            if ((_docHeadingWritten == false) && (_rootItem == itemInfo.Item))
            {
                _htmlPage.AppendLine(CreateDocumentHeading1Paragraph(this._rootItem.DisplayName,
                                                                      Strings.GetString("STR_CONFIGURATION_REPORT")));
                _htmlPage.AppendLine(CreateDocumentHeading2Paragraph(System.DateTime.Now.ToString()));

                if (_fnHeadingImage != null)
                {
                    // The bytes are kept until ReportFinished, and the img tag refers to them by
                    // the fixed name heading.png.
                    _headingImageData = _fnHeadingImage();
                    _htmlPage.AppendLine("<center><img src=\"heading.png\"></center>");
                }

                _htmlPage.AppendLine("<br><br>");

                _docHeadingWritten = true;
            }
            else if (_options.IncludeChildHeaders)
            {
                // Example: heading number [1,3,2] prints as "3.2. " because BuildHeadingNumber
                // drops the root's level.
                _htmlPage.AppendLine(CreateHeading1Paragraph(BuildHeadingNumber(itemInfo.HeadingNumber),
                                                              itemInfo.Item.ItemType,
                                                              itemInfo.Item as ISmallImage,
                                                              itemInfo.Item.DisplayName));
            }
        }

        #endregion Heading

        #region Item Body

        /// <summary>
        /// Renders the item's collected rows into the page, then clears the stack so the next item
        /// starts with a fresh root table. When section begin and end calls are balanced, only the
        /// root table is left here; Stack.First yields the top entry, which is then that root, and
        /// its nested tables come out through it.
        /// </summary>
        void IGenerator.ProcessItemFooter(ReportItemInfo itemInfo)
        {
            if (_tableStack.Count > 0)
                _htmlPage.AppendLine(_tableStack.First().ToHtml());

            _tableStack.Clear();
        }

        #endregion Item Body

        #region Nested Item

        /// <summary>
        /// Points the reader to the heading where this item was already reported. The item's
        /// position among its parents, plus one, gives how many levels of its heading number lead
        /// to that earlier occurrence. Example: parents [Root, A, B] with the item equal to A give
        /// IndexOf 1, so two levels such as [1,4] are kept and print as "4. ". If the item is not
        /// among its parents, IndexOf returns -1, no levels are kept and the number prints as a
        /// lone space.
        /// </summary>
        void IGenerator.ProcessNestedItem(ReportItemInfo nestedItemInfo)
        {
            List<IConfigReportItem> parents = nestedItemInfo.ParentItems.ToList();
            int parentCount = parents.IndexOf(nestedItemInfo.Item) + 1;

            List<long> headingNumber = new List<long>();

            for (int i = 0; i < parentCount; i++)
                headingNumber.Add(nestedItemInfo.HeadingNumber.ElementAt(i));

            _htmlPage.AppendLine("<p>" + Strings.GetString("STR_ITEM_IS_NESTED") + "<br>");
            _htmlPage.AppendLine(Strings.GetString("STR_SEE_PARAM_TO_VIEW_CONFIG", BuildHeadingNumber(headingNumber)) +
                                 "</p>");
        }

        #endregion Nested Item

        #region Settings

        #region CheckBox

        /// <summary>
        /// Two-cell row: the name followed by a colon, then the localized yes or no text.
        /// </summary>
        void IGenerator.ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting,
                                                ConfigReportSetting[] settingList)
        {
            HTMLTable tbl = GetCurrentTable();
            HTMLTableRow row = tbl.AddRow();

            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Name + ": ")));
            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.IsChecked
                                                                        ? Strings.GetString("STR_RC_YES")
                                                                        : Strings.GetString("STR_RC_NO"))));
        }

        #endregion CheckBox

        #region Name / Value

        void IGenerator.ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting,
                                                     ConfigReportSetting[] settingList)
        {
            HTMLTable tbl = GetCurrentTable();
            HTMLTableRow row = tbl.AddRow();

            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Name + ": ")));
            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Value)));
        }

        #endregion Name / Value

        #region List

        void IGenerator.ProcessListSetting(ConfigReportSettingList setting, ConfigReportSetting[] settingList)
        {
            HTMLTable tbl = GetCurrentTable();
            HTMLTableRow row = tbl.AddRow();

            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Name + ": ")));
            // All list items go into one paragraph in the value cell, separated by line breaks.
            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Items.ToArray())));
        }

        #endregion List

        #region Table

        /// <summary>
        /// Builds a standalone table with a bold header row and one row per value array, then
        /// places it as a nested table in the value cell of a new row. It is not pushed on the
        /// stack, so later settings still go to the current table.
        /// </summary>
        void IGenerator.ProcessTableSetting(ConfigReportSettingTable setting, ConfigReportSetting[] settingList)
        {
            HTMLTable tbl = new HTMLTable();
            HTMLTableRow headerRow = tbl.AddRow();

            foreach (string text in setting.ColumnNames)
            {
                string data = CreateNormalParagraph(text);
                // The paragraph is encoded first and only then wrapped in bold tags, so those tags
                // stay markup.
                headerRow.Cells.Add(new HTMLTableCell("<b>" + data + "</b>"));
            }

            foreach (string[] parms in setting.ColumnValues)
            {
                HTMLTableRow dataRow = tbl.AddRow();

                foreach (string s in parms)
                    dataRow.Cells.Add(new HTMLTableCell(CreateNormalParagraph(s)));
            }

            HTMLTableRow row = GetCurrentTable().AddRow();
            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Name)));
            row.Cells.Add(new HTMLTableCell(tbl));
        }

        #endregion Table

        #region SectionBegin

        /// <summary>
        /// Adds a row holding the section name and an empty nested table, then makes that table
        /// current, so settings up to the matching end call land inside it. Rows added to it later
        /// still appear because the row holds the table object itself, not its rendered HTML.
        /// </summary>
        void IGenerator.ProcessSectionSettingBegin(ConfigReportSettingSection setting,
                                                    ConfigReportSetting[] settingList)
        {
            HTMLTable innerTbl = new HTMLTable();
            HTMLTableRow row = GetCurrentTable().AddRow();
            row.Cells.Add(new HTMLTableCell(CreateNormalParagraph(setting.Name)));
            row.Cells.Add(new HTMLTableCell(innerTbl));

            _tableStack.Push(innerTbl);
        }

        #endregion SectionBegin

        #region SectionEnd

        void IGenerator.ProcessSectionSettingEnd(ConfigReportSettingSection setting,
                                                  ConfigReportSetting[] settingList)
        {
            // Returns to the enclosing table. Begin and end calls must pair up, because Pop on an
            // empty stack throws InvalidOperationException.
            _tableStack.Pop();
        }

        #endregion SectionEnd

        #endregion Settings

        #region Custom Placeholders

        /// <summary>
        /// Does nothing when there is no callback or when the callback returns no images; otherwise
        /// all returned images go into one single-cell row.
        /// </summary>
        void IGenerator.ProcessCustomPlaceholder(IConfigReportItem reportItem,
                                                  ConfigReportSettingCustomPlaceholder setting,
                                                  ConfigReportSetting[] settingList)
        {
            if (_options.CustomPlaceholderCallback != null)
            {
                ImageSource[] images = _options.CustomPlaceholderCallback(reportItem, setting).ToArray();

                if (images.Length > 0)
                {
                    // The pictures go into a row of the current table, so rows already collected
                    // for this item and any open section stay in place.
                    StringBuilder sbImages = new StringBuilder();

                    foreach (ImageSource source in images)
                    {
                        // A new GUID per image keeps the names unique, so the dictionary Add never
                        // meets a duplicate key and each tag matches exactly one MIME part written
                        // in ReportFinished.
                        string id = Guid.NewGuid().ToString();
                        // Width and Height come from the ImageSource itself, so each picture is
                        // shown at its own size.
                        sbImages.AppendFormat("<img width=\"{0}\" height=\"{1}\" " +
                                              "src=\"img{2}.png\">", source.Width, source.Height, id);

                        _id2PlaceholderImageSource.Add(id, source);
                    }

                    GetCurrentTable().AddRow().Cells.Add(new HTMLTableCell(sbImages.ToString()));
                }
            }
        }

        #endregion Custom Placeholders

        #region Document Paragraphs

        /// <summary>
        /// Joins every level after the first, adding a dot after each and a space at the end.
        /// Example: [1,2,5] gives "2.5. ", and a root-only [1] gives " ".
        /// </summary>
        private string BuildHeadingNumber(IEnumerable<long> headings)
        {
            StringBuilder sb = new StringBuilder();

            foreach (long l in headings.Skip(1)) //--Skip over root item.
                sb.AppendFormat("{0}.", l);

            sb.Append(" ");

            return sb.ToString();
        }

        /// <summary>
        /// Each heading is encoded and put on its own line, with a br after every heading whose
        /// text differs from the last heading's.
        /// </summary>
        private string CreateDocumentHeading1Paragraph(params string[] headings)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<h1><center><p>");

            foreach (string s in headings)
            {
                sb.AppendLine(HtmlEncode(s));
                if (headings.Last() != s)
                    sb.AppendLine("<br>");
            }

            sb.AppendLine("</p></center></h1>");

            return sb.ToString();
        }

        private string CreateDocumentHeading2Paragraph(string heading)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<h2><center><p>");
            sb.AppendLine(HtmlEncode(heading));
            sb.AppendLine("</p></center></h2>");

            return sb.ToString();
        }

        private string CreateHeading1Paragraph(string headingNumber,
                                                string itemType,
                                                ISmallImage smallImage,
                                                string heading)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<b><p>");

            sb.Append(HtmlEncode(headingNumber));

            sb.Append(HtmlEncode(itemType + ": "));

            // The icon is shown only when icons are enabled, a fetch function exists and the item
            // has a nonzero small image id; otherwise the line has no icon.
            if ((_options.IncludeItemsIcons) && (_fnGetImageData != null) && (smallImage != null) &&
                (smallImage.SmallImageID != 0))
            {
                sb.Append(CreateImageHtmlTag(smallImage.SmallImageID, 16, 16));
                sb.Append("&nbsp;");
            }

            sb.Append(HtmlEncode(heading));
            sb.AppendLine("</p></b>");

            return sb.ToString();
        }

        /// <summary>
        /// Encodes each text and joins them all in one p element, adding a br after each text that
        /// differs from the last one; HtmlEncode also turns embedded newlines into br.
        /// </summary>
        private string CreateNormalParagraph(params string[] text)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<p>");

            foreach (String w in text)
            {
                sb.Append(HtmlEncode(w));
                if (text.Last() != w)
                    sb.Append("<br>");
            }

            sb.AppendLine("</p>");

            return sb.ToString();
        }

        #endregion Document Paragraphs

        #region Support

        /// <summary>
        /// Fetches the image bytes only the first time an id is seen. A null result is not stored,
        /// so the tag is still written but no MIME part is produced for it.
        /// </summary>
        private string CreateImageHtmlTag(long imageId, long width, long height)
        {
            if (_imageId2Data.ContainsKey(imageId) == false)
            {
                byte[] imageData = _fnGetImageData(imageId);

                if (imageData != null)
                    _imageId2Data.Add(imageId, imageData);
            }

            // The id is written in lowercase hex, the same {0:x} form used for the MIME part's
            // Content-Location. Example: id 255 gives imgff.png.
            return string.Format("<img width=\"{0}\" height=\"{1}\" src=\"img{2:x}.png\">", width, height, imageId);
        }

        /// <summary>
        /// Works in two passes. First, each byte of the encoding's preamble (if it has one) and of
        /// the encoded HTML becomes either a literal character or an =XX escape. Then the result is
        /// cut into lines of at most 74 characters, each ended with "=" as a soft line break.
        /// </summary>
        private string ConvertToQuotedPrintable(string html, Encoding encoding)
        {
            StringBuilder sbEncoded = new StringBuilder();

            foreach (byte b in encoding.GetPreamble().Concat(encoding.GetBytes(html)))
            {
                // Escapes control bytes, the equals sign itself (61) and every byte above 126. CR
                // and LF are control bytes, so the HTML's own line breaks survive only as =0D=0A.
                // Example: the UTF-8 bytes C3 A9 become "=C3=A9".
                if ((b < 32) || (b == 61) || (b > 126))
                    sbEncoded.AppendFormat("={0:X2}", b);
                else
                    sbEncoded.Append((char)b);
            }

            string temp = sbEncoded.ToString();
            sbEncoded = new StringBuilder();

            for (int curPos = 0; curPos < temp.Length; )
            {
                // 74 characters plus the trailing "=" make 75, inside quoted-printable's
                // 76-character line limit.
                int lineLength = Math.Min(74, temp.Length - curPos);
                string str = temp.Substring(curPos, lineLength);

                if (str.Length > 2)
                {
                    // Keeps an =XX escape from being split across two lines. If "=" is the last
                    // character, the line drops one character; if it is second to last, the line
                    // drops two; either way the escape starts the next line. An "=" three from the
                    // end means the whole escape already fits.
                    if ((str[str.Length - 1] == '=') || (str[str.Length - 2] == '='))
                    {
                        if (str[str.Length - 1] == '=')
                        {
                            lineLength--;
                            str = temp.Substring(curPos, lineLength);
                        }
                        else if (str[str.Length - 2] == '=')
                        {
                            lineLength -= 2;
                            str = temp.Substring(curPos, lineLength);
                        }
                    }
                }

                sbEncoded.Append(str);
                // Every line, including the last, ends with a soft break, so decoding joins all
                // the lines back into the original byte stream without adding any line breaks.
                sbEncoded.AppendLine("=");
                curPos += lineLength;
            }

            return sbEncoded.ToString();
        }

        private string CreateMimeSectionForImage(string imageId, ImageSource imageSource)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // The source must be a BitmapSource, because the cast throws InvalidCastException for
            // any other kind. The image is re-encoded as PNG to match the image/png content type.
            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)imageSource));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);

                StringBuilder sb = new StringBuilder();

                sb.AppendLine("Content-Type: image/png");
                sb.AppendLine("Content-Transfer-Encoding: base64");
                sb.AppendLine(string.Format("Content-Location: img{0}.png", imageId));
                sb.AppendLine();

                // InsertLineBreaks wraps the base64 text every 76 characters, which keeps the MIME
                // body lines short.
                sb.Append(Convert.ToBase64String(stream.ToArray(), Base64FormattingOptions.InsertLineBreaks));
                sb.AppendLine();

                return sb.ToString();
            }
        }

        /// <summary>
        /// Content-Location uses the same lowercase hex form as CreateImageHtmlTag, and that match
        /// lets a viewer pair the part with its tag. The bytes are written exactly as received and
        /// labelled image/png.
        /// </summary>
        private string CreateMimeSectionForImage(long imageId, byte[] imageData)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Content-Type: image/png");
            sb.AppendLine("Content-Transfer-Encoding: base64");
            sb.AppendLine(string.Format("Content-Location: img{0:x}.png", imageId));
            sb.AppendLine();

            sb.Append(Convert.ToBase64String(imageData, Base64FormattingOptions.InsertLineBreaks));
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Pairs with the heading.png img tag that ProcessItemHeading writes.
        /// </summary>
        private string CreateMimeSectionForHeading(byte[] imageData)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Content-Type: image/png");
            sb.AppendLine("Content-Transfer-Encoding: base64");
            sb.AppendLine("Content-Location: heading.png");
            sb.AppendLine();

            sb.Append(Convert.ToBase64String(imageData, Base64FormattingOptions.InsertLineBreaks));
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Creates the item's root table only when a setting first needs a row, so an item with no
        /// rows leaves the stack empty and its footer writes no table.
        /// </summary>
        private HTMLTable GetCurrentTable()
        {
            if (_tableStack.Count > 0)
                return _tableStack.Peek();

            HTMLTable tbl = new HTMLTable();
            _tableStack.Push(tbl);

            return tbl;
        }

        /// <summary>
        /// Ampersands are replaced first so that the entities added by the later replacements are
        /// not escaped again. Newline conversion runs after escaping so the inserted br tags stay
        /// markup. Example: "a&lt;b", a CRLF pair, then "c" becomes "a&amp;lt;b&lt;br&gt;c".
        /// </summary>
        private string HtmlEncode(string text)
        {
            StringBuilder sb = new StringBuilder(text);

            sb.Replace("&", "&amp;");
            sb.Replace("<", "&lt;");
            sb.Replace(">", "&gt;");
            sb.Replace("\"", "&quot;");
            sb.Replace("'", "&apos;");

            // CRLF is handled before a lone LF, so a CRLF pair becomes a single br with no stray
            // carriage return left in front of it.
            sb.Replace("\r\n", "<br>");
            sb.Replace("\n", "<br>");

            return sb.ToString();
        }

        #endregion Support
    }
}
