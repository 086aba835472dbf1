/*
 * Turns WorkView objects into full-text index documents. FullTextProvider.GetData takes a pending
 * item and gets a filter for the item's class, building it on first use and caching it per class
 * ID. That filter selects the object ID, the dates, the institution where it applies, the class's
 * full-text attributes and the name. GetData runs it against one object ID and wraps the view data
 * in a WorkviewFullTextData. The wrapper decides at construction whether the entry is a deletion,
 * and GetStream later renders the requested format: XML, plain tab-separated values, tabbed
 * field/value pairs, or the native bytes of the first document attribute. View-data text goes
 * through the static MakeTextFromViewData, native content through GetDocumentContents, and the
 * static LogFields switch, shared by all instances, adds per-field logging to tabbed output.
 */
using System;
using System.IO;
using System.Data;
using System.Text;


using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Services;
using System.Collections.Generic;
using Meldanix.Providers;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Providers;
using Meldanix.Core.FullText;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.Unity.Common;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.WorkView.Core.FullText
{
    /// <summary>
    /// Full-text data provider for WorkView objects; one instance keeps its per-class filter cache
    /// across GetData calls, so each class's filter is built once for the life of the instance.
    /// </summary>
    public class FullTextProvider : FullTextDataProvider
    {
        #region Data Elements

        /// <summary>
        /// Static, so shared by all instances, and written only through the LogFields setter; when
        /// true, tabbed output from MakeTextFromViewData and buildFieldToken also writes each field
        /// and value to the engine log.
        /// </summary>
        private static bool _logFields = false;

        /// <summary>
        /// Filters keyed by class ID, filled lazily by getFTFilterData; a stored filter is reused
        /// for every later object of the same class instead of being rebuilt.
        /// </summary>
        private Dictionary<long, IFilter> _ftFilterByClass = new Dictionary<long, IFilter>();

        #endregion

        #region Accessors/Mutators

        /// <summary>
        /// Gets the distinguishing tag included in the source of a full text document
        /// associated with a WorkView object
        /// </summary>
        /// <returns>tag</returns>
        public static string Tag => "WV";

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the index document for one pending item: the item's HandlerAuxID is used as the
        /// class ID and its ObjectId as the object ID, and the view data for that object is fetched
        /// through the class filter.
        /// </summary>
        public override FullTextData GetData(FtPendingItem item)
        {
            // Services are resolved from the container on each call rather than held in fields.
            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            Meldanix.WorkView.Providers.IClassProvider classProvider = dataObjectHelper.ProviderAccess.ClassProvider;
            Meldanix.WorkView.Providers.IFilterProvider filterProvider = dataObjectHelper.ProviderAccess.FilterProvider;
            IInstitutionService institutionService = dataObjectHelper.ServiceAccess.InstitutionService;
            IFilterQueryService filterQueryService = dataObjectHelper.ServiceAccess.FilterQueryService;

            // One view data for the entire class
            IViewData viewData = getFTFilterData(classProvider, filterProvider, institutionService, dataObjectHelper, filterQueryService, item.HandlerAuxID, item.ObjectId);

            // The source name has the form Tag:objectId.classId, so object 42 of class 7 gives
            // "WV:42.7"; GenerateSourceUrl splits this same form back apart. A null view data is
            // treated by the wrapper as a deletion.
            return new WorkviewFullTextData(string.Format("{0}:{1}.{2}", Tag, item.ObjectId, item.HandlerAuxID), viewData, item.CatalogId, item.HandlerAuxID, item.ObjectId, ServiceProvider.GetRequiredService<ILegacyWorkView>());
        }

        /// <summary>
        /// Returns the view data for one object: looks up or creates the class filter, then builds
        /// a new query from it on every call and adds the object constraint to that query object.
        /// </summary>
        private IViewData getFTFilterData(Meldanix.WorkView.Providers.IClassProvider classProvider, IFilterProvider filterProvider, IInstitutionService institutionService, IDataObjectHelper dataObjectHelper, IFilterQueryService filterQueryService, long classID, long objectID)
        {
            IFilter filter = null;
            // On a miss the filter is built and stored, so later items of the same class share it.
            if (!_ftFilterByClass.TryGetValue(classID, out filter))
            {
                filter = createFTFilter(classProvider, filterProvider, institutionService, dataObjectHelper, classID);
                _ftFilterByClass[classID] = filter;
            }

            CreateFilterQueryProps createProps = new CreateFilterQueryProps(Session, filter);
            IFilterQuery ftQuery = filterQueryService.CreateFilterQuery(createProps);

            // Constrains data address "1", the address createFTFilter aliases as "_objectID", to
            // equal the requested object ID; only the first view data of the result is read.
            FilterQueryConstraintProps constraintProps = new FilterQueryConstraintProps(Convert.ToString(1), wvOperator.Equal, objectID.ToString());
            ftQuery.AddConstraint(constraintProps);

            return ftQuery.Execute().GetNextViewData();
        }

        /// <summary>
        /// Adds view attributes in a fixed order: object ID, created date, revision date, the
        /// institution when the class is at institutional level 3, each full-text attribute of the
        /// class, and last the name.
        /// </summary>
        private IFilter createFTFilter(Meldanix.WorkView.Providers.IClassProvider classProvider, IFilterProvider filterProvider, IInstitutionService institutionService, IDataObjectHelper dataObjectHelper, long classID)
        {
            // Create the query filter
            IClass @class = classProvider.FromID(base.Session, classID);

            // The filter comes from the filter provider for this session's data source; because
            // the result is cached per class, the additions below run once per class.
            IFilter filter = filterProvider.GetClassFilter(base.Session.DataSourceName, dataObjectHelper, classID);

            filter.AddViewAttribute("1", "_objectID");
            filter.AddViewAttribute(Convert.ToString(6), "_createdDate");
            filter.AddViewAttribute(Convert.ToString(53), "_revisiondDate");

            // Add institution
            if (institutionService.IsInstitutionalLevel3(this.Session.DataSourceName, @class))
                filter.AddViewAttribute(Convert.ToString(56), "_institution");

            // Add full text attributes

            foreach (IFullTextAttribute attr in @class.FullTextAttributes)
            {
                // Each full-text attribute is selected by its data address, which may be dotted
                // (see MakeTextFromViewData), and aliased by its FieldName, the same name makeXML
                // uses as an element tag.
                filter.AddViewAttribute(attr.DataAddress, attr.FieldName);
            }

            filter.AddViewAttribute(Convert.ToString(2), "_name");
            return filter;
        }

        /// <summary>
        /// GetData and the queries it builds use the provider's Session, so a session must be
        /// supplied.
        /// </summary>
        public override bool RequiresSession => true;

        /// <summary>
        /// Generates the source url.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docName">Name of the doc.</param>
        /// <returns></returns>
        public static string GenerateSourceUrl(ISession session, ILegacyWorkView legacyWorkView, string docName)
        {
            // Expects the Tag:objectId.classId form built by GetData; "WV:42.7" splits into WV, 42
            // and 7, giving objectId=42 and classID=7. Any name that yields other than three
            // pieces, such as one with an extra colon or dot, returns an empty string.
            string[] pieceArr = docName.Split(new char[] { ':', '.' });
            if (pieceArr.Length != 3)
            {
                return "";
            }

            // A null or empty web server base URL also yields an empty string rather than a
            // relative link.
            string server = legacyWorkView.Config_WebServerBaseUrl;
            if (server == null || server.Length == 0)
            {
                return "";
            }

            // The base URL is prefixed unchanged to the object pop-up page path, with the object
            // and class IDs taken from the split pieces.
            return string.Format("{0}/Workview/ObjectPop.aspx?objectId={1}&classID={2}", server, pieceArr[1], pieceArr[2]);
        }

        /// <summary>
        /// Fallback display name: the class display name followed by its applications in
        /// parentheses, so class C with applications X and Y gives "C (X, Y)", and a class with no
        /// applications gives just "C".
        /// </summary>
        private static string DefaultObjectName(IViewData viewData)
        {
            IClass viewClass = viewData.GetClass();
            string name = viewClass.DisplayNameLocalized;
            // first makes the first application use " (" and all later ones ", ", and afterwards
            // shows whether a closing parenthesis is needed.
            bool first = true;
            foreach (IApplication app in viewClass.Applications)
            {
                string postfix = ", ";
                if (first)
                {
                    postfix = " (";
                    first = false;
                }
                name = string.Format("{0}{1}{2}", name, postfix, app.NameLocalized);
            }
            if (!first) name += ")";
            return name;
        }

        /// <summary>
        /// Makes a string suitable for full text indexing
        /// given a WorkView IViewData.
        /// </summary>
        /// <param name="viewData">The view data.</param>
        /// <param name="attributeProvider">The IAttributeProvider</param>
        /// <param name="institutionService">The IInstitutionService</param>
        /// <param name="catalogID">The FT catalog id.</param>
        /// <param name="asTabbedFields"> return document as tab-separated field names and values for mapping </param>
        /// <returns>a string suitable for full text index</returns>
        public static string MakeTextFromViewData(IViewData viewData, IAttributeProvider attributeProvider, IInstitutionService institutionService, long catalogID, bool asTabbedFields)
        {
            // Convenience overload that passes no related-document list, so document attribute
            // values are not collected.
            return MakeTextFromViewData(viewData, attributeProvider, institutionService, catalogID, asTabbedFields, null);
        }

        /// <summary>
        /// Makes a string suitable for full text indexing
        /// given a WorkView IViewData.
        /// </summary>
        /// <param name="viewData">The view data.</param>
        /// <param name="attributeProvider">The IAttributeProvider</param>
        /// <param name="institutionService">The IInstitutionService</param>
        /// <param name="catalogID">The FT catalog id.</param>
        /// <param name="asTabbedFields"> return document as tab-separated field names and values for mapping </param>
        /// <param name="relatedDocuments">An empty list which will be populated with
        /// an array of length two containing the objectID and document for any
        /// document attributes found while indexing</param>
        /// <returns>a string suitable for full text index</returns>
        public static string MakeTextFromViewData(IViewData viewData, IAttributeProvider attributeProvider, IInstitutionService institutionService, long catalogID, bool asTabbedFields, List<long[]> relatedDocuments)
        {
            // Only attributes in the given catalog are written, in the order the class returns
            // them; the builder is presized at about 100 characters per attribute.
            ICoreObjectList<IFullTextAttribute> ftAttributes = viewData.GetClass().GetFullTextAttributes(catalogID);
            StringBuilder sb = new StringBuilder(ftAttributes.Count * 100);

            // All attributes of the data source are loaded once so the last segment of each dotted
            // address can be resolved to its attribute and owning class.
            ICoreObjectList<IAttribute> allAttributes = attributeProvider.GetAttributes(viewData.Session.DataSourceName);

            foreach (IFullTextAttribute ftAttribute in ftAttributes)
            {

                AttributeType type = ftAttribute.Attribute.Type;
                string dataAddress = ftAttribute.DataAddress;
                long attrID = 0;
                string value = string.Empty;

                //We're potentially using a lot of the same code as returning a document, due
                //to this, we may need to get the external attribute value in order to properly
                //build the token.
                try
                {
                    // A dotted address such as "12.34" is resolved by its last segment, 34; if
                    // that attribute's class is flagged external, tab field, table or ECAPI, the
                    // value is read with GetExternalFieldValueBy. An undotted address such as "34"
                    // is always read as an ordinary field. In both cases attrID is what gets
                    // recorded for related documents.
                    var specialDataAddress = false;
                    var lastPeriodIndex = -1;
                    if ((lastPeriodIndex = dataAddress.LastIndexOf('.')) != -1)
                    {
                        attrID = Convert.ToInt64(dataAddress.Substring(lastPeriodIndex + 1));
                        var attribute = allAttributes.Find(attrID);
                        specialDataAddress = attribute.Class.IsAnyFlagSet( ClassFlags.ISEXTERNAL) || attribute.Class.IsAnyFlagSet(ClassFlags.ISTABFIELD) || attribute.Class.IsAnyFlagSet(ClassFlags.ISTABLE) || attribute.Class.IsAnyFlagSet(ClassFlags.ECAPI);
                    }
                    else
                    {
                        attrID = Convert.ToInt64(dataAddress);
                    }

                    if (specialDataAddress)
                    {
                        value = viewData.GetExternalFieldValueBy(dataAddress, string.Empty);
                    }
                    else
                    {
                        value = viewData.GetFieldValueBy(dataAddress, string.Empty);
                    }
                }
                catch (Exception e)
                {
                    // The failure is logged and the field is still emitted with an empty value, so
                    // one bad field does not drop the rest of the document.
                    ErrorViewerWriter.Write(0, string.Format("Resolution of full text field \"{0}\" failed: {1}", ftAttribute.FieldName, e.Message), LogLevel.Error);
                }

                // Replace tabs in the value, in the name, dt field names are verified to not have tabs when they are created
                value = value.Replace('\t', ' ');

                // If this is a document attribute token, save the
                // doc num so related doc indexing can be done later.
                if (type == AttributeType.Document
                       && relatedDocuments != null
                       && value != "")
                {
                    // Only for document attributes with a non-empty value and a supplied list:
                    // records the pair of attribute ID and the value parsed as a document number,
                    // so attribute 34 holding "1001" adds {34, 1001}.
                    long[] relatedDocSpec = new long[2];
                    relatedDocSpec[0] = attrID;
                    relatedDocSpec[1] = Convert.ToInt64(value);
                    relatedDocuments.Add(relatedDocSpec);
                }

                // If date, discard time portion
                if (type == AttributeType.Date)
                {
                    // Find space
                    int offset = value.IndexOf(' ');
                    // Date values keep only the text before the first space, so "A B" becomes "A";
                    // a value with no space, or starting with a space (offset 0), is left
                    // unchanged.
                    if (offset > 0)
                        value = value.Substring(0, offset);
                }

                // Tabbed output writes each field as *DTFieldName, tab, value, tab; plain output
                // writes only the value and a tab. Tabs in values were replaced with spaces above
                // so these separators stay unambiguous.
                if (asTabbedFields)
                {
                    sb.AppendFormat("*{0}\t{1}\t", ftAttribute.DTFieldName, value);

                    // Per-field logging follows the shared LogFields switch.
                    if (_logFields == true)
                    {
                        Engine.Log(string.Format("  {0}: {1}.", ftAttribute.DTFieldName, value));
                    }

                }
                else
                {
                    sb.AppendFormat("{0}\t", value);
                }
            }

            // The name is read from address "2", which createFTFilter aliases as "_name", and
            // falls back to DefaultObjectName when null or empty.
            string nameValue = viewData.GetFieldValueBy("2", string.Empty);
            if (string.IsNullOrEmpty(nameValue))
                nameValue = DefaultObjectName(viewData);
            // Replace tabs in the value, in the name, dt field names are verified to not have tabs when they are created
            nameValue = nameValue.Replace('\t', ' ');
            if (asTabbedFields)
            {
                if (nameValue.Length == 0)
                {
                    nameValue = DefaultObjectName(viewData);
                }
                // The name is always emitted after all catalog attributes, under the fixed field
                // name _name.
                sb.AppendFormat("*_name\t{0}\t", nameValue);

                if (_logFields == true)
                {
                    Engine.Log(string.Format("  _name: {0}.", nameValue));
                }

            }
            else
            {
                sb.AppendFormat("{0}\t", nameValue);
            }

            // Whether to index the institution is decided for the data source as a whole (no class
            // is passed); address "56" is read with "0" given as the default.
            if (institutionService.IsInstitutionalLevel3(viewData.Session.DataSourceName, null))
            {
                // Index the institution
                object inst = viewData.GetFieldValueBy("56", "0");
                // The institution token is appended last, in the same format as the other fields.
                sb.Append(buildFieldToken("_institution", inst.ToString(), asTabbedFields));
            }
            return sb.ToString();
        }


        /// <summary>
        /// Builds the field token.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="data">The data.</param>
        /// <param name="asTabbedField">if set to <c>true</c> [as tabbed field].</param>
        /// <returns></returns>
        private static string buildFieldToken(string fieldName, string data, bool asTabbedField)
        {
            // Formats one field like the main loop: *name, tab, data, tab when tabbed, otherwise
            // data and a tab; ("_institution", "3", true) gives "*_institution<tab>3<tab>".
            string token = "";
            if (asTabbedField)
            {
                token = string.Format("*{0}\t{1}\t", fieldName, data);

                if (_logFields)
                {
                    Engine.Log(string.Format("  {0}: {1}.", fieldName, data));
                }
            }
            else
            {
                token = string.Format("{0}\t", data);
            }
            return token;
        }

        /// <summary>
        /// Sets a value indicating whether [log the full text fields].
        /// </summary>
        /// <value><c>true</c> if [log fields]; otherwise, <c>false</c>.</value>
        public static bool LogFields
        {
            // Write-only; the value applies to every FullTextProvider and is checked for each
            // tabbed field written.
            set { _logFields = value; }
        }

        /// <summary>
        /// Gets the document contents.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docnum">The docnum.</param>
        /// <param name="maxDocSize">The max document size.</param>
        /// <returns></returns>
        public static byte[] GetDocumentContents(ISession session, Meldanix.Providers.IDocumentProvider documentProvider, long docnum, long maxDocSize, ILegacyWorkView legacyWorkView)
        {
            // Stays null, and is returned as null, on any exception, when the rendition's first
            // page has file type ID 2, or when the file is not smaller than maxDocSize.
            byte[] contents = null;

            IDocument doc = null;

            try
            {
                doc = documentProvider.GetDocument(session, docnum);

                // Get the latest revision of the document ...
                // Get the actual document for that latest revision ...

                ISecurityOverride security = session.Security;
                List<Meldanix.DocumentPrivilege> privRequestedList = new List<Meldanix.DocumentPrivilege>();
                privRequestedList.Add(Meldanix.DocumentPrivilege.Export);
                privRequestedList.Add(Meldanix.DocumentPrivilege.StorageBasedSecurity);
                IRendition rendition;
                // The Export and StorageBasedSecurity privilege checks are overridden only while
                // the default rendition of the latest revision is fetched; the override is
                // disposed before the content is read.
                using (var document = security.OverrideDocumentTypePrivilegeChecks(privRequestedList))
                {
                    rendition = doc.DefaultRenditionOfLatestRevision;
                }

                // Only the first page's file type decides whether the rendition is read.
                if (rendition.Pages[0].FileTypeID != 2)
                {
                    var renditionData = legacyWorkView.DocumentDataProvider_GetDocument(session, rendition, default(Meldanix.Core.ContentType));
                    using (Stream theStream = renditionData.Stream)
                    {
                        long fileLength = theStream.Length;

                        // A maxDocSize of -1 means no limit; otherwise the file must be strictly
                        // smaller, so with 1000 a 999-byte file is read but a 1000-byte file
                        // returns null.
                        if (maxDocSize == -1 || fileLength < maxDocSize)
                        {
                            contents = new byte[fileLength];

                            // Read until the whole file is copied or the stream ends
                            int totalRead = 0;
                            // Stream.Read may return fewer bytes than requested, so reading loops
                            // until fileLength bytes arrive; if the stream ends early the loop
                            // stops and the rest of the array stays zero.
                            while (totalRead < fileLength)
                            {
                                int read = theStream.Read(contents, totalRead, (int)fileLength - totalRead);
                                if (read <= 0)
                                    break;
                                totalRead += read;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string name;
                if (doc != null)
                    name = doc.Name;
                else
                    name = "(unknown document name)";
                // The message includes the document name when the document was fetched; it goes to
                // both the engine log and the error viewer, and the method then returns null.
                string error = string.Format("Error indexing document #{0} - {1}: {2}", docnum, name, e.Message);
                Engine.Log("        " + error);
                ErrorViewerWriter.Write(-1, error, LogLevel.Error);
            }
            return contents;
        }
        #endregion
    }

    // This class retrieves the source of a WorkView document
    internal class WorkviewFullTextData : FullTextData
    {
        /// <summary>
        /// Class, object and catalog IDs come from the pending item; _sourceObj is set only when
        /// view data was supplied.
        /// </summary>
        private long _classID;
        private long _objectID;
        private long _catalogID;
        private IObject _sourceObj;
        private IViewData _viewData;
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// Decides at construction whether the entry is a deletion: without view data it is marked
        /// deleted with both dates set to now; otherwise the object is loaded from the view data
        /// and its dates and status are copied.
        /// </summary>
        public WorkviewFullTextData(string sourceName, IViewData viewData
            , long catalogID, long classID, long objectID, ILegacyWorkView legacyWorkView)
        {
            SourceName = sourceName;
            _classID = classID;
            _objectID = objectID;
            _catalogID = catalogID;
            _viewData = viewData;
            _legacyWorkView = legacyWorkView;
            if (viewData == null)
            {
                Delete = true;
                DateCreated = DateTime.Now;
                DateLastModified = DateCreated;
            }
            else
            {
                // NOTE: we're doing object.ActiveStatus this way, because we want to use its
                //  special hydration mode to prime the object info cache with our viewdata.
                IObject obj = viewData.GetObject(GetObjectFlags.PopulateCache);
                _sourceObj = obj;
                DateCreated = obj.CreatedDate;
                DateLastModified = obj.RevisionDate;
                // Only an ActiveStatus of Deleted marks the entry for deletion; any other status
                // is indexed.
                Delete = obj.ActiveStatus == ObjectStatus.Deleted;
            }
        }

        /// <summary>
        /// Renders the requested format; entries marked for deletion skip the switch and produce an
        /// empty UTF-8 stream.
        /// </summary>
        public override Stream GetStream(ContentType format)
        {
            try
            {
                IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
                Meldanix.Providers.IDocumentProvider documentProvider = dataObjectHelper.CoreProviderAccess.DocumentProvider;
                IAttributeProvider attributeProvider = dataObjectHelper.ProviderAccess.AttributeProvider;
                IInstitutionService institutionService = dataObjectHelper.ServiceAccess.InstitutionService;

                string sourceString = "";
                if (!Delete)
                {
                    switch (format)
                    {
                        // XML output comes from makeXML, which reads the loaded object and the
                        // view data.
                        case ContentType.XML:
                            sourceString = makeXML();
                            break;

                        case ContentType.ContentText:
                            if (_viewData != null)
                            {
                                sourceString = FullTextProvider.MakeTextFromViewData(_viewData, attributeProvider, institutionService, _catalogID, false);
                            }
                            else
                            {
                                sourceString = makeText(false);
                            }

                            break;

                        case ContentType.TabbedFields:
                            if (_viewData != null)
                            {
                                sourceString = FullTextProvider.MakeTextFromViewData(_viewData, attributeProvider, institutionService, _catalogID, true);
                            }
                            else
                            {
                                sourceString = makeText(true);
                            }

                            break;

                        // Native content is the raw bytes of the document held in the first
                        // document-type full-text attribute, read with no size limit (-1); a value
                        // of 0 or content that cannot be read returns null rather than a stream.
                        case ContentType.Native:
                            long docAttrValue = getPrimaryDocAttributeValue();
                            if (docAttrValue == 0)
                                return null;
                            byte[] contents = FullTextProvider.GetDocumentContents(_viewData.Session, documentProvider, docAttrValue, -1, _legacyWorkView);
                            if (contents == null)
                                return null;
                            else
                                return new MemoryStream(contents);

                        // An unsupported format throws, but the catch below logs it and returns an
                        // empty stream, so callers never see this exception.
                        default:
                            throw new Exception("Input filter does not handle formats of the requested type: " + format.ToString());
                    }
                }

                // return the text
                var bytes = Encoding.UTF8.GetBytes(sourceString);
                // The stream wraps the encoded bytes without copying them, is not writable, and
                // exposes its buffer through GetBuffer.
                return new MemoryStream(bytes, 0, bytes.Length, false, true);
            }
            catch (Exception e)
            {
                // Any failure is logged with its full text and an empty stream is returned instead
                // of null.
                Engine.Log(e.ToString());
                return new MemoryStream(new byte[0]);
            }
        }

        // get the value of the first attribute that is a document type
        private long getPrimaryDocAttributeValue()
        {
            // Only the first full-text attribute of type Document is considered; an empty value
            // gives 0, which GetStream treats as no document, and later document attributes are
            // not examined.
            ICoreObjectList<IFullTextAttribute> ftAttributes = (_viewData != null) ? _viewData.GetClass().GetFullTextAttributes(_catalogID) : _sourceObj.Class.GetFullTextAttributes(_catalogID);

            foreach (IFullTextAttribute attr in ftAttributes)
            {
                if (attr.Attribute.Type == AttributeType.Document)
                {
                    string val = Convert.ToString(_viewData.GetFieldValueBy(attr.DataAddress));
                    if (val == null || val.Length == 0)
                        return 0;
                    return Convert.ToInt64(val);
                }
            }

            return 0;
        }

        /// <summary>
        /// Wraps one element per full-text attribute, named by FieldName, in an Object element
        /// carrying the object ID, so object 42 gives &lt;Object42&gt; ... &lt;/Object42&gt;, each
        /// on its own CRLF-ended line. If the catalog has no attributes an empty string is returned
        /// instead of the bare wrapper.
        /// </summary>
        private string makeXML()
        {
            ICoreObjectList<IFullTextAttribute> ftAttributes = _sourceObj.Class.GetFullTextAttributes(_catalogID);
            long validAttrCount = 0;

            StringBuilder sb = new StringBuilder(ftAttributes.Count * 100);
            sb.AppendFormat("<Object{0}>\r\n", _sourceObj.ID);

            if (_viewData != null)
            {
                foreach (IFullTextAttribute attr in ftAttributes)
                {
                    string strValue = Convert.ToString(_viewData.GetFieldValueBy(attr.DataAddress));
                    AttributeType type = attr.Attribute.Type;

                    // if date, discard time portion
                    if (strValue != null && type == AttributeType.Date)
                    {
                        // Find space
                        int offset = strValue.IndexOf(' ');
                        // Dates are cut at the first space as in MakeTextFromViewData; a null
                        // value is written as an empty element.
                        if (offset > 0)
                            strValue = strValue.Substring(0, offset);
                    }

                    sb.AppendFormat("<{0}>{1}</{0}>\r\n", attr.FieldName, strValue);
                    ++validAttrCount;
                }
            }
            else
            {
                foreach (IFullTextAttribute attr in ftAttributes)
                {
                    string strValue = _sourceObj.GetAttributeValueBy(attr.DataAddress) as string;
                    if (attr.Attribute.Type == AttributeType.Date)
                    {
                        // Find space
                        int offset = strValue.IndexOf(' ');
                        if (offset > 0)
                            strValue = strValue.Substring(0, offset);
                    }
                    sb.AppendFormat("<{0}>{1}</{0}>\r\n", attr.FieldName, strValue);
                    ++validAttrCount;
                }
            }

            sb.AppendFormat("</Object{0}>\r\n", _sourceObj.ID);

            return validAttrCount == 0 ? string.Empty : sb.ToString();
        }

        private string makeText()
        {
            return makeText(false);
        }

        /// <summary>
        /// Makes the text.
        /// </summary>
        /// <param name="asTabbedFields">if set to <c>true</c> [as tabbed fields].</param>
        /// <returns></returns>
        private string makeText(bool asTabbedFields)
        {
            // Object-based counterpart of MakeTextFromViewData with the same token format; the
            // class comes from the loaded object when present, otherwise from the view data.
            long validAttrCount = 0;

            IClass @class;
            if (_sourceObj != null) @class = _sourceObj.Class;
            else @class = _viewData.GetClass();

            ICoreObjectList<IFullTextAttribute> ftAttributes = @class.GetFullTextAttributes(_catalogID);
            StringBuilder sb = new StringBuilder(ftAttributes.Count * 100);

            if (_viewData != null)
            {
                foreach (IFullTextAttribute ftAttribute in ftAttributes)
                {
                    string strValue = string.Empty;
                    object v = _viewData.GetFieldValueBy(ftAttribute.DataAddress);
                    // A null field value becomes an empty string before tab replacement.
                    if (v != null)
                        strValue = v.ToString();

                    // Replace tabs in the value, in the name, dt field names are verified to not have tabs when they are created
                    strValue = strValue.Replace('\t', ' ');
                    // if date, discard time portion
                    if (ftAttribute.Attribute.Type == AttributeType.Date)
                    {
                        // Find space
                        int offset = strValue.IndexOf(' ');
                        if (offset > 0)
                            strValue = strValue.Substring(0, offset);
                    }

                    if (asTabbedFields)
                    {
                        sb.AppendFormat("*{0}\t{1}\t", ftAttribute.DTFieldName, strValue);
                    }
                    else
                    {
                        sb.AppendFormat("{0}\t", strValue);
                    }

                    ++validAttrCount;
                }

                // always do name, even if its null or empty!
                string name = _viewData.GetFieldValueBy("2", string.Empty);
                // Here the name is written exactly as read, with no default name substituted.
                if (asTabbedFields)
                {
                    sb.AppendFormat("*_name\t{0}\t", name);
                }
                else
                {
                    sb.AppendFormat("{0}\t", name);
                }
            }
            else
            {
                foreach (IFullTextAttribute ftAttribute in ftAttributes)
                {
                    string strValue = "";
                    try
                    {
                        // Values that are not strings, or that fail to read, are written as empty
                        // text; the exception is handed to IgnoreException.
                        strValue = _sourceObj.GetAttributeValueBy(ftAttribute.DataAddress) as string;
                        if (strValue == null)
                            strValue = "";
                    }
                    catch
                    {
                        WorkViewUtilities.IgnoreException();
                    }

                    // Replace tabs in the value, in the name, dt field names are verified to not have tabs when they are created
                    strValue = strValue.Replace('\t', ' ');
                    if (asTabbedFields)
                    {
                        sb.AppendFormat("*{0}\t{1}\t", ftAttribute.DTFieldName, strValue);
                    }
                    else
                    {
                        sb.AppendFormat("{0}\t", strValue);
                    }

                    ++validAttrCount;
                }

                // always do name, even if its null or empty!
                string name = _sourceObj.Name;
                // A name that is empty after trimming is replaced by the class display name plus
                // its applications, such as "C (X, Y)", the same rule DefaultObjectName applies.
                name = name.Trim();
                if (name.Length == 0)
                {
                    // WV 17327. Supplement the object's generic (no-application) name with all of its applications
                    IClass viewClass = _sourceObj.Class;
                    name = viewClass.DisplayNameLocalized;
                    bool first = true;
                    foreach (IApplication app in viewClass.Applications)
                    {
                        string postfix = ", ";
                        if (first)
                        {
                            postfix = " (";
                            first = false;
                        }
                        name = string.Format("{0}{1}{2}", name, postfix, app.NameLocalized);
                    }
                    if (!first) name += ")";
                }
                if (asTabbedFields)
                {
                    sb.AppendFormat("*_name\t{0}\t", name);
                }
                else
                {
                    sb.AppendFormat("{0}\t", name);
                }
            }

            // The result always ends with a name token, so it is never empty even when the catalog
            // has no attributes.
            return sb.ToString();
        }
    }
}
