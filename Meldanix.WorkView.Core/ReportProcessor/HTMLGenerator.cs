/*
 * Renders filter query results as an HTML table. The header row comes from the filter's view
 * attributes. The body then holds either one row per result or, in template mode, a single row of
 * <<...>> placeholders. ToHTML is the entry point: it clears the shared StringBuilder and, while
 * writing headers, fills parallel per-column arrays that appendViewDataHTML reads for every row,
 * so rows can only be rendered after ToHTML has set them up. The first cell of a row can link to
 * the object. InsertDefaultStyleSheets separately injects embedded screen and print CSS into a
 * template.
 */
using Meldanix.Common;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>HTMLGenerator</summary>
    public class HTMLGenerator
    {
        /// <summary>
        /// Shared output buffer, cleared at the start of each ToHTML call.
        /// </summary>
        private StringBuilder _sbHTML;
        private IFilter _filter;
        private IClass _wvClass;
        private string _title;
        private IQueryResults _results;
        private IFilterQuery _query;
        private bool _objPopLinks;
        private bool _upopLinks;
        private string _optionsProps;
        private long _maxResults;
        private ICoreObjectList<IFilterViewAttribute> _filterViewAttributes;
        /// <summary>
        /// Number of body rows written so far; it enforces the row limit and picks the odd/even row
        /// class.
        /// </summary>
        private long _rowCount;
        /// <summary>
        /// The arrays from here to _isODBCExternal run in parallel, indexed by column position in
        /// _filterViewAttributes, and ToHTML reallocates them on every call.
        /// </summary>
        private IAttribute[] _attr;
        private string[] _dataAddress;
        private bool[] _isRelatedAttribute;
        private string[] _columnAlias;
        private bool[] _isODBCExternal;
        /// <summary>
        /// Stays empty unless ToHTML runs with ObjectPop links enabled.
        /// </summary>
        private string _objPopBaseURL = "";
        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>Initializes a new instance of the <see cref="HTMLGenerator" /> class.</summary>
        /// <param name="dataObjectHelper">The data object helper</param>
        /// <param name="results">The query results</param>
        /// <param name="query">The executed query</param>
        /// <param name="maxResults">The maximum number of results to include</param>
        /// <param name="objPopLinks">if set to <c>true</c> include ObjectPop links</param>
        /// <param name="optionsProps">The list props.</param>
        /// <param name="upopLinks">if set to <c>true</c> include Upop links</param>
        public HTMLGenerator(IDataObjectHelper dataObjectHelper, IQueryResults results, IFilterQuery query, long maxResults,
            bool objPopLinks, string optionsProps, bool upopLinks = false)
        {
            _dataObjectHelper = dataObjectHelper;
            _results = results;
            _query = query;
            _objPopLinks = objPopLinks;
            _maxResults = maxResults;
            _optionsProps = optionsProps;
            // Initial capacity only; the builder grows as needed.
            _sbHTML = new StringBuilder(40960);
            _filter = query.Filter;
            _wvClass = _filter.Class;
            _title = _filter.NameLocalized;
            // If the filter view attributes is empty then use the ones in the returned recordset. This will be
            // the case when the user has Saved As with the file geometries changed.
            if (_filter.ViewAttributes.Count == 0)
            {
                _filterViewAttributes = _query.ViewAttributes;
            }
            else
            {
                _filterViewAttributes = _filter.ViewAttributes;
            }

            _upopLinks = upopLinks;
        }

        /// <summary>Used by ReportViewer.aspx</summary>
        /// <param name="templateMode">if set to <c>true</c> enables template mode.</param>
        /// <param name="newStyle">if set to <c>true</c> enables new style.</param>
        /// <returns>System.String.</returns>
        public string ToHTML(bool templateMode = false, bool newStyle = false)
        {
            // Clearing the buffer keeps a repeated call from appending a second table to the
            // first.
            _sbHTML.Length = 0;

            if (_objPopLinks)
            {
                _objPopBaseURL = _dataObjectHelper.LegacyWorkView.Config_WebServerBaseUrl;
            }

            long attId = 0;
            long openClassId = _filter.OpenAsClass;
            long filterClassId = (openClassId > 0) ? openClassId : _wvClass.ID;

            bool associationFilter = _filter.IsAssociation;

            int attCnt = _filterViewAttributes.Count;

            _sbHTML.Append("<table class=\"maintable\">\n");
            // The title cell spans every column; the title is HTML-encoded.
            _sbHTML.AppendFormat("<thead>\n  <tr><td colspan=\"{0}\">\n    <div class=\"reportheader\">{1}</div>\n  </td></tr>\n", attCnt, HttpUtility.HtmlEncode(_title));
            _sbHTML.AppendFormat("  <tr>\n");

            int i = 0;

            _attr = new IAttribute[attCnt];
            _dataAddress = new string[attCnt];
            _isRelatedAttribute = new bool[attCnt];
            _columnAlias = new string[attCnt];
            _isODBCExternal = new bool[attCnt];

            foreach (IFilterViewAttribute fva in _filterViewAttributes)
            {
                string displayName = fva.HeadingNameLocalized;
                // A heading is cut at its last colon unless that colon is the first character, so
                // "Amount:Sum" becomes "Amount".
                int ipos = displayName.LastIndexOf(':');
                if (ipos > 0)
                {
                    displayName = displayName.Substring(0, ipos);
                }
                // Header cells get the classes h1, h2 and so on, one-based.
                _sbHTML.AppendFormat("    <th class=\"h{0}\">{1}</th>\n", i + 1, HttpUtility.HtmlEncode(displayName));
                IAttribute attn = fva.GetAttribute();
                _attr[i] = attn;
                string dAddress = fva.DataAddress;
                _dataAddress[i] = dAddress;
                // A dotted data address marks the column as a related attribute.
                _isRelatedAttribute[i] = dAddress.Contains(".");
                // The alias is the key looked up in each result row, for example "12.34" becomes
                // "_12_34".
                _columnAlias[i] = "_" + dAddress.Replace('.', '_');
                // The external flag is set only for non-stock attributes whose class has one of
                // the four table flags; null or stock attributes keep false.
                if (_attr[i] != null && !_attr[i].IsStockAttribute)
                {
                    _isODBCExternal[i] = _attr[i].Class.IsAnyFlagSet(ClassFlags.ExternalTable) ||
                        _attr[i].Class.IsAnyFlagSet(ClassFlags.HostNamedLogin) ||
                        _attr[i].Class.IsAnyFlagSet(ClassFlags.TableWithForm) ||
                        _attr[i].Class.IsAnyFlagSet(ClassFlags.WindowsSSOTable);

                    if (attId == 0 && openClassId > 0 && _attr[i].RelatedClassID == openClassId)
                    {
                        attId = _attr[i].ID;
                    }
                }
                i++;
            }

            _sbHTML.Append("  </tr>\n</thead>\n\n");
            _sbHTML.Append("<tbody>");

            _rowCount = 0;

            // Template mode writes placeholders only and reads no results.
            if (templateMode)
            {
                appendTemplateHTML(newStyle);
            }
            else
            {
                IViewData viewData;
                // -1 means no limit, and a limit of 0 writes no rows; the loop also ends when the
                // results return null.
                while ((_maxResults == -1 || _rowCount < _maxResults) && (viewData = _results.GetNextViewData()) != null)
                {
                    GenericDataObject resultDataObject = viewData.GetResultDataObject;
                    appendViewDataHTML(resultDataObject);
                    _rowCount++;
                }
            }

            _sbHTML.Append("</tbody>\n");
            _sbHTML.Append("</table>\n");

            return _sbHTML.ToString();
        }

        private void appendViewDataHTML(GenericDataObject gdo)
        {
            // By default the link target is the id in column "_1", parsed as a long.
            long objectId = Convert.ToInt64(gdo["_1"].ToString());
            long attId = 0;
            long openClassId = _filter.OpenAsClass;
            long filterClassId = (openClassId > 0) ? openClassId : _wvClass.ID;
            bool associationFilter = _filter.IsAssociation;

            // For a "Display as class" filter with no base class, the id is taken instead from the
            // association column, for example attribute 42 gives "_42"; if that column is missing
            // the row fails with an exception.
            if (openClassId > 0 && _query.BaseClassID == 0)
            {
                if (attId == 0)
                {
                    attId = _results.AssociationAttributeID;
                }

                object assocObjectIdValue = null;

                string assocObjectIdFieldAlias = "_" + attId;

                if (!gdo.TryGetValue(assocObjectIdFieldAlias, out assocObjectIdValue))
                {
                    throw new Exception(
                        "The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                }

                objectId = Convert.ToInt64(assocObjectIdValue);
            }
            else if (associationFilter && _query.BaseClassID > 0)
            {
                if (attId == 0)
                {
                    attId = _results.AssociationAttributeID;
                }

                object assocObjectIdValue = null;

                string assocObjectIdFieldAlias = "_" + attId;

                if (!gdo.TryGetValue(assocObjectIdFieldAlias, out assocObjectIdValue))
                {
                    assocObjectIdFieldAlias = "_$" + attId;
                    if (!gdo.TryGetValue(assocObjectIdFieldAlias, out assocObjectIdValue))
                    {
                        throw new Exception("Could not find the other side to this Association.");
                    }
                }

                objectId = Convert.ToInt64(assocObjectIdValue);
            }

            // The first row (_rowCount 0) is "oddrow", counting rows from one.
            string rowClass = (_rowCount % 2 == 0) ? "oddrow" : "evenrow";

            _sbHTML.AppendFormat("<tr class=\"{0}\">\n", rowClass);

            int i = 0;

            foreach (IFilterViewAttribute fva in _filterViewAttributes)
            {
                string displayName = fva.HeadingNameLocalized;
                int ipos = displayName.LastIndexOf(':');
                if (ipos > 0)
                {
                    displayName = displayName.Substring(0, ipos);
                }

                string data = "";
                // A value is read unless the column is a related attribute on an external-flagged
                // class; such cells stay empty and render as &nbsp;.
                if ((_attr[i]) == null || !_isRelatedAttribute[i] || !_isODBCExternal[i])
                {
                    object objectAttValue = null;

                    if (gdo.TryGetValue(_columnAlias[i], out objectAttValue))
                    {
                        data = Convert.ToString(objectAttValue);
                        if (_attr[i] != null && _attr[i].Type == AttributeType.Date)
                        {
                            // For date attributes, the time part is removed from the text.
                            data = WorkViewUtility.RemoveTimeStampFromDateString(data);
                        }
                        if (!string.IsNullOrEmpty(data))
                        {
                            int dataLen = data.Length;
                            // A value longer than 258 characters is cut to 255 plus "...", so 300
                            // characters become 258, and a value of 258 or fewer is kept.
                            if (_results.TruncateTextFields && dataLen > 258)
                            {
                                data = data.Substring(0, 255) + "...";
                            }
                        }
                    }
                }

                _sbHTML.AppendFormat("  <td class=\"c{0}\">", i + 1);

                // Only the first column carries the object link.
                if (i == 0)
                {
                    if (_upopLinks)
                    {
                        // Upop links take precedence over ObjectPop links when both are enabled.
                        string doAhref = _dataObjectHelper.LegacyWorkView.Automation_OpenWorkviewObjectByIdAction_GetUri(filterClassId, objectId);
                        _sbHTML.AppendFormat("<a href=\"{0}\">", doAhref);
                    }
                    else if (_objPopLinks)
                    {
                        // The class id is OpenAsClass when it is positive, otherwise the filter's
                        // class, and objectId is the value resolved above.
                        _sbHTML.AppendFormat("<a href=\"{0}/Workview/ObjectPop.aspx?objectId={1}&classID={2}\">", _objPopBaseURL, objectId, filterClassId);
                    }
                }

                if (StringUtils.IsNullOrEmpty(data))
                {
                    // A non-breaking space keeps empty cells visible.
                    _sbHTML.Append("&nbsp;");
                }
                else
                {
                    _sbHTML.Append(HttpUtility.HtmlEncode(data));
                }

                // Closes the anchor opened for the first cell, under the same condition that
                // opened it.
                if (_objPopLinks || _upopLinks)
                {
                    if (i == 0)
                    {
                        _sbHTML.Append("</a>");
                    }
                }

                _sbHTML.Append("</td>\n");

                i++;

            }

            _sbHTML.Append(" </tr>\n");
        }

        private void appendTemplateHTML(bool newStyle = false)
        {
            // The new style prefixes every field placeholder with "@"; the old style marks only
            // the block start and end with "@".
            string streamPrefix = (newStyle == true ? "@" : "");
            if (newStyle == true)
            {
                // The opening marker here must pair with the closing marker written at the end of
                // this method.
                _sbHTML.AppendFormat("\n\n<<Filter: {0} >>\n", _filter.NameLocalized);
            }
            else
            {
                _sbHTML.AppendFormat("\n\n<<@{0}>>\n", _filter.NameLocalized);
            }
            _sbHTML.Append("  <tr class=\"resultRow\">\n");

            int i = 0;

            foreach (IFilterViewAttribute fva in _filterViewAttributes)
            {
                string displayName = fva.HeadingNameLocalized;
                int ipos = displayName.LastIndexOf(':');
                if (ipos > 0)
                {
                    displayName = displayName.Substring(0, ipos);
                }
                _sbHTML.AppendFormat("    <td class=\"c{0}\">", i + 1);

                if (i == 0)
                {
                    if (_upopLinks)
                    {
                        // A <<Upop>> ... <<End>> pair marks where the Upop link goes, wrapping the
                        // first field.
                        _sbHTML.Append("<<Upop>>");
                    }
                    else if (_objPopLinks)
                    {
                        long openClassId = _filter.OpenAsClass;
                        long filterClassId = (openClassId > 0) ? openClassId : _wvClass.ID;
                        // The <<objectid>> placeholder stands in for the object id; the base URL
                        // was set by ToHTML before this call.
                        _sbHTML.AppendFormat("<a href=\"{0}/Workview/ObjectPop.aspx?objectId=<<objectid>>&classID={1}\">",
                            _objPopBaseURL, filterClassId);
                    }
                }

                // The raw data address is converted to its named dotted form for the placeholder.
                string dottedAddress = WorkViewUtility.ConvertToNamedDottedAddress(_dataObjectHelper.ProviderAccess, _query.Session.DataSourceName, fva.DataAddress);
                // With newStyle an address A is written as <<@A>>, otherwise as <<A>>.
                _sbHTML.Append("<<" + streamPrefix + dottedAddress + ">>");

                if (i == 0)
                {
                    if (_upopLinks)
                    {
                        _sbHTML.Append("<<End>>");
                    }
                    else if (_objPopLinks)
                    {
                        _sbHTML.Append("</a>");
                    }
                }

                _sbHTML.Append("</td>\n");

                i++;

            }

            _sbHTML.Append("  </tr>\n");
            // The closing marker matches the opening style chosen at the top.
            if (newStyle == true)
            {
                _sbHTML.Append("<<End>>\n\n");
            }
            else
            {
                _sbHTML.Append("<<@End>>\n\n");
            }
        }

        internal static string InsertDefaultStyleSheets(string sourceTemplate, bool forEmail = false)
        {
            // Both style sheets are embedded resources that are read on every call.
            string defaultCSS = stringFromResource("DefaultStyleSheet.css");
            string defaultPrintCSS = stringFromResource("DefaultPrintStyleSheet.css");

            // Creating an output stringbuilder after the String.Replace calls is going to require more memory, choose
            // memory or speed, or find a method that a spot a hole for the css to be inserted.
            StringBuilder sb = new StringBuilder(sourceTemplate.Length + defaultCSS.Length + defaultPrintCSS.Length + 200);

            // The styles go just after the first "<head" tag, or after "<html" when no head
            // exists; the search is case-sensitive. For "<html><head><title>" they land right
            // after "<head>".
            int ipos = sourceTemplate.IndexOf("<head");
            if (ipos == -1)
            {
                ipos = sourceTemplate.IndexOf("<html");
            }
            if (ipos != -1)
            {
                ipos = sourceTemplate.IndexOf(">", ipos) + 1;
                sb.Append(sourceTemplate.Substring(0, ipos));

                sb.Append("\r\n<style type=\"text/css\" media=\"screen\">");
                sb.Append(defaultCSS);
                sb.Append("\n</style>");

                sb.Append("\r\n<style type=\"text/css\" media=\"print\">");
                sb.Append(defaultPrintCSS);
                sb.Append("\n</style>\n");

                sb.Append(sourceTemplate.Substring(ipos));

                return sb.ToString();

            }

            // A template with neither tag is returned unchanged.
            return sourceTemplate;
        }

        private static string stringFromResource(string resourceName)
        {
            // The resource name is this fixed namespace prefix plus the file name, and the
            // resource is looked up in the assembly that defines ComponentAttributeInfo.
            string resPath = "Meldanix.Common.Core.WorkView.ReportProcessor.StyleSheets." + resourceName;
            var asm = System.Reflection.Assembly.GetAssembly(typeof(ComponentAttributeInfo));
            asm.GetManifestResourceNames();
            // When the resource is missing, GetManifestResourceStream returns null and the
            // StreamReader constructor throws ArgumentNullException.
            using (var sr = new StreamReader(asm.GetManifestResourceStream(resPath)))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
