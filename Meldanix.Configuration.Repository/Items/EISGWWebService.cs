using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.EISGateway;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using FenteLor;
using ComponentModel = System.ComponentModel;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a Web Service defined within a <see cref="EISGWWebProject"/>.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISGWWebService)]
    [RepositoryItemScopedTo(RepositoryItemType.EISGWWebProject)]
    public class EISGWWebService: RepositoryItem<eisgwwebservice>, IEISWebProjectScope, IXMLConfigRepositoryItem
    {
        private static class EventTypes
        {
            /// <summary>
            /// The event type is registered once per process, when this class is first used.
            /// </summary>
            public static readonly int WeboperationAttachedOrDetached 
                = RegisterRepositoryItemEvent();
        }

        private static Func<eisgwwebservice, long> fnGetID = o => o.eiswebservicenum;
        private static Action<eisgwwebservice, long> fnSetID = (o, v) => o.eiswebservicenum = v;
        private static Func<eisgwwebservice, string> fnGetName = o => o.webservicename;
        private static Action<eisgwwebservice, string> fnSetName = (o, v) => o.webservicename = v;

        /// <summary>
        /// You must use RepositoryItemFactory.CreateAsync to create this item
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISGWWebService(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
           : base(repository, itemType, itemData,
                 eisgwwebservice.Columns.EISWEBSERVICENUM,
                 eisgwwebservice.Columns.WEBSERVICENAME, fnGetID, fnSetID, fnGetName, fnSetName) {}

        public String UNCPath
        {
            get => dataObject.uncpath;
            // Setting the same value, compared with the current culture, raises no change.
            set =>  SetDataObjectProperty(dataObject.uncpath, value,StringComparison.CurrentCulture,
                v => dataObject.uncpath = v,
                BindingEventArgs.UNCPath);
        }
        /// <summary>
        /// String containing the Virtual directory name.
        /// </summary>
        public String VirtualDirectoryName
        {
            get => dataObject.virtualdirname;
            set =>  SetDataObjectProperty(dataObject.virtualdirname, value,StringComparison.CurrentCulture,
                v => dataObject.virtualdirname = v,
                BindingEventArgs.VirtualDirectoryName);
        }

        /// <summary>
        /// <see cref="EISGWWebService"/>'s <see cref="eiswebservicenum"/>.flags value.
        /// </summary>
        public long WebServiceFlagValue
        {
            get => dataObject.flags;
            set => SetDataObjectProperty(dataObject.flags, value,
             v => dataObject.flags = v,
             BindingEventArgs.WebServiceFlagValue);
        }
        /// <summary>
        /// Name of the WSDL file for the web service. <see cref="EISGWWebService.dataObject"/>'s <see cref="eiswebservicenum.wsdlservicename"/> value.
        /// </summary>
        /// <value><see cref="EISGWWebService"/>'s <see cref="eiswebservicenum"/>.wsdlservicename</value>

        public string WsdlServiceName => dataObject.wsdlservicename;
        /// <summary>
        /// To check whether SOAP 1.1 endpoint is enabled for <see cref="EISGWWebService"/>. 
        /// true if SOAP 1.1 endpoint present for <see cref="EISGWWebService"/>; othrwise, false.
        /// </summary>
        public bool IsSOAP11Set
        {
            get
            {
                // The endpoint and deployment properties are read-only views of single bits in
                // flags; they change through WebServiceFlagValue.
                return FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Ep_SOAP11);
            }
        }

        /// <summary>
        /// To check whether SOAP 1.2 endpoint is enabled for <see cref="EISGWWebService"/>. 
        /// true if SOAP 1.2 endpoint present for <see cref="EISGWWebService"/>; othrwise, false.
        /// </summary>
        public bool IsSOAP12Set
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Ep_SOAP12);
            }
        }

        public bool IsRestEndpointSet
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Ep_REST);
            }
        }

        public bool IsPublished
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Ep_Deployed);
            }
        }

        /// <summary>
        /// Represents Security Level config setting of Web Service at an abstract level.
        /// Settings could be for Header, Web Config, Certificate or a cobination of these and transalated to AccessLevel
        /// </summary>
        public SecurityLevel SecuritySettings
        {
            get
            {
                // The checks run from most to least specific; Sec_WebConfig with Sec_Certificate
                // must be tested before Sec_WebConfig alone, or Medium would read as Lowest.
                if (FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_Header)
                    && FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_Certificate))
                    return SecurityLevel.Highest;

                if (FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_WebConfig)
                    && FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_Certificate))
                    return SecurityLevel.Medium;

                if (FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_WebConfig)
                    && FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_Header))
                    return SecurityLevel.MediumLow;

                if (FlagUtility.IsFlagSet(dataObject.flags, WebServiceFlags.Sec_WebConfig))
                    return SecurityLevel.Lowest;

                // No security flag set, or Sec_Header or Sec_Certificate set alone without
                // Sec_WebConfig, also reads as Highest, so a stored flags value of 0 reports
                // Highest.
                return SecurityLevel.Highest;
            }

            set
            {
                // The current level is derived from the flags, so assigning the level already
                // reported writes nothing and raises no change notification.
                SecurityLevel current = this.SecuritySettings;

                if (value != current)
                {
                    // Only the three security bits are changed; endpoint and deployment bits in
                    // the same flags value are carried over unchanged.
                    long webServiceFlags = dataObject.flags;

                    if (value == SecurityLevel.Highest)
                    {
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Header, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_WebConfig, false);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Certificate, true);
                    }
                    else if (value == SecurityLevel.Medium)
                    {
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Header, false);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_WebConfig, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Certificate, true);
                    }
                    else if (value == SecurityLevel.MediumLow)
                    {
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Header, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_WebConfig, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Certificate, false);
                    }
                    else if (value == SecurityLevel.Lowest)
                    {
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_WebConfig, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Header, false);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Certificate, false);
                    }
                    else //Default: Security.Highest
                    {
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Header, true);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_WebConfig, false);
                        webServiceFlags = FlagUtility.SetFlag(
                            webServiceFlags, WebServiceFlags.Sec_Certificate, true);
                    }

                    // Writing through WebServiceFlagValue rather than dataObject.flags makes the
                    // change raise the WebServiceFlagValue binding notification.
                    this.WebServiceFlagValue = webServiceFlags;
                }
            }
        }

        /// <summary>
        /// Gets or sets certificate info for <see cref="EISGWWebService"/>. 
        /// </summary>
        public string CertificateThumbPrint
        {
            get => dataObject.certificateinfo;
            // The thumbprint is compared with the current culture before it is stored, so an equal
            // value raises no change.
            set => SetDataObjectProperty(dataObject.certificateinfo, value,StringComparison.CurrentCulture,
                v => dataObject.certificateinfo = v,
                BindingEventArgs.CertificateThumbPrint);
        }

        /// <summary>
        /// Called when operation is added to or removed from web service.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WeboperationEventArgs> WeboperationAttachedOrDetachedEvent =>
            GetEventManager<WeboperationEventArgs>(EventTypes.WeboperationAttachedOrDetached);


        #region IXMLConfigRepositoryItem Members

        /// <summary>
        /// Web services carry no XSD or XSLT references, so every ID is 0.
        /// </summary>
        public long XsdID => 0;
        public long ReplyXsdID => 0;
        public long RawReplyXsdID => 0;
        public long ReplyXsltID => 0;
        public long XsltID => 0;
        public async Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType()
        {
            return await GetAllServicesAsync(this.Repository);
        }
        #endregion

        /// <summary>
        /// Get all services in the given <paramref name="repository"/>
        /// </summary>
        public static Task<RepositoryItemList<EISGWWebService>> GetAllServicesAsync(Repository repository) => 
            repository.GetAllItemsAsync<EISGWWebService>(RepositoryItemType.EISGWWebService);

        /// <summary>
        /// This blocks the calling thread until the asynchronous lookup finishes.
        /// </summary>
        public EISGWWebProject EISGWWebProject => AsyncUtils.RunSynchronously(() =>
            EISGWWebProject.FromIDAsync(this.Repository, this.EISGWWebProjectID));

        /// <summary>
        /// This reads the operation children synchronously; GetEISGWOperationsAsync is the
        /// cancellable alternative.
        /// </summary>
        public IEnumerable<EISGWOperation> EISGWOperations => 
            this.Repository.RelationshipManager.GetChildren<EISGWOperation>(this, RelationshipKeys.EIS.GWWebService.GWOperation);

        public Task<IEnumerable<EISGWOperation>> GetEISGWOperationsAsync(CancellationToken cancellation) => 
            Repository.RelationshipManager.GetChildrenAsync<EISGWOperation>(this, RelationshipKeys.EIS.GWWebService.GWOperation, cancellation);

        public ItemID EISGWWebProjectID => GetDataObjectPropertyAsItemID(RepositoryItemType.EISGWWebProject, dataObject.webserviceprojnum);

        /// <summary>
        /// Retrieve the <see cref="EISGWWebService"/> with the given ID from the given <see cref="Repository"/>.
        /// </summary>
        /// <param name="repository">The Configuration Repository to lookup the Web Service from.</param>
        /// <param name="id">The ID of the Web Service to retrieve.</param>
        public static Task<EISGWWebService> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation) => 
            repository.TryGetRepositoryItemAsync<EISGWWebService>(id, cancellation);

        /// <summary>
        /// Retrieve the <see cref="EISGWWebService"/> with the given Name from the given <see cref="Repository"/>.
        /// </summary>
        /// <param name="repository">The Configuration Repository to lookup the Web Service from.</param>
        /// <param name="name">The Name of the Web Service to look up.</param>
        public static EISGWWebService FromName(Repository repository, String name)
        {
            // When several services share a name, the first match is returned; null is returned
            // when there is none.
            if (repository.TryGetFirstItem<EISGWWebService>(name, RepositoryItemType.EISGWWebService, out var result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Check if the given Web Service Name, <paramref name="name"/>, is unique within the given list of Web Projects in <paramref name="webProjectIDList"/>.
        /// </summary>
        /// <param name="repository">The Configuration Repository to lookup and test with.</param>
        /// <param name="webProjectIDList">List of ID of the Web Project to to test whether the name is unique within.</param>
        /// <param name="ignoreItem">Repository Item in <paramref name="repository"/> to ignore while testing uniqueness. Pass <see langword="null"/> to not have any items ignored.</param>
        /// <param name="name">Web Service name to test whether is unique within the Web Project.</param>
        public static async Task<Boolean> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> webProjectIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            // The lookup is limited to the given web projects, so the same name may exist under
            // projects outside webProjectIDList.
            var results = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISGWWebService, webProjectIDList, cancellation);
            // With no ignoreItem, any match counts as in use. With an ignoreItem, the name is in
            // use only if some match has a different ID, so renaming an item to its own name is
            // not reported as a clash.
            return results.Length > 0 && (ignoreItem == null || results.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Create a new <see cref="EISGWWebService"/> in the given <see cref="Repository"/>.
        /// </summary>
        /// <param name="repository">The Configuration Repository to add the new Web Service to.</param>
        /// <param name="eisWebProject">The EIS Web Project which contains the Web Service.</param>
        /// <param name="webserviceName">Name of the Web Service</param>
        /// <param name="virtualDirName">Virtual Directory Name for the Web Service</param>
        /// <param name="wsdlserviceName">Name of the WSDL file for the web service</param>
        /// <param name="webserviceFlags">WebServiceFlags value that represetns enabled options for  Web Service</param>
        /// <param name="certThumbprint">CertificateThumbPrint for the Web Service</param>
        internal static async Task<EISGWWebService> CreateAsync(Repository repository, EISGWWebProject eisWebProject,
             string webserviceName, string virtualDirName, string wsdlserviceName, Int64 webserviceFlags, string certThumbprint, CancellationToken cancellation)
        {
            // The project is required, because its database ID is written into webserviceprojnum.
            if (eisWebProject == null)
            {
                throw new ArgumentNullException("eisWebProject", Strings.GetString("STR_OS_EIS_PROJECT_CANNOT_BE_NULL_FOR_WEBSERVICE"));
            }

            RepositoryItemData itemData = new RepositoryItemData();
            // The new ID is allocated before the item exists. webserviceprojnum stores the
            // project's database ID, which is refreshed after a save in
            // OnRepositorySavedOverrideAsync.
            eisgwwebservice eiswebserv_dO = new eisgwwebservice
            {
                eiswebservicenum = repository.AllocateNewID(RepositoryItemType.EISGWWebService),
                webservicename = webserviceName,
                virtualdirname = virtualDirName,
                webserviceprojnum = eisWebProject.ID.DatabaseID,
                altconnectionstr = "",
                wsdlservicename = wsdlserviceName,
                flags = webserviceFlags,
                certificateinfo = certThumbprint
            };

            itemData.AddDataObject(eiswebserv_dO, "");
            itemData.SetProperty("CanConfigure", true);

            var serviceItem = await RepositoryItemFactory.CreateAsync<EISGWWebService>(repository, RepositoryItemType.EISGWWebService, itemData, cancellation);
            // OnCreated runs before the item is added to the repository.
            serviceItem.OnCreated();

            await repository.AddRepositoryItemAsync(serviceItem);
            return serviceItem;
        }

        internal async Task AttachEISWebOperationAsync(EISGWOperation eisGWWebOperation)
        {
            // The operation must already reference this service; this is checked by reference
            // equality, so a different instance with the same ID is rejected.
            if (eisGWWebOperation.EISGWWebService != this)
            {
                throw new Exception(Strings.GetString("STR_OS_OPERATION_DOES_NOT_REFERENCE_SERVICE", eisGWWebOperation.Name, this.Name));
            }

            // TryAddChildAsync returning false is treated as a duplicate; the event below fires
            // only after the link has been added.
            if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, eisGWWebOperation,
                RelationshipKeys.EIS.GWWebService.GWOperation, CancellationToken.None))
            {
                throw new Exception(Strings.GetString("STR_OS_CANNOT_INSERT_DUPLICATE_OPERATION_IN_THE_SERVICE", eisGWWebOperation.Name, this.Name));
            }

            await WeboperationAttachedOrDetachedEvent.FireEventAsync(this, new WeboperationEventArgs(this, eisGWWebOperation));
        }

        internal async Task DetachEISWebOperationAsync(EISGWOperation eisGWWebOperation)
        {
            var relMgr = this.Repository.RelationshipManager;
            // Detaching an operation that is not a child throws, and then no event is fired.
            if (!relMgr.RemoveChild(this, eisGWWebOperation, RelationshipKeys.EIS.GWWebService.GWOperation))
            {
                throw new Exception($"Web Service {this.Name} does not contain the Web Operation {eisGWWebOperation.Name}");
            }
            // The same event is raised for both attach and detach, so handlers must read the
            // current children to tell which one happened.
            await WeboperationAttachedOrDetachedEvent.FireEventAsync(this, new WeboperationEventArgs(this, eisGWWebOperation));
        }

        internal static async Task DeleteAsync(EISGWWebService webService)
        {
            Repository repository = webService.Repository;
            EISGWWebProject webProject = webService.EISGWWebProject;

            if (webProject != null)
            {
                // Detaching first removes the project-to-service link before the items are taken
                // out of the repository.
                if (webProject.EISGWWebServices.Contains(webService))
                {
                    await webProject.DetachEISWebServiceAsync(webService);
                }
                // The descendants are copied into an array before removal, because removing items
                // while enumerating GetDecendants could change the sequence being walked.
                RepositoryItem[] decendants = webService.GetDecendants().ToArray();
                foreach (RepositoryItem repItem in decendants)
                {
                    await repository.RemoveRepositoryItemAsync(repItem);
                }
                // The service itself is removed only after its descendants. When the service has
                // no parent web project, nothing is detached or removed.
                await repository.RemoveRepositoryItemAsync(webService);
            }
        }

        /// <summary>
        /// A service is orphaned when no EISGWWebProject parent is found.
        /// </summary>
        public Boolean IsOrphaned() => 
            GetParents(RepositoryItemType.EISGWWebProject).Any() == false;

        /// <summary>
        /// A null or None project ID yields an empty scope list, not a list holding an invalid ID.
        /// </summary>
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation) =>
            (EISGWWebProjectID == (ItemID)null || EISGWWebProjectID == ItemID.None) 
            ? Task.FromResult(ScopedToIdList.Empty) 
            : Task.FromResult(new ScopedToIdList(EISGWWebProjectID));


        /// <summary>
        /// Gets the list of the additional method for the service.
        /// </summary>
        /// <value>List of the additional method for the service</value>
        /// <returns>List of the additional method for the service</returns>
        public IEnumerable<String> GetAdditionalMethodList()
        {
            List<string> addlMethodsList = new List<string>();

            // Only the first operation that is both multi-method and per-service contributes; any
            // later matches are ignored.
            EISGWOperation multiMethodOperation
                = EISGWOperations.FirstOrDefault(
                    op => op.IsMultiMethodOperation && op.IsAdditionalMethodPerService);

            if (multiMethodOperation != null)
            {
                addlMethodsList.AddRange(multiMethodOperation.GetAdditionalMethodList());
            }
            // A new list is always returned, empty when no such operation exists.
            return addlMethodsList;
        }

        /// <summary>
        /// Every property change on an existing item is recorded as an
        /// UpdateEISGWWebServiceCommand, whatever the changeType or propertyName.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, String propertyName, CancellationToken cancellation) =>
            Repository.ExecuteCommandAsync(new UpdateEISGWWebServiceCommand(this), cancellation);

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save the stored project number is remapped to the project's updated database
            // ID, so the link keeps pointing at the same project once new IDs are assigned.
            this.dataObject.webserviceprojnum = 
                await this.GetUpdatedDatabaseIDAsync(RepositoryItemType.EISGWWebProject, this.dataObject.webserviceprojnum);
        }

        #region Property Changed Handler

        /// <summary>
        /// Each entry names a property for change notifications; the setters pass these to
        /// SetDataObjectProperty.
        /// </summary>
        public new class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Describes the VirtualDirectoryName property.
            /// </summary>
            public static readonly ComponentModel.PropertyChangedEventArgs VirtualDirectoryName =
                PropertyHelper.CreateEventArg<EISGWWebService, String>(o => o.VirtualDirectoryName);
            /// <summary>
            /// Describes the UNCPath property.
            /// </summary>
            public static readonly ComponentModel.PropertyChangedEventArgs UNCPath =
                PropertyHelper.CreateEventArg<EISGWWebService, String>(o => o.UNCPath);

            /// <summary>
            /// Describes the WebServiceFlags property.
            /// </summary>
            public static readonly ComponentModel.PropertyChangedEventArgs WebServiceFlagValue =
                PropertyHelper.CreateEventArg<EISGWWebService, long>(o => o.WebServiceFlagValue);
            /// <summary>
            /// Describes the CertificateThumbPrint property.
            /// </summary>
            public static readonly ComponentModel.PropertyChangedEventArgs CertificateThumbPrint =
                PropertyHelper.CreateEventArg<EISGWWebService, String>(o => o.CertificateThumbPrint);
        }

        #endregion
    }
}
