/*
 * Wraps an rmwsdlinfo data object as a repository item that stores web service call settings for
 * one WorkView object, identified by its object type and id, together with a mapping XML document
 * held decoded in memory. Boolean options are bits in dataObject.flags, and the
 * max-received-message-size settings live in an EmbeddedWcfProperties parsed from the mapping XML.
 * Before serialization those settings are written back into the XML's Method element.
 * Initialization and refresh decode the XML and rebuild those properties, and a save remaps stored
 * ids to database ids. A configuration can point to a base configuration, and GetXmlMappingToUse
 * follows that chain to its end. New items come only from the static create and clone methods,
 * because direct construction is a compile error.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using static Meldanix.Common.Core.WorkView.XmlMappingUtility;
using Constants = Meldanix.Configuration.Repository.RepositoryConstants;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Ties the class to the WVWSDLINFO item type, the same type used below when allocating ids and
	/// when calling the item factory.
	/// </summary>
	[RepositoryItem(RepositoryItemType.WVWSDLINFO)]
	public class WVWSDLInfo : RepositoryItem<rmwsdlinfo>
	{
		#region Binding EventArgs
		/// <summary>
		/// One cached PropertyChangedEventArgs per bindable property, handed to the setters so that
		/// every change notification for a property reuses the same static instance.
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			public static readonly PropertyChangedEventArgs ServiceLocationID = PropertyHelper.CreateEventArg<WVWSDLInfo, ItemID>(o => o.ServiceLocationID);
			public static readonly PropertyChangedEventArgs ServiceLocation = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.ServiceLocation);
			public static readonly PropertyChangedEventArgs WSDLUserName = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.WSDLUserName);
			public static readonly PropertyChangedEventArgs WSDLPassword = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.WSDLPassword);
			public static readonly PropertyChangedEventArgs MetadataProtocol = PropertyHelper.CreateEventArg<WVWSDLInfo, long>(o => o.MetadataProtocol);
			public static readonly PropertyChangedEventArgs CustomEndPoint = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.CustomEndPoint);
			public static readonly PropertyChangedEventArgs RequestTimeOut = PropertyHelper.CreateEventArg<WVWSDLInfo, long>(o => o.RequestTimeOut);
			public static readonly PropertyChangedEventArgs SelectedContract = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.SelectedContract);
			public static readonly PropertyChangedEventArgs SelectedMethod = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.SelectedMethod);
			public static readonly PropertyChangedEventArgs SelectedEndPoint = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.SelectedEndPoint);
			public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.Description);
			public static readonly PropertyChangedEventArgs UseAuthentication = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.UseAuthentication);
			public static readonly PropertyChangedEventArgs UseRequestTimeOut = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.UseRequestTimeOut);
			public static readonly PropertyChangedEventArgs UseCustomEndPoint = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.UseCustomEndPoint);
			public static readonly PropertyChangedEventArgs OverrideBaseAuthenticationSettings = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.OverrideBaseAuthenticationSettings);
			public static readonly PropertyChangedEventArgs OverrideBaseCustomEndPointSettings = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.OverrideBaseCustomEndPointSettings);
			public static readonly PropertyChangedEventArgs OverrideBaseRequestTimeOutSettings = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.OverrideBaseRequestTimeOutSettings);
			public static readonly PropertyChangedEventArgs MappingXml = PropertyHelper.CreateEventArg<WVWSDLInfo, string>(o => o.MappingXml);
			public static readonly PropertyChangedEventArgs RawMaxReceivedMessageSize = PropertyHelper.CreateEventArg<WVWSDLInfo, long>(o => o.RawMaxReceivedMessageSize);
			public static readonly PropertyChangedEventArgs OverrideMaxReceivedMessageSize = PropertyHelper.CreateEventArg<WVWSDLInfo, bool>(o => o.OverrideMaxReceivedMessageSize);
		}
		#endregion
		#region Constants
		/// <summary>
		/// Property name under which serialization records whether the password was set since the
		/// last load or save.
		/// </summary>
		public const string WSDL_PASSWORD_CHANGED = "WSDLPasswordChanged";
		#endregion

		#region Public Properties
		/// <summary>
		/// Unlike most properties this one is stored in _embeddedProperties, not in dataObject, so
		/// a change only marks the XML as changed; it reaches storage as a Method attribute when
		/// updateXmlWithAdditionalProperties runs. The getter needs _embeddedProperties to have
		/// been built by initialization or creation.
		/// </summary>
		public long RawMaxReceivedMessageSize
		{
			get { return _embeddedProperties.RawMaxReceivedMessageSize; }
			set
			{
				if (SetDataObjectProperty(_embeddedProperties.RawMaxReceivedMessageSize, value, (v) => { _embeddedProperties.RawMaxReceivedMessageSize = v; }, BindingEventArgs.RawMaxReceivedMessageSize))
				{
					_xmlChanged = true;
				}
			}
		}

		/// <summary>
		/// Read-only; the value is worked out inside EmbeddedWcfProperties, not in this class.
		/// </summary>
		public long ResolvedMaxReceivedMessageSize { get { return _embeddedProperties.ResolvedMaxReceivedMessageSize; } }

		public bool OverrideMaxReceivedMessageSize
		{
			get { return _embeddedProperties.OverrideMaxReceivedMessageSize; }
			set
			{
				if (SetDataObjectProperty(_embeddedProperties.OverrideMaxReceivedMessageSize, value, (v) => { _embeddedProperties.OverrideMaxReceivedMessageSize = v; }, BindingEventArgs.OverrideMaxReceivedMessageSize))
				{
					_xmlChanged = true;
				}
			}
		}

		/// <summary>
		/// Returns the decoded mapping XML; a setter call that changes the text under
		/// current-culture comparison marks the XML changed and empties the cached mapped-attribute
		/// list.
		/// </summary>
		public string MappingXml
		{
			get { return _decodedXml; }
			set
			{
				if (SetDataObjectProperty(_decodedXml, value, StringComparison.CurrentCulture, (v) => { _decodedXml = v; }, BindingEventArgs.MappingXml))
				{
					onMappingXmlChanged();
				}
			}
		}

		/// <summary>
		/// The three override options are separate bits of dataObject.flags; each setter changes
		/// only its own bit and leaves the others as they were.
		/// </summary>
		public bool OverrideBaseAuthenticationSettings
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoAuth); }
			set
			{
				this.SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoAuth, value,
					(v) => { dataObject.flags = v; }, BindingEventArgs.OverrideBaseAuthenticationSettings);
			}
		}

		public bool OverrideBaseCustomEndPointSettings
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoCustomEndpoint); }
			set
			{
				this.SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoCustomEndpoint, value,
					(v) => { dataObject.flags = v; }, BindingEventArgs.OverrideBaseCustomEndPointSettings);
			}
		}

		public bool OverrideBaseRequestTimeOutSettings
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoReqTimeout); }
			set
			{
				this.SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.OverrideBaseConfigInfoReqTimeout, value,
					(v) => { dataObject.flags = v; }, BindingEventArgs.OverrideBaseRequestTimeOutSettings);
			}
		}

		#endregion

		#region Public API

		/// <summary>
		/// Removes this item first, then sends a delete command for each configuration whose
		/// BaseConfigurationID equals this item's ID. The children are looked up only after the
		/// removal call.
		/// </summary>
		public static async Task DeleteAsync(WVWSDLInfo wsdlInfo, System.Threading.CancellationToken cancellation)
		{
			await wsdlInfo.Repository.RemoveRepositoryItemAsync(wsdlInfo, cancellation);
			foreach (var childConfig in wsdlInfo.ChildConfigurations)
			{
				DeleteWSDLInfoCommand command = new DeleteWSDLInfoCommand(childConfig);
				await wsdlInfo.Repository.ExecuteCommandAsync(command, cancellation);
			}
		}

		/// <summary>
		/// Example: a null baseConfiguration stores baseconfigid 0, meaning no base. The embedded
		/// properties are built, OnCreated runs, the item is added and the create command is
		/// queued, in that order.
		/// </summary>
		public static async Task<WVWSDLInfo> CreateAsync(Repository repository,
			WVWSDLInfo baseConfiguration, ObjectType objectType, long objectID, System.Threading.CancellationToken cancellation)
		{
			//Create with default fields
			RepositoryItemData data = new RepositoryItemData();
			// The id is allocated before the item exists so that the data object carries its key
			// column when the factory builds it.
			long newId = repository.AllocateNewID(RepositoryItemType.WVWSDLINFO);
			// Use 0 for the base configuration to indicate that there is no base config,
			// but not to use the current web srevice's base config 
			long baseId = baseConfiguration == null ? 0 : baseConfiguration.DatabaseID;

			data.AddDataObject(new rmwsdlinfo()
			{
				wsdlconfigid = newId,
				baseconfigid = baseId,
				objecttype = (long)objectType,
				objectid = objectID
			});

			// The constructor is obsolete so use the factory to build it.
			WVWSDLInfo wsdlInfo = await RepositoryItemFactory.CreateAsync<WVWSDLInfo>(repository, RepositoryItemType.WVWSDLINFO, data, cancellation);
			wsdlInfo.setPropertiesFromConfigData();
			wsdlInfo.OnCreated();
			await repository.AddRepositoryItemAsync(wsdlInfo);
			wsdlInfo.AddCreateItemRepositoryCommand();
			return wsdlInfo;
		}

		/// <summary>
		/// Copies the source's data, then points the copy at a new id and the given object id; the
		/// mapping XML is assigned both before and after the add, with the source's size settings
		/// written in between.
		/// </summary>
		public static async Task<WVWSDLInfo> CloneExistingInfoAsync(WVWSDLInfo infoToClone, Repository repository,
			long objectID, System.Threading.CancellationToken cancellation)
		{
			long newId = repository.AllocateNewID(RepositoryItemType.WVWSDLINFO);
			RepositoryItemData cloneData = infoToClone.RepositoryItemData.Clone();
			cloneData.GetDataObjects<rmwsdlinfo>().Action(o =>
													   {
														   o.obblobnum = 0;// We can't just copy the OBBlobNum as there is no long hashnum field.
														   o.objectid = objectID;
														   o.wsdlconfigid = newId;
													   });
			var clonedInfo = await RepositoryItemFactory.CreateAsync<WVWSDLInfo>(repository, RepositoryItemType.WVWSDLINFO, cloneData, cancellation);

			// Sigh .... since I am cloning the settings now all the flags we use to tell what has changed are going to be wrong.
			clonedInfo.MappingXml = infoToClone.MappingXml;
			// Writes the source's current max-message-size settings into the source's own XML, so
			// the copy made after the add carries them even though the first copy did not.
			infoToClone.updateXmlWithAdditionalProperties();

			clonedInfo.OnCreated();

			await repository.AddRepositoryItemAsync(clonedInfo); // this will call OnRepositoryRefreshed() that clears the flags ...
			clonedInfo.AddCreateItemRepositoryCommand();

			// These need to be after the add and command stuff.
			clonedInfo.MappingXml = infoToClone.MappingXml;
			// Rebuilds the clone's embedded size properties from the copied XML; without this they
			// would keep the values built by the factory.
			clonedInfo.setPropertiesFromConfigData(); // This needs to be after the mapping xml is set.

			// Sets the XML-changed and stale-attribute markers directly, so they hold even when
			// the setter found no difference in the text.
			if (!String.IsNullOrEmpty(clonedInfo.MappingXml))
			{
				clonedInfo.onMappingXmlChanged();
			}

			return clonedInfo;
		}
		#endregion
		/// <summary>
		/// Passes WSDLCONFIGID as the key column. Marked obsolete as an error, so code outside the
		/// factory cannot call it.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public WVWSDLInfo(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmwsdlinfo.Columns.WSDLCONFIGID, string.Empty)
		{
		}

		/// <summary>
		/// Blocks on an async scan of every WVWSDLINFO item and keeps those whose
		/// BaseConfigurationID equals this ID; each read repeats the scan.
		/// </summary>
		public IEnumerable<WVWSDLInfo> ChildConfigurations
		{
			get
			{
				return
					AsyncUtils.RunSynchronously(
						() =>
						Repository.GetAllItemsAsync<WVWSDLInfo>(RepositoryItemType.WVWSDLINFO,
																(o) => o.BaseConfigurationID == this.ID));
			}
		}

		public Meldanix.WorkView.ObjectType ObjectType { get { return (ObjectType)dataObject.objecttype; } }

		/// <summary>
		/// A stored value of 0 means no base configuration; GetReferencesCoreAsync checks IsUnknown
		/// before using the result.
		/// </summary>
		public ItemID BaseConfigurationID { get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVWSDLINFO, dataObject.baseconfigid); } }

		/// <summary>
		/// Returns null when the repository lookup fails, which is also what ends the loop in
		/// GetXmlMappingToUse.
		/// </summary>
		public WVWSDLInfo BaseConfiguration
		{
			get
			{
				WVWSDLInfo baseConfig = null;
				Repository.TryGetRepositoryItem(BaseConfigurationID, out baseConfig);
				return baseConfig;
			}
		}

		public string Description
		{
			get { return dataObject.rmdescription; }
			set
			{
				SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, (v) => { dataObject.rmdescription = v; }, BindingEventArgs.Description);
			}
		}

		/// <summary>
		/// Like the other boolean options, backed by a single bit in dataObject.flags.
		/// </summary>
		public bool UseRequestTimeOut
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.SpecifyReqTimeout); }
			set
			{

				this.SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.SpecifyReqTimeout, value,
					(v) => { dataObject.flags = v; }, BindingEventArgs.UseRequestTimeOut);
			}
		}

		public bool UseCustomEndPoint
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.CustomEndpoint); }
			set
			{

				this.SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.CustomEndpoint, value,
					(v) => { dataObject.flags = v; }, BindingEventArgs.UseCustomEndPoint);
			}
		}

		public string CustomEndPoint
		{
			get { return dataObject.customendpoint; }
			set
			{

				SetDataObjectProperty(dataObject.customendpoint, value, StringComparison.CurrentCulture, (v) => { dataObject.customendpoint = v; }, BindingEventArgs.CustomEndPoint);
			}
		}

		public long RequestTimeOut
		{
			get { return dataObject.requesttimeout; }
			set
			{
				SetDataObjectProperty(dataObject.requesttimeout, value, (v) => { dataObject.requesttimeout = v; }, BindingEventArgs.RequestTimeOut);
			}
		}

		public string SelectedContract
		{
			get { return dataObject.selectedcontract; }
			set
			{
				SetDataObjectProperty(dataObject.selectedcontract, value, StringComparison.CurrentCulture, (v) => { dataObject.selectedcontract = v; }, BindingEventArgs.SelectedContract);
			}
		}

		public string SelectedEndPoint
		{
			get { return dataObject.selectedendpoint; }
			set
			{

				SetDataObjectProperty(dataObject.selectedendpoint, value, StringComparison.CurrentCulture, (v) => { dataObject.selectedendpoint = v; }, BindingEventArgs.SelectedEndPoint);
			}
		}

		public string SelectedMethod
		{
			get { return dataObject.selectedmethod; }
			set
			{

				SetDataObjectProperty(dataObject.selectedmethod, value, StringComparison.CurrentCulture, (v) => { dataObject.selectedmethod = v; }, BindingEventArgs.SelectedMethod);
			}
		}

		/// <summary>
		/// Loads the web service info synchronously on every read, with no cancellation.
		/// </summary>
		public WebServiceInfo ServiceLocationInfo { get { return AsyncUtils.RunSynchronously(() => WebServiceInfo.FromIDAsync(Repository, ServiceLocationID, System.Threading.CancellationToken.None)); } }

		/// <summary>
		/// Rebuilt lazily from the mapping XML on the first read after the XML changes or the item
		/// is initialized.
		/// </summary>
		public List<ItemID> WSDLMappedAttributes
		{
			get
			{
				if (_mappedAttributesNeedsUpdated)
					updateWSDLMappedAttributeCollection();
				return _wsdlMappedAttributes;
			}
		}

		public string WSDLUserName
		{
			get { return dataObject.wsdlusername; }
			set
			{
				SetDataObjectProperty(dataObject.wsdlusername, value, StringComparison.CurrentCulture, (v) => { dataObject.wsdlusername = v; }, BindingEventArgs.WSDLUserName);
			}
		}

		public bool UseAuthentication
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, WSDLFlags.HasCredentials); }
			set
			{
				SetDataObjectFlagsProperty(dataObject.flags, WSDLFlags.HasCredentials, value, (v) => { dataObject.flags = v; }, BindingEventArgs.UseAuthentication);
			}
		}

		public string ServiceLocation
		{
			get { return dataObject.servicelocation; }
			set
			{
				SetDataObjectProperty(dataObject.servicelocation, value, StringComparison.CurrentCulture, (v) => { dataObject.servicelocation = v; }, BindingEventArgs.ServiceLocation);
			}
		}

		public ItemID ServiceLocationID
		{
			get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WVWEBSERVICEINFO, dataObject.servicelocationid); }
			set
			{
				SetDataObjectProperty(dataObject.servicelocationid, value, (v) => { dataObject.servicelocationid = v; }, BindingEventArgs.ServiceLocationID);
			}
		}

		public long MetadataProtocol
		{
			get { return dataObject.metadataprotocol; }
			set
			{
				SetDataObjectProperty(dataObject.metadataprotocol, value, (v) => { dataObject.metadataprotocol = v; }, BindingEventArgs.MetadataProtocol);
			}
		}

		/// <summary>
		/// Unlike the public setters, this skips the equality check and the binding notification.
		/// It always marks the password changed and starts OnModifiedAsync without waiting for it
		/// to finish.
		/// </summary>
		private string WSDLPassword
		{
			get { return dataObject.wsdlpassword; }
			set
			{
				dataObject.wsdlpassword = value;
				_wsdlPasswordChanged = true;
				AsyncUtils.RunAndDontWait(() => (OnModifiedAsync()));
			}
		}

		/// <summary>
		/// Loads the current XML when possible, otherwise starts an empty document. It makes sure
		/// the root-to-Method path exists, sets the two size attributes and stores the result back
		/// in _decodedXml. Convert.ToString gives "True"/"False" for the flag and plain digits such
		/// as "65536" for the size. It does not set _xmlChanged.
		/// </summary>
		private void updateXmlWithAdditionalProperties()
		{
			XmlDocument xmlDoc = null;
			XmlElement methodElement = null;
			// The parsed document is replaced by one loaded through SecureLoadXml with external
			// resolution turned off; the same is done wherever XML is loaded in this class.
			if (TryLoadXml(_decodedXml, out xmlDoc))
			{
				xmlDoc = new XmlDocument(); xmlDoc.XmlResolver = null;
				SecureXmlDocument.SecureLoadXml(xmlDoc, _decodedXml);
				methodElement = GetMethodElement(xmlDoc);
			}
			else
			{
				xmlDoc = new XmlDocument(); xmlDoc.XmlResolver = null;
			}
			if (methodElement == null)
			{
				addMethodElementShell(xmlDoc);
				methodElement = GetMethodElement(xmlDoc);
			}
			methodElement.SetAttribute(Constants.MaxReceivedMessageSizePropName, Convert.ToString(RawMaxReceivedMessageSize));
			methodElement.SetAttribute(Constants.OverrideMaxReceivedMessageSizePropName, Convert.ToString(OverrideMaxReceivedMessageSize));
			_decodedXml = xmlDoc.OuterXml;
		}

		/// <summary>
		/// Replaces _embeddedProperties wholesale from _decodedXml, so size values set since the
		/// last XML write are lost unless updateXmlWithAdditionalProperties ran first.
		/// </summary>
		private void setPropertiesFromConfigData()
		{
			XmlDocument xmlDoc = null;
			if (TryLoadXml(_decodedXml, out xmlDoc))
			{
				_embeddedProperties = new EmbeddedWcfProperties(xmlDoc);
			}
			else
			{
				_embeddedProperties = new EmbeddedWcfProperties();
			}
		}

		/// <summary>
		/// Lists the element path from the WCF root down to Method; callers fetch the Method
		/// element right after this runs.
		/// </summary>
		private static void addMethodElementShell(XmlDocument xmlDoc)
		{
			List<string> elementNames = new List<string>
			{
				Constants.WcfRootXmlElementName,
				Constants.WcfContractsElementName,
				Constants.WcfContractElementName,
				Constants.WcfMethodsElementName,
				"Method"
			};
			XmlMappingUtility.EnsureXmlStructure(xmlDoc, elementNames);
		}

		/// <summary>
		/// Hands back the password only while it is marked changed; after a save or a fresh load it
		/// returns false with an empty string.
		/// </summary>
		public bool TryGetPlainTextPassword(out string plainTextPassword)
		{
			plainTextPassword = String.Empty;
			if (_wsdlPasswordChanged)
			{
				plainTextPassword = WSDLPassword;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dependencies are the mapped attribute ids followed by the base references, base
		/// configuration and service location.
		/// </summary>
		protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(System.Threading.CancellationToken cancellation)
		{
			List<ItemID> dependancies;
			if (WSDLMappedAttributes != null)
			{
				dependancies = WSDLMappedAttributes;
			}
			else
				dependancies = new List<ItemID>();
			return dependancies.Concat(await GetReferencesCoreAsync(cancellation));
		}

		/// <summary>
		/// Clearing the list together with setting the stale flag makes the next
		/// WSDLMappedAttributes read reparse the XML.
		/// </summary>
		private void onMappingXmlChanged()
		{
			_xmlChanged = true;
			_mappedAttributesNeedsUpdated = true;
			_wsdlMappedAttributes.Clear();
		}

		/// <summary>
		/// Writes the size settings into the XML first so they travel inside the encoded mapping
		/// element, then sends the data object, that element with its changed flag, and the
		/// password-changed property.
		/// </summary>
		protected override Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, System.Threading.CancellationToken cancellation)
		{
			updateXmlWithAdditionalProperties();
			MappingXmlModel xmlMappingModel = new MappingXmlModel();
			xmlMappingModel.Xml = EncodeString(_decodedXml);
			xmlMappingModel.XmlChanged = _xmlChanged;

			command.AddDataObject(dataObject);
			command.AddElement(MappingXmlModel.NAME, xmlMappingModel.ToElement());
			command.SetProperty(WSDL_PASSWORD_CHANGED, _wsdlPasswordChanged);
			return Task.FromResult<bool>(true);
		}

		public void SetWSDLPassword(string plainTextPassword)
		{
			WSDLPassword = plainTextPassword;
		}

		/// <summary>
		/// Reads every Attribute element at any depth; each inner text can yield several ids, and
		/// each id becomes a WVWSDLATTRIBUTEMAP ItemID. Duplicates are kept, and empty XML gives an
		/// empty list.
		/// </summary>
		private void updateWSDLMappedAttributeCollection()
		{
			_wsdlMappedAttributes.Clear();
			if (!String.IsNullOrEmpty(_decodedXml))
			{
				XmlDocument xmlDoc = new XmlDocument(); xmlDoc.XmlResolver = null;
				SecureXmlDocument.SecureLoadXml(xmlDoc, _decodedXml);
				foreach (XmlElement attribute in xmlDoc.SelectNodes("//Attribute"))
				{
					IEnumerable<long> attributeIds = RepositoryUtils.ConvertStringToDataAddress(attribute.InnerText);
					foreach (long id in attributeIds)
					{
						ItemID attributeItemId = GetDataObjectPropertyAsItemID(RepositoryItemType.WVWSDLATTRIBUTEMAP, id);
						_wsdlMappedAttributes.Add(attributeItemId);
					}
				}
			}
			_mappedAttributesNeedsUpdated = false;
		}

		/// <summary>
		/// Starts from the base class's dependencies and adds the base configuration and service
		/// location only when they resolve to known items.
		/// </summary>
		private async Task<IEnumerable<ItemID>> GetReferencesCoreAsync(System.Threading.CancellationToken cancellation)
		{
			IEnumerable<ItemID> references = await base.GetDependenciesOverrideAsync(cancellation);
			var additionalReferences = new List<ItemID>(references);
			if (!BaseConfigurationID.IsUnknown())
				additionalReferences.Add(BaseConfigurationID);
			if (!ServiceLocationID.IsUnknown())
			{
				additionalReferences.Add(ServiceLocationID);
			}
			return additionalReferences;
		}

		/// <summary>
		/// Any change to an existing item queues an update command, whatever the change type or
		/// property.
		/// </summary>
		protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, System.Threading.CancellationToken cancellation)
		{
			return AddUpdateItemRepositoryCommandAsync();
		}

		/// <summary>
		/// Records whether a password is now stored and clears the changed marker. It then swaps
		/// stored ids for their database ids: base configuration and service location only when
		/// nonzero, and the object id only for keyword and document types; other object types keep
		/// their object id.
		/// </summary>
		protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
		{
			_passwordSavedInDB = !String.IsNullOrEmpty(WSDLPassword);
			_wsdlPasswordChanged = false;
			if (dataObject.baseconfigid != 0)
			{
				dataObject.baseconfigid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVWSDLINFO, dataObject.baseconfigid);
			}
			if (dataObject.servicelocationid != 0)
			{
				dataObject.servicelocationid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVWEBSERVICEINFO, dataObject.servicelocationid);
			}
			switch (ObjectType)
			{
				case ObjectType.KeywordType:
					dataObject.objectid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVKEYWORDTYPE, dataObject.objectid);
					break;
				case ObjectType.DocumentType:
					dataObject.objectid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVWFTYPE, dataObject.objectid);
					break;
			}
		}

		/// <summary>
		/// Refresh and initialization share the same decoding step, which runs before the base
		/// class implementation.
		/// </summary>
		internal override Task RefreshDataObjectAsync(RepositoryItemData itemData)
		{
			initializeOrRefreshObject(itemData);
			return base.RefreshDataObjectAsync(itemData);
		}

		protected internal override Task InitializeAsync(System.Threading.CancellationToken cancellation)
		{
			initializeOrRefreshObject(this.RepositoryItemData);
			return base.InitializeAsync(cancellation);
		}

		/// <summary>
		/// HasPassword is read from this item's own data, while the mapping XML comes from the
		/// given itemData.
		/// </summary>
		private void initializeOrRefreshObject(RepositoryItemData itemData)
		{
			_passwordSavedInDB = this.RepositoryItemData.GetProperty("HasPassword", false);
			var mappingXmlElement = itemData.GetElement(MappingXmlModel.NAME);
			// When the element is present, _xmlChanged keeps its current value; it is reset only
			// when the element is absent.
			if (mappingXmlElement !=null)
			{
				MappingXmlModel xmlMappingModel = MappingXmlModel.CreateFromElement(mappingXmlElement);
				_decodedXml = DecodeString(xmlMappingModel.Xml);
			}
			else
			{
				_decodedXml = string.Empty;
				_xmlChanged = false;
			}
			// The embedded properties are rebuilt from the freshly decoded XML, and the attribute
			// list is marked stale for the next read.
			setPropertiesFromConfigData();
			_mappedAttributesNeedsUpdated = true;
		}

		public WSDLInfoSettings GetExecutionSettings()
		{
			return new WSDLInfoSettings(this);
		}

		/// <summary>
		/// Example: if C's base is B and B's base is A with no base, C returns A's XML and ignores
		/// its own.
		/// </summary>
		public string GetXmlMappingToUse()
		{
			WVWSDLInfo currentWSDLInfo = this;
			while (currentWSDLInfo.BaseConfiguration != null)
				currentWSDLInfo = currentWSDLInfo.BaseConfiguration;

			return currentWSDLInfo.MappingXml;
		}

		# region Private data

		/// <summary>
		/// Set by initialization, refresh and XML changes; read by WSDLMappedAttributes to decide
		/// whether to reparse.
		/// </summary>
		private bool _mappedAttributesNeedsUpdated = false;
		/// <summary>
		/// The mapping XML in decoded form; it is encoded only when written into a command.
		/// </summary>
		private string _decodedXml;
		/// <summary>
		/// Sent as XmlChanged during serialization.
		/// </summary>
		private bool _xmlChanged;
		/// <summary>
		/// Controls TryGetPlainTextPassword and the WSDL_PASSWORD_CHANGED property; cleared after a
		/// save.
		/// </summary>
		private bool _wsdlPasswordChanged;
		private bool _passwordSavedInDB;
		private List<ItemID> _wsdlMappedAttributes = new List<ItemID>();
		private EmbeddedWcfProperties _embeddedProperties;


		#endregion
	}
}
