using Meldanix.Core.Audit;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Unity.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Unity connection string object.
	/// </summary>
	[ElementClass]
	public class UnityConnectionInfo
	{
		private unityconninfo DataObject;
		internal const long GlobalScopeId = 0L;
		internal static readonly string GlobalScopeName = Strings.GetString("STR_GLOBAL");
		#region Properties

		/// <summary>
		/// Gets or sets the name of the connection string.
		/// </summary>
		[ElementField]
		public string Name
		{
			get => DataObject.unityconnname;
			set => DataObject.unityconnname = value;
		}

		/// <summary>
		/// Gets or sets the type of the connection string.
		/// </summary>
		[ElementField]
		public ConnectionTypeEnum ConnectionType
		{
			get => (ConnectionTypeEnum)DataObject.unityconntype;
			set
			{
				if (value != ConnectionTypeEnum.ODBC && value != ConnectionTypeEnum.Sql && value != ConnectionTypeEnum.OleDb)
				{
					throw new ArgumentException("Invalid ConnectionTypeEnum value", nameof(ConnectionType));
				}

				DataObject.unityconntype = (long)value;
			}
		}

		/// <summary>
		/// Gets or sets the string value of the connection.
		/// </summary>
		[ElementField]
		public string ConnectionString
		{
			get => DataObject.unityconnstring;
			set => DataObject.unityconnstring = value;
		}

		/// <summary>
		/// Gets or sets the description of the connection string.
		/// </summary>
		[ElementField]
		public string Description
		{
			get => DataObject.unityconndesc;
			set => DataObject.unityconndesc = value;
		}

		/// <summary>
		/// Gets or sets the unique identifier for the connection string.
		/// </summary>
		[ElementField]
		public long Id
		{
			get { return DataObject.unityconnnum; }
			set { DataObject.unityconnnum = value; }
		}

		/// <summary>
		/// Gets or sets the unique identifier for the scope of the connection string.
		/// </summary>
		[ElementField]
		public long ScopeId
		{
			get { return DataObject.scopenum; }
			set { DataObject.scopenum = value; }
		}

		/// <summary>
		/// Describes the method the encrypted value was encrypted.
		/// </summary>
		[ElementField]
		public long CryptoType
		{
			get => DataObject.cryptotype;
			internal set => DataObject.cryptotype = value;
		}

		/// <summary>
		/// Contains the initial vector used in the encryption of the value.
		/// </summary>
		[ElementField]
		public string InitialVectorData
		{
			get => DataObject.initvectordata;
			internal set => DataObject.initvectordata = value;
		}

		/// <summary>
		/// Gets the Scope Name of the connection string.
		/// </summary>
		[ElementField]
		public string ScopeName
		{
			get { return ScopeId == GlobalScopeId ? ItemScope.GlobalScopeName : this._scriptScopeName; }
		}

		private string _scriptScopeName = string.Empty;
		#endregion

		/// <summary>
		/// Describes the current connection string type.
		/// </summary>
		public enum ConnectionTypeEnum
		{
			/// <summary>
			/// Value equal to 0
			/// </summary>
			ODBC = 0,

			/// <summary>
			/// Value equal to 1
			/// </summary>
			Sql = 1,

			/// <summary>
			/// Value equal to 2
			/// </summary>
			OleDb = 2
		}

		/// <summary>
		/// Initialises an instance of the <see cref="UnityConnectionInfo"/> class.
		/// </summary>
		public UnityConnectionInfo(unityconninfo connInfo, string scriptName = null)
		{
			DataObject = connInfo ?? throw new ArgumentNullException(nameof(connInfo));

			this._scriptScopeName = scriptName;
		}

		#region Static CRUD Methods

		/// <summary>
		/// Gets the item scopes the user can modify, with the global scope first.
		/// </summary>
		public static IList<ItemScope> GetEditableItemScopes(Session session)
		{
			var itemScopes = GetEditableScripts(session)
				.Select(script => new ItemScope(script.ID, script.Name))
				.ToList();

			itemScopes.Insert(0, ItemScope.Global);

			return itemScopes;
		}

		/// <summary>
		/// Gets all <see cref="UnityConnectionInfo"/>s in the session.
		/// </summary>
		public static IList<UnityConnectionInfo> ReadAll(Session session)
		{
			ConnectionInfoDataAccess cisda = new ConnectionInfoDataAccess(session);
			return cisda.GetAllConnectionInfosWithScopeName();
		}

		/// <summary>
		/// Creates a new connection item.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="connectionType">The type of the connection.</param>
		/// <param name="connectionName">The name of the connection item.</param>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionDescription">The description of the connection.</param>
		/// <param name="scopeId">The scope the connection will be placed in.</param>
		/// <returns>The unique identifier of the added connection string.</returns>
		public static long Store(Session session, ConnectionTypeEnum connectionType, string connectionName, string connectionString, string connectionDescription, long scopeId)
		{
			var trimmedConnectionName = connectionName.Trim();
			ConnectionInfoDataAccess cisda = new ConnectionInfoDataAccess(session);

			if (cisda.GetConnectionInfo(trimmedConnectionName, scopeId) != null)
			{
				throw new InvalidOperationException($"A connection string already exists in the scope #{scopeId} with the name '{trimmedConnectionName}'.");
			}

			cisda.CreateConnectionInfo(trimmedConnectionName, connectionType, connectionString, connectionDescription, scopeId);
			return cisda.GetConnectionInfo(trimmedConnectionName, scopeId)?.Id ?? 0;
		}

		/// <summary>
		/// Deletes the connection string with the specified id.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="id">The unique identifier of the connection string.</param>
		public static void Delete(Session session, long id)
		{
			ConnectionInfoDataAccess cisda = new ConnectionInfoDataAccess(session);
			cisda.DeleteConnectionInfo(id);
		}

		/// <summary>
		/// Updates the connection item with the specified id.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="id">The unique identifier of the connection string.</param>
		/// <param name="connectionName">The name of the connection item.</param>
		/// <param name="connectionType">The type of the connection.</param>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="connectionDescription">The description of the connection.</param>
		/// <param name="scopeId">The scope the connection will be placed in.</param>
		public static void Update(Session session, long id, string connectionName, ConnectionTypeEnum connectionType, string connectionString, string connectionDescription, long scopeId)
		{
			string trimmedConnectionName = connectionName.Trim();
			ConnectionInfoDataAccess cisda = new ConnectionInfoDataAccess(session);
			var existingConnection = cisda.GetConnectionInfo(trimmedConnectionName, scopeId);

			if (existingConnection != null && existingConnection.Id != id)
			{
				throw new InvalidOperationException($"A connection string already exists in the scope #{scopeId} with the name '{trimmedConnectionName}'.");
			}

			cisda.UpdateConnectionInfo(id, trimmedConnectionName, connectionType, connectionString, connectionDescription, scopeId);
		}
		#endregion

		/// <summary>
		/// Gets the connection with the specified id.
		/// </summary>
		/// <param name="session">The session object.</param>
		/// <param name="id">The unique identifier of the connection string.</param>
		/// <returns>The connection string with the specified id.</returns>
		public static UnityConnectionInfo GetConnectionInfo(Session session, long id)
		{
			ConnectionInfoDataAccess cisda = new ConnectionInfoDataAccess(session);
			return cisda.GetConnectionInfo(id);
		}

		private static IEnumerable<Project> GetEditableScripts(Session session)
		{
			var editableScripts = Project.GetProjectsForEdit(session)
				.Where(p => !p.IsDeleted && p.Type == ProjectType.Script);

			IList<Project> serverProjects = new List<Project>();
			object serverProjectListLock = new object();
			Parallel.ForEach(editableScripts, (project) =>
			{
				ISet<string> projectInterfaces = Services.ConfigurationServiceUtility.GetInterfacesImplementedByProject(project);

				if (projectInterfaces.Any(i => !Services.ClientScriptService.ClientSideScriptInterfaces.Contains(i)))
				{
					lock (serverProjectListLock)
					{
						serverProjects.Add(project);
					}
				}
			});
			return serverProjects;
		}
	}
}
