/*
 * Gathers, inside its constructor, everything a browser-side object viewer needs to show one
 * object on one screen. This includes values keyed by dotted address, dropdown dataset contents,
 * mask and required-field settings, per-view-item descriptors, settings for embedded components
 * and document-source open patterns. The constructor resolves the class, screen and object through
 * the service provider, then runs a fixed sequence of loaders that fill private collections; later
 * loaders read and overwrite what earlier ones wrote, above all the dotted-address value
 * dictionary. Most properties hand out those collections directly, while UserOptions, Features,
 * Forms and CurrentUser are rebuilt from the session, class and object on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HtmlAgilityPack;
using System.Data;

using Meldanix.WorkView.Core;
using Meldanix.WorkView.InterfaceServices;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
    /// <summary>
    /// This class is data container of everything we need to render
    /// an object viewer in the appserver object service provider.
    /// </summary>
    public class ObjectServiceProviderData : DataContractBase
    {
        /// <summary>
        /// Obtained in the constructor and used by LoadDataForRequestedScreen to fetch the raw
        /// values for every field on the screen.
        /// </summary>
        private Meldanix.WorkView.Services.IObjectService _objectService;
        /// <summary>
        /// Created for the loaded object, so macros resolve against that object's values. Its
        /// EncodeFunction is reassigned by GetUrlEncoding before each ResolveMacros call, so the
        /// setting carries over from one component to the next.
        /// </summary>
        private Meldanix.WorkView.Internal.IMacroStringManager _macroStringManager;
        private Meldanix.Core.Session _session;
        private IClass _wvClass;
        private IScreen _screen;
        private IObject _wvObject;
        private string _serviceRoot;
        private string _viewerType;
        private long _applicationId;
        /// <summary>
        /// Set straight from the constructor's isExternal argument; SessionID exposes the session
        /// ID only while this is true.
        /// </summary>
        private bool isExternalAndDebugging;
        /// <summary>
        /// Maps a component UUID string to that component's settings dictionary. It stays empty for
        /// screens whose editor version is V2 or older.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _componentData = new Dictionary<string,Dictionary<string,string>>();
        /// <summary>
        /// Sets maps a dataset ID string to its dropdown entries, each entry holding label, value
        /// and type. Properties maps the same ID to parentdatasetid and dottedaddress, and
        /// optionally to parentdatavalue and parentdottedaddress.
        /// </summary>
        private DataSetContainer _datasets = new DataSetContainer(new Dictionary<string, List<Dictionary<string, string>>>(), new Dictionary<string, Dictionary<string, string>>());
        /// <summary>
        /// Dataset ID string to the normalized current value and dotted address of the first view
        /// item bound to that dataset. ProcessParentDataSetValuesForViewItems reads it to connect
        /// child datasets to their parent's value.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> _datasetCurrentValues = new Dictionary<string, Tuple<string, string>>();
        /// <summary>
        /// Dotted address, with any leading "$" removed, to display value. Entries may be null for
        /// addresses the screen shows but that hold no data. View item processing overwrites
        /// entries in place with formatted values.
        /// </summary>
        private Dictionary<string, string> _dottedAddressToValues = new Dictionary<string, string>();
        /// <summary>
        /// Document handle string to localized document name, filled only for Document attributes
        /// whose value parses as a handle of an existing document.
        /// </summary>
        private Dictionary<string, string> _documentHandlesToItemNames = new Dictionary<string, string>();
        private List<RequiredFieldContainer> _requiredFields = new List<RequiredFieldContainer>();
        /// <summary>
        /// Dataset ID string to the dataset's flags rendered as a string. It is filled from both
        /// attribute datasets and filter view attributes, and each ID is stored once.
        /// </summary>
        private Dictionary<string, string> _datasetFlag = new Dictionary<string, string>();
        private List<ViewerViewItem> _viewItems = new List<ViewerViewItem>();
        private Dictionary<string, MaskConfigurationContainer> _maskConfigurations = new Dictionary<string, MaskConfigurationContainer>();
        /// <summary>
        /// Presenter class ID string to a JSON array text of creation options, or to null when the
        /// class has none.
        /// </summary>
        private Dictionary<string, string> _availableTransformationClasses = new Dictionary<string, string>();
        /// <summary>
        /// Stays null until createUniversalDocumentAccessDictionary runs as the last step of the
        /// constructor.
        /// </summary>
        private Dictionary<string, string> _universalDocumentSourceToOpenPattern;
        #region Properties

        /// <summary>
        /// SessionID
        /// </summary>
        public string SessionID
        {
            get
            {
                // Returns an empty string unless the viewer was constructed with isExternal set to
                // true.
                return isExternalAndDebugging ? _session.ID.ToString() : String.Empty;
            }
        }

        /// <summary>
        /// Service Root
        /// </summary>
        public string ServiceRoot
        {
            get
            {
                return _serviceRoot;
            }
        }

        /// <summary>
        /// Viewer Type
        /// </summary>
        public string ViewerType
        {
            get
            {
                return _viewerType;
            }
        }

        /// <summary>
        /// Application Id
        /// </summary>
        public string ApplicationID
        {
            get
            {
                return _applicationId.ToString();
            }
        }

        /// <summary>
        /// Class Id
        /// </summary>
        public string ClassID
        {
            get
            {
                return _wvClass.ID.ToString();
            }
        }

        /// <summary>
        /// Screen Id
        /// </summary>
        public string ScreenID
        {
            get
            {
                return _screen.ID.ToString();
            }
        }

        /// <summary>
        /// Object Id
        /// </summary>
        public string ObjectID
        {
            get
            {
                return _wvObject.ID.ToString();
            }
        }

        /// <summary>
        /// Class Display Name
        /// </summary>
        public string ClassDisplayName
        {
            get
            {
                return _wvClass.DisplayNameLocalized;
            }
        }

        /// <summary>
        /// ActiveStatus
        /// </summary>
        public int ActiveStatus
        {
            get
            {
                return (int)_wvObject.ActiveStatus;
            }
        }

        /// <summary>
        /// Keyed by component UUID. It stays empty when ProcessComponentDataForScreen returns early
        /// for editor version V2 or older.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ComponentData
        {
            get
            {
                return _componentData;
            }
        }

        /// <summary>
        /// Returns a dictionary of dotted addresses and values to be rendered on the viewer.
        /// </summary>
        public Dictionary<string, string> DottedAddressToValues
        {
            get
            {
                return _dottedAddressToValues;
            }
        }

        public Dictionary<string, string> DocumentHandlesToItemNames
        {
            get
            {
                return _documentHandlesToItemNames;
            }
        }

        /// <summary>
        /// This dictionary contains all the essential information that JavaScript
        /// needs to correctly use dropdowns, including which data set corresponds
        /// to which view attribute and which values ought to be in those sets.
        /// </summary>
        public DataSetContainer Datasets
        {
            get { return _datasets; }
        }

        public Dictionary<string, string> DatasetFlag
        {
            get
            {
                return _datasetFlag;
            }
        }

        public List<RequiredFieldContainer> RequiredFields
        {
            get
            {
                return _requiredFields;
            }
        }

        public List<ViewerViewItem> ViewItems
        {
            get
            {
                return _viewItems;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, so callers cannot change the options through the
        /// returned object.
        /// </summary>
        public Dictionary<string, string> UserOptions
        {
            get
            {
                return GetUserOptionsForViewer();
            }
        }

        /// <summary>
        /// Recomputed on every read, which repeats the rights, security-attribute and license
        /// lookups each time.
        /// </summary>
        public int Features
        {
            get
            {
                return GetViewerFeaturesFlags(_session, _wvClass, _wvObject);
            }
        }

        public bool DisplayDocumentCount
        {
            get
            {
                return _screen.IsShowDocumentCount;
            }
        }

        public int DocumentCount
        {
            get
            {
                // Yields 0 when the screen hides the document count, so the object's document
                // collection is only read when the count is shown.
                return DisplayDocumentCount ? _wvObject.Documents.Count : 0;
            }
        }

        public FormsList Forms
        {
            get
            {
                // Initialized again from the session and class on every read.
                return FormsList.Initialize(_session, _wvClass);
            }
        }
        public Dictionary<string, string> UniversalDocumentSourceToOpenPattern
        {
            get
            {
                return _universalDocumentSourceToOpenPattern;
            }
        }

        public UserInformationContainer CurrentUser
        {
            get
            {
                // A new container is built per read; UserGroups holds only the names of the user's
                // groups.
                return new UserInformationContainer
                {
                    UserName = _session.User.Name,
                    RealName = _session.User.RealName,
                    EmailAddress = _session.User.EmailAddress,
                    UserGroups = _session.User.GetUserGroups().Convert(ug => ug.Name).ToList()
                };
            }
        }

        public Dictionary<string, MaskConfigurationContainer> MaskConfigurations
        {
            get
            {
                return _maskConfigurations;
            }
        }

        public Dictionary<string, string> AvailableTransformationClasses
        {
            get
            {
                return _availableTransformationClasses;
            }
        }
        #endregion

        /// <summary>
        /// The constructor does all the heavy lifting for this contract.
        /// </summary>
        /// <param name="session">The current user session.</param>
        /// <param name="classId">The Class ID.</param>
        /// <param name="screenId">The Screen ID.</param>
        /// <param name="objectId">The Object ID.</param>
        /// <param name="serviceRoot">The root of JavaScript library URLs.</param>
        /// <param name="viewerType">The type of viewer desired.</param>
        /// <param name="applicationId">The target browser application ID.</param>
        public ObjectServiceProviderData(Meldanix.Core.Session session, long classId, long screenId, long objectId, string serviceRoot, string viewerType, long applicationId, bool isExternal)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(classId, "classId");
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(screenId, "screenId");
            // Class and screen IDs must be positive, but objectId is only required to be non-zero,
            // so negative object IDs get through this check.
            Meldanix.Common.Guard.VerifyArgumentNotZero(objectId, "objectId");
            Meldanix.Common.Guard.VerifyArgumentNotNull(serviceRoot, "serviceRoot");
            Meldanix.Common.Guard.VerifyArgumentNotNull(viewerType, "viewerType");

            // Save params that we need to later generate UI elements on the viewer.
            _session = session;
            // Class and screen are looked up before the null checks below, so the checks can
            // report which ID failed to resolve.
            _wvClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(session, classId);
            _screen = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Solutions.IComponentManager>().GetScreenByID(session, screenId);
            _serviceRoot = serviceRoot;
            _viewerType = viewerType;
            _applicationId = applicationId;
            isExternalAndDebugging = isExternal;

            // Do some basic validation to ensure we've got everything we need.
            Meldanix.Common.Guard.VerifyArgumentNotNull(_wvClass, "Class", String.Format("Class with ID {0} not found.", classId));
            Meldanix.Common.Guard.VerifyArgumentNotNull(_screen, "Screen", String.Format("Screen with ID {0} not found.", screenId));

            // The object is fetched with full flags and requires the class resolved above.
            _wvObject = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(session, _wvClass, objectId, GetObjectFlags.Full);
            Meldanix.Common.Guard.VerifyArgumentNotNull(_wvObject, "Object", String.Format("Object with ID {0} not found.", objectId));

            _objectService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IObjectService>();
            // Built only after the object is loaded, because the macro manager is created for that
            // specific object.
            _macroStringManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Internal.IMacroStringManagerFactory>().CreateMacroStringManager(_wvObject);
            // Process all the data from this point forward.
            // Order is important.
            LoadDataForRequestedScreen();
            // Screen data is loaded first so stock attribute values fill in only addresses it did
            // not supply. View items then normalize the collected values in place and record
            // dataset values. After that, ProcessViewItemComponentData links parent datasets,
            // components resolve macros, and document sources are gathered last.
            AppendStockAttributeValues();

            ProcessViewItemComponentData();

            ProcessComponentDataForScreen();
            createUniversalDocumentAccessDictionary(session);
        }

        private void LoadDataForRequestedScreen()
        {
            //We can't reference IIndexedViewItemsProvider from interface services because of ref issues with GetAttributesUsedByScreen
            //so we gotta go through the object service interface instead.
            var dataForFields = _objectService.GetObjectDataForScreen(_session, _screen, _wvObject.ID);

            // Strips a single leading "$" from each key, so "$12.34" is stored as "12.34". Because
            // Add throws on duplicate keys, "$5" and "5" in the same result would make it throw.
            foreach (KeyValuePair<string, string> kvp in dataForFields)
            {
                var dottedAddress = kvp.Key;
                if (dottedAddress.StartsWith("$"))
                {
                    dottedAddress = dottedAddress.Substring(1);
                }
                _dottedAddressToValues.Add(dottedAddress, kvp.Value);
            }
        }

        /// <summary>
        /// Adds a value for each displayable stock attribute, keyed by the stock attribute ID. An
        /// ID the screen data already supplied keeps its screen value.
        /// </summary>
        private void AppendStockAttributeValues()
        {
            var stockAttributes = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeProvider>().GetStockAttributes().Where(x => x.GetFlag(StockAttributeFlags.IsDisplayable));
            foreach (var stockAttribute in stockAttributes)
            {
                if (!_dottedAddressToValues.ContainsKey(stockAttribute.ID.ToString()))
                {
                    var key = stockAttribute.ID.ToString();
                    var value = Meldanix.WorkView.Core.AttributeValue.GetStockAttributeValueBy(_wvObject, stockAttribute).Value;
                    // Line endings of multiline values are normalized before they are stored.
                    _dottedAddressToValues.Add(key, Meldanix.WorkView.Core.WorkViewUtility.NormalizeLineEndingsForMultilineValues(value));
                }
            }
        }

        /// <summary>
        /// Keeps attribute, filter and user view items. Attribute-based items are walked in
        /// DataAddress order. Descriptors, masks and required entries are added for every item,
        /// while value normalization and dataset setup happen once per data address. Filter
        /// attributes then contribute dataset flags, and parent datasets are linked last.
        /// </summary>
        private void ProcessViewItemComponentData()
        {
            var indexedViewItemsProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Solutions.IComponentManager>();
            var viewItems = indexedViewItemsProvider.GetViewItemsForScreen(_session, _screen.ID).Where(x => x.Type == ItemType.Attribute
                                                                                        || x.Type == ItemType.Filter
                                                                                        || x.Type == ItemType.User).ToList();

            // Holds data addresses rather than IDs. A second item with an address already handled
            // still gets its own descriptor and required entry but is not normalized again,
            // because normalization overwrites the stored value and would format an already
            // formatted value.
            var processedViewAttributeIds = new HashSet<string>();
            foreach (IViewItemAttributeBase viewitem in viewItems.OfType<IViewItemAttributeBase>().OrderBy(x => x.DataAddress))
            {
                var attributeData = _wvClass.Attributes.Find(viewitem.AttributeID);

                ProcessViewItemConfiguration(viewitem, attributeData);
                ProcessMaskingDataForViewItemAttribute(viewitem, attributeData);
                ProcessRequiredViewItemAttribute(viewitem, attributeData);
                if (!processedViewAttributeIds.Contains(viewitem.DataAddress))
                {
                    // Ensures the address key exists before its value is read and rewritten by
                    // NormalizeAttributeValueForViewer.
                    EnsureViewItemIsRepresentedInDottedAddressToValuesCollection(viewitem);
                    var rawAttributeValue = _dottedAddressToValues.ContainsKey(viewitem.DataAddress) ? _dottedAddressToValues[viewitem.DataAddress] : String.Empty;
                    var normalizedAttributeValue = NormalizeAttributeValueForViewer(viewitem, attributeData, rawAttributeValue);
                    ProcessDataSetConfigurationForThisAttribute(viewitem, attributeData, normalizedAttributeValue);
                    processedViewAttributeIds.Add(viewitem.DataAddress);
                }
            }
            // Walks the view attributes of every filter on the screen. Only attributes that have a
            // dataset and whose dataset ID is not yet in the flag map trigger a dataset load.
            foreach (var attribute in GetViewAttributesForFilters(viewItems.OfType<IViewItemFilter>()))
            {
                //storing the flags so we can determine if an attribute is readonly due to the related dataset when adding pickers
                //this will save a roundtrip
                if (attribute.DataID > 0)
                {
                    if (!_datasetFlag.ContainsKey(attribute.DataID.ToString()))
                    {
                        var dataSet = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>().FromID(_session.DataSourceName, attribute.DataID);
                        _datasetFlag.Add(dataSet.ID.ToString(), dataSet.Flags.ToString());
                    }
                }

            }

            // Must run after the loop, since it needs the current values of all datasets bound on
            // the screen.
            ProcessParentDataSetValuesForViewItems();
        }

        /// <summary>
        /// Flattens lazily, so each filter is loaded only when enumeration reaches it.
        /// </summary>
        private IEnumerable<IAttribute> GetViewAttributesForFilters(IEnumerable<IViewItemFilter> filters)
        {
            foreach (var filter in filters)
            {
                foreach (var attribute in GetViewAttributesForFilter(filter))
                {
                    yield return attribute;
                }
            }
        }

        /// <summary>
        /// Loads the filter by ID and yields the attribute behind each of its view attributes, in
        /// the filter's order.
        /// </summary>
        private IEnumerable<IAttribute> GetViewAttributesForFilter(IViewItemFilter viewItemFilter)
        {
            var filter = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, viewItemFilter.FilterID, false);
            foreach (IFilterViewAttribute filterViewAttribute in filter.ViewAttributes)
            {
                yield return filterViewAttribute.GetAttribute();
            }
        }

        /// <summary>
        /// A missing address is added with a null value. An existing dotted address instead gets
        /// its parent path added with a null value when that parent is absent, so "12.34.56" adds
        /// "12.34".
        /// </summary>
        private void EnsureViewItemIsRepresentedInDottedAddressToValuesCollection(IViewItemAttributeBase viewitem)
        {
            if (!_dottedAddressToValues.ContainsKey(viewitem.DataAddress))
            {
                _dottedAddressToValues.Add(viewitem.DataAddress, null);  // We don't blow up on None data sets, so let's ensure this is initialized.
            }
            else if (viewitem.DataAddress.Contains('.'))
            {
                // Removes everything from the last dot on, turning "12.34.56" into "12.34".
                string parent = viewitem.DataAddress.Remove(viewitem.DataAddress.LastIndexOf('.'));
                if (!_dottedAddressToValues.ContainsKey(parent))
                {
                    _dottedAddressToValues.Add(parent, null);
                }
            }
        }

        /// <summary>
        /// Converts the stored value into the display form for the attribute's type, writes it back
        /// into the value dictionary and returns it. Null or empty values return an empty string
        /// without changing the dictionary, except for Booleans, which are standardized even when
        /// empty.
        /// </summary>
        private string NormalizeAttributeValueForViewer(IViewItemAttributeBase viewitem, IAttribute attributeData, string value)
        {
            if(Meldanix.StringUtils.IsNullOrEmpty(value) && attributeData.Type != AttributeType.Boolean)
            {
                return String.Empty;
            }

            switch (attributeData.Type)
            {
                case AttributeType.Relation:
                    // A relation value is formatted by the type of the attribute at the end of the
                    // dotted path, resolved by GetAttributeValueForRelationship.
                    _dottedAddressToValues[viewitem.DataAddress] = GetAttributeValueForRelationship(attributeData, value, viewitem.DataAddress);
                    break;
                case AttributeType.Date:
                    // Parsed and printed with the current culture's short date pattern. Text that
                    // cannot be parsed as a date throws a FormatException.
                    _dottedAddressToValues[viewitem.DataAddress] = DateTime.Parse(value).ToShortDateString();
                    break;
                case AttributeType.Float:
                    _dottedAddressToValues[viewitem.DataAddress] = GetAttributeValueForFloat(attributeData, value);
                    break;
                case AttributeType.Currency:
                    _dottedAddressToValues[viewitem.DataAddress] = GetAttributeValueForCurrency(attributeData, value);
                    break;
                case AttributeType.Decimal:
                    _dottedAddressToValues[viewitem.DataAddress] = GetAttributeValueForDecimal(attributeData, value);
                    break;
                case AttributeType.Boolean:
                    // Produces lower-case "true" or "false" from the standardized boolean literal.
                    _dottedAddressToValues[viewitem.DataAddress] = WorkViewUtility.StandardizeBooleanLiteral(value).ToString().ToLower();
                    break;
                case AttributeType.Document:
                    long docHandle;
                    // The value stays as the handle text. Only the document's name is recorded,
                    // once per handle, and non-numeric values or handles that do not resolve to a
                    // document are skipped.
                    if (Int64.TryParse(value, out docHandle))
                    {
                        var doc = Meldanix.Core.Document.FromID(_session, docHandle);
                        if (doc != null)
                        {
                            if (!_documentHandlesToItemNames.ContainsKey(doc.ID.ToString()))
                            {
                                _documentHandlesToItemNames.Add(doc.ID.ToString(), doc.NameLocalized);
                            }
                        }
                    }
                    break;
                case AttributeType.Integer:
                // These types are shown exactly as stored.
                case AttributeType.Smallint:
                case AttributeType.Varchar:
                case AttributeType.Clob:
                default:
                    break;
            }

            // Reads back the value that was just written. This depends on
            // EnsureViewItemIsRepresentedInDottedAddressToValuesCollection having added the key.
            return _dottedAddressToValues[viewitem.DataAddress];
        }

        /// <summary>
        /// Only attributes tied to a dataset take part. The first view item seen for a dataset sets
        /// its dotted address and current value, and later items bound to the same dataset add
        /// nothing.
        /// </summary>
        private void ProcessDataSetConfigurationForThisAttribute(IViewItemAttributeBase viewitem, IAttribute attributeData, string value)
        {
            if (attributeData.DataID > 0)
            {
                if (!_datasets.Sets.ContainsKey(attributeData.DataID.ToString()))
                {
                    var dataSet = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>().FromID(_session.DataSourceName, attributeData.DataID);

                    _datasets.Sets.Add(attributeData.DataID.ToString(), new List<Dictionary<string, string>>());

                    _datasets.Properties.Add(attributeData.DataID.ToString(), new Dictionary<string, string>());
                    // Parent ID and dotted address are stored as strings for the client.
                    // ProcessParentDataSetValuesForViewItems later parses parentdatasetid back
                    // into a number.
                    _datasets.Properties[attributeData.DataID.ToString()].Add("parentdatasetid", dataSet.ParentID.ToString());
                    _datasets.Properties[attributeData.DataID.ToString()].Add("dottedaddress", viewitem.DataAddress);
                    if (!_datasetFlag.ContainsKey(dataSet.ID.ToString()))
                    {
                        _datasetFlag.Add(dataSet.ID.ToString(), dataSet.Flags.ToString());
                    }

                    // Only root datasets get their values listed here; child datasets keep an
                    // empty list.
                    if (dataSet.ParentID <= 0)
                    {
                        //If parent id > 0, then have each dataset's items support a special placeholder JSON object named parent and use KoSelectSet computed childitemvalues funciton.
                        // Otherwise, we're a root dataset and we can stock the dataset with its values.

                        foreach (IDataSetValue dataValue in dataSet.GetDataSetValues())
                        {
                            // Each value serves as both label and value, with type "0" marking an
                            // ordinary entry. Values A and B produce entries A, B and then the
                            // none entry.
                            _datasets.Sets[attributeData.DataID.ToString()].Add(new Dictionary<string, string>() { { "label", dataValue.DataValue }, { "value", dataValue.DataValue }, { "type", Convert.ToString(0) } });
                        }

                        // Appended after all values, with an empty value and type "1", so
                        // selecting it clears the field. Its label is the localized none text
                        // wrapped in angle brackets.
                        _datasets.Sets[attributeData.DataID.ToString()].Add(new Dictionary<string, string>() { { "label", string.Format("< {0} >", Meldanix.Localization.Strings.GetString("STR_RC_NONE")) }, { "value", string.Empty }, { "type", Convert.ToString(1) } });
                    }

                    // Records the normalized value and address so child datasets can later be told
                    // which parent value is selected.
                    _datasetCurrentValues.Add(attributeData.DataID.ToString(), Tuple.Create(value, viewitem.DataAddress));
                }
            }
        }

        /// <summary>
        /// Builds the document-source map anew on each call. A source type whose provider lookup
        /// returns null is left out.
        /// </summary>
        private void createUniversalDocumentAccessDictionary(Meldanix.ISession session)
        {
            var docProviderFactory = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IUniversalDocumentProviderFactory>();
            var documentSourceDict = docProviderFactory.GetUniversalDocumentAccessDictionary(session);
            _universalDocumentSourceToOpenPattern = new Dictionary<string, string>();
            foreach (DocumentSourceType key in documentSourceDict.Keys)
            {
                var docSource = docProviderFactory.GetDocumentProvider(key, false);
                if (docSource != null)
                {
                    // The key is the enum's integer value as text, and the value is that
                    // provider's open string for this session.
                    _universalDocumentSourceToOpenPattern.Add(((int)key).ToString(), docSource.GetDocumentOpenString(session, true));
                }
            }
        }

        /// <summary>
        /// For each recorded dataset with a positive parent ID, copies the parent's current value
        /// and dotted address into the child's properties, but only when the parent dataset is also
        /// bound on the screen. Suppose child dataset 7 has parent 3, and dataset 3 is bound at
        /// address "10" with value "X". Dataset 7 then gets parentdatavalue "X" and
        /// parentdottedaddress "10".
        /// </summary>
        private void ProcessParentDataSetValuesForViewItems()
        {
            foreach (var info in _datasetCurrentValues)
            {
                // The stored parent ID string is parsed back into an int here. A root dataset,
                // whose parent ID is zero or negative, is skipped.
                if (Convert.ToInt32(_datasets.Properties[info.Key]["parentdatasetid"]) > 0)
                {
                    if (_datasetCurrentValues.ContainsKey(_datasets.Properties[info.Key]["parentdatasetid"]))
                    {
                        _datasets.Properties[info.Key].Add("parentdatavalue", _datasetCurrentValues[_datasets.Properties[info.Key]["parentdatasetid"]].Item1);
                        _datasets.Properties[info.Key].Add("parentdottedaddress", _datasetCurrentValues[_datasets.Properties[info.Key]["parentdatasetid"]].Item2);
                    }
                }

            }
        }

        /// <summary>
        /// Adds mask settings only when the attribute names a mask that the provider finds. The
        /// first view item for a data address sets the pattern and placeholder. StoreMaskCharacters
        /// comes from the attribute's mask flags.
        /// </summary>
        private void ProcessMaskingDataForViewItemAttribute(IViewItemAttributeBase viewitem, IAttribute attributeData)
        {
            if (attributeData.AttributeMaskId > 0)
            {
                var attrMask = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>().FromID(_session.DataSourceName, attributeData.AttributeMaskId);
                if (attrMask != null && !_maskConfigurations.ContainsKey(viewitem.DataAddress))
                {
                    _maskConfigurations.Add(viewitem.DataAddress, new MaskConfigurationContainer { MaskPattern = attrMask.AttributeMaskPattern, MaskPlaceholder = attrMask.AttributeMaskPlaceholder, StoreMaskCharacters = attributeData.MaskFlags.HasFlag(AttributeMaskFlags.StoreMaskCharacters) });
                }
            }
        }

        /// <summary>
        /// One entry is added per required view item. Two required items sharing an address produce
        /// two entries.
        /// </summary>
        private void ProcessRequiredViewItemAttribute(IViewItemAttributeBase viewitem, IAttribute attributeData)
        {
            if (viewitem.IsRequired)
            {
                _requiredFields.Add(new RequiredFieldContainer { ViewID = viewitem.ViewID.ToString(), DataAddress = viewitem.DataAddress, ItemID = viewitem.ID.ToString(), ItemDisplayName = viewitem.DisplayNameLocalized, ItemType = (int)attributeData.Type });
            }
        }

        /// <summary>
        /// Every attribute-based view item yields one descriptor. MaskID is the attribute's mask ID
        /// as text, "0" when no mask is set.
        /// </summary>
        private void ProcessViewItemConfiguration(IViewItemAttributeBase viewitem, IAttribute attributeData)
        {
            var viewerViewItem = new ViewerViewItemAttribute {ID = viewitem.ID.ToString(), Name = viewitem.ItemName, ViewID = viewitem.ViewID.ToString(), Label = viewitem.DisplayNameLocalized, Flags = viewitem.Flags, DataAddress = viewitem.DataAddress, DataType = (int)attributeData.Type, MaskID = attributeData.AttributeMaskId.ToString(), MaskFlags = (int)attributeData.MaskFlags};
            ProcessLiveUpdateViewerViewItemAttributeData(attributeData, viewerViewItem);
            _viewItems.Add(viewerViewItem);
        }

        private void ProcessLiveUpdateViewerViewItemAttributeData(IAttribute attributeData, ViewerViewItemAttribute viewerViewItem)
        {
            // Only aggregate targets and transient attributes get a LiveUpdate. Its Sources list
            // holds, as strings, the attributes whose changes cause a recalculation; other
            // descriptors leave LiveUpdate unset.
            if (attributeData.IsAggregateTarget || attributeData.IsTransient)
            {
                viewerViewItem.LiveUpdate = new LiveUpdateField();
                foreach (var sourceAttr in attributeData.AttributesCausingRecalculate)
                {
                    viewerViewItem.LiveUpdate.Sources.Add(sourceAttr.ToString());
                }
            }
        }

        #region Component Support

        /// <summary>
        /// Switches URL encoding on or off for the shared macro manager according to the
        /// component's setting. A null component returns early and leaves the previous setting in
        /// place, so a setting persists until it is switched again.
        /// </summary>
        private void GetUrlEncoding(Meldanix.WorkView.Solutions.IUrlComponent component)
        {
            if (component == null)
            {
                return;
            }
            if (component.EnableUrlEncoding)
            {
                _macroStringManager.EncodeFunction = HttpUtility.UrlEncode;
            }
            else
            {
                _macroStringManager.EncodeFunction = null;
            }
        }


        private void ProcessComponentDataForScreen()
        {
            // Screens built with editor version V2 or older get no component settings at all.
            if (_screen.EditorVersion <= Meldanix.WorkView.EditorVersion.V2)
            {
                return;
            }

            var componentManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Solutions.IComponentManager>();
            var dataSource = this._session.DataSourceName;
            long screenId = this._screen.ID;
            var componentTypes = new List<ComponentType>();
            componentTypes.Add(ComponentType.Hyperlink);
            componentTypes.Add(ComponentType.IFrame);
            componentTypes.Add(ComponentType.DataPresenter);

            // Only hyperlink, iframe and data presenter components are requested.
            IEnumerable<IComponent> components = componentManager.GetComponentsByTypeForScreen(dataSource, screenId, componentTypes, false);
            foreach (var component in components)
            {
                // The first component seen with a given UUID decides its settings, and later ones
                // are skipped.
                if (!this._componentData.ContainsKey(component.ComponentUUID.ToString()))
                {
                    Dictionary<string, string> componentCfg = new Dictionary<string, string>();
                    switch (component.ComponentType)
                    {
                    case ComponentType.Hyperlink:
                        var hyperlink = (IHyperlink)component;
                        // Encoding must be set before resolving, because the macro manager keeps
                        // the last setting.
                        GetUrlEncoding(hyperlink);
                        componentCfg.Add("source", this._macroStringManager.ResolveMacros(hyperlink.Source));
                            break;

                    case ComponentType.IFrame:
                        var iframe = (IIFrame)component;
                        GetUrlEncoding(iframe);
                        componentCfg.Add("source", _macroStringManager.ResolveMacros(iframe.Source));
                            break;

                    case ComponentType.DataPresenter:
                        var presenter = (IDataPresenter)component;
                        // presenterFilter may be null, so the container-actions branch below
                        // runs only when it was found.
                        var presenterFilter = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, presenter.DataSourceID, false);
                        var presenterClass = presenterFilter != null ? presenterFilter.Class : null;

                        // Container-action settings are sent only when the presenter's filter
                        // exists and the AllowContainerActions behavior flag is set. Booleans are
                        // written in lower case, and bindToParent is written as "1" or "0".
                        if (presenterFilter != null && Meldanix.Common.FlagUtility.IsFlagSet(presenter.BehaviorFlags, ComponentDataPresenterBehaviors.AllowContainerActions))
                        {
                            componentCfg.Add("allowRefresh", presenter.AllowRefresh.ToString().ToLowerInvariant());
                            componentCfg.Add("allowCreate", presenter.AllowCreate.ToString().ToLowerInvariant());
                            componentCfg.Add("allowDelete", presenter.AllowDelete.ToString().ToLowerInvariant());
                            componentCfg.Add("allowResize", presenter.AllowResizing.ToString().ToLowerInvariant());
                            componentCfg.Add("allowAddExisting", presenter.AllowAddExisting.ToString().ToLowerInvariant());
                            componentCfg.Add("allowDetach", presenter.AllowDetach.ToString().ToLowerInvariant());
                            componentCfg.Add("classId", presenterFilter.ClassID.ToString());
                            componentCfg.Add("dataSourceId", presenter.DataSourceID.ToString());
                            componentCfg.Add("bindToParent", Convert.ToInt64(presenter.IsConstrainedToParent).ToString());

                            // Converting the nullable flag gives "1" when the class allows
                            // extension on create and "0" when it does not or when the class is
                            // null.
                            componentCfg.Add("isExtendableOnCreate", Convert.ToInt64(presenterClass?.IsExtendableOnCreate).ToString());

                            // An association filter ID is sent for association filters, same-class
                            // associations or presenters that allow adding existing objects; in
                            // every other case the value is an empty string.
                            if (presenterFilter.IsAssociation || presenter.AllowAddExisting || presenter.IsSameClassAssociation)
                            {
                                componentCfg.Add("associationFilterId", presenter.ValueDataSourceID.ToString());
                            }
                            else
                            {
                                componentCfg.Add("associationFilterId", string.Empty);
                            }

                            // Item1 is the class used to display objects and Item2 is the class
                            // used to create them.
                            var objectCreateObjectDisplayClasses = WorkViewUtility.GetAssociationDisplayAndCreateIDsFromFilter(_session, presenterFilter, _wvClass.ID,
                                presenterFilter.IsAssociation, presenter.IsSameClassAssociation, presenter.AllowAddExisting, presenter.ValueDataSourceID);
                            componentCfg.Add("createObjectAsClassId", objectCreateObjectDisplayClasses.Item2.ToString());
                            componentCfg.Add("displayObjectAsClassId", objectCreateObjectDisplayClasses.Item1.ToString());

                            if (presenterFilter.IsAssociation || presenter.IsSameClassAssociation)
                            {
                                var associationSourceAndLinked = WorkViewUtility.GetAssociationSourceAndLinkedInformationFromFilter(_session.DataSourceName, presenterFilter, _wvClass.ID, presenter.IsSameClassAssociation);
                                // Addresses set on the presenter take precedence. Association
                                // presenters fall back to addresses derived from the filter, and
                                // all others fall back to an empty string.
                                componentCfg.Add("sourceDataAddress", Meldanix.StringUtils.IsNotNullOrEmpty(presenter.SourceDataAddress) ? presenter.SourceDataAddress : associationSourceAndLinked.Item1);
                                componentCfg.Add("linkedDataAddress", Meldanix.StringUtils.IsNotNullOrEmpty(presenter.LinkedDataAddress) ? presenter.LinkedDataAddress : associationSourceAndLinked.Item2);
                            }
                            else
                            {
                                componentCfg.Add("sourceDataAddress", Meldanix.StringUtils.IsNotNullOrEmpty(presenter.SourceDataAddress) ? presenter.SourceDataAddress : string.Empty);
                                componentCfg.Add("linkedDataAddress", Meldanix.StringUtils.IsNotNullOrEmpty(presenter.LinkedDataAddress) ? presenter.LinkedDataAddress : string.Empty);
                            }
                        }

                        // Transformation options are computed once per presenter class across all
                        // presenters on the screen.
                        if (presenterClass != null)
                        {
                            //we only want to do this if we haven't already done this for this class
                            if (!_availableTransformationClasses.ContainsKey(presenterClass.ID.ToString()))
                            {
                                // Creation options are asked for in the context of the viewed
                                // object.
                                var transformationOptions = presenterClass.GetCreationOptions(_session, _wvObject);
                                if (transformationOptions != null && transformationOptions.Count > 0)
                                {
                                    StringBuilder jsonStringBuilder = new StringBuilder();
                                    jsonStringBuilder.Append("[");
                                    foreach (Class classInfo in transformationOptions)
                                    {
                                        jsonStringBuilder.Append("{");
                                        jsonStringBuilder.Append(Meldanix.Common.Core.Html.JsonBuilder.FromKeyValue("ID", classInfo.ID.ToString())).Append(",");
                                        jsonStringBuilder.Append(Meldanix.Common.Core.Html.JsonBuilder.FromKeyValue("Name", classInfo.DisplayNameLocalized.ToString()));
                                        jsonStringBuilder.Append("},");
                                    }
                                    // Removes the comma after the last object. For two options,
                                    // "[{..},{..}," becomes "[{..},{..}" before the closing
                                    // bracket is added.
                                    string jsonString = jsonStringBuilder.ToString().TrimEnd(',');
                                    jsonString = jsonString += ("]");
                                    _availableTransformationClasses.Add(presenterClass.ID.ToString(), jsonString);

                                }
                                else
                                {
                                    //Send clients an empty array for this classId, this will allow clients to expose the transform attribute but will prevent them from
                                    //having to make an additional request for the value.
                                    componentCfg.Add("availableTransformationClasses", null);
                                    _availableTransformationClasses.Add(presenterClass.ID.ToString(), null);
                                }
                            }
                        }
                        break;
                    }
                    // Every handled component is stored, including a presenter that ends up with
                    // an empty settings dictionary.
                    this._componentData.Add(component.ComponentUUID.ToString(), componentCfg);
                }
            }
        }

        #endregion

        /// <summary>
        /// Follows a dotted path through related classes and formats the value by the type of the
        /// attribute at the end. Take address "10.20", where attribute 10 is a relation to class C
        /// and 20 is a date attribute in C. The first call strips "10.", finds 20 in C and
        /// recurses, which formats the value as a short date. Unparsable or unknown IDs, or a path
        /// ending at a relation, return the value unchanged.
        /// </summary>
        private string GetAttributeValueForRelationship(IAttribute attribute, string value, string dataAddress)
        {
            if (attribute.Type == AttributeType.Date)
            {
                return DateTime.Parse(value).ToShortDateString();
            }
            if (attribute.Type == AttributeType.Boolean)
            {
                // Expects numeric text, so "1" gives "true" and "0" gives "false". Non-numeric
                // text throws a FormatException.
                return Convert.ToBoolean(Convert.ToInt16(value)).ToString().ToLower();
            }
            if (attribute.Type == AttributeType.Float)
            {
                return GetAttributeValueForFloat(attribute, value);
            }
            if (attribute.Type == AttributeType.Currency)
            {
                return GetAttributeValueForCurrency(attribute, value);
            }
            if (attribute.Type == AttributeType.Decimal)
            {
                return GetAttributeValueForDecimal(attribute, value);
            }
            if (attribute.Type == AttributeType.Relation)
            {
                var classData = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, attribute.RelatedClassID);
                if (classData != null)
                {
                    // Descends only when the address contains a dot that is not its last
                    // character.
                    if (dataAddress.Contains('.') && dataAddress.Length-1 > dataAddress.IndexOf('.')) //is there remaining dot-delimited path to follow?
                    {
                        string attribPrefix = attribute.ID.ToString() + ".";
                        // Assumes the address begins with this attribute's ID followed by a dot,
                        // and cuts off exactly that many characters.
                        dataAddress = dataAddress.Substring(attribPrefix.Length); //place parse cursor after this attribute
                        string attribID = dataAddress;
                        if (attribID.Contains('.'))
                        {
                            // Keeps only the next segment, so "20.30" yields "20", while the rest
                            // of the path remains in dataAddress for the next call.
                            attribID = attribID.Remove(attribID.IndexOf('.'));//get the next attribute in the path
                        }
                        long longAttribID = 0;
                        if (Int64.TryParse(attribID, out longAttribID))
                        {
                            var attr = classData.Attributes.Find(longAttribID);
                            if (attr != null)
                            {
                                return GetAttributeValueForRelationship(attr, value, dataAddress);
                            }
                        }
                    }
                }
            }
            return value;
        }

        private string GetAttributeValueForFloat(IAttribute attribute, string value)
        {
            double outdouble = 0;
            // Uses fixed "F{DataLen}" when precision is specified and DataLen lies in the allowed
            // range; otherwise it shows one to six decimals. With DataLen 2, "3.14159" becomes
            // "3.14". Without a specified precision, "3" becomes "3.0". Text that does not parse
            // is returned as it is.
            return Double.TryParse(value, out outdouble) ? outdouble.ToString(attribute.SpecifyFloatPrecision
                && attribute.DataLen >= attribute.MinimumFloatPrecision
                && attribute.DataLen <= attribute.MaximumFloatPrecision
                ? "F" + attribute.DataLen.ToString()
                : "0.0#####") : value;
        }

        private string GetAttributeValueForDecimal(IAttribute attribute, string value)
        {
            decimal outDecimal = 0;
            // Always uses DataLen decimal places, so with DataLen 3, "1.5" becomes "1.500".
            // Unparsable text is returned unchanged.
            return Decimal.TryParse(value, out outDecimal) ? outDecimal.ToString("F" + attribute.DataLen.ToString()) : value;
        }

        private string GetAttributeValueForCurrency(IAttribute attribute, string value)
        {
            decimal outDecimal = 0;
            // Parsed with the current culture but written with the invariant culture, so the
            // decimal separator sent to the client is always a period. Decimal keeps the parsed
            // scale, so "1234.50" stays "1234.50".
            return !Decimal.TryParse(value, out outDecimal) ? value : outDecimal.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private Dictionary<string, string> GetUserOptionsForViewer()
        {
            var userOptions = new Dictionary<string, string>();
            // Sends a single option, keyed by the option's own name, with its integer value as
            // text.
            var option = Meldanix.Core.Canvas.UserOption.GetOption(_session, "WVRespMenuStyle");
            userOptions.Add(option.Name, option.Intoption.ToString());

            return userOptions;
        }

        /// <summary>
        /// Combines class rights, per-object security, class flags, licenses and a client privilege
        /// into ViewerFeature bits returned as an int. Copy and Create are both withheld when the
        /// class extends an external class. Composition requires one of three product licenses plus
        /// the commissions privilege, and Collaboration requires the collaboration server license.
        /// </summary>
        private int GetViewerFeaturesFlags(Meldanix.Core.Session session, IClass wvClass, IObject wvObject)
        {
            AccessRight rights = wvClass.GetRights(session);
            Meldanix.Core.License.LicenseManager licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
            ViewerFeature flags = ViewerFeature.None;

            // Replaces the class-level rights with the result of applying the object's security
            // attributes, so the checks below use rights for this object.
            rights = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Internal.ISecurityAttributeResolverFactory>().CreateSecurityAttributeResolver(session, wvClass).ApplyRights(wvObject, rights);
            bool classExtendsAnExternal = wvClass.GetExternalClassThatThisExtends(session.DataSourceName) != null;
            bool allowCopy = !wvClass.Flags.HasFlag(ClassFlags.RestrictCopyObject) && !classExtendsAnExternal; // Check if we're allowed to copy this type.
            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.CopyObject, allowCopy);

            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.AllowDirectCreate, wvClass.GetCanUserDirectCreate(session));

            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.History, rights.HasFlag(AccessRight.History));
            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.Create, rights.HasFlag(AccessRight.Create) && !classExtendsAnExternal);
            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.Modify, rights.HasFlag(AccessRight.Modify));
            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.Delete, rights.HasFlag(AccessRight.Delete));
            flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.ClassExtendsAnExternal, classExtendsAnExternal);
            if ((licenseManager.IsProductLicenseAccessible(session, Meldanix.ProductType.Composition)
                             || licenseManager.IsProductLicenseAccessible(session, Meldanix.ProductType.DesktopComposition)
                             || licenseManager.IsProductLicenseAccessible(session, Meldanix.ProductType.WorkView))
                             && Meldanix.Core.User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.AccessCommissions))
            {
                flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.Composition, true);
            }

            if (licenseManager.IsProductLicenseAccessible(session, Meldanix.ServerProductCode.CollaborationServer))
            {
                flags = Meldanix.Common.FlagUtility.SetFlag(flags, ViewerFeature.Collaboration, true);
            }
            return (int)flags;
        }

    }
}
