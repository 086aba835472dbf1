using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add external class command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVClass}" />
	/// <internal />
	public class AddExternalClassCommand : AddCommandBase<WVClass>
	{
		/// <summary>
		/// The name of the class to be added.
		/// </summary>
		private string _name;
		/// <summary>
		/// The application this class will belong to.
		/// </summary>
		private WVApplication _toApplication;
		/// <summary>
		/// The LocalOrLinkedServerInformation information.
		/// </summary>
		private LocalOrLinkedServerInfo _localOrLinkedServerInfo;
		/// <summary>
		/// The ODBC connection information.
		/// </summary>
		private ODBCConnectionInfo _odbcConnectionInfo;
		/// <summary>
		/// The is unity script filled.
		/// </summary>
		private bool _isUnityScriptFilled;
		/// <summary>
		/// The position at which it should be attached to the application's layout.
		/// </summary>
		/// <remarks>
		/// If <see langword="null" /> then we will return the location of the
		/// external class command itself when asked for our position.
		/// </remarks>
		private Point? _positionOnLayout;
		/// <summary>
		/// The is wsdl filled.
		/// </summary>
		private bool _isWSDLFilled;
		/// <summary>
		/// The is lob broker filled.
		/// </summary>
		private bool _isLOBBrokerFilled;

		/// <summary>
		/// Shared setup for all sources. Exactly one source is chosen later by a constructor
		/// argument or a factory flag.
		/// </summary>
		private AddExternalClassCommand(string name, WVApplication toApplication, Point? positionOnLayout = null)
			: base(RepositoryCommandType.WorkViewAddExternalClass, true)
		{
			_name = name;
			_toApplication = toApplication;
			_positionOnLayout = positionOnLayout;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddExternalClassCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the class to be added.</param>
		/// <param name="toApplication">The application this class will belong to.</param>
		/// <param name="positionOnLayout">The position on the application
		/// layout. If <see langword="null" /> then we will return the location
		/// of the external class command itself when asked for our position.</param>
		/// <param name="localOrLinkedServerInfo">The local or linked server information.</param>
		public AddExternalClassCommand(string name, WVApplication toApplication, Point? positionOnLayout, LocalOrLinkedServerInfo localOrLinkedServerInfo)
			: this(name, toApplication, positionOnLayout)
		{
			_localOrLinkedServerInfo = localOrLinkedServerInfo;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddExternalClassCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the class to be added.</param>
		/// <param name="toApplication">The application this class will belong to.</param>
		/// <param name="positionOnLayout">The position on the application
		/// layout. If <see langword="null" /> then we will return the location
		/// of the external class command itself when asked for our position.</param>
		/// <param name="odbcConnectionInfo">The odbc connection information.</param>
		public AddExternalClassCommand(string name, WVApplication toApplication, Point? positionOnLayout, ODBCConnectionInfo odbcConnectionInfo)
			: this(name, toApplication, positionOnLayout)
		{
			_odbcConnectionInfo = odbcConnectionInfo;
		}

		/// <summary>
		/// Froms the unity script filled.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="toApplication">To application.</param>
		/// <param name="positionOnLayout">The position on layout.</param>
		/// <returns></returns>
		public static AddExternalClassCommand FromUnityScriptFilled(string name, WVApplication toApplication, Point? positionOnLayout)
		{
			// The object initializer sets the flag after the private constructor runs; no
			// connection info is stored.
			return new AddExternalClassCommand(name, toApplication, positionOnLayout) { _isUnityScriptFilled = true };
		}

		/// <summary>
		/// Froms the wsdl filled.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="toApplication">To application.</param>
		/// <param name="positionOnLayout">The position on layout.</param>
		/// <returns></returns>
		public static AddExternalClassCommand FromWSDLFilled(string name, WVApplication toApplication, Point? positionOnLayout)
		{
			return new AddExternalClassCommand(name, toApplication, positionOnLayout) { _isWSDLFilled = true };
		}

		/// <summary>
		/// Froms the lob broker filled.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="toApplication">To application.</param>
		/// <param name="positionOnLayout">The position on layout.</param>
		/// <returns></returns>
		public static AddExternalClassCommand FromLOBBrokerFilled(string name, WVApplication toApplication, Point? positionOnLayout)
		{
			return new AddExternalClassCommand(name, toApplication, positionOnLayout) { _isLOBBrokerFilled = true };
		}

		/// <summary>
		/// Sources are checked in a fixed order: ODBC, then local or linked server, then the three
		/// filled flags. The first match wins.
		/// </summary>
		protected override async Task<WVClass> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			WVClass cls = null;
			if (_odbcConnectionInfo != null)
			{
				// The ODBC password is passed to class creation here. EncryptionType is never read
				// in this method.
				cls = await WVClass.CreateExternalClassODBCAsync(
					repository,
					_name,
					_odbcConnectionInfo.DataSource,
					_odbcConnectionInfo.TableName,
					_odbcConnectionInfo.UserName,
					_odbcConnectionInfo.Password,
					_odbcConnectionInfo.ContainsUnicodeData,
					_odbcConnectionInfo.ForceCaseInsensitivity,
					cancellation);
			}
			else if (_localOrLinkedServerInfo != null)
			{
				cls = await WVClass.CreateExternalClassLocalOrLinkedServerAsync(
					repository,
					_name,
					_localOrLinkedServerInfo.Server,
					_localOrLinkedServerInfo.Database,
					_localOrLinkedServerInfo.TableName,
					_localOrLinkedServerInfo.TruncateTimestamp,
					cancellation);
			}
			else if (_isUnityScriptFilled)
			{
				cls = await WVClass.CreateExternalUnityScriptFilledAsync(repository, _name, cancellation);
			}
			else if (_isWSDLFilled)
			{
				cls = await WVClass.CreateExternalWSDLFilledAsync(repository, _name, cancellation);
			}
			else if (_isLOBBrokerFilled)
			{
				cls = await WVClass.CreateExternalLOBBrokerFilledAsync(repository, _name, cancellation);
			}
			// If no source was set, cls is still null when it is passed to AttachClassAsync.
			await _toApplication.AttachClassAsync(cls, _positionOnLayout);
			return cls;
		}

		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WVClass repositoryItem, CancellationToken cancellation)
		{
			command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_toApplication.ID));
			// The password-changed flag is taken from the created item, not from the connection
			// info.
			command.SetProperty("ODBCPasswordChanged", repositoryItem.ODBCPasswordChanged);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Defines the local or linked server info.
		/// </summary>
		/// <internal />
		public class LocalOrLinkedServerInfo
		{
			/// <summary>
			/// Gets or sets the server.
			/// </summary>
			/// <value>
			/// The server.
			/// </value>
			public string Server { get; set; }
			/// <summary>
			/// Gets or sets the database.
			/// </summary>
			/// <value>
			/// The database.
			/// </value>
			public string Database { get; set; }
			/// <summary>
			/// Gets or sets the name of the table.
			/// </summary>
			/// <value>
			/// The name of the table.
			/// </value>
			public string TableName { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether [truncate timestamp].
			/// </summary>
			/// <value>
			///   <c>true</c> if [truncate timestamp]; otherwise, <c>false</c>.
			/// </value>
			public bool TruncateTimestamp { get; set; }
		}

		/// <summary>
		/// Defines the ODBC connection info.
		/// </summary>
		/// <internal />
		public class ODBCConnectionInfo
		{
			/// <summary>
			/// Gets or sets the data source.
			/// </summary>
			/// <value>
			/// The data source.
			/// </value>
			public string DataSource { get; set; }
			/// <summary>
			/// Gets or sets the name of the user.
			/// </summary>
			/// <value>
			/// The name of the user.
			/// </value>
			public string UserName { get; set; }
			/// <summary>
			/// Gets or sets the password.
			/// </summary>
			/// <value>
			/// The password.
			/// </value>
			public string Password { get; set; }
			/// <summary>
			/// Gets or sets the name of the table.
			/// </summary>
			/// <value>
			/// The name of the table.
			/// </value>
			public string TableName { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether [contains unicode data].
			/// </summary>
			/// <value>
			///   <c>true</c> if [contains unicode data]; otherwise, <c>false</c>.
			/// </value>
			public bool ContainsUnicodeData { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether [force case insensitivity].
			/// </summary>
			/// <value>
			///   <c>true</c> if [force case insensitivity]; otherwise, <c>false</c>.
			/// </value>
			public bool ForceCaseInsensitivity { get; set; }
			/// <summary>
			/// Gets or sets the type of the encryption.
			/// </summary>
			/// <value>
			/// The type of the encryption.
			/// </value>
			public int EncryptionType { get; set; }
		}
	}
}
