using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents Adobe integration web settings in a Meldanix.Configuration Repository
	/// </summary>
	[RepositoryItem(RepositoryItemType.AdobeIntegrationSettings)]
	public class AdobeIntegrationSettings : RepositoryItem<webintegrationsettings>
	{
		#region Constructors

		/// <inheritdoc />
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public AdobeIntegrationSettings( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, webintegrationsettings.Columns.WEBINTSETTINGSNUM, webintegrationsettings.Columns.SERVERURL, fnGetID, fnSetID, fnGetName, fnSetName ) { }
		#endregion Constructors

		/// <summary>
		/// Gets or sets the ServiceType
		/// </summary>
		public WebIntegrationsServiceType ServiceType
		{
			// The stored value is a long and is cast straight to the enum, so a stored number with
			// no matching member still comes back as that number rather than failing.
			get => ( WebIntegrationsServiceType )dataObject.servicetype;
			// The enum is widened back to long so it is compared and stored in the same form the
			// data object holds.
			set => SetDataObjectProperty( dataObject.servicetype, ( long )value, v => dataObject.servicetype = v, BindingEventArgs.ServiceType );
		}

		/// <summary>
		/// Gets or sets the Integration Type
		/// </summary>
		public WebIntegrationsIntegrationType IntegrationType
		{
			get => ( WebIntegrationsIntegrationType )dataObject.integrationtype;
			set => SetDataObjectProperty( dataObject.integrationtype, ( long )value, v => dataObject.integrationtype = v, BindingEventArgs.IntegrationType );
		}

		/// <summary>
		/// Gets or sets the ClientID
		/// </summary>
		public string ClientID
		{
			get => dataObject.clientid;
			// Client ID changes are compared with the current culture, so whether a change counts
			// as a real modification can vary with the machine's culture settings.
			set => SetDataObjectProperty( dataObject.clientid, value, StringComparison.CurrentCulture, v => dataObject.clientid = v, BindingEventArgs.ClientId );
		}

		/// <summary>
		/// Gets or sets the ClientSecret
		/// </summary>
		public string ClientSecret
		{
			get => dataObject.clientsecret;
			// The secret is compared with the invariant culture, so the same pair of strings is
			// judged equal or different on every machine.
			set => SetDataObjectProperty( dataObject.clientsecret, value, StringComparison.InvariantCulture, v => dataObject.clientsecret = v, BindingEventArgs.ClientSecret );
		}

		/// <summary>
		/// Gets or sets the ServerURL
		/// </summary>
		public string ServerURL
		{
			get => dataObject.serverurl;
			// The server URL also serves as the item's name column, so changing it changes the
			// name that the base item reports.
			set => SetDataObjectProperty( dataObject.serverurl, value, StringComparison.CurrentCulture, v => dataObject.serverurl = v, BindingEventArgs.ServerUrl );
		}

		/// <summary>
		/// Gets or sets the AuthenticationType
		/// </summary>
		public long AuthenticationType
		{
			get => dataObject.authenticationtype;
			set => SetDataObjectProperty( dataObject.authenticationtype, value, v => dataObject.authenticationtype = v, BindingEventArgs.AuthenticationType );
		}

		/// <summary>
		/// Gets or sets the RedirectUri
		/// </summary>
		public string RedirectUri
		{
			get => dataObject.redirecturi;
			// Like the secret, the redirect URI is compared with the invariant culture rather than
			// the current one.
			set => SetDataObjectProperty( dataObject.redirecturi, value, StringComparison.InvariantCulture, v => dataObject.redirecturi = v, BindingEventArgs.RedirectUri );
		}

		/// <summary>
		/// Determines if Client Secret is configured
		/// </summary>
		public bool HasClientSecret => RepositoryItemData.GetProperty( "HasPassword", false );

		/// <summary>
		/// Retrieves the Adobe Client ID
		/// </summary>
		public string AdobeClientID => RepositoryItemData.GetProperty( "AdobeClientID", "" );

		/// <summary>
		/// Gets a value indicating whether an Adobe Account is linked.
		/// </summary>
		public bool AdobeAccountLinked => RepositoryItemData.GetProperty( "AdobeAccountLinked", false );

		/// <summary>
		/// Gets a string representing the Adobe Account email.
		/// </summary>
		public string AdobeAccountEmail => RepositoryItemData.GetProperty( "AdboeAccountEmail", "" );

		/// <summary>
		/// Creates new Adobe integration settings and adds them to the <see cref="Repository" />.
		/// </summary>
		/// <param name="repository">The repository to add the settings to</param>
		/// <param name="serviceType">The service type</param>
		/// <param name="integrationType">The integration type</param>
		/// <param name="clientId">The client ID</param>
		/// <param name="clientSecret">The client secret</param>
		/// <param name="serverUrl">The server URL</param>
		/// <param name="authenticationType">The authentication type</param>
		/// <param name="mailAccountUserName">The mail account user name</param>
		/// <param name="redirectUri">The redirect URI</param>
		/// <param name="cancellation">Cancellation Token for handling Asynchronous Task Cancellation</param>
		/// <returns>The newly created settings</returns>
		internal static async Task<AdobeIntegrationSettings> CreateAsync( Repository repository, WebIntegrationsServiceType serviceType, WebIntegrationsIntegrationType integrationType, string clientId, string clientSecret, string serverUrl, long authenticationType, string mailAccountUserName, string redirectUri, CancellationToken cancellation )
		{
			// The password, init-vector and crypto fields start empty or zero, so a new record
			// carries no encrypted mail credentials until something sets them later.
			var dataObject = new webintegrationsettings()
			{
				webintsettingsnum = repository.AllocateNewID( RepositoryItemType.AdobeIntegrationSettings ),
				servicetype = ( long )serviceType,
				integrationtype = ( long )integrationType,
				clientid = clientId,
				clientsecret = clientSecret,
				serverurl = serverUrl,
				authenticationtype = authenticationType,
				mailacctusername = mailAccountUserName,
				mailacctpassword = string.Empty,
				initvectordata = string.Empty,
				cryptotype = 0,
				secretcryptotype = 0,
				secretinitvectordata = string.Empty,
				redirecturi = redirectUri,
			};
			// The data object must be placed in the item data before the factory runs, because the
			// factory builds the item from that data.
			var itemData = new RepositoryItemData();
			itemData.AddDataObject( dataObject );

			AdobeIntegrationSettings settings = await RepositoryItemFactory.CreateAsync<AdobeIntegrationSettings>( repository, RepositoryItemType.AdobeIntegrationSettings, itemData, cancellation );
			// The item is added to the repository only after the factory succeeds, so a failed
			// creation leaves nothing half-registered.
			await repository.AddRepositoryItemAsync( settings );
			return settings;
		}

		/// <summary>
		/// Deletes existing Adobe integration settings from the <see cref="Repository"/>.
		/// </summary>
		/// <param name="webIntegrationSettings">The settings to delete</param>
		internal static async Task DeleteAsync( AdobeIntegrationSettings webIntegrationSettings )
		{
			// The item leaves the local repository first, and only then is the delete command
			// queued for persistence.
			await webIntegrationSettings.Repository.RemoveRepositoryItemAsync( webIntegrationSettings );
			await webIntegrationSettings.AddDeleteItemRepositoryCommandAsync( webIntegrationSettings );
		}

		/// <summary>
		/// Retrieves all Adobe integration settings in the <see cref="Repository"/>.
		/// </summary>
		/// <param name="repository">Repository to query</param>
		/// <param name="cancellation">Cancellation Token for handling Asynchronous Task Cancellation</param>
		public static Task<RepositoryItemList<AdobeIntegrationSettings>> GetAdobeIntegrationSettingsAsync( Repository repository, CancellationToken cancellation )
		{
			return repository.GetAllItemsAsync<AdobeIntegrationSettings>( RepositoryItemType.AdobeIntegrationSettings, cancellation );
		}

		/// <summary>
		/// Returns specific Adobe integration settings from the given <paramref name="repository"/> based on the specified <paramref name="id"/>.
		/// </summary>
		/// <param name="repository">Repository to query</param>
		/// <param name="id">The ID of the settings</param>
		/// <returns>The settings for the ID, or null if the ID is not present in the repository</returns>
		public static AdobeIntegrationSettings FromID( Repository repository, ItemID id )
		{
			// A missing ID gives null rather than an exception, so callers must check the result.
			if( repository.TryGetRepositoryItem<AdobeIntegrationSettings>( id, out var settings ) )
			{
				return settings;
			}

			return null;
		}

		/// <inheritdoc />
		protected override Task OnModifiedExistingItemOverrideAsync( RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation )
		{
			// Every change to an existing item becomes one update command built from the whole
			// item, whatever the change type or property name.
			return Repository.ExecuteCommandAsync( new UpdateAdobeIntegrationSettingsCommand( this ), cancellation );
		}

		private static readonly Func<webintegrationsettings, long> fnGetID = ( o ) => o.webintsettingsnum;
		private static readonly Action<webintegrationsettings, long> fnSetID = ( o, v ) => o.webintsettingsnum = v;
		/// <summary>
		/// The server URL acts as the name, matching the name column passed to the base
		/// constructor.
		/// </summary>
		private static readonly Func<webintegrationsettings, string> fnGetName = ( o ) => o.serverurl;
		private static readonly Action<webintegrationsettings, string> fnSetName = ( o, v ) => o.serverurl = v;

		#region Bindings

		/// <summary>
		/// A collection of preconstructed <see cref="PropertyChangedEventArgs"/> to be used in change notifications of the containing class
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			/// <summary>
			/// These arguments are built from data-object members, so the notified property names
			/// follow the column fields rather than the wrapper properties.
			/// </summary>
			public static readonly PropertyChangedEventArgs ServiceType = PropertyHelper.CreateEventArg<webintegrationsettings, long>( o => o.servicetype );
			public static readonly PropertyChangedEventArgs IntegrationType = PropertyHelper.CreateEventArg<webintegrationsettings, long>( o => o.integrationtype );
			public static readonly PropertyChangedEventArgs ClientId = PropertyHelper.CreateEventArg<webintegrationsettings, string>( o => o.clientid );
			public static readonly PropertyChangedEventArgs ClientSecret = PropertyHelper.CreateEventArg<webintegrationsettings, string>( o => o.clientsecret );
			public static readonly PropertyChangedEventArgs ServerUrl = PropertyHelper.CreateEventArg<webintegrationsettings, string>( o => o.serverurl );
			public static readonly PropertyChangedEventArgs RedirectUri = PropertyHelper.CreateEventArg<webintegrationsettings, string>( o => o.redirecturi );
			public static readonly PropertyChangedEventArgs AuthenticationType = PropertyHelper.CreateEventArg<webintegrationsettings, long>( o => o.authenticationtype );
		}

		#endregion
	}
}
