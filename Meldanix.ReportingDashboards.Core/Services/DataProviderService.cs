using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.DynamicQuery;
using Meldanix.Public;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Core.ServiceErrors;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Xml;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Services
{
	/// <summary>
	/// Default implementation of a data provider service
	/// </summary>
	public class DataProviderService : IDataProviderService
	{
		#region Member Variables

		private readonly ICoreAbsBlobAccess _coreAbsBlobAccess;
		private readonly ICoreAbsStrings _coreAbsStrings;

		private readonly IDataProviderConfigurationService _configService;
		private readonly IDataProviderDataAccess _dataProviderDataAccess;
		private readonly IConfigDataAccess _configDataAccess;
		private readonly IProductAccessService _productAccessService;
		private readonly ITraceService _traceService;

		#endregion

		#region Constructor

		public DataProviderService(
			ICoreAbsStrings strings,
			ICoreAbsBlobAccess blobAccess,
			IDataProviderDataAccess dataProviderDataAccess,
			IDataProviderConfigurationService configService,
			IConfigDataAccess configDataAccess,
			IProductAccessService productAccessService,
			ITraceService traceService)
		{
			Guard.VerifyArgumentNotNull(strings, nameof(strings));
			Guard.VerifyArgumentNotNull(blobAccess, nameof(blobAccess));
			Guard.VerifyArgumentNotNull(dataProviderDataAccess, nameof(dataProviderDataAccess));
			Guard.VerifyArgumentNotNull(configService, nameof(configService));
			Guard.VerifyArgumentNotNull(configDataAccess, nameof(configDataAccess));
			Guard.VerifyArgumentNotNull(productAccessService, nameof(productAccessService));
			Guard.VerifyArgumentNotNull(traceService, nameof(traceService));

			_coreAbsStrings = strings;
			_coreAbsBlobAccess = blobAccess;
			_dataProviderDataAccess = dataProviderDataAccess;
			_configService = configService;
			_configDataAccess = configDataAccess;
			_productAccessService = productAccessService;
			_traceService = traceService;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Updates a Data Provider with the given details
		/// </summary>
		/// <param name="session">Session used for the request</param>
		/// <param name="config">Data Provider configuration to update</param>
		/// <exception cref="ISchemaRecordDataAccessException">Any database accessor exception not caught by the database accessor will be bubbled up</exception>
		public void UpdateConfiguration(
			Meldanix.ISession session,
			DataProviderConfigurationEx config)
		{
			// Columns and properties are deleted and then reinserted on every save, so the rows
			// present afterwards are exactly those in config. If an insert throws partway through,
			// the old rows are already gone.
			string dataSourceName = session.DataSourceName;

			// Delete existing DataProviderColumns
			_dataProviderDataAccess.DeleteColumnsByDataProviderID(dataSourceName, config.DataProvider.ID);
			_dataProviderDataAccess.DeletePropertiesByDataProviderID(dataSourceName, config.DataProvider.ID);

			// Delete existing blob
			if (config.DataProvider.DataProviderBlobID > 0)
			{
				// The old blob is deleted here and DataProviderBlobID is reset, so further down
				// a new blob is inserted through InsertBlob when there is xml.
				_coreAbsBlobAccess.DeleteBlob<rptdataproviderxmlblob>(dataSourceName, config.DataProvider.DataProviderBlobID);
				config.DataProvider.DataProviderBlobID = 0;
			}

			// Save new columns
			foreach (IDataProviderDisplayColumn column in config.DisplayColumns)
			{
				// Each column is stamped with the provider ID before it is inserted, so a column
				// built for another provider gets attached to this one.
				column.DataProviderID = config.DataProvider.ID;
				_dataProviderDataAccess.Insert(dataSourceName, column);
			}

			// Save new input columns
			foreach (IDataProviderInputColumn column in config.InputColumns)
			{
				column.DataProviderID = config.DataProvider.ID;
				_dataProviderDataAccess.Insert(dataSourceName, column);
			}

			// Insert new blob, if there was xml
			if (!string.IsNullOrEmpty(config.Configuration.Xml))
			{
				using (MemoryStream blobStream = new MemoryStream())
				{
					// The writer is flushed but never disposed. Disposing it would also close
					// blobStream, which the blob call still needs to read.
					StreamWriter writer = new StreamWriter(blobStream);
					writer.Write(config.Configuration.Xml);
					writer.Flush();
					// The stream is rewound so the blob call reads from the first byte rather than
					// from the end of what was just written.
					blobStream.Seek(0, SeekOrigin.Begin);

					// if we are inserting a new data provider blob
					// or updating an existing one
					if (config.DataProvider.DataProviderBlobID == 0)
					{
						// Insert new blob
						long blobId = _coreAbsBlobAccess.InsertBlob<rptdataproviderxmlblob>(dataSourceName, blobStream);

						// Update the provider blob record
						config.DataProvider.DataProviderBlobID = blobId;
					}
					else
					{
						// Update the blob
						_coreAbsBlobAccess.UpdateBlob<rptdataproviderxmlblob>(dataSourceName, blobStream, config.DataProvider.DataProviderBlobID);
					}
				}
			}

			// save xml config
			_configService.SaveConfiguration(session.DataSourceName, config.DataProvider.ID, _dataProviderDataAccess, config.Configuration);
		}

		/// <summary>
		/// Checks if the requested data provider exists
		/// </summary>
		/// <param name="dataSourceName">Data source of the requested data provider</param>
		/// <param name="id">ID of the requested data provider</param>
		/// <returns>If the data provider exists, returns True; otherwise, returns False</returns>
		public bool ExistsInsecure(string dataSourceName, long id)
		{
			return _dataProviderDataAccess.ExistsInsecure(dataSourceName, id);
		}

		/// <summary>
		/// Determines if the user has the requested permission for a dataprovider
		/// </summary>
		/// <param name="session">Session of the current user</param>
		/// <param name="dataProviderID">ID of the requested data provider</param>
		/// <param name="permission">DataProviderXUserFlags of the requested permission(s)</param>
		/// <returns>If the user has the requested permission (or permissions), returns True; otherwise, returns False</returns>
		public bool CheckUserPermissions(ISession session, long dataProviderID, DataProviderXUserFlags permission)
		{
			// FULL_ACCESS wins before anything else is checked. Such users pass even when no
			// per-provider row exists, and even when the provider does not exist at all.
			ProductPrivilegeFlags userPermission = _productAccessService.GetProductPrivilege(session);

			if (userPermission.IsFlagSet(ProductPrivilegeFlags.FULL_ACCESS))
			{
				return true;
			}

			// Disallow unknown user privileges (not expected since users are verified at session logon).
			if (userPermission == 0)
			{
				return false;
			}

			rptdataproviderxuser userAccess = GetUserAccessForDataProvider(session.DataSourceName, dataProviderID, session.User.ID);

			// no explicit user access exists...
			if (userAccess == null)
			{
				return false;
			}

			// check for each given element of permission that the user has that permission
			return userAccess.flags.IsFlagSet(permission);
		}

		/// <summary>
		/// Handles verification that the user making a request can utilize the given data provider ID
		/// </summary>
		/// <param name="session">Session of the current user</param>
		/// <param name="dataProviderID">ID of the requested data provider</param>
		/// <param name="userAccess">Output of the sole read access flags to the provider+user combo in this operation</param>
		/// <exception cref="ItemNotFoundError">Thrown if the given data product ID leads to a nonexistent data provider</exception>
		/// <exception cref="InsufficientPrivilegeError">Thrown if the user requesting does not have permission to access the data provider or permission to create a new data provider</exception>
		public void GuardVerifyUserCanAccess(
			ISession session,
			long dataProviderID,
			out long? userAccess)
		{
			// When an explicit user row exists, the caller gets through even without FULL_ACCESS,
			// and the provider's existence is not checked separately.
			userAccess = this.GetUserAccessFlagsForDataProvider(session.DataSourceName, dataProviderID, session.User.ID);

			// if no explicit user privilege exists, check individually the product privilege and data provider existence

			if (userAccess == null)
			{
				// The existence check comes before the privilege check, so a missing provider
				// reports ItemNotFound even to users without privilege.
				rptdataprovider dp = _dataProviderDataAccess.GetDataProviderByID(session.DataSourceName, dataProviderID);

				if (dp == null)
				{
					throw new ItemNotFoundError(_coreAbsStrings, ConfigLockType.DataProvider, dataProviderID);
				}

				bool hasPrivilege = _productAccessService.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.FULL_ACCESS);

				if (!hasPrivilege)
				{
					throw new InsufficientPrivilegeError(_coreAbsStrings, ConfigLockType.DataProvider, dataProviderID);
				}
			}
		}

		/// <summary>
		/// Handles verification that the user making a request can utilize the given data provider ID
		/// </summary>
		/// <param name="session">Session of the current user</param>
		/// <param name="dataProviderID">ID of the requested data provider</param>
		/// <returns>The resulting rptdataproviderxuser record that gave the user access</returns>
		/// <exception cref="ItemNotFoundError">Thrown if the given data product ID leads to a nonexistent data provider</exception>
		/// <exception cref="InsufficientPrivilegeError">Thrown if the user requesting does not have permission to access the data provider or permission to create a new data provider</exception>
		public rptdataproviderxuser GuardVerifyUserCanAccess(
			ISession session,
			long dataProviderID)
		{
			// Both lookups and the privilege check run inside a single transaction on the data
			// source.
			using (_configDataAccess.BeginTransaction(session.DataSourceName))
			{
				// check first if the user has explicit access to the provider
				var userAccess = this.GetUserAccessForDataProvider(session.DataSourceName, dataProviderID, session.User.ID);

				if (userAccess != null)
				{
					return userAccess;
				}

				var whereSchema = Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.ConstantValue(dataProviderID).End;

				// A count below 1 means the provider ID is unknown, and ItemNotFound is thrown
				// before privilege is considered.
				if (_configDataAccess.GetCount<rptdataprovider>(
						session.DataSourceName,
						whereSchema.AsEnumerable())
						< 1)
				{
					throw new ItemNotFoundError(_coreAbsStrings, ConfigLockType.DataProvider, dataProviderID);
				}

				ProductPrivilegeFlags userPermission = _productAccessService.GetProductPrivilege(session);

				if (!userPermission.IsFlagSet(ProductPrivilegeFlags.FULL_ACCESS))
				{
					throw new InsufficientPrivilegeError(_coreAbsStrings, ConfigLockType.DataProvider, dataProviderID);
				}

				// Reaching this line means no explicit row exists and the user has FULL_ACCESS, so
				// the return value is null. Callers must allow for a null record.
				return userAccess;
			}
		}

		/// <summary>
		/// Serializes a single data provider into an element, including display columns, dashboard links, and user access info
		/// </summary>
		/// <param name="session">Session through which the request is being made</param>
		/// <param name="dataProviderID">ID of the data provider</param>
		/// <returns>An <see cref="IElement"/> with an XElement child for each serialized stored object</returns>
		public IElement SerializeDataProvider(ISession session, long dataProviderID, params string[] dbTables)
		{
			Guard.VerifyArgumentNotNull(session, "Session");

			Element DocumentRoot = new Element("DataProvider");

			// The access check and every table read share this transaction, so the snapshot they
			// see is consistent.
			using (_configDataAccess.BeginTransaction(session.DataSourceName))
			using (_traceService.BeginTraceContext("Serialize configuration", LogLevel.Debug))
			{
				// verify permissions and get the current user's access record
				rptdataproviderxuser currentUserAccess
					= this.GuardVerifyUserCanAccess(session, dataProviderID);

				// With no dbTables, every table is serialized. Otherwise only the named tables
				// are, matched against their TableInfo names.
				if (dbTables.Length == 0 || dbTables.Contains(rptdataprovider.TableName))
				{
					_traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel." + rptdataprovider.TableName));

					Where whereClause
						 = Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM)
						.Equals.ConstantValue(dataProviderID)
						.End;

					// dranerel.rptdataprovider
					rptdataprovider dataProvider =
						_configDataAccess.Get<rptdataprovider>(
							session.DataSourceName,
							whereClause.AsEnumerable());

					if (dataProvider != null)
					{
						DocumentRoot[rptdataprovider.TableName] = dataProvider.ToElement(
							DataObjectUtils.SerializationDefault);

						// only include useraccess for the current user flags
						if (currentUserAccess != null)
						{
							DocumentRoot["_useraccess"] = currentUserAccess.ToElement(
								DataObjectUtils.SerializationDefault);
						}
					}
				}

				if (dbTables.Length == 0 || dbTables.Contains(rptdataproviderxuser.TableName))
				{
					_traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel." + rptdataproviderxuser.TableName));

					ElementList rptdataproviderxuserEls =
						new ElementList(rptdataproviderxuser.TableName);

					var whereClause
						= Where.Column(rptdataproviderxuser.Columns.RPTPROVIDERNUM)
						.Equals.ConstantValue(dataProviderID).End;

					// dranerel.rptdataproviderxuser
					foreach (rptdataproviderxuser dpxu in
						_configDataAccess.GetAll<rptdataproviderxuser>(
							session.DataSourceName,
							whereClause.AsEnumerable()))
					{
						rptdataproviderxuserEls.AddFast(dpxu.ToElement(
							DataObjectUtils.SerializationDefault));
					}
					DocumentRoot[rptdataproviderxuser.TableName] = rptdataproviderxuserEls;
				}

				if (dbTables.Length == 0 || dbTables.Contains(rptdashboardxprovider.TableName))
				{
					_traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel." + rptdashboardxprovider.TableName));

					ElementList rptdashboardxproviderEls =
						new ElementList(rptdashboardxprovider.TableName);

					var whereClause
						= Where.Column(rptdashboardxprovider.Columns.RPTPROVIDERNUM)
						.Equals.ConstantValue(dataProviderID).End;

					// dranerel.rptdashboardxprovider
					foreach (rptdashboardxprovider dpxu in
						_configDataAccess.GetAll<rptdashboardxprovider>(
							session.DataSourceName,
							whereClause.AsEnumerable()))
					{
						rptdashboardxproviderEls.AddFast(dpxu.ToElement(
							DataObjectUtils.SerializationDefault));
					}
					DocumentRoot[rptdashboardxprovider.TableName] = rptdashboardxproviderEls;
				}

				if (dbTables.Length == 0 || dbTables.Contains(rptdataproviderxcols.TableName))
				{
					_traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel." + rptdataproviderxcols.TableName));

					ElementList rptdataproviderxcolsEls =
						new ElementList(rptdataproviderxcols.TableName);

					IList<Meldanix.Data.DynamicQuery.Where> whereClauses
						= new List<Meldanix.Data.DynamicQuery.Where>();

					whereClauses.Add(
						Where.Column(rptdataproviderxcols.Columns.RPTPROVIDERNUM)
						.Equals.ConstantValue(dataProviderID).End);

					// Only COLUMNMODE 0 rows are exported. UpdateConfiguration inserts both
					// display columns and input columns into this data access.
					whereClauses.Add(
						Where.Column(rptdataproviderxcols.Columns.COLUMNMODE)
						.Equals.ConstantValue(0L).End);

					// dranerel.rptdataproviderxcols
					foreach (rptdataproviderxcols dpxc in
						_configDataAccess.GetAll<rptdataproviderxcols>(
							session.DataSourceName,
							whereClauses))
					{
						rptdataproviderxcolsEls.AddFast(dpxc.ToElement(
							DataObjectUtils.SerializationDefault));
					}
					DocumentRoot[rptdataproviderxcols.TableName] = rptdataproviderxcolsEls;
				}
			}

			return DocumentRoot;
		}

		/// <summary>
		/// converts user flags over to data provider user for security flags
		/// </summary>
		public long? GetUserAccessFlagsForDataProvider(string dataSourceName, long dataProviderId, long userId)
		{
			var rptdataproviderxuser = this.GetUserAccessForDataProvider(dataSourceName, dataProviderId, userId);

			return rptdataproviderxuser?.flags;
		}

		/// <summary>
		/// Picks one access row for the user. A usertype 0 (owner) row is returned at once.
		/// Otherwise the last row that has READ_ACCESS is kept, or the first row if none has it. If
		/// there are no rows, null is returned.
		/// </summary>
		public rptdataproviderxuser GetUserAccessForDataProvider(string dataSourceName, long dataProviderId, long userId)
		{
			rptdataproviderxuser result = null;
			var userAccess = _dataProviderDataAccess.GetDataProviderXUserForUser(dataSourceName, dataProviderId, userId);

			foreach (var user in userAccess)
			{
				// access for owner
				if (user.usertype == 0)
				{
					return user;
				}

				// select access that is true for read.
				if (result == null || (user.flags & (long)DataProviderXUserFlags.READ_ACCESS) != 0)
				{
					result = user;
				}
			}

			return result;
		}

		#endregion
	}
}
