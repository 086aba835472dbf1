using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Constants = Meldanix.Configuration.Repository.RepositoryConstants;

namespace Meldanix.Configuration.Repository.Items
{
    using ObjectType = Meldanix.WorkView.ObjectType;
    /// <summary>
    /// LOB Info that is found within RMLOBINFO
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVLOBInfo)]
    public class WVLOBInfo : RepositoryItem<rmlobinfo>
	{
        #region Event Args
        /// <summary>
        /// PropertyChangedEventArgs for notifying command creators that properties have changed.
        /// </summary>
        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Event Arg for the <see cref="MappingXml"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs MappingXml
                = PropertyHelper.CreateEventArg<WVLOBInfo, string>(o => o.MappingXml);

            /// <summary>
            /// Event Arg for the <see cref="Description"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Description
                = PropertyHelper.CreateEventArg<WVLOBInfo, string>(o => o.Description);

            /// <summary>
            /// Event Arg for the <see cref="DataSourceName"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceName
                = PropertyHelper.CreateEventArg<WVLOBInfo, string>(o => o.DataSourceName);

            /// <summary>
            /// Event Arg for the <see cref="OperationName"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs OperationName
                = PropertyHelper.CreateEventArg<WVLOBInfo, string>(o => o.OperationName);

            /// <summary>
            /// Event Arg for the <see cref="ServiceLocation"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ServiceLocation
                = PropertyHelper.CreateEventArg<WVLOBInfo, string>(o => o.ServiceLocation);

            /// <summary>
            /// Event Arg for the <see cref="ServiceLocationID"/> Property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ServiceLocationID
                = PropertyHelper.CreateEventArg<WVLOBInfo, ItemID>(o => o.ServiceLocationID);
        }
        #endregion

        private bool _mappedAttributesNeedsUpdated;
        private string _decodedXml;
        private bool _xmlChanged;

        private string _dataSourceName;
        private string _operationName;
        private long _serviceLocationID;
        private string _serviceLocation;

        /// <summary>
        /// Deletes a WVLOBInfo.
        /// Consider using <see cref="Meldanix.Common.Core.Repository.IRepository.RemoveRepositoryItemAsync{TItem}(TItem, CancellationToken)"/> instead.
        /// </summary>
        /// <param name="lobInfo"></param>
        /// <param name="cancellation"></param>
        public static Task DeleteAsync(WVLOBInfo lobInfo, CancellationToken cancellation)
        {
            return lobInfo.Repository.RemoveRepositoryItemAsync(lobInfo, cancellation);
        }

        /// <summary>
        /// Creates an empty WVLOBInfo in an unsaved state
        /// </summary>
        /// <param name="repository">the repository that this should be a part of</param>
        /// <param name="objectType">the objectType this lobinfo is tied to</param>
        /// <param name="objectID">the id of the item the lobinfo is tied to (i.e. if OT=Field, then this is the fieldID)</param>
        /// <param name="cancellation">cancel the operation</param>
        /// <returns>a new empty WVLOBInfo</returns>
        public static async Task<WVLOBInfo> CreateAsync(Repository repository, ObjectType objectType, long objectID,
            CancellationToken cancellation)
        {
            var data = new RepositoryItemData();
            var id = repository.AllocateNewID(RepositoryItemType.WVLOBInfo);

            // The new record starts with only its id, object type and object id. Its mapping,
            // description and service values stay unset until they are assigned.
            data.AddDataObject(new rmlobinfo { lobconfigid = id, objecttype = (long)objectType, objectid = objectID});

            var info = await RepositoryItemFactory.CreateAsync<WVLOBInfo>(repository, RepositoryItemType.WVLOBInfo, data, cancellation);
            // OnCreated runs before the item is added, and the create command is queued only after
            // the repository holds the item.
            info.OnCreated();
            await repository.AddRepositoryItemAsync(info);
            info.AddCreateItemRepositoryCommand();

            return info;
        }

        /// <summary>
        /// clones an existing info
        /// </summary>
        /// <param name="infoToClone"></param>
        /// <param name="repository"></param>
        /// <param name="objectID"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVLOBInfo> CloneExistingInfoAsync(WVLOBInfo infoToClone, Repository repository,
            long objectID, CancellationToken cancellation)
        {
            var newID = repository.AllocateNewID(RepositoryItemType.WVLOBInfo);
            var data = infoToClone.RepositoryItemData.Clone();

            data.GetDataObjects<rmlobinfo>().Action(o =>
            {
                // Blob numbers are assigned when saving; a copied number would point the clone at
                // the source's stored blob.
                o.obblobnum = 0; //set blob nums at save time
                o.objectid = objectID;
                o.lobconfigid = newID;
            });

            var info = await RepositoryItemFactory.CreateAsync<WVLOBInfo>(repository, RepositoryItemType.WVLOBInfo,
                data, cancellation);

            // This writes the source's field values into its own xml before copying, so the clone
            // picks up property edits that have not yet been saved into the source's mapping text.
            infoToClone.UpdateXmlWithAdditionalProperties(); // ensure any additional properties are in the xml...
            info.MappingXml = infoToClone.MappingXml;
            // The clone's fields are filled from the copied xml, because assigning MappingXml does
            // not parse the method attributes.
            info.SetPropertiesFromConfigData();

            info.OnCreated();

            await repository.AddRepositoryItemAsync(info);
            info.AddCreateItemRepositoryCommand();

            //sets the dependencies, since we have the object, and it doesn't go through our property setter.
            if (!string.IsNullOrEmpty(info.MappingXml))
            {
                info.OnMappingXmlChanged();
            }

            return info;
        }

        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVLOBInfo(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmlobinfo.Columns.LOBCONFIGID, string.Empty)
		{
        }

        /// <summary>
        /// Gets or sets the Data Source Name attribute for methods
        /// </summary>
        public new string DataSourceName
        {
            get => _dataSourceName;
            set => SetDataObjectProperty(_dataSourceName, value, StringComparison.CurrentCulture,
                v => _dataSourceName = v, BindingEventArgs.DataSourceName);
        }

        /// <summary>
        /// Gets or sets the operation name attribute for method mappings
        /// </summary>
        public new string OperationName
        {
            get => _operationName;
            set
            {
                SetDataObjectProperty(_operationName, value, StringComparison.CurrentCulture,
                    v => _operationName = v, BindingEventArgs.OperationName);
            }
        }

        /// <summary>
        /// Gets or sets the service location attribute for method mappings.
        /// This is the string location of the webservice when created in the UI.
        /// It should be resolved to the service location id if possible, 
        /// except where the id is not set as a result of the upgrade of from 18-20.
        /// see: <see cref="WebServiceInfo"/> <see cref="Constants.SERVICE_LOCATION_ID" />
        /// </summary>
        public string ServiceLocation
        {
            get => _serviceLocation;
            set
            {
                SetDataObjectProperty(_serviceLocation, value, StringComparison.CurrentCulture,
                    v => _serviceLocation = v, BindingEventArgs.ServiceLocation);
            }
        }

        /// <summary>
        /// Gets or sets the service location attribute for method mappings
        /// see: <see cref="WebServiceInfo"/> <see cref="Constants.SERVICE_LOCATION_ID" />
        /// </summary>
        public new ItemID ServiceLocationID
        {
            get => GetDataObjectPropertyAsItemID(RepositoryItemType.WebService, _serviceLocationID);
            set
            {
                SetDataObjectProperty(_serviceLocationID, value,
                    v => _serviceLocationID = v, BindingEventArgs.ServiceLocationID);
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="ItemID"/>s that this <see cref="WVLOBInfo"/>
        /// has mapped attributes. Caching of this list is performed here, 
        /// so it won't be impacted by performance regardless of how often it is called.
        /// </summary>
        public List<ItemID> MappedAttributes
        {
            get
            {
                // The list is rebuilt lazily and is the same instance that is returned, so callers
                // share it and see it change when it is rebuilt.
                if (_mappedAttributesNeedsUpdated)
                {
                    UpdateLOBMappedAttributeCollection();

                }
                return _lobMappedAttributes;
            }
        }

        /// <summary>
        /// Gets or sets the Mapping Xml for this LOB pull/push/evaoke
        /// </summary>
        public new string MappingXml
        {
            get => _decodedXml;
            set
            {
                // OnMappingXmlChanged runs only when SetDataObjectProperty reports a change, so
                // assigning the same text does not mark the xml as changed.
                if (SetDataObjectProperty(_decodedXml, value, StringComparison.CurrentCulture,
                    v => _decodedXml = v,
                    BindingEventArgs.MappingXml))
                {
                    OnMappingXmlChanged();
                }
            }
        }

        /// <summary>
        /// Returns the object type.
        /// </summary>
        public ObjectType ObjectType => (ObjectType)(int)dataObject.objecttype;

        /// <summary>
        /// Gets or sets the description of the LOB
        /// </summary>
        public new string Description
        {
            get => dataObject.rmdescription;
            set => SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture,
                v => dataObject.rmdescription = v, BindingEventArgs.Description);
        }

        private List<ItemID> _lobMappedAttributes = new List<ItemID>();

        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // Dependencies are the attributes named in the mapping xml, so reading them here may
            // trigger a parse of the xml.
            return Task.FromResult<IEnumerable<ItemID>>(MappedAttributes ?? new List<ItemID>());
        }

        /// <summary>
        /// A command is being created to save this item to the sql repo.  Do any additional
        /// wrapping up here before we save.
        /// </summary>
        protected override Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // The properties held in fields are written into the xml first, so that the encoded
            // text sent with the command matches the current DataSourceName, OperationName and
            // service location.
            UpdateXmlWithAdditionalProperties();

            // XmlChanged carries whether the mapping was edited since it was loaded;
            // CreateOrRefreshObject resets the flag only when no mapping element exists.
            var mappingXmlEncoded = new MappingXmlModel { Xml = XmlMappingUtility.EncodeString(_decodedXml), XmlChanged = _xmlChanged };
            command.AddDataObject(dataObject);
            command.AddElement(MappingXmlModel.NAME, mappingXmlEncoded.ToElement());

            return Task.FromResult(true);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }

        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            // The mapping must be decoded before the base initialization runs, in case that
            // initialization reads MappingXml or MappedAttributes.
            CreateOrRefreshObject(GetElement(MappingXmlModel.NAME));
            await base.InitializeAsync(cancellation);
        }

        private void CreateOrRefreshObject(Element mappingElement)
        {
            if (mappingElement != null)
            {
                var xml = MappingXmlModel.CreateFromElement(mappingElement);
                _decodedXml = XmlMappingUtility.DecodeString(xml.Xml);
                SetPropertiesFromConfigData();
            }
            else
            {
                _decodedXml = string.Empty;
                _xmlChanged = false;
            }

            // Every refresh makes the cached attribute list stale, so the next read of
            // MappedAttributes parses the xml again.
            _mappedAttributesNeedsUpdated = true;
        }

        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            CreateOrRefreshObject(itemData.GetElement(MappingXmlModel.NAME));
        }

        /// <summary>
        /// Updates the mapped ids during prepost
        /// </summary>
        /// <param name="postSaveCtx"></param>
        /// <returns></returns>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // The object id is changed only for Field and Method. Other object types keep their
            // stored objectid unchanged.
            switch (this.ObjectType)
            {
                case ObjectType.Field:
                    dataObject.objectid =
                        await GetUpdatedDatabaseIDAsync(RepositoryItemType.Field, dataObject.objectid);
                    break;
                case ObjectType.Method:
                    dataObject.objectid =
                        await GetUpdatedDatabaseIDAsync(RepositoryItemType.Method, dataObject.objectid);
                    break;
            }

            // After a save, a zero id is also passed through GetUpdatedDatabaseIDAsync; the shown
            // code does not special-case it.
            _serviceLocationID =
                await GetUpdatedDatabaseIDAsync(RepositoryItemType.WebService, _serviceLocationID);
        }

        /// <summary>
        /// The cache is rebuilt from every Attribute element anywhere in the document. An empty
        /// mapping gives an empty list, and the stale flag is cleared either way.
        /// </summary>
        private void UpdateLOBMappedAttributeCollection()
        {
            _lobMappedAttributes.Clear();

            if (!string.IsNullOrEmpty(_decodedXml))
            {
                var xml = new XmlDocument() { XmlResolver = null };
                xml.SecureLoadXml(_decodedXml);

                var attrs = xml.SelectNodes("//Attribute");

                foreach (XmlElement attr in attrs)
                {
                    // A single Attribute element can hold several addresses. Each one is added, so
                    // duplicates stay in the list.
                    var attrIds = RepositoryUtils.ConvertStringToDataAddress(attr.InnerText, false);

                    foreach (var attrId in attrIds)
                    {
                        _lobMappedAttributes.Add(GetDataObjectPropertyAsItemID(RepositoryItemType.WVAttribute, attrId));
                    }
                }
            }

            _mappedAttributesNeedsUpdated = false;
        }

        /// <summary>
        /// Updates the dependency collection when the xml has been modifed
        /// </summary>
        private void OnMappingXmlChanged()
        {
            // The cache is cleared at once, so any reference obtained earlier sees an empty list
            // until MappedAttributes is read again.
            _xmlChanged = true;
            _mappedAttributesNeedsUpdated = true;
            _lobMappedAttributes.Clear();
        }

        /// <summary>
        /// Sets the WVLOBInfo object's properties from the additional mapping attributes in the mapping xml
        /// </summary>
        private void SetPropertiesFromConfigData()
        {
            // Attributes that are missing from the Method element leave their fields as they were
            // rather than setting them to null.
            var methodElement = XmlMappingUtility.GetMethodElement(_decodedXml);
            if (methodElement != null)
            {
                var dataSourceAttr = methodElement.Attributes[Constants.DATA_SOURCE_ATTRIBUTE_NAME];
                var operationNameAttr = methodElement.Attributes[Constants.OPERATION_ATTRIBUTE_NAME];
                var serviceLocationAttr = methodElement.Attributes[Constants.SERVICE_LOCATION];
                var serviceLocationIDAttr = methodElement.Attributes[Constants.SERVICE_LOCATION_ID];

                if (dataSourceAttr != null)
                {
                    _dataSourceName = dataSourceAttr.Value;
                }

                if (operationNameAttr != null)
                {
                    _operationName = operationNameAttr.Value;
                }

                // A service location id that does not parse as a long is ignored, and the earlier
                // _serviceLocationID stays as it was.
                if (serviceLocationIDAttr != null &&
                    Int64.TryParse(serviceLocationIDAttr.Value, out var serviceLocationIDAsLong))
                {
                    _serviceLocationID = serviceLocationIDAsLong;
                }

                // The string location is read only when no id was parsed. When an id is present
                // the old _serviceLocation value is kept, not cleared, which matches the single
                // source rule used on save.
                if (serviceLocationAttr != null && _serviceLocationID == 0)
                {
                    _serviceLocation = serviceLocationAttr.Value;
                }
            }
        }

        private void ensureMethodElementExists(XmlDocument xmlDoc)
        {
            XmlMappingUtility
                .EnsureXmlStructure(xmlDoc,
                    "Method".AsEnumerable()
                );
        }

        /// <summary>
        /// Adds additional mapping attributes to the mapping xml
        /// </summary>
        private void UpdateXmlWithAdditionalProperties()
        {
            XmlDocument xmlDoc;
            XmlElement methodElement = null;

            // TryLoadXml only decides whether the text parses; the document is loaded again here
            // with the external resolver turned off, so the one that gets edited never resolves
            // outside references.
            if (XmlMappingUtility.TryLoadXml(_decodedXml, out xmlDoc))
            {
                xmlDoc = new XmlDocument() { XmlResolver = null };
                xmlDoc.SecureLoadXml(_decodedXml);
                methodElement = XmlMappingUtility.GetMethodElement(xmlDoc);
            }
            else
            {
                // When the mapping text is empty or does not parse, a new document is started, so
                // the mapping text that was held before is replaced by one that holds only the
                // Method element and its attributes.
                xmlDoc = new XmlDocument();
            }

            if (methodElement == null)
            {
                ensureMethodElementExists(xmlDoc);

                methodElement = XmlMappingUtility.GetMethodElement(xmlDoc);
            }

            methodElement.SetAttribute(Constants.OPERATION_ATTRIBUTE_NAME, OperationName);
            methodElement.SetAttribute(Constants.DATA_SOURCE_ATTRIBUTE_NAME, DataSourceName);
            // The id is always written, including zero, so a later load reads a zero back and
            // SetPropertiesFromConfigData will then take the location string.
            methodElement.SetAttribute(Constants.SERVICE_LOCATION_ID, Convert.ToString(_serviceLocationID));

            // Only one source of the service location is kept in the xml: a nonzero id blanks the
            // string, and the string is written only while the id is zero.
            if (_serviceLocationID != 0)
            {
                methodElement.SetAttribute(Constants.SERVICE_LOCATION, string.Empty);
            }
            else
            {
                methodElement.SetAttribute(Constants.SERVICE_LOCATION, _serviceLocation);
            }

            // The whole document is written back into the decoded text, so a save always produces
            // xml that holds the current operation, data source and service location values.
            _decodedXml = methodElement.OwnerDocument.OuterXml;
        }

        /// <summary>
        /// Resolve a webservice string URL from <see cref="ServiceLocationID"/>, or return what is in <see cref="ServiceLocation"/>.
        /// </summary>
        public async Task<string> ResolveServiceLocationStringAsync(CancellationToken cancellation = default)
        {
            var location = string.Empty;
            // A set id takes priority over the string. If the web service cannot be found, the
            // result is an empty string rather than falling back to ServiceLocation.
            if (ServiceLocationID != ItemID.None)
            {
                location = (await WebServiceInfo.FromIDAsync(Repository, ServiceLocationID, cancellation))?.WsdlLocation;
            }
            else
            {
                location = ServiceLocation;
            }

            return location ?? string.Empty;
        }

        /// <summary>
        /// Check if the <see cref="ServiceLocationID"/> or <see cref="ServiceLocation"/> is populated with a value.
        /// </summary>
        /// <returns>if <see cref="ServiceLocationID"/> or <see cref="ServiceLocation"/> is populated with a value.</returns>
        public bool HasServiceLocationSet()
        {
            // Returns true if either the id or the string location holds a value; it does not
            // check whether that web service exists.
            return (ServiceLocationID != ItemID.None || !string.IsNullOrEmpty(ServiceLocation));
        }

        /// <summary>
        /// Get the web service info if set by the <see cref="ServiceLocationID"/>.
        /// Use <see cref="ResolveServiceLocationStringAsync"/> to resolve name if both id and name are set.
        /// Use <see cref="HasServiceLocationSet"/> to check if either wsdl string or webservice object is set.
        /// </summary>
        /// <returns><see cref="WebServiceInfo"/> or null if the <see cref="ServiceLocationID"/> is not set.</returns>
        public Task<WebServiceInfo> GetServiceInfoAsync(CancellationToken cancellation = default)
		{
			// The token passed in is not forwarded; the lookup always runs with
			// CancellationToken.None.
			return WebServiceInfo.FromIDAsync(Repository, ServiceLocationID, CancellationToken.None);
		}
	}
}
