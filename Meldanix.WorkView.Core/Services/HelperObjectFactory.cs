/*
 * Builds runtime wrappers for WorkView data. It makes name/value maps keyed by column name or
 * attribute alias, from either a query row or a loaded object. It also builds calculation
 * (transient) metadata for attributes, and typed objects for notifications, screens, views,
 * styles, view items, mobile app parts, resources and similar rows. Each factory method pairs a
 * data row with the data source name and dependencies drawn from the injected services, mostly
 * ProviderAccess. Transient info is built lazily, stored on the attribute itself and guarded by
 * one static lock, so later calls reuse it.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Core;
using Meldanix.Core.WorkView.Solutions;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.Core.Mobile;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class HelperObjectFactory : IHelperObjectFactory
    {
        /// <summary>
        /// localizedConfigItemProvider and objectFacade are stored as passed. They are read only by
        /// CreateV3Component and CreatePostProcessedXmlObject respectively.
        /// </summary>
        public HelperObjectFactory(
            IDataAccessFacade dataAccess, 
            IDataObjectHelper dataObjectHelper, 
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, 
            ILocalizedConfigItemProvider meldanixLocalizedConfigItemProvider, 
            IServiceAccessPrivate serviceAccess,
            IObjectFacade objectFacade,
            IReportProcessorFactory reportProcessorFactory)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(meldanixLocalizedConfigItemProvider, nameof(meldanixLocalizedConfigItemProvider));
            Guard.VerifyArgumentNotNull(serviceAccess, nameof(serviceAccess));
            Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
            _dataAccess = dataAccess;
            _dataObjectHelper = dataObjectHelper;
            _localizedConfigItemProvider = localizedConfigItemProvider; 
            _meldanixLocalizedConfigItemProvider = meldanixLocalizedConfigItemProvider;
            _serviceAccess = serviceAccess;
            _objectFacade = objectFacade;
            _reportProcessorFactory = reportProcessorFactory;
        }

        /// <summary>
        /// Read from the service access on every use; nothing is cached in this class.
        /// </summary>
        private IComponentServicePrivate ComponentService
        {
            get { return _serviceAccess.ComponentServicePrivate; }
        }

        /// <summary>
        /// Most providers used below (attributes, dotted addresses, styles, classes, applications,
        /// resources) come from this single access point on the data object helper.
        /// </summary>
        private IProviderAccess ProviderAccess
        {
            get { return _dataObjectHelper.ProviderAccess; }
        }

        /// <summary>
        /// Builds a map from a query result row. Each column whose name yields a trailing attribute
        /// ID becomes a value typed by that attribute. When the source context is a filter query or
        /// query results, every non-persisted view attribute of its filter is added by alias as an
        /// unresolved placeholder. Columns whose name yields no ID, or whose ID has no attribute in
        /// the session's data source, get no entry, though they stay reachable through MapSource.
        /// </summary>
        public INameValueMap CreateNameValueMap(ISession session, Dictionary<string, object> columns, object sourceContext, bool resolvingTransientValues = false)
        {
            // Only IFilterQuery and IQueryResults carry a filter; any other context, including
            // null, skips the placeholder step below.
            IFilter filter = null;
            if (sourceContext is IFilterQuery fq)
            {
                filter = fq.Filter;
            }
            else if (sourceContext is IQueryResults qr)
            {
                filter = qr.Filter;
            }

            NameValueMap nvm = new NameValueMap(ProviderAccess)
            {
                ResolvingTransients = resolvingTransientValues,
                MapSource = columns
            };

            foreach (string str in columns.Keys)
            {
                object val = null;
                columns.TryGetValue(str, out val);

                // Example: a column name from which the helper extracts 1234 is looked up as
                // attribute 1234, and its raw value is wrapped with that attribute's type.
                if (WorkViewUtility.TryGetLastAttributeIDFromColumnName(str, out long attrID))
                {
                    var attr = this.ProviderAccess.AttributeProvider.FromID(session.DataSourceName, attrID);
                    if (attr != null)
                    {
                        nvm.Add(str, new NullableValue(attr.Type, val));
                    }
                }
            }

            if (filter != null)
            {
                foreach (IFilterViewAttribute fva in filter.ViewAttributes)
                {
                    var attr = fva.GetAttribute();
                    // Non-persisted attributes have no stored column in the row, so they are
                    // entered with the UnresolvedValue marker instead of a value.
                    if (!attr.IsPersisted)
                    {
                        nvm.Add(attr.Alias, EquationProcessor.UnresolvedValue);
                    }
                }
            }

            return nvm;
        }

        /// <summary>
        /// Builds a map from a loaded object. The object ID goes under the key "_1", every
        /// attribute of its class under its alias, and, for transient attributes, each dotted path
        /// listed in their manifest under a numeric key. A null object yields an empty map with no
        /// MapSource and the default ResolvingTransients setting.
        /// </summary>
        public INameValueMap CreateNameValueMap(IObject obj, bool resolvingTransientValues = false)
        {
            NameValueMap nvm = new NameValueMap(ProviderAccess);

            if (obj == null)
            {
                return nvm;
            }
            nvm.MapSource = obj;

            IClass cls = obj.Class;
            nvm.ResolvingTransients = resolvingTransientValues;

            // The object ID is always stored under the fixed key "_1", ahead of the class
            // attributes.
            IAttributeValue av = obj.GetAttributeValue("objectid");
            nvm.Add("_1", new NullableValue(av));
            foreach (IAttribute attr in cls.Attributes)
            {
                if (attr.IsTransient)
                {
                    // Transient info is fetched once and cached on the attribute, so later maps
                    // built for the same attribute skip this lookup.
                    if (attr.TransientInfo == null)
                    {
                        attr.TransientInfo = GetTransientInfo(obj.Session, attr.ID);
                    }

                    foreach (object raw in attr.TransientInfo.Manifest.AttributeManifest)
                    {
                        string alias2 = raw.ToString();

                        // Only entries with a dot after the first character are paths through
                        // related objects; plain aliases are already covered by the main attribute
                        // loop below.
                        if (raw != null && alias2.IndexOf('.') > 0)
                        {
                            try
                            {
                                IAttributeValue rav = obj.GetAttributeValue((string)alias2);
                                if (rav != null)
                                {
                                    var dottedAddress = ProviderAccess.DottedAddressProvider.CreateDottedAddress(obj.Session, attr.Class, alias2);
                                    // Example: numeric address 12.34.56 becomes "_12.34.56" and
                                    // then "_12_34_56". Replace swaps every dot in one pass, so
                                    // the loop's increment runs at most once.
                                    var numericDottedAddress = "_" + dottedAddress.NumericDottedAddress;
                                    for (; numericDottedAddress.IndexOf('.') > 0; numericDottedAddress = numericDottedAddress.Replace('.', '_'))
                                        ;
                                    nvm.Add(numericDottedAddress, new NullableValue(rav));
                                }
                            }
                            catch
                            {
                                // A failure resolving one path is swallowed, so a single bad
                                // manifest entry does not stop the remaining paths or attributes
                                // from being mapped.
                                Meldanix.Common.Core.WorkView.WorkViewUtilities.IgnoreException();
                            }
                        }

                    }
                }

                IAttributeValue attrValue = obj.GetAttributeValue((IAttribute)attr);
                // Electronic document attributes are mapped as a Boolean: 1 when the stored value
                // equals "True", otherwise 0.
                if (attrValue != null && attrValue.Attribute.Type == AttributeType.ElectronicDocuments)
                {
                    nvm.Add(attr.Alias, new NullableValue(NullableValueType.Boolean, (object)(attrValue.Value == "True" ? 1 : 0)));
                }
                else if (attrValue == null)
                {
                    // A missing value still gets an entry, typed from the attribute definition
                    // with a null payload, so every class alias appears in the map.
                    nvm.Add(attr.Alias, new NullableValue(attr.Type, (object)attrValue));
                }
                else
                {
                    nvm.Add(attr.Alias, new NullableValue(attrValue));
                }
            }

            return nvm;
        }

        /// <summary>
        /// Resolves a data address on a class to its final attribute and returns that attribute's
        /// transient info. The reserved addresses deleteid and objectid (any case), and any address
        /// containing "$", return null without resolution. An address whose last attribute cannot
        /// be found also returns null.
        /// </summary>
        public ITransientInfo GetTransientInfo(ISession session, IClass wvClass, string dataAddress)
        {
            if (string.Equals(dataAddress, "deleteid", StringComparison.InvariantCultureIgnoreCase) || 
                string.Equals(dataAddress, "objectid", StringComparison.InvariantCultureIgnoreCase) || 
                dataAddress.Contains("$"))
            {
                return null;
            }

            IDottedAddress da = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(session, wvClass, dataAddress);

            IAttribute attribute = da.GetLastAttribute();
            if (attribute == null)
            {
                return null;
            }

            return GetTransientInfo(session, attribute.ID);
        }

        /// <summary>
        /// IDs of 100 or less return null without a lookup. Any higher ID must exist in the
        /// session's data source, otherwise a plain Exception naming the ID is thrown.
        /// </summary>
        public ITransientInfo GetTransientInfo(ISession session, long attrID)
        {
            if (attrID <= 100)
            {
                return null;
            }

            var attr = _dataObjectHelper.ProviderAccess.AttributeProvider.FromID(session.DataSourceName, attrID);
            if (attr == null)
            {
                throw new Exception("Transient resolver could not find attribute ID " + attrID.ToString());
            }

            return GetTransientInfo(attr);
        }

        /// <summary>
        /// Returns null for stock attributes and for any attribute that is not a calculation. A
        /// calculation attribute gets a TransientInfo created on first request and stored on the
        /// attribute for reuse.
        /// </summary>
        public ITransientInfo GetTransientInfo(IAttribute attr)
        {
            Guard.VerifyArgumentNotNull(attr, nameof(attr));
            if (attr.IsStockAttribute)
            {
                return null;
            }

            ITransientInfo ti = null;
            if (attr.IsCalculation)
            {
                // Double-checked locking: the unlocked read avoids taking the lock once the info
                // exists, and the second read inside the lock stops two threads from each creating
                // one.
                if ((ti = attr.TransientInfo) == null)
                {
                    lock (_getTransientInfoLockSync)
                    {
                        // another thread may have already set it
                        if ((ti = attr.TransientInfo) == null)
                        {
                            attr.TransientInfo = new TransientInfo(attr, _dataObjectHelper);
                            ti = attr.TransientInfo;
                        }
                    }
                }
            }

            return ti;
        }

        /// <summary>
        /// Notifications are the only product here that needs the report processor factory.
        /// </summary>
        public ISystemNotification CreateNotification(string dataSourceName, rmnotification dObj)
        {
            return new Notification(dataSourceName, dObj, _dataObjectHelper, _reportProcessorFactory);
        }

        public ILegacyScreen CreateLegacyScreen(string dataSourceName, rmscreen dObj)
        {
            return new Screen(dataSourceName, dObj);
        }

        public IComponentProp CreateComponentProp(string dataSourceName, rmcomponentprop dObj)
        {
            return new ComponentProp(dataSourceName, dObj);
        }

        /// <summary>
        /// Static, so one lock guards transient-info creation across all factory instances and all
        /// attributes.
        /// </summary>
        private static readonly object _getTransientInfoLockSync = new object();

        public IV3Component CreateV3Component(string dataSourceName, rmcomponent dObj)
        {
            return new Component(dataSourceName, dObj, _dataObjectHelper.ProviderAccess.DescriptionProvider, _localizedConfigItemProvider);
        }

        public ILegacyView CreateLegacyView(string dataSourceName, rmview dObj)
        {
            // Views need the component service and resource provider as well as the data object
            // helper and localized config provider.
            return new View(dataSourceName, dObj, _dataObjectHelper, _meldanixLocalizedConfigItemProvider, ComponentService, this.ProviderAccess.ResourceProvider);
        }

        public IV2Style CreateV2Style(string dataSourceName, rmstyle dObj)
        {
            return new Style(dataSourceName, dObj);
        }

        public IV2ViewItem CreateV2ViewItem(string dataSourceName, rmviewitem dObj)
        {
            return new ViewItem(dataSourceName, dObj, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider);
        }

        public IV2ViewItemLabel CreateV2ViewItemLabel(string dataSourceName, rmviewitem viewItem, rmviewitemlabel label)
        {
            return new ViewItemLabel(dataSourceName, viewItem, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, label);
        }

        public IWsdlInfo CreateWsdlInfo(string dataSourceName, rmwsdlinfo dObj)
        {
            return new WsdlInfo(dataSourceName, dObj);
        }

        public ILobInfo CreateLobInfo(string dataSourceName, rmlobinfo dObj)
        {
            return new LobInfo(dataSourceName, dObj);
        }

        /// <summary>
        /// Chooses the concrete view item from the row's rmviewitemtype and pairs it with the
        /// matching type-specific row in the same aggregate. Only attribute and filter items also
        /// receive the data object helper. A type not listed is written to the error viewer and
        /// yields null, so callers must handle a null item.
        /// </summary>
        public IV2ViewItem GetViewItemFromDataObject(string dataSourceName, AggregateDataObject ado)
        {
            var vi = ado.GetDataObject<rmviewitem>();
            switch ((ItemType)(int)vi.rmviewitemtype)
            {
                case ItemType.Attribute:
                    return new ViewItemAttribute(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, _dataObjectHelper, ado.GetDataObject<rmviewitemattribute>());
                case ItemType.Button:
                    return new ViewItemButton(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitembutton>());
                case ItemType.Filter:
                    return new ViewItemFilter(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, _dataObjectHelper, ado.GetDataObject<rmviewitemfilter>());
                case ItemType.Folder:
                    return new ViewItemFolder(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemfolder>());
                case ItemType.E_Document:
                    return new ViewItemDocument(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemdocument>());
                case ItemType.Frame:
                    return new ViewItemIFrame(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemframe>());
                case ItemType.List:
                    return new ViewItemCheckList(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemrellist>());
                case ItemType.Hyperlink:
                    return new ViewItemHyperlink(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemhyperlink>());
                case ItemType.Static_Text:
                    return new ViewItemLabel(dataSourceName, vi, ProviderAccess.V2StyleProvider, _meldanixLocalizedConfigItemProvider, ado.GetDataObject<rmviewitemlabel>());
                default:
                    Meldanix.Logging.ErrorViewerWriter.Write(new NotImplementedException("This ItemType has not yet been implemented, or does not exist anymore."), null, Microsoft.Extensions.Logging.LogLevel.Error);
                    return null;
            }
        }

        public IMobileAppPage CreateMobileAppPage(string dataSourceName, rmmobileapppage dObj)
        {
            return new MobileAppPage(dataSourceName, dObj);
        }

        public IMobileAppProp CreateMobileAppProp(string dataSourceName, rmmobileappprop dObj)
        {
            return new MobileAppProp(dataSourceName, dObj);
        }

        public IMobileComponent CreateMobileComponent(string dataSourceName, rmmobilecomponent dObj)
        {
            return new MobileComponent(dataSourceName, dObj);
        }

        public IMobileComponentProp CreateMobileComponentProp(string dataSourceName, rmmobilecomponentprop dObj)
        {
            return new MobileComponentProp(dataSourceName, dObj, ProviderAccess.ApplicationProvider);
        }

        public IMobileApp CreateMobileApp(string dataSourceName, rmmobileapp dObj)
        {
            return new MobileApp(dataSourceName, dObj);
        }

        public IMobileFab CreateMobileFab(string dataSourceName, rmmobilefab dObj)
        {
            return new MobileFab(dataSourceName, dObj);
        }

        public IMobileFabProp CreateMobileFabProp(string dataSourceName, rmmobilefabprop dObj)
        {
            return new MobileFabProp(dataSourceName, dObj);
        }

        public IObjectHeaderFooter CreateObjectHeaderFooter(string dataSourceName, rmobjheadfoot dObj)
        {
            return new ObjectHeaderFooter(dataSourceName, dObj, _dataObjectHelper.ProviderAccess.ClassProvider);
        }

        public IObjectHeaderFooterCell CreateObjectHeaderFooterCell(string dataSourceName, rmobjheadfootcell dObj)
        {
            return new ObjectHeaderFooterCell(dataSourceName, dObj, _meldanixLocalizedConfigItemProvider);
        }

        /// <summary>
        /// Combines the caller's format provider and diagnostics helper with attribute, object,
        /// composite key and macro string services taken from the injected facades.
        /// </summary>
        public IPostProcessedXmlObject CreatePostProcessedXmlObject(IXmlFormatProvider formatProvider, Fake.ISessionDiagnosticsHelper loggingHelper)
        {
            return new PostProcessedXmlObject(
                formatProvider,
                _dataObjectHelper.ProviderAccess.AttributeProvider,
                _objectFacade.ObjectService,
                _objectFacade.ObjectFactory,
                _dataObjectHelper.ServiceAccess.CompositeKeyService,
                _dataObjectHelper.MacroStringManagerFactory,
                loggingHelper);
        }

        /// <summary>
        /// Resources are the only product here built from the data access facade rather than from
        /// provider access.
        /// </summary>
        public Meldanix.WorkView.Solutions.IResource CreateResource(string dataSourceName, FenteLor.rmresource dObj)
        {
            return new Meldanix.WorkView.Core.Resource(dataSourceName, dObj, _dataAccess.ResourceDataAccess, _dataAccess.MetadataListDataAccess);
        }

        public IFilterBarItemUserSettings CreateFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings dObj)
        {
            return new FilterBarItemUserSettings(dataSourceName, dObj);
        }

        /// <summary>
        /// All dependencies are assigned once in the constructor and never reassigned.
        /// </summary>
        private readonly IDataAccessFacade _dataAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IServiceAccessPrivate _serviceAccess;
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly ILocalizedConfigItemProvider _meldanixLocalizedConfigItemProvider;
        private readonly IObjectFacade _objectFacade;
        private readonly IReportProcessorFactory _reportProcessorFactory;
    }
}
