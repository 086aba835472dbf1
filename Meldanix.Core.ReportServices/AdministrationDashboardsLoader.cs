using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Configuration.Commands.DataProviders;
using Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Meldanix.Core.ReportServices
{
	/// <summary>
	/// This class handles the loading of the administration dashboards for the first time.
	/// </summary>
	public static class AdministrationDashboardsLoader
	{
		/// <summary>
		/// Caches the outcome per dashboard type and version for the life of the process, so a
		/// failed resource load is not retried until restart.
		/// </summary>
		private static readonly Dictionary<AdministrationDashboardSettings, bool> _dashboardsLoaded = new Dictionary<AdministrationDashboardSettings, bool>();
		private static readonly object _lockObject = new object();

		/// <summary>
		/// Settings compare by type and version only, so each type/version pair must appear once
		/// here; the file name plays no part in lookups.
		/// </summary>
		private static readonly List<AdministrationDashboardSettings> _files =
			new List<AdministrationDashboardSettings>
			{
				new AdministrationDashboardSettings(AdministrationDashboardType.ActiveMessageItems, OnBaseVersion.OnBase18,
					"ActiveMessageItems.xml"),
				new AdministrationDashboardSettings(AdministrationDashboardType.CompletedMessageItems, OnBaseVersion.OnBase18,
					"CompletedMessageItems.xml"),
				new AdministrationDashboardSettings(AdministrationDashboardType.DistributionAllEmails, OnBaseVersion.OnBase19_1,
					"DistributionServiceAllEmails.xml"),
				new AdministrationDashboardSettings(AdministrationDashboardType.DistributionSuccessfulEmails,
					OnBaseVersion.OnBase19_1, "DistributionServiceSuccessfulEmails.xml"),
				new AdministrationDashboardSettings(AdministrationDashboardType.DistributionFailedEmails,
					OnBaseVersion.OnBase19_1, "DistributionServiceFailedEmails.xml"),
				new AdministrationDashboardSettings(AdministrationDashboardType.DistributionPendingEmails,
					OnBaseVersion.OnBase19_1, "DistributionServicePendingEmails.xml")
			};

		public static bool TryLoadDashboard(Meldanix.ISession session, AdministrationDashboardType type,
			OnBaseVersion version)
		{
			//See if we can load the administration dashboard.
			AdministrationDashboardSettings adminSettings =
				_files.FirstOrDefault(set => set.Type == type && set.Version == version);

			//Cancel since we could not find the specified administration dashboard resource.
			if (adminSettings == null)
			{
				// False means no embedded resource is defined for this type and version, not that
				// loading failed.
				return false;
			}

			//Lock so only one thread overwrites the database data.
			lock (_lockObject)
			{
				//See if the dashboard has already been loaded and ensure it still is the right state.
				if (_dashboardsLoaded.ContainsKey(adminSettings))
				{
					// Returns the cached outcome without checking the database again, so rows
					// removed after the first call are not recreated.
					return _dashboardsLoaded[adminSettings];
				}

				//Set up the configuration data access layer.
				var configDAL = new ConfigDataAccess(session.DataSourceName);
				// Timestamps come from the data source clock, not the local machine, so every row
				// written below carries the same database time.
				DateTime currentDateTimeUTC = DataSource.GetDataSourceTime(session.DataSourceName);

				//Try to get the administration dashboard.
				dashboardinfo dashboardInfo = configDAL.GetAdministrationDashboard(adminSettings.Type,
					adminSettings.Version);

				//Check to see if we need to load database data.
				if (dashboardInfo == null)
				{
					//Read the admin dashboard XML resource file.
					// The files are stored in the /AdministrationDashboardFiles resource directory.
					string fileContents = String.Empty;
					// Only reading the resource is guarded; a failure in any later database step
					// propagates and nothing is cached, so the next call tries again.
					try
					{
						using (Stream stream = typeof(AdministrationDashboardsLoader).Assembly.GetManifestResourceStream(
							typeof(AdministrationDashboardsLoader).Namespace + ".AdministrationDashboardFiles." +
							adminSettings.FileName))
						using (var reader = new StreamReader(stream))
						{
							fileContents = reader.ReadToEnd();
						}
					}
					catch (Exception ex)
					{
						Module.Trace.Write(LogLevel.Error,
							$"Error loading the Administration Dashboard - {adminSettings.Type}[{adminSettings.Version}]");
						Module.Trace.Write(ex);
						// Failure is cached so later calls return false straight away instead of
						// rereading a missing or broken resource.
						_dashboardsLoaded.Add(adminSettings, false);
						return false;
					}

					// Convert the admin dashboard XML resource file into an object.
					Common.Core.ReportServices.AdminDashboards.AdminDashboardXml adminDashboardXml =
						new Common.Core.ReportServices.AdminDashboards.AdminDashboardXml(fileContents);

					// Purge requested dashboard if it was left over.
					var where = new WhereClause();
					where.Add(rptadmindashboard.Columns.DASHBOARDTYPE, (long)adminSettings.Type);
					where.Add(rptadmindashboard.Columns.OBVERSION, (long)adminSettings.Version);
					// Removes a leftover grouping row for this type and version before the new
					// dashboard is written, so the lookup above cannot find a stale entry.
					configDAL.Delete<rptadmindashboard>(where);

					// Clear any unused data providers left over. If this existed, the dashboard is gone anyway so no need to tell the user.
					foreach (var dataProvider in adminDashboardXml)
					{
						rptdataprovider provider = dataProvider.DataProviderObject;
						// Zero means the XML carried no stored provider number, so there is
						// nothing earlier to remove.
						if (provider != null && provider.rptprovidernum != 0)
						{
							DeleteDataProviderCommand.DeleteDataProviderFromDatabaseTables(session, configDAL,
								provider.rptprovidernum, dataProvider.Name);
						}
					}

					//Add the dashboardinfo entry for the specified admin dashboard.
					dashboardInfo = new dashboardinfo
					{
						createdate = currentDateTimeUTC,
						dashboardmode = (int)adminSettings.Type,
						lastmodified = currentDateTimeUTC,
						usernum = 3
					};
					configDAL.Insert(dashboardInfo);
					Dashboard dashboard = new Dashboard(session.DataSourceName, dashboardInfo);

					//Set up the query engine.
					IDataProviderProvider dataProviderProvider = ReportingDashboardsProvider
						.GetRequiredService<IDataProviderProvider>();

					//Add all data providers for the admin dashboard being loaded.
					foreach (var dataProviderXmlObject in adminDashboardXml)
					{
						rptdataprovider dataProvider = dataProviderXmlObject.DataProviderObject ?? new rptdataprovider();
						dataProvider.createdate = currentDateTimeUTC;
						dataProvider.lastmodified = currentDateTimeUTC;
						// Flags start from zero, so any flags carried in the XML are replaced and
						// only the admin flag stays set.
						dataProvider.flags = FlagUtility.SetFlag(0L, DataProviderFlags.IsAdminDataProvider, true);
						dataProvider.usernum = 3;
						dataProvider.dataprovidermode = (int)adminSettings.Type;

						//Write the xp_ rptdataprovider stored database table.
						configDAL.Insert(dataProvider);

						//Setup the display columns.
						int sequence = 0;
						List<IDataProviderDisplayColumn> dataProviderDisplayColumns = new List<IDataProviderDisplayColumn>();
						foreach (Common.Core.ReportServices.AdminDashboards.AdminDashboardsColumnXml columnXmlObject in dataProviderXmlObject)
						{
							// Sequence starts at one and follows XML order, e.g. three columns get
							// 1, 2 and 3.
							var column = new rptdataproviderxcols
							{
								columnalias = columnXmlObject.Name,
								columnmode = 0,
								rptcolumnid = columnXmlObject.ID,
								rptprovidernum = dataProvider.rptprovidernum,
								sequence = ++sequence
							};
							dataProviderDisplayColumns.Add(new DataProviderDisplayColumn(column));
						}

						var query = dataProviderProvider.CreateDataProvider(configDAL.DataSourceName, dataProvider);

						SaveConfigurationCommand.UpdateConfiguration(session, dataProvider,
							new DataProviderConfigurationEx(configDAL.DataSourceName, query, dataProviderXmlObject.DataProviderConfiguration)
							{
								DisplayColumns = new ReadOnlyCollection<IDataProviderDisplayColumn>(dataProviderDisplayColumns),
								InputColumns = new ReadOnlyCollection<IDataProviderInputColumn>(
									dataProviderXmlObject.Parameters.ConvertToDataProviderInputColumn(dataProvider.rptprovidernum))
							});

						// A nonzero blob number means saving the configuration wrote a blob, so
						// the provider row is updated to record it.
						if (dataProvider.obblobnum != 0)
						{
							configDAL.Update(dataProvider);
						}

						var providerXDashboardInfo = new rptdashboardxprovider
						{
							dashboardnum = dashboardInfo.dashboardnum,
							rptprovidernum = dataProvider.rptprovidernum
						};
						configDAL.Insert(providerXDashboardInfo);
					}

					//Save the dashboard layout XML.
					dashboard.SaveXmlLayout(configDAL,
						adminDashboardXml.GetDashboardXmlObject(dashboardInfo.dashboardnum).FullXml);

					//Add the grouping department/admin dashboardinfo entry.
					var adminDashboardInfo = new rptadmindashboard
					{
						dashboardnum = dashboardInfo.dashboardnum,
						dashboardtype = (int)adminSettings.Type,
						obversion = (int)adminSettings.Version
					};
					// Written last, so if any earlier step throws, the grouping row that marks the
					// dashboard as present is not created and a later call rebuilds it.
					configDAL.Insert(adminDashboardInfo);
				}
			}

			// True also covers a dashboard that was already in the database when this process
			// first checked it.
			return true;
		}
	}

	internal class AdministrationDashboardSettings
	{
		public AdministrationDashboardSettings(AdministrationDashboardType type, OnBaseVersion version, string fileName)
		{
			Type = type;
			Version = version;
			FileName = fileName;
		}

		public AdministrationDashboardType Type { get; private set; }
		public OnBaseVersion Version { get; private set; }
		public string FileName { get; private set; }

		/// <summary>
		/// Equality and hash use only type and version, matching the cache key rule; FileName is
		/// ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			var castObject = obj as AdministrationDashboardSettings;
			return castObject != null && castObject.Type == Type && castObject.Version == Version;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 37;
				hash = hash * 21 + Type.GetHashCode();
				hash = hash * 21 + Version.GetHashCode();
				return hash;
			}
		}
	}
}
