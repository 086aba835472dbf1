/*
 * Expands report templates into text, HTML or RTF by replacing tags enclosed in "<<" and ">>" with
 * data from a WorkView object, its related objects, filter results, session user details and
 * workflow properties. FilterString sets the context object and the output style, then
 * processSubSection walks the template and hands each tag to appendMacroData, which dispatches on
 * the tag's first character. Block tags starting with '@', '!' or '*' recurse into
 * processSubSection once per object they produce, then call skipSubSection to resume after the
 * matching End tag. The template text, nesting level, current tag position, filter cache and HTML
 * filter settings live in instance fields that these helpers share while a template is processed.
 */
using Meldanix;
using FenteLor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using Meldanix.Common.Core.WorkView;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow.PropertyBags;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Services;
using Legacy = Meldanix.WorkView;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// State for the template in progress is kept in fields read by the recursive helpers, so each
    /// call to FilterString replaces the template, style and nesting level left by the previous
    /// call.
    /// </summary>
    public class ReportManager : IReportManager
    {
        /// <summary>
        /// Starting row limit for '#' filter tables; the "maximumresults" embedded command switches
        /// back to this value when it is turned on.
        /// </summary>
        private static long _defaultMaximumHTMLFilterResults = 1000L;
        /// <summary>
        /// Starting truncation setting for '#' tables; turning "truncatetext" off selects the
        /// negation of this value.
        /// </summary>
        private static bool _defaultTruncateHTMLText = true;
        private ISession _session;
        /// <summary>
        /// Output style, chosen by FilterString from the template content or else left as assigned
        /// through Style; it decides how attribute values are escaped.
        /// </summary>
        private ReportStyle style;
        /// <summary>
        /// Nesting depth of processSubSection calls: each call adds one and each End tag that
        /// closes a section removes one, so a balanced template leaves it at 1.
        /// </summary>
        private int level;
        /// <summary>
        /// Index of the "&lt;&lt;" of the tag being processed; getFilter uses it as the cache key,
        /// so a filter tag reached again inside a loop is resolved only once.
        /// </summary>
        private int currentTagPos = 0;
        /// <summary>
        /// Web server base URL for ObjectPop links, read on first use by getObjPopBaseURL.
        /// </summary>
        private string _objPopBase;
        /// <summary>
        /// Whole template text; every position passed among the helpers is an index into this
        /// string.
        /// </summary>
        private string _template;
        private readonly IDataObjectHelper _dataObjectHelper;
        private IWorkViewUtility _wvUtility;
        /// <summary>
        /// Objects passed to FilterString as a list; only the "&lt;&lt;@@&gt;&gt;" block iterates
        /// them.
        /// </summary>
        private IEnumerable<IObject> wvObjectList;

        private DateTime reportDateTime = DateTime.Now;
        /// <summary>
        /// Maps a tag position to the filter resolved for it, a null result included, for the
        /// lifetime of this instance.
        /// </summary>
        private Hashtable filterHash = new Hashtable();
        /// <summary>
        /// Row cap that '#' tags pass to CreateFilterHTML; embedded "=maximumresults" commands
        /// change it for every later '#' tag.
        /// </summary>
        private long _maximumHTMLFilterResults = _defaultMaximumHTMLFilterResults;
        /// <summary>
        /// Whether '#' tables shorten long text values; changed by "=truncatetext" commands.
        /// </summary>
        private bool _truncateHTMLText = _defaultTruncateHTMLText;

        internal ReportManager(ISession session, IPropertyBagProvider propertyBagProvider, IDataObjectHelper dataObjectHelper)
        {
            _session = session;
            // The session property bag is loaded once here with a refresh policy; "%V" and
            // "%{...}" system tags read workflow property values from it.
            SourceWFPropertyBag = propertyBagProvider.GetSessionPropertyBag(_session, PropertyBagCachePolicy.Refresh);
            _dataObjectHelper = dataObjectHelper;
            _wvUtility = _dataObjectHelper.WorkViewUtility;
        }

        private Legacy.ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;

        public ReportStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Workflow property bag read by "%V" and "%{...}" tags; callers may replace the one loaded
        /// in the constructor.
        /// </summary>
        public IPropertyBag SourceWFPropertyBag { get; set; }
        public ISession Session => _session;
        private string TemplateFileName { get; set; }

        /// <summary>
        /// Context object handed to the filter service when a filter tag is resolved by name;
        /// FilterString sets it before any tag runs.
        /// </summary>
        private object ObjectReferenceForDeterminingContext { get; set; }

        /// <summary>
        /// Take a template from the templates directory of your workview folder and run the template against
        /// passed in workview object and call back for workflow attributes.
        /// </summary>
        /// <param name="templateFileName">name of template file (from current datasource/templates directory)</param>
        /// <param name="refObject">arbitrary starting WorkView object</param>
        /// <returns>string of the contents of the WorkView Object with all permutations switched to quoted text</returns>
        public string FilterTemplate(string templateFileName, object refObject)
        {
            TemplateFileName = templateFileName;
            // The template is read from the "templates" folder under the data source's resource
            // path and then expanded like any other template string.
            var contents = getTemplateContent(templateFileName);
            return FilterString(contents, refObject);
        }
        /// <summary>
        /// Expands the template against refObject: an int is loaded as an object ID, an IObject is
        /// used as is, and an IEnumerable&lt;IObject&gt; is kept for "&lt;&lt;@@&gt;&gt;" with its
        /// first element as the context. Null runs the template with no object, and any other type,
        /// including a long ID, throws.
        /// </summary>
        public string FilterString(string template, object refObject)
        {
            IObject wvObject;

            if (refObject != null)
            {
                if (refObject is int)
                {
                    wvObject = _dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(_session, (int)refObject, Legacy.GetObjectFlags.Refresh);
                }
                else if (refObject is IObject)
                {
                    wvObject = refObject as IObject;
                }
                else if (refObject is IEnumerable<IObject>)
                {
                    wvObjectList = refObject as IEnumerable<IObject>;
                    // An empty list makes ElementAt throw ArgumentOutOfRangeException, so the list
                    // must hold at least one object.
                    wvObject = wvObjectList.ElementAt(index: 0);
                }
                else
                {
                    throw new Exception("Failed to find usable source object interface for template processing - refObject is an invalid type");
                }
            }
            else
            {
                wvObject = null;
            }

            // Stored before any tag runs so filter names can be resolved relative to this object.
            this.ObjectReferenceForDeterminingContext = wvObject;

            _template = template;
            int length = _template.Length;
            // Any "<<html" is not needed: any "<html" (case-sensitive) selects HTML encoding;
            // otherwise a template beginning with "{\rtf" selects RTF escaping, and any other
            // template keeps the current Style value.
            if (_template.IndexOf("<html") >= 0)
            {
                style = ReportStyle.Html;
            }
            else
            {
                if (_template.StartsWith(@"{\rtf"))
                {
                    style = ReportStyle.Rtf;
                }
            }
            level = 0;
            // Twice the template length is only the starting capacity; the builder grows if the
            // expanded output is longer.
            StringBuilder sb = new StringBuilder(length * 2);
            // The top-level pass starts at index 0 and runs to the end of the template, because
            // only an End tag makes processSubSection return early.
            processSubSection(sb, wvObject, 0);
            // After the top-level pass the level must be exactly 1: a higher value means a nested
            // section reached the end of the template without its End tag, and 0 means an End tag
            // closed the top-level section itself and ended the pass at that tag.
            if (level != 1)
            {
                string msg;
                if (level > 1)
                    msg = "Template is missing '@end' tags - report may not be as desired";
                else
                    msg = "Too many '@end' tags encountered - output may be truncated";
                throw new Exception(msg);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Copies literal text from iStart and expands each tag for obj until an End tag closes
        /// this section or no tags remain. Example: "Hi &lt;&lt;Name&gt;&gt;!" appends "Hi ", then
        /// the Name value, then "!" as trailing text.
        /// </summary>
        private void processSubSection(StringBuilder sb, IObject obj, int iStart)
        {
            level++;
            if (obj != null)
            {
                long id = obj.ID;
                long classId = obj.ClassID;
            }

            int iCur = iStart;
            int iTag = _template.IndexOf("<<", iCur);
            while (iTag >= 0)
            {
                if (iTag > iCur)
                {
                    sb.Append(_template.Substring(iCur, iTag - iCur));
                    iCur = iTag;
                }

                // Recorded before the macro runs so getFilter can cache the filter by this tag's
                // position.
                currentTagPos = iTag;
                iCur += 2;
                // Without a closing ">>" the loop stops; iCur already points past the "<<", so the
                // trailing copy below appends the rest of the text without those two characters.
                iTag = _template.IndexOf(">>", iCur);
                if (iTag < 0)
                    break;
                var macro = _template.Substring(iCur, iTag - iCur);
                iCur = iTag + 2;
                // True means the tag was an End tag for '@', '!' or '*', which ends this section
                // and lowers the level. After any block tag, iCur has been moved past that block's
                // own End tag.
                if (appendMacroData(sb, macro, obj, ref iCur))
                {
                    level--;
                    // Leaving with iTag non-negative skips the trailing copy below; the caller's
                    // skipSubSection decides where processing resumes.
                    break;
                }
                iTag = _template.IndexOf("<<", iCur);
            }

            // Text after the last tag is appended only when the scan ran out of tags, not when it
            // ended on an End tag.
            if ((0 > iTag) && (iCur != _template.Length))
                sb.Append(_template.Substring(iCur, _template.Length - iCur));
        }

        /// <summary>
        /// Strips one leading match character and reports whether it was there; source must not be
        /// empty, since source[0] on an empty string throws IndexOutOfRangeException.
        /// </summary>
        private bool testAndRemove(ref String source, char match)
        {
            if (source[0] == match)
            {
                source = source.Substring(1);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Dispatches on the tag's first character and returns true only for an End tag: "End" in
        /// any case, exactly three letters, after '@', '!' or '*'. Any of these three End forms
        /// closes the current section. Tags without a recognized prefix are attribute references,
        /// and an empty tag "&lt;&lt;&gt;&gt;" throws because macro[0] does not exist.
        /// </summary>
        private bool appendMacroData(StringBuilder sb, String macro, IObject obj, ref int iCur)
        {
            char macroCommand = macro[0];
            String macroRemainder = macro.Substring(1);
            switch (macroCommand)
            {
                case '@':
                    if ((macroRemainder.Length == 3) && (String.Compare(macroRemainder, "End", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0))
                    {
                        return true;
                    }
                    processFilterBlock(sb, macroRemainder, obj, ref iCur);
                    break;
                case '!':
                    if ((macroRemainder.Length == 3) && (String.Compare(macroRemainder, "End", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0))
                    {
                        return true;
                    }
                    processRelatedObjectsBlock(sb, macroRemainder, obj, ref iCur);
                    break;
                case '*':
                    if ((macroRemainder.Length == 3) && (String.Compare(macroRemainder, "End", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0))
                    {
                        return true;
                    }
                    processLookupBlock(sb, macroRemainder, obj, ref iCur);
                    break;
                case '%':
                    // System tags receive the whole macro including '%', since appendSystemData
                    // reads the command letter at index 1.
                    appendSystemData(sb, macro, obj);
                    break;
                case '#':
                    appendHTMLFilter(sb, macroRemainder, obj);
                    break;
                case '=':
                    processEmbeddedCommand(sb, macroRemainder, obj);
                    break;
                default:
                    appendAttribute(sb, macro, obj);
                    break;
            }

            return false;
        }

        /// <summary>
        /// Runs the block body once per result: "&lt;&lt;@@&gt;&gt;" loops over the list given to
        /// FilterString and throws if there is none, and any other text names a filter run for obj.
        /// Each pass reprocesses the body from iLoc, just after the opening tag, with that pass's
        /// object.
        /// </summary>
        private void processFilterBlock(StringBuilder sb, String macro, IObject obj, ref int iCur)
        {
            int rtCnt = 0;
            int iLoc = iCur;
            if (macro == "@")
            {
                if (wvObjectList == null)
                {
                    throw new Exception("No object list available - cannot iterate over <<@@>> tag.");
                }
                foreach (var currentObject in wvObjectList)
                {
                    processSubSection(sb, currentObject, iLoc);
                }
            }
            else
            {
                var resultsList = executeFilter(macro, obj);
                IViewData data = resultsList.GetNextViewData();

                while (data != null)
                {
                    rtCnt++;
                    // Each row's object is fetched with a refresh before its body is expanded.
                    IObject refObj = data.GetObject(Legacy.GetObjectFlags.Refresh);
                    processSubSection(sb, refObj, iLoc);
                    data = resultsList.GetNextViewData();
                }
            }

            // iCur then moves past the block's End tag; this is needed even when no rows were
            // returned, because the body was never scanned in that case.
            iCur = skipSubSection(iLoc, '@');
        }

        /// <summary>
        /// Leading '+' and '~' are optional and removed in that order: "+~Open" resolves filter
        /// "Open" without a constraint, "Open" constrains the query to objects related to obj, and
        /// "~+Open" leaves "+Open" as the name. With no obj the base class and object IDs are 0.
        /// </summary>
        private IQueryResults executeFilter(String macro, IObject obj)
        {
            // Allow +filter and ~filter
            String macroTemp = macro.Substring(0);
            testAndRemove(ref macroTemp, '+');
            bool bAssociation = !testAndRemove(ref macroTemp, '~');
            long baseClassId = 0;
            long baseObjectId = 0;
            if (obj != null)
            {
                baseClassId = obj.ClassID;
                baseObjectId = obj.ID;
            }

            // Cached per tag position, so a filter tag inside a loop is looked up once.
            IFilter filter = getFilter(macroTemp);

            var query = _dataObjectHelper
                .ServiceAccess
                .FilterQueryService
                .CreateFilterQuery(new CreateFilterQueryProps(
                    _session,
                    filter,
                    baseClassId,
                    baseObjectId));

            if (bAssociation)
            {
                query.ConstrainToRelatedObject(baseClassId, baseObjectId);
            }

            return query.Execute(-1, false);
        }

        /// <summary>
        /// Splits "&lt;&lt;!A,B&gt;&gt;" at the first comma: A goes to GetObjectsRelatedTo as the
        /// class to search, by name or ID, and B as the relationship attribute, also by name or ID.
        /// Without a comma, or with the comma first, the whole text is the class and the attribute
        /// is found automatically. The body runs once per related object, then iCur skips past the
        /// matching End tag.
        /// </summary>
        private void processRelatedObjectsBlock(StringBuilder sb, String macro, IObject obj, ref int iCur)
        {
            String attribName = null;
            String classOrAttribName = null;
            int iEq = macro.IndexOf(',');
            if (iEq > 0)
            {
                attribName = macro.Substring(0, iEq);
                classOrAttribName = macro.Substring(iEq + 1);
            }
            else
            {
                attribName = macro;
            }

            int iLoc = iCur;

            var relatedObjects = GetObjectsRelatedTo(obj, attribName, classOrAttribName);
            foreach (var currentObject in relatedObjects)
            {
                processSubSection(sb, currentObject, iLoc);
            }
            iCur = skipSubSection(iLoc, '!');
        }

        /// <summary>
        /// Expands the body once for the single object obj reaches through the named relation, or
        /// not at all when there is none; obj must not be null. The End tag is skipped either way.
        /// </summary>
        private void processLookupBlock(StringBuilder sb, String macro, IObject obj, ref int iCur)
        {
            int iLoc = iCur;
            IObject rel = obj.GetRelatedObject(macro);
            if (rel != null)
                processSubSection(sb, rel, iLoc);
            iCur = skipSubSection(iLoc, '*');
        }

        /// <summary>
        /// Returns the index just past the End tag of the block whose body starts at iStart. A tag
        /// of exactly four characters, matchCommand followed by "End" in any case, is the match;
        /// nested '@', '*' and '!' blocks are skipped recursively so their End tags are not taken
        /// for this one. With no match it returns the template's last index.
        /// </summary>
        private int skipSubSection(int iStart, char matchCommand)
        {
            int iCur = iStart;
            int iTag = _template.IndexOf("<<", iCur);
            while (iTag >= 0)
            {
                if (iTag > iCur)
                {
                    iCur = iTag;
                }

                iCur += 2;
                iTag = _template.IndexOf(">>", iCur);
                if (iTag < 0)
                    break;
                // iTag now points after ">>" and iCur at the first character inside the tag, so
                // iTag - iCur == 6 means four tag characters plus ">>", as in "<<!End>>".
                iTag += 2;
                var matchChar = _template[iCur];
                if ((iTag - iCur == 6) && (matchChar == matchCommand) &&
                (String.Compare(_template.Substring(iCur + 1, 3), "End", ignoreCase: true, culture: CultureInfo.InvariantCulture) == 0))
                {
                    return iTag;
                }
                else
                {
                    iCur = (matchChar is '@' or '*' or '!') ? skipSubSection(iTag, matchChar) : iTag;
                }
                iTag = _template.IndexOf("<<", iCur);
            }

            // Returning the last index leaves at most the final character for the caller's
            // trailing copy.
            return _template.Length - 1;
        }

        /// <summary>
        /// A leading '+' asks for ObjectPop links on each row; executeFilter strips that '+'
        /// itself, so the full macro can be passed. The table uses the current truncation and row
        /// limit settings.
        /// </summary>
        private void appendHTMLFilter(StringBuilder sb, String macro, IObject obj)
        {
            String macroTemp = macro.Substring(0);
            bool useObjectLinks = testAndRemove(ref macroTemp, '+');
            IQueryResults results = executeFilter(macro, obj);
            results.TruncateTextFields = _truncateHTMLText;
            // In the default unchecked context, the long.MaxValue set by "=/maximumresults"
            // converts to -1 here, which CreateFilterHTML treats as no limit.
            String html = CreateFilterHTML(results, (int)_maximumHTMLFilterResults, useObjectLinks, "");
            sb.Append(html);
        }
        /// <summary>
        /// Handles "&lt;&lt;=name&gt;&gt;", "&lt;&lt;=/name&gt;&gt;" and
        /// "&lt;&lt;=name:arg&gt;&gt;", lowercased first. A leading '/' or an arg of "off" or "no"
        /// turns the setting off; with an arg, it counts as on only for "on" or "yes". Examples:
        /// "=maximumresults:50" sets 50, "=maximumresults" or ":on" restores 1000,
        /// "=/maximumresults" removes the limit, and another non-numeric arg makes Convert.ToInt64
        /// throw FormatException. Unknown names are ignored.
        /// </summary>
        private void processEmbeddedCommand(StringBuilder sb, string macro, IObject obj)
        {
            String macroTemp = macro.Substring(0).ToLower();
            String arg = "";
            bool macroOff = testAndRemove(ref macroTemp, '/');
            bool macroOn = true;
            macro = macroTemp;
            int index = macroTemp.IndexOf(':');
            if (index > 0)
            {
                arg = macroTemp.Substring(index + 1);
                macro = macroTemp.Substring(0, index);
                // Mirrors old C++ code
                if ((arg == "off") || (arg == "no"))
                    macroOff = true;
                macroOn = false;
                if ((arg == "on") || (arg == "yes"))
                    macroOn = true;
            }

            switch (macro)
            {
                case "truncatetext":
                    // This chooses between the default and its negation; it never flips the
                    // current value.
                    _truncateHTMLText = macroOff ? !_defaultTruncateHTMLText : _defaultTruncateHTMLText;
                    break;
                case "maximumresults":
                    _maximumHTMLFilterResults = macroOff ? long.MaxValue : macroOn ? _defaultMaximumHTMLFilterResults : Convert.ToInt64(arg);
                    break;
            }
        }

        /// <summary>
        /// Resolves the filter text by ID when it parses as a long, otherwise through the filter
        /// service with the context object, then by exact name in the data source's filter list,
        /// then by the first partial-name match. The result, even null, is cached under
        /// currentTagPos, and a null filter throws with the requested name.
        /// </summary>
        private IFilter getFilter(String macro)
        {
            IFilter filter;
            if (filterHash.ContainsKey(currentTagPos))
            {
                filter = (IFilter)filterHash[currentTagPos];
            }
            else
            {
                long lFilterId = 0;
                var _filterProvider = _dataObjectHelper.ProviderAccess.FilterProvider;
                if (Int64.TryParse(macro, out lFilterId))
                {
                    filter = _filterProvider.FromID(_session, lFilterId, false);
                }
                else
                {
                    IFilterService filterService = _dataObjectHelper.ServiceAccess.FilterService;
                    filter = filterService.ResolveFilterFromContextAndFilterName(Session, macro, ObjectReferenceForDeterminingContext);

                    if (filter == null)
                    {
                        filter = _filterProvider.GetFilters(_session.DataSourceName).Find(macro);

                        if (filter == null)
                        {
                            filter = filterService.GetFiltersFromPartialName(_filterProvider.GetFilters(_session.DataSourceName), macro).TryGetFirstItem(out var firstFilter)
                                ? firstFilter
                                : null;
                        }
                    }
                }
                filterHash[currentTagPos] = filter;
            }

            if (filter == null)
            {
                throw new Exception("Unable to identify requested filter: " + macro);
            }
            else
            {
                return filter;
            }
        }

        /// <summary>
        /// Splits a bracket suffix from an attribute tag: "Created[MM/dd/yyyy]" returns
        /// "MM/dd/yyyy" and leaves macro as "Created". A '[' at index 0, no '[' or no ']' leaves
        /// macro unchanged and returns an empty string.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32)")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Substring(System.Int32,System.Int32)")]
        private String getRemoveBracketString(ref String macro)
        {
            String deepMacro = "";

            int iStart = macro.IndexOf('[');

            // Then the format for deep data macro is <attrib>[<deepmacro>.
            // Everything in the square bracket is treated like a macro, then passed to the object that was just found.
            // This will extract the square bracket string
            if (iStart > 0)
            {
                int iEnd = macro.LastIndexOf(']');
                if (iEnd > 0)
                {

                    // This will extract the TimeStamp attribute type
                    deepMacro = macro.Substring(iStart + 1, iEnd - iStart - 1);

                    // Now truncate this datestamp macro off
                    macro = macro.Substring(0, iStart);
                }
            }
            return deepMacro;
        }

        /// <summary>
        /// Handles '%' tags by the letter at index 1, in either case; a bare "%" throws because
        /// that index is missing. F, S and T, and any unlisted letter, append nothing.
        /// </summary>
        private void appendSystemData(StringBuilder sb, String macro, IObject obj)
        {
            switch (macro[1])
            {
                case 'D':   // Last Change Date <<%DTC>> or <<%Dtc>>
                case 'd':
                    // "%D" tags are resolved against the session; unless the third character is
                    // 't' or 'T' or the tag contains ':' or '[', only the text before the first
                    // space is kept, so "A B" becomes "A".
                    String outString = _wvUtility.ResolveStringValue(Session, macro, false);
                    if (macro.Length < 3 || (macro[2] != 't' && macro[2] != 'T'))
                    {
                        if (macro.IndexOf(':') < 0 && macro.IndexOf('[') < 0)
                        {
                            int spaceIndex = outString.IndexOf(' ');
                            if (spaceIndex > 0)
                            {
                                outString = outString.Substring(0, spaceIndex);
                            }
                        }
                    }
                    sb.Append(outString);
                    break;
                case 'G':   // User Group
                case 'g':
                case 'E':   // Login Name
                case 'e':
                    // Group and login-name tags are resolved against obj with the whole macro
                    // text.
                    sb.Append(_wvUtility.ResolveStringValue(obj, macro, false));
                    break;
                case 'O':   // obj pop
                case 'o':
                    // Requires a non-null obj; appends the base URL and an ObjectPop path carrying
                    // the object's ID and class ID.
                    sb.Append(getObjPopBaseURL());
                    sb.AppendFormat("/Workview/ObjectPop.aspx?objectId={0}&classID={1}", obj.ID, obj.ClassID);
                    break;
                case 'V':   // Workflow property named after the tag, e.g. <<%VSubject>>
                case 'v':
                    // The property name is everything after the two command characters:
                    // "%VSubject" reads "Subject".
                    sb.Append(WorkflowUtility.GetPropertyAsString(SourceWFPropertyBag, macro.Substring(2)));
                    break;
                case 'R':   // Real Name
                case 'r':
                    sb.Append(_session.User.RealName);
                    break;
                case 'U': // User Name
                case 'u':
                    sb.Append(_session.User.Name);
                    break;
                case '{': // Current workflow property, e.g. <<%{Subject}>>
                    {
                        // "%{Subject}" reads "Subject"; a missing brace or an empty name appends
                        // nothing.
                        string propName = getBetween(macro, '{', '}');
                        if (propName.IsNotNullOrEmpty())
                        {
                            sb.Append(WorkflowUtility.GetPropertyAsString(SourceWFPropertyBag, propName));
                        }
                    }
                    break;
                case 'f':
                case 'F':
                case 's':
                case 'S':
                case 't':
                case 'T':
                    break;
            }
        }
        /// <summary>
        /// Returns the text between the first startBracket and the last endBracket, or an empty
        /// string when the start is missing or at index 0, or the end is missing.
        /// </summary>
        private String getBetween(string macro, char startBracket, char endBracket)
        {
            string propName = "";
            int iStart = macro.IndexOf(startBracket);
            if (iStart > 0)
            {
                int iEnd = macro.LastIndexOf(endBracket);
                if (iEnd > 0)
                {
                    propName = macro.Substring(iStart + 1, iEnd - iStart - 1);
                }
            }
            return propName;
        }

        /// <summary>
        /// Expands an attribute tag for obj. Prefixes are read in order: a first '+' wraps the
        /// value in an ObjectPop link, a second '+' lets a dotted tag link to its related object,
        /// and then '-' reads the previous value instead of the current one. A bracket suffix gives
        /// a date format.
        /// </summary>
        private void appendAttribute(StringBuilder sb, String macro, IObject obj)
        {
            //  '+' signifies whether the value should be wrapped in a link to an object pop
            String macroTemp = macro.Substring(0);
            bool link = testAndRemove(ref macroTemp, '+');
            bool next = testAndRemove(ref macroTemp, '+');
            bool previous = testAndRemove(ref macroTemp, '-');
            long classId = 0;
            long objectId = 0;
            if (obj != null)
            {
                classId = obj.ClassID;
                objectId = obj.ID;
            }
            String deepMacro = getRemoveBracketString(ref macroTemp);

            String result = "";
            try
            {
                // If evaluating the attribute throws, the original tag text is written out, the
                // error is logged and result stays empty, so processing continues with an empty
                // value.
                result = previous ? obj.GetPreviousAttributeValueBy(macroTemp, false) : obj.GetAttributeValueBy(macroTemp, true);

            }
            catch (Exception e)
            {
                sb.Append("<<" + macro + ">>");
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            // For a null value, a backslash or brace inside the tag after its first character
            // raises an error naming the tag; otherwise a tag without '.' writes one space and a
            // dotted tag writes nothing.
            if (result == null)
            {
                if (macro.IndexOfAny(new char[] { '\\', '{', '}' }) > 0)
                {
                    throw new Exception(string.Format("Tag '<<{0}>>' appears to have been corrupted with unexpected characters.  Please fix the template or run the template cleanup script to remove the characters from this tag.", macro));
                }

                //Needed this to make Attachment Sidebar
                if (macro.IndexOf('.') < 0)
                {
                    sb.Append(" ");
                }
            }
            else
            {
                // Check to see if magical date formatter is there
                if (String.IsNullOrEmpty(deepMacro) == false && DateTime.TryParse(result, out var tmpDate))
                {
                    // Applied only when a bracket format was given and the value parses as a
                    // DateTime under the current culture.
                    result = WorkViewUtilities.ConvertLegacyDateFormat(deepMacro, tmpDate);
                }
                switch (style)
                {
                    case ReportStyle.Html:
                    case ReportStyle.TextAndHtmlLinks:
                        result = WebUtility.HtmlEncode(result);
                        if (result.IndexOf('\n') > 0)
                        {
                            // "\n\n" is replaced before "\n", so a blank line becomes one "<p>"
                            // rather than two "<br>".
                            result = result.Replace("\n\n", "<p>");
                            result = result.Replace("\n", "<br>");
                        }
                        break;
                    case ReportStyle.Rtf:
                        bool rtfFixed = false;
                        StringBuilder tempStr = new StringBuilder(result.Length + 128);
                        foreach (char ch in result)
                        {
                            if ((ch == '\\') || (ch == '{') || (ch == '}'))
                            {
                                tempStr.Append("\\" + ch);
                                rtfFixed = true;
                            }
                            else if (ch > 128) // unicode
                            {
                                tempStr.Append("\\u" + Convert.ToInt64(ch) + "?");
                                rtfFixed = true;
                            }
                            else
                            {
                                tempStr.Append(ch);
                            }
                        }
                        if (rtfFixed)
                            result = tempStr.ToString();
                        break;
                }

                // With a link and a second '+', a dotted tag links to the object
                // obj.GetRelatedObject finds for the tag name; if none is found, no link is
                // written at all. Otherwise the link targets obj, or IDs 0 when obj is null.
                bool useSameLink = false;
                if (link)
                {
                    if (macro.LastIndexOf('.') > 0 && next)
                    {
                        IObject relObject = obj.GetRelatedObject(macroTemp);
                        if (relObject != null)
                        {
                            objectId = relObject.ID;
                            classId = relObject.ClassID;
                        }
                        else
                        {
                            useSameLink = true;
                        }
                    }

                    if (link && !useSameLink)
                    {
                        sb.Append("<a href=\"");
                        sb.Append(getObjPopBaseURL());
                        sb.AppendFormat("/Workview/ObjectPop.aspx?objectId={0}&classID={1}\">", objectId, classId);
                    }
                }

                sb.Append(result);

                if (link && !useSameLink)
                {
                    sb.Append("</a>");
                }
            }
        }

        /// <summary>
        /// Caches the configured web server base URL after the first read; ObjectPop system tags
        /// and attribute links both use it.
        /// </summary>
        private string getObjPopBaseURL()
        {
            if (_objPopBase == null)
            {
                _objPopBase = LegacyWorkView.Config_WebServerBaseUrl;
            }
            return (_objPopBase);
        }

        /// <summary>
        /// Joins the resource path, "\templates\" and the file name, then reads the whole file
        /// using the current culture's ANSI code page.
        /// </summary>
        private string getTemplateContent(String filename)
        {
            string dataSourceName = _session.DataSourceName;
            string wvResourcePath = _dataObjectHelper.ProviderAccess.SystemPropertyProvider.GetResourcePath(dataSourceName);
            string templateFilename = wvResourcePath + @"\templates\" + filename;
            string template = "";
            using (IPageData pd = PageData.CreatePageDataOnFile(templateFilename))
            {
                using (StreamReader streamReader = new StreamReader(pd.Stream, Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage)))
                {
                    template = streamReader.ReadToEnd();
                }
            }
            return template;
        }

        /// <summary>
        /// Create the HTML for an HTML filter - centers the table and creates an HTML table with the data of the asked for
        /// columns.
        /// </summary>
        /// <param name="results">LegacyQueryResults to convert to an HTML table</param>
        /// <param name="maxResults">maximum number of results to include in the output table (-1 for all results)</param>
        /// <param name="objPopLinks">whether to create html links on each row to an object pop of the object</param>
        /// <param name="optionsProps">(unused)</param>
        /// <returns>creates the html table in a string</returns>
        public string CreateFilterHTML(IQueryResults results, int maxResults, bool objPopLinks, string optionsProps)
        {
            // Set up column headings and identify any external data or columns which should open a URL

            IAttribute[] attArray = null;
            // Parallel per-column arrays, indexed like filterViewAttributes, filled while the
            // headers are written and reused for every row.
            string[] refArray = null;
            bool[] refRelArray = null;
            string[] attDataArray = null;
            bool[] openURLArray = null;

            String strBaseURL = "";
            if (objPopLinks)
                strBaseURL = LegacyWorkView.Config_WebServerBaseUrl;

            long externalClassAttID = 0;
            long openAsClass = results.OpenAsClass;
            long classIdForPopLinks = openAsClass > 0 ? openAsClass : results.WVClass.ID;
            bool isAssociation = results.IsAssociation;

            // Columns whose flags equal exactly DeepData are left out, so cols counts only
            // displayed columns and sets the title row's colspan.
            var filterViewAttributes = results.FilterViewAttributes
                .Where(o => ((FilterViewAttributeFlags)o.Flags) != FilterViewAttributeFlags.DeepData).ToList();

            int iRowNum = 0;

            int cols = filterViewAttributes.Count;

            StringBuilder sbHTML = new StringBuilder(40 * 1024);
            sbHTML.Append("<center>\n" +
                "<TABLE cellpadding=3 cellspacing=0 bordercolor=\"#cccccc\" border=\"1\" style=\"font-family:Verdana, Arial, Helvetica, sans-serif;font-size:9pt;\" width=\"80%\">");
            // Show heading
            String strFilterName = results.Filter.NameLocalized;
            sbHTML.AppendFormat("<TR><TD colspan=\"{0}\"><Center><B><Font size=+1>{1}</font></b></TD></TR>\n", cols, strFilterName);

            sbHTML.AppendFormat("<TR>\n");
            attArray = new IAttribute[cols];
            refArray = new string[cols];
            refRelArray = new bool[cols];
            attDataArray = new string[cols];
            openURLArray = new bool[cols];
            int i = 0;
            foreach (IFilterViewAttribute fattr in filterViewAttributes)
            {
                string headername = fattr.HeadingNameLocalized;
                // Heading text from the last ':' on is dropped: "Name:Short" is shown as "Name".
                int colon = headername.LastIndexOf(':');
                if (colon > 0)
                    headername = headername.Substring(0, colon);
                sbHTML.AppendFormat("  <TH><U>{0}</U></TH>\n", headername);
                IAttribute att = fattr.GetAttribute();
                attArray[i] = att;
                string ref1 = fattr.DataAddress;
                refArray[i] = ref1;
                // A dotted data address marks a column read through a relation; its row key
                // replaces dots with underscores, so "12.34" is looked up as "_12_34".
                refRelArray[i] = ref1.Contains(".");
                attDataArray[i] = "_" + ref1.Replace('.', '_');
                if ((attArray[i] != null) && (attArray[i].IsStockAttribute == false))
                {
                    // Columns of non-stock attributes whose class is a document type, attachment
                    // list, blob list or external attachment list are treated as openable content
                    // rather than plain text.
                    openURLArray[i] = attArray[i].Class.IsAnyFlagSet(ClassFlags.DocumentType) || attArray[i].Class.IsAnyFlagSet(ClassFlags.AttachmentList) || attArray[i].Class.IsAnyFlagSet(ClassFlags.BlobList) ||
                        attArray[i].Class.IsAnyFlagSet(ClassFlags.ExternalAttachmentList);
                    if ((externalClassAttID == 0) && (openAsClass > 0))
                    {
                        if (attArray[i].RelatedClassID == openAsClass)
                        {
                            externalClassAttID = attArray[i].ID;
                        }
                    }
                }
                i++;
            }
            sbHTML.Append("</TR>\n");

            // Rows stop at the end of the list or at maxResults: with 3, rows 0 to 2 pass because
            // iRowNum is compared before it is incremented; -1 shows every row, and 0 or any other
            // negative value shows none.
            for (int rowIndex = 0; (rowIndex < results.GenericDataObjectList.Count) && ((maxResults == -1) || (iRowNum++ < maxResults)); rowIndex++)
            {
                Meldanix.Data.Legacy.GenericDataObject rowData = results.GenericDataObjectList[rowIndex];

                long id = 0;
                if (objPopLinks)
                {
                    // Without a "_1" column the link ID is 0.
                    id = rowData.ContainsColumn("_1") ? Convert.ToInt64((rowData["_1"]).ToString()) : 0;
                }

                // Link class and association settings are recomputed for every row, so values
                // derived for one row never carry into the next.
                classIdForPopLinks = results.WVClass.ID;
                if (objPopLinks)
                {
                    openAsClass = results.OpenAsClass;
                    externalClassAttID = 0;
                    classIdForPopLinks = openAsClass > 0 ? openAsClass : results.WVClass.ID;
                    isAssociation = results.IsAssociation;

                    // If it is a class base the query (which is odd)
                    if ((openAsClass > 0) && (results.BaseClassId == 0))
                    {
                        // It is a 'class' open as (with a query on the base association)
                        if (externalClassAttID == 0)
                        {
                            // When the filter opens as another class and has no base class, the
                            // link ID comes from the row's association attribute column, and a
                            // missing column throws.
                            externalClassAttID = results.AssociationAttributeID;
                        }
                        object o = null;
                        if (!rowData.TryGetValue("_" + externalClassAttID, out o))
                        {
                            throw new Exception("The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                        }
                        id = Convert.ToInt64(o);
                    }
                    else if (isAssociation && (results.BaseClassId > 0))  // otherwise, if it is a normal association query
                    {
                        // For an association query with a base class, the other side's ID comes
                        // from "_" plus this attribute ID, falling back to "_$" plus the ID; if
                        // both are missing it throws.
                        externalClassAttID = results.OtherAssociationAttributeID;
                        object o = null;
                        string attId = "_" + externalClassAttID;
                        if (!rowData.TryGetValue(attId, out o))
                        {
                            attId = "_$" + externalClassAttID;
                            if (!rowData.TryGetValue(attId, out o))
                            {
                                throw new Exception("Could not find the other side to this Association.");
                            }
                        }
                        id = Convert.ToInt64(o);
                    }
                }
                sbHTML.Append("<TR style='COLOR: navy; BACKGROUND-COLOR: white'>\n");
                i = 0;
                foreach (IFilterViewAttribute fattr in filterViewAttributes)
                {
                    string headername = fattr.HeadingNameLocalized;
                    int colon = headername.LastIndexOf(':');
                    if (colon > 0)
                        headername = headername.Substring(0, colon);
                    string value = "";

                    // External data needs a known attribute, a dotted address and an openable
                    // class; LegacyQueryResults resolves it and it is written without HTML
                    // encoding, while any other results type throws NotImplementedException.
                    bool isExternalData = (attArray[i] != null) && refRelArray[i] && openURLArray[i];
                    if (isExternalData)
                    {
                        // external object
                        if (results is LegacyQueryResults)
                        {
                            value = Convert.ToString((results as LegacyQueryResults).ResolveExternalData(rowData, i, fattr.GetAttribute()));
                        }
                        else
                        {
                            throw new NotImplementedException("Only LegacyQueryResults supported.");
                        }
                    }
                    else
                    {
                        object rawValue = null;
                        if (rowData.TryGetValue(attDataArray[i], out rawValue))
                        {
                            value = Convert.ToString(rawValue);
                            if (String.IsNullOrEmpty(value) == false)
                            {
                                // Long values are cut to 255 characters plus "...", so a
                                // 300-character value becomes 258 characters and values of 258 or
                                // fewer stay whole.
                                int len = value.Length;
                                if (results.TruncateTextFields && (len > 258))
                                    value = value.Substring(0, 255) + "...";
                            }
                        }
                    }

                    sbHTML.Append("<TD>");
                    // Only the first cell of each row carries the ObjectPop link.
                    if (objPopLinks && (i == 0))
                    {
                        sbHTML.AppendFormat("<a href=\"{0}/Workview/ObjectPop.aspx?objectId={1}&classID={2}\">", strBaseURL, id, classIdForPopLinks);
                    }

                    if (StringUtils.IsNullOrEmpty(value))
                    {
                        sbHTML.Append("&nbsp;");
                    }
                    else
                    {
                        if (attArray[i] != null)
                        {
                            // A mask is applied to masked, non-openable attributes; otherwise date
                            // values longer than 8 characters have their time stamp removed.
                            if ((attArray[i].AttributeMaskId > 0) && (openURLArray[i] == false))
                            {
                                value = _dataObjectHelper.ProviderAccess.AttributeMaskProvider.FromID(results.Session.DataSourceName, attArray[i].AttributeMaskId)
                                    .ApplyAttributeMaskToValue(results.Session, value.ToString());
                            }
                            else if ((attArray[i].Type == AttributeType.Date) && (value.Length > 8))
                            {
                                value = (WorkViewUtility.RemoveTimeStampFromDateString(value));
                            }
                        }
                        sbHTML.Append(isExternalData ? value : WebUtility.HtmlEncode(value));
                    }

                    if (objPopLinks && (i == 0))
                    {
                        sbHTML.Append("</a>");
                    }

                    sbHTML.Append("</TD>\n");
                    i++;
                }
            }
            sbHTML.Append("</TABLE></center>");
            return sbHTML.ToString();
        }

        #region Related Objects

        /// <summary>
        /// Resolves the class to search and the attribute linking it to wvObject, then returns that
        /// class's objects related through the attribute to wvObject.ID. A numeric class text loads
        /// the class by ID; otherwise a numeric attribute loads the attribute and takes its class,
        /// and names are looked up in the application of wvObject's class. wvObject must not be
        /// null.
        /// </summary>
        private ICoreObjectList<IObject> GetObjectsRelatedTo(IObject wvObject, string classToSearchForObjectsInAsNameOrId, string relationshipAttributeNameOrId)
        {
            IClass classToSearchForObjectsInAs = null;
            IAttribute relationshipAttribute = null;

            long classToSearchForObjectsInAsId = 0;
            if (Int64.TryParse(classToSearchForObjectsInAsNameOrId, out classToSearchForObjectsInAsId))
            {
                // if a number is passed in we assume it was the ClassID
                classToSearchForObjectsInAs = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(Session.DataSourceName, classToSearchForObjectsInAsId);

                if (!string.IsNullOrEmpty(relationshipAttributeNameOrId))
                {
                    long relationshipAttributeId = 0;
                    if (Int64.TryParse(relationshipAttributeNameOrId, out relationshipAttributeId))
                    {
                        // if a number is passed in we assume it was the AttributeID
                        relationshipAttribute = _dataObjectHelper
                            .ProviderAccess
                            .AttributeProvider
                            .FromID(Session.DataSourceName, relationshipAttributeId);
                    }
                    else
                    {
                        // otherwise, we should be given the name of the attribute
                        string relationshipAttributeName = relationshipAttributeNameOrId;
                        relationshipAttribute = classToSearchForObjectsInAs.Attributes.Find(relationshipAttributeName);
                    }
                }
                
            }
            else
            {
                // We should have the name of the class
                
                string classToSearchForObjectsInAsName = classToSearchForObjectsInAsNameOrId;

                long relationshipAttributeId = 0;
                if (!string.IsNullOrEmpty(relationshipAttributeNameOrId) && Int64.TryParse(relationshipAttributeNameOrId, out relationshipAttributeId))
                {
                    // if a number is passed in we assume it was the AttributeID
                    relationshipAttribute = _dataObjectHelper
                        .ProviderAccess
                        .AttributeProvider
                        .FromID(Session.DataSourceName, relationshipAttributeId);
                    // Here the class text is ignored, since the attribute ID determines the class.
                    classToSearchForObjectsInAs = relationshipAttribute.Class;
                }
                else
                {
                    string relationshipAttributeName = relationshipAttributeNameOrId;
                    IApplication classApp = _dataObjectHelper.WorkViewContext.GetApplication(Session, wvObject.Class, true);

                    // if given a class then we need to search the application of the class that wvObject is associated with
                    // we resolve the class to search for
                    classToSearchForObjectsInAs = classApp.Classes.Find(classToSearchForObjectsInAsName);

                    // if the user gave us a name for the relationship attribute
                    if (!string.IsNullOrEmpty(relationshipAttributeName))
                    {
                        relationshipAttribute = classToSearchForObjectsInAs.Attributes.Find(relationshipAttributeName);
                    }
                }
            }

            // Without a given or found attribute, the first attribute of the class whose related
            // class is wvObject's class is used, in the order the Attributes collection yields
            // them.
            if (relationshipAttribute == null)
            {
                // find first attribute
                foreach (IAttribute attrib in classToSearchForObjectsInAs.Attributes)
                {
                    if (attrib.RelatedClassID == wvObject.ClassID)
                    {
                        relationshipAttribute = attrib;
                        break;
                    }
                }
            }
            return _dataObjectHelper.ProviderAccess.ObjectProvider.GetRelatedObjects(_session, classToSearchForObjectsInAs, relationshipAttribute, wvObject.ID);
        }

        #endregion
    }
}
