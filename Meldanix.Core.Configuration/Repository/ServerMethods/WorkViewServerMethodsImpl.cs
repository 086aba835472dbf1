/*
 * Handles WorkView administration requests on the server for one session. Each public method of
 * WorkViewServerMethodsImpl does one of two things: it calls a provider or service resolved
 * through ServiceProvider, or it builds a nested DataAccess bound to the same session and
 * delegates to it. Long operations run inside RunAsync or Task.Run, take a CancellationToken, and
 * the worker loops check that token. Calls share state through the session cache: validation and
 * fix runs record report document IDs that decide which reports can be read back, and each purge
 * stores its progress object before its task starts. DataAccess holds static prebuilt queries for
 * reference checks and also assembles raw SQL text; in the connection, linked-server and
 * friendly-view paths, user-supplied names go through ensureStringIsSQLSafe first.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.TaskDialog;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models.FilterModels;
using Meldanix.Common.WorkView;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Configuration.Repository.WorkView;
using Meldanix.Core.FullText;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Workview.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.ResponsiveApps.Services.Core.Services;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Mobile;
using Meldanix.WorkView.Core.Validation;
using Meldanix.WorkView.Extensions;
using Newtonsoft.Json;
using WVPurgeProgress = Meldanix.Common.Core.OnDemandDiagnostics.WVPurgeProgress;
using Factory = Meldanix.Core.PlatterManagement.Factory;
using Utility = Meldanix.Public.Utility;
using ObjectStatus = Meldanix.WorkView.ObjectStatus;
using EventLogType = Meldanix.WorkView.EventLogType;
using ObjectEventType = Meldanix.WorkView.ObjectEventType;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
	/// <summary>
	/// Keeps the session and the server-method facade passed in at construction. Every DataAccess
	/// it creates is built from that session, so queries run against the session's data source.
	/// </summary>
	internal class WorkViewServerMethodsImpl : ServerMethodsBase, IWorkViewServerMethods
	{
		private Session _session;
		private IServerMethods _serverMethods;
		/// <summary>
		/// GetDSNs fills this on the first call and reuses it for the life of this instance. No
		/// other code assigns it, so DSNs added to the registry later are not seen by this
		/// instance.
		/// </summary>
		private IEnumerable<string> _odbcDataSources;
		/// <summary>
		/// This lock is static, so every instance shares it even though each instance keeps its own
		/// DSN cache. First calls on different instances therefore run one after another through
		/// this lock.
		/// </summary>
		private static object _syncLock = new object();

        /// <summary>
        /// Passes the error key WVFILTER_PREVIEW_REQ_CACHE_RESET and a numeric code of zero to the
        /// base exception. It wraps an inner exception so the caller keeps the original cause.
        /// </summary>
        [Serializable]
		public class WVFilterPreviewRequiresCacheResetException : MeldanixException
		{
			public WVFilterPreviewRequiresCacheResetException(string message, Exception innerException) : base(message, "WVFILTER_PREVIEW_REQ_CACHE_RESET", innerException, 0L)
			{
			}
		}

		/// <summary>
		/// Stores the dependencies without checking them. A null session only fails later, when a
		/// method reads _session.
		/// </summary>
		public WorkViewServerMethodsImpl(Session session, IServerMethods serverMethods)
		{
			_session = session;
			_serverMethods = serverMethods;
		}

		#region ODBC
		/// <summary>
		/// Returns the union of machine-wide and current-user ODBC data source names, read from the
		/// registry on the first call only. The null check outside the lock lets later calls return
		/// the cached set without locking. The check inside the lock stops two first callers from
		/// both building it. Names compare ignoring case, so "Sales" and "SALES" are kept once.
		/// When a user DSN repeats a system DSN name, the name stays in the set once and a warning
		/// is logged.
		/// </summary>
		public IEnumerable<string> GetDSNs()
		{
			if (_odbcDataSources == null)
			{
				lock (_syncLock)
				{
					if (_odbcDataSources == null)
					{
						string providerName = "SOFTWARE\\ODBC\\ODBC.INI\\ODBC Data Sources";
						HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
						// OpenSubKey returns null when the key is absent, which is why each block
						// checks for null before reading value names. A missing key simply adds no
						// names.
						using (Microsoft.Win32.RegistryKey currentMachineKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(providerName))
						{
							if (currentMachineKey != null)
							{
								string[] dsns = currentMachineKey.GetValueNames();
								foreach (string dsn in dsns)
								{
									set.Add(dsn);
								}
							}
						}

						using (Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(providerName))
						{
							if (userKey != null)
							{
								string[] userDSN = userKey.GetValueNames();
								foreach (string u in userDSN)
								{
									bool hasDuplicate = set.Contains(u);
									if (!hasDuplicate)
									{
										set.Add(u);
									}
									if (hasDuplicate)
									{
										WarningLogWriter.Write("The User DSN '{0}' conflicts with a System DSN of the same name.", u);
									}
								}
							}
						}

						// The field is assigned only after the set is complete, so a caller that
						// passes the outer null check without locking never sees a half-filled
						// set.
						_odbcDataSources = set;
					}
				}
			}
			return _odbcDataSources;
		}
		#endregion ODBC

		#region OLE Data Source

		/// <summary>
		/// Delegates to DataAccess.AddLinkedServer. That method checks all five inputs and runs two
		/// system procedures; any failure there comes back as an InvalidOperationException.
		/// </summary>
		public void CreateLinkedServer(string name, string provider, string datasource, string userID, string password)
		{
			DataAccess data = new DataAccess(_session);
			data.AddLinkedServer(name, provider, datasource, userID, password);
		}

		public void SetWorkViewMessageTemplateContents(string fileName, string templateContents)
		{
			// The template store is picked on every call from the result of
			// CheckIfTemplateSyncInFileDB. Contents written here are always stored as the
			// message-template file kind.
			var template = WVTemplateResourceFactory.GetTemplateResourceDataAccess(CheckIfTemplateSyncInFileDB());
			template.SetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, templateContents, Meldanix.WorkView.Enumerations.TemplateEnum.MESSAGE_TEMPLATE_FILE);
		}

		public IEnumerable<string> GetWorkViewMessageTemplateFileNames()
		{
			var template = WVTemplateResourceFactory.GetTemplateResourceDataAccess(CheckIfTemplateSyncInFileDB());
			return template.GetMessageTemplateFileNames(_session.DataSourceName);
		}


		/// <summary>
		/// All template methods in this class call this first; its boolean decides which
		/// implementation WVTemplateResourceFactory returns.
		/// </summary>
		public bool CheckIfTemplateSyncInFileDB()
		{
			return WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(_session.DataSourceName);
		}

		public IEnumerable<string> GetWorkViewLinkedServers()
		{
			DataAccess data = new DataAccess(_session);
			return data.GetLinkedServerList();
		}

		#endregion OLE Data Source

		#region Filters

		/// <summary>
		/// Tests whether any objects exist in the give classid list
		/// </summary>
		/// <param name="classIds"></param>
		/// <returns>The first classid that had more than zero objects, or zero if none had any objects.</returns>
		public long IsClassObjectsExist(IEnumerable<long> classIds)
		{
			// Classes are checked in enumeration order, and the first class with objects stops
			// further queries. An empty list gives 0 without running any query.
			DataAccess data = new DataAccess(_session);
			return data.IsClassObjectsExist(classIds);
		}

		/// <summary>
		/// Builds a throwaway filter from the unsaved configuration objects and runs it.
		/// GetFilterResults describes the row cap and how the total count is found.
		/// </summary>
		public CompressedFilterModel GetFilterPreviewResults(IEnumerable<DataObject> filterDataObjects, bool getOnlyDeletedResults, long maxResults)
		{
			DataAccess data = new DataAccess(_session);
			return data.GetFilterResults(_session, getOnlyDeletedResults, filterDataObjects);
		}


		#endregion Filters

		#region Data Validation

		/// <summary>
		/// The returned sequence is lazy because DataAccess.TestLocalConnection is an iterator. The
		/// identifier checks, the test query and the data set preview all run only when the caller
		/// enumerates the result, and their exceptions surface at that point.
		/// </summary>
		public IEnumerable<string> TestConnection_LocalOrLinkedServer(string serverName, string database, string tableName, string columnName, long? flags)
		{
			DataAccess data = new DataAccess(_session);
			return data.TestLocalConnection(serverName, database, tableName, columnName, flags);
		}

		/// <summary>
		/// Also lazy. The password is passed as plain text into the ODBC connection string that
		/// TestExternalOdbcConnection builds.
		/// </summary>
		public IEnumerable<string> TestConnection_ODBCConnection(string dataSource, string userName, string tableName, string columnName, string plainTextPassword, long? flags)
		{
			DataAccess data = new DataAccess(_session);
			return data.TestExternalOdbcConnection(dataSource, userName, tableName, columnName, plainTextPassword, flags);
		}

		/// <summary>
		/// Clears the data set cache before the lookup, so the password comes from the data set as
		/// it is stored now. An unknown data set ID throws at once, while the connection test
		/// itself still waits until the result is enumerated.
		/// </summary>
		public IEnumerable<string> TestConnection_ODBCConnection_StoredPassword(string externalDataSource, string userName, string tableName, string columnName, long dataSetID, long? flags)
		{
			var dsProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>();
			dsProvider.ClearCache(_session.DataSourceName);
			var dataSet = dsProvider.FromID(_session.DataSourceName, dataSetID);
			if (dataSet == null)
			{
				throw new Exception(Strings.GetString("STR_WV_DATA_SET_NOT_FOUND", dataSetID));
			}
			string plainTextPassword = dataSet.GetPlainTextPassword();
			return TestConnection_ODBCConnection(externalDataSource, userName, tableName, columnName, plainTextPassword, flags);
		}

		#endregion Data Validation

        /// <summary>
        /// Picks the template kind from the file extension. When the helper returns exactly "tmp"
        /// (a case-sensitive compare), the file kind is read. Any other extension, including "TMP",
        /// reads the resource kind.
        /// </summary>
        public string GetTemplateContents(string fileName)
        {
            string fileExtension = Meldanix.WorkView.Core.WorkViewUtility.GetFileExtensionFromFileName(fileName);
			var temResource = WVTemplateResourceFactory.GetTemplateResourceDataAccess(CheckIfTemplateSyncInFileDB());
			return temResource.GetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, fileExtension == "tmp" ? Meldanix.WorkView.Enumerations.TemplateEnum.MESSAGE_TEMPLATE_FILE : Meldanix.WorkView.Enumerations.TemplateEnum.MESSAGE_TEMPLATE_RESOURCE);
        }

        #region Filter Friendly View
        /// <summary>
        /// Returns the DataAccess status code: 1 when the rm_-prefixed view does not exist, 0 after
        /// the view has been dropped.
        /// </summary>
        public long ClearFilterFriendlyView(string viewName)
        {
            DataAccess data = new DataAccess(_session);
            return data.ClearFilterFriendlyView(viewName);
        }

        /// <summary>
        /// Returns 0 on success and also when the view name is empty. Returns 1 when two view
        /// columns of the filter share a data address, 2 when the class or the filter SQL cannot be
        /// resolved, and 3 when a view of that name already exists.
        /// </summary>
        public long CreateFilterFriendlyView(string viewName, long filterId)
        {
            DataAccess data = new DataAccess(_session);
            return data.CreateFilterFriendlyView(viewName, filterId);
        }
        #endregion Filter Friendly View

        public bool CheckIfWorkViewMessageTemplateFileExists(string fileName)
        {
			var template = WVTemplateResourceFactory.GetTemplateResourceDataAccess(CheckIfTemplateSyncInFileDB());
            return template.CheckIfWorkViewMessageTemplateFileExists(_session.DataSourceName, fileName);
        }

        #region Validation
        /// <summary>
        /// Runs the consistency check with true as the second argument and records the returned
        /// report document ID in the session's cached list. GetWVAppValidationReport only returns
        /// text for IDs in that list, so a session reads only reports that its own validate or fix
        /// calls produced. The using block disposes the validator even when cancellation throws.
        /// </summary>
        public Task<Tuple<long, bool>> ValidateApplicationAsync(long appID,
            CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                using (IDataBaseValidator dbMaint = new ClassAttributeAlterQueryValidations(_session))
                {
                    Tuple<long, bool> results = dbMaint.ValidateDataBaseConsistency(appID, true, cancellation);

                    List<long> validationReportDocIdList;
                    // Adding the ID to the list fetched under WVValidationReportDocID is what lets
                    // GetWVAppValidationReport, which reads the same key, accept this report ID
                    // later.
                    _session.Cache.TryAddItem(CacheKey.WVValidationReportDocID, () => new List<long>(), out validationReportDocIdList);
                    validationReportDocIdList.Add(results.Item1);
                    return results;
                }
            }, cancellation);
        }

        /// <summary>
        /// Runs a consistency check with false on the same validator before the fix pass. The ID
        /// recorded is the one returned by the fix pass, not by the check.
        /// </summary>
        public Task<Tuple<long, bool>> FixApplicationIssuesAsync(long appID, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                using (IDataBaseValidator dbMaint = new ClassAttributeAlterQueryValidations(_session))
                {
                    dbMaint.ValidateDataBaseConsistency(appID, false, cancellation);
                    Tuple<long, bool> results = dbMaint.FixDataBaseInConsistencies(appID, cancellation);

                    List<long> validationReportDocIdList;
                    _session.Cache.TryAddItem(CacheKey.WVValidationReportDocID, () => new List<long>(), out validationReportDocIdList);
                    validationReportDocIdList.Add(results.Item1);
                    return results;
                }
            }, cancellation);
        }

        /// <summary>
        /// Runs with CancellationToken.None, so the read cannot be cancelled once the task has been
        /// created.
        /// </summary>
        public Task<string> GetWVAppValidationReportAsync(long reportDocumentID)
        {
            return RunAsync(() =>
            {
                return GetWVAppValidationReport(reportDocumentID);
            }, CancellationToken.None);
        }

        /// <summary>
        /// Returns an empty string when the ID was not produced in this session, when the document
        /// is not found, or when it has no rendition of file type 1. Each security override stays
        /// in effect only inside its own using block, and the three blocks cover the document
        /// lookup, the rendition listing and the page read in turn.
        /// </summary>
        public string GetWVAppValidationReport(long reportDocumentID)
        {
            List<long> validationReportDocIdList;
            _session.Cache.TryAddItem(CacheKey.WVValidationReportDocID, () => new List<long>(), out validationReportDocIdList);

            if (validationReportDocIdList.Contains(reportDocumentID))
            {
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    Document document = Document.FromID(_session, reportDocumentID);

                    if (document != null)
                    {
                        Rendition rendition = null;
                        using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.RetrieveFileFormats))
                        {
                            // This only checks that a rendition with FileTypeID 1 exists. The text
                            // itself is read from the first page of the default rendition below.
                            rendition = document.LatestRevision.Renditions.Cast<Rendition>().Where(o => o.FileTypeID == 1).FirstOrDefault();
                        }

                        if (rendition != null)
                        {
                            IRetrieval retrieval = Factory.GetRetrieval(_session);

                            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.LinkAccess))
                            {
                                Stream textStream = retrieval.GetStream(document.LatestRevision.Renditions.Default.Pages[0]);
                                // Rewinds the stream so reading starts at byte 0 wherever the
                                // retrieval left it. Disposing the reader also disposes this
                                // stream.
                                textStream.Seek(0, SeekOrigin.Begin);
                                using (StreamReader reader = new StreamReader(textStream))
                                {
                                    return reader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        public Task<bool> ClearWVCatalogClassDataAsync(long catalogID, long classID, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                // Returns false without calling the delete service when the catalog ID is not
                // among the data source's catalogs.
                FtCatalog catalog = FtCatalog.GetCatalogs(_session.DataSourceName).Find(catalogID);

                return catalog != null && ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IDTLoadClassDataSourceService>().
                        DeleteClassData(_session, catalog.ID, classID, cancellation);
            }, cancellation);
        }

        public Task<Dictionary<string, string>> PurgeWVClassHistoryAsync(long applicationID, long classID, DateTime purgeDate,
            CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            // Progress is registered synchronously, before the task is queued, so the cache entry
            // already exists when the purge starts. The same call comes first in every purge
            // method in this class.
            InitializeSessionWithWVPurgeProgress(progress, cancellation);

            return RunAsync(() =>
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IPurgeObjectDataAccess>().
                    PurgeObjectHistory(_session, applicationID, classID, purgeDate);
            }, cancellation);
        }

        public Task<Dictionary<string, string>> DeleteClassObjectsAsync(long classID, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            InitializeSessionWithWVPurgeProgress(progress, cancellation);

            return RunAsync(() =>
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IPurgeObjectDataAccess>().
                    PurgeClassObjects(_session, classID);
            }, cancellation);
        }

        public Task<Dictionary<string, string>> PurgeWVInactiveOrDeletedObjectsAsync(bool includeInactiveObjects, bool includeDeletedObjects,
            DateTime purgeDate, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            InitializeSessionWithWVPurgeProgress(progress, cancellation);

            return RunAsync(() =>
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IPurgeObjectDataAccess>().
                    PurgeAllInactiveDeletedObjects(_session, includeInactiveObjects, includeDeletedObjects, purgeDate);
            }, cancellation);
        }

        /// <summary>
        /// Stores a new WVPurgeProgress, holding the cancellation token, in the session cache under
        /// the WVPurgeProgress key. A null progress argument is replaced with an empty
        /// ProgressDialogProgressInfo, so the cached object never carries a null dialog.
        /// </summary>
        private void InitializeSessionWithWVPurgeProgress(ProgressDialogProgressInfo progress, CancellationToken cancellation)
        {
            WVPurgeProgress wvProgress = new WVPurgeProgress();
            wvProgress.CancelToken = cancellation;
            _session.Cache.AddItem(CacheKey.WVPurgeProgress, wvProgress, true);
            progress = progress ?? new ProgressDialogProgressInfo();
            wvProgress.ProgressDialog = progress;
        }
        #endregion

        #region DR Command Center
        /// <summary>
        /// Directory.CreateDirectory does not fail when the directory already exists, so true means
        /// the path exists afterwards. On failure the exception message goes into errorMessage and
        /// no exception leaves the method.
        /// </summary>
        public bool TryCreateWVIndexPath(string path, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Returns (0, "", 0) when the catalog is not found. Otherwise it loads the class into the
        /// catalog and returns the number of items loaded, the run time as hours:minutes, and items
        /// per second.
        /// </summary>
        public Task<Tuple<long, string, long>> FullTextIndexWVClassAsync(long catalogID, long classID, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                FtCatalog catalog = FtCatalog.GetCatalogs(_session.DataSourceName).Find(catalogID);

                var result = new Tuple<long, string, long>(0, string.Empty, 0);

                if (catalog != null)
                {
                    DataAccess data = new DataAccess(_session);
                    Schema.rmclass rmClass =
                        data.GetWVConfigurationObjectByID<Schema.rmclass>(Schema.rmclass.Columns.CLASSID, classID);

                    IClass cls = new Class(_session.DataSourceName, rmClass,
                        ServiceProvider.GetRequiredService<IDataObjectHelper>(),
                        ServiceProvider.GetRequiredService<ISecurityResolverFactory>(),
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IObjectDataAccess>()
                        );

                    var ts = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IDTLoadClassDataSourceService>().
                        LoadClassIntoCatalog(_session, catalog.ID, cls);

                    long totalItemsLoaded = ts.Total;
                    TimeSpan elapsedTime = ts.ElapsedTime;

                    // Convert.ToInt64 rounds the double to the nearest whole number, while hours
                    // uses Floor so a partial hour does not count. For example, an elapsed time of
                    // 45.4 seconds gives seconds 45, hours 0 and Minutes 0.
                    long seconds = Convert.ToInt64(elapsedTime.TotalSeconds);
                    long hours = Convert.ToInt64(Math.Floor(elapsedTime.TotalHours));
                    long minutes = Convert.ToInt64(elapsedTime.Minutes);

                    // Forces at least one second so the division below never divides by zero. A
                    // 0.3 second load gives seconds 1.
                    if (seconds == 0)
                        seconds = 1;

                    // Runs of 30 to 59 seconds are rounded up to one minute so they do not show as
                    // 0:00; shorter runs still show 0:00. For example, 45 seconds gives minutes 1
                    // and a run time of "0:01".
                    if ((hours == 0) && (minutes == 0) && (seconds >= 30))
                        minutes = 1;

                    // Minutes comes from the Minutes component (0 to 59), not from total minutes,
                    // and is padded to two digits. A run of 1 h 5 m 20 s gives "1:05".
                    string runTime = hours + ":" + minutes.ToString("D2");

                    // Both operands are long, so the division truncates: 1000 items over 45
                    // seconds gives 22.
                    long docsPerSecond = Convert.ToInt64(totalItemsLoaded / seconds);

                    result = new Tuple<long, string, long>(totalItemsLoaded, runTime, docsPerSecond);
                    return result;
                }

                return result;
            }, cancellation);
        }

        /// <summary>
        /// Sends one request through the service client obtained from _serverMethods, authenticated
        /// with the current session ID. Only the first element of the response list is validated
        /// and returned.
        /// </summary>
        public Response ExecuteServiceRequest(Request request)
        {
            IServiceClient client;
            string sessionId;
            _serverMethods.GetServiceClientAndSessionId(out client, out sessionId);

            AuthenticationToken token = new AuthenticationToken();
            // This replaces any authentication token the caller had already set on the request.
            token.AddParameter("sessionID", sessionId);
            request.AuthenticationToken = token;

            RequestList requests = new RequestList();
            requests.Add(request);

            ResponseList responseList = (ResponseList)client.Execute(requests);
            responseList[0].Validate();
            return (Response)responseList[0];
        }
        #endregion

        /// <summary>
        /// Query Max string length of any given attribute for a specified Class
        /// </summary>
        public long GetMaxAttributeValueLengthByClassID(long classID, long attributeID)
        {
            // Delegates to DataAccess. That method returns 0 when the provider is neither SQL
            // Server nor Oracle, when no query is chosen, or when the maximum comes back NULL.
            DataAccess data = new DataAccess(_session);
            return data.GetMaxAttributeValueLengthByClassID(classID, attributeID);
        }

        /// <summary>
        /// Returns what CheckIfTheDataIsPresentForTheAttribute returns. That is true when no row of
        /// the class table holds a non-null value in the attribute's column, and false otherwise.
        /// </summary>
        public bool ChangeAttributeDataTypeValidation(long attributeId, long classId)
        {
            DataAccess data = new DataAccess(_session);
            return data.CheckIfTheDataIsPresentForTheAttribute(attributeId, classId);
        }

        /// <summary>
        /// True when no stored value reaches the limit derived from newPrecision.
        /// CheckIfNewPrecisionIsOKWithExistingData shows how that limit is built, with an example.
        /// </summary>
        public bool ChangeDecimalPrecisionValidation(long attributeId, long classId, long newPrecision)
        {
            DataAccess data = new DataAccess(_session);
            return data.CheckIfNewPrecisionIsOKWithExistingData(attributeId, classId, newPrecision);

        }

        /// <summary>
        /// Uses WVAdminOperationsDataAccess directly instead of DataAccess; the session's data
        /// source name is the only context it needs.
        /// </summary>
        public bool CompositeKeysExist(long classId)
        {
            var wvAdmindata = new WVAdminOperationsDataAccess(_session.DataSourceName);
            return wvAdmindata.CompositeKeyDataExists(classId);
        }

        /// <summary>
        /// Returns a pair: the declared length of the rmtext column, and whether the database
        /// supports Unicode.
        /// </summary>
        public Tuple<long, bool> GetMaxAllowedAlphanumericTypeAttributeLength()
        {
            DataAccess data = new DataAccess(_session);
            return data.GetMaxAllowedAlphanumericTypeAttributeLength();
        }

        /// <summary>
        /// The task result is the number of objects whose names were rewritten.
        /// </summary>
        public Task<long> UpdateObjectNamesAsync(long classid, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                DataAccess data = new DataAccess(_session);
                return data.UpdateObjectNames(classid, cancellation);
            }, cancellation);
        }

        /// <summary>
        /// DataAccess.ValidateCalculationSyntaxAsync runs synchronously despite its name; RunAsync
        /// is what makes this call asynchronous.
        /// </summary>
        public Task<string> ValidateCalculationSyntaxAsync(string equation, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                DataAccess data = new DataAccess(_session);
                return data.ValidateCalculationSyntaxAsync(equation, cancellation);
            }, cancellation);
        }

        /// <summary>
        /// Both aggregate methods clear the data source cache first. They return true whenever the
        /// run finishes without throwing.
        /// </summary>
        public Task<bool> ExecuteSingleAggregateAsync(long classID, long aggregateID,
            CancellationToken cancellation, IProgress<Meldanix.WorkView.AggregateExecuteProgressInfo> progress)
        {
            return RunAsync(() =>
            {
                DataAccess data = new DataAccess(_session);
                return data.ExecuteSingleAggregate(classID, aggregateID, cancellation, progress);
            }, cancellation);
        }

        public Task<bool> ExecuteClassAggregatesAsync(long classID,
            CancellationToken cancellation, IProgress<Meldanix.WorkView.AggregateExecuteProgressInfo> progress)
        {
            return RunAsync(() =>
            {
                DataAccess data = new DataAccess(_session);
                return data.ExecuteClassAggregates(classID, cancellation, progress);
            }, cancellation);
        }
        /// <summary>
        ///     Helper Function to check if the class has a unique attribute.
        /// </summary>
        private bool isClassHasUniqueAttribute(IClass cls, out IAttribute uniqueAttribute)
        {
            // Scans cls.Attributes in order and returns the first attribute whose IndexType equals
            // 2; later matches are ignored. When none match, the out value is null and the result
            // is false.
            uniqueAttribute = null;
            foreach (IAttribute attribute in cls.Attributes)
            {
                if (attribute.IndexType == 2)
                {
                    uniqueAttribute = attribute;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reactivates each listed object unless an active object already holds the same unique
        /// attribute value. Rejected objects are written into a report, the report is stored as a
        /// system document, and the document's localized name is returned. When nothing is rejected
        /// the result is an empty string. Objects that neither lookup can load are skipped with no
        /// report line.
        /// </summary>
        public Task<string> UndeleteObjectsAsync(List<long> objectIds, long classId, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                StringBuilder errorReportText = new StringBuilder(100);
                string uniqValue = string.Empty;
                IClass cls = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, classId);
                // The object data access is created for the class given by classId, before the
                // switch to the root class below, so it stays bound to that class.
                Meldanix.WorkView.Data.IObjectInstanceDataAccess objectDataAccess = ServiceProvider.GetRequiredService<Meldanix.WorkView.Internal.IObjectInstanceDataAccessFactory>().
                    CreateObjectDataAccess(cls);

                IAttribute uniqueAttribute = null;
                //Check if we are looking at an inherited class
                if (cls.RootClassID != cls.ID)
                {
                    //If it is, look at the root class instead.
                    cls = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, cls.RootClassID);
                }

                bool objectHasUniqueAttribuite = false;

                bool invalidObject = false;

                //Check if the class has unique attribute
                objectHasUniqueAttribuite = isClassHasUniqueAttribute(cls, out uniqueAttribute);

                foreach (long objId in objectIds)
                {
                    invalidObject = false;
                    // Cancellation is checked once per object. Objects handled before the cancel
                    // stay reactivated, since nothing here undoes them.
                    cancellation.ThrowIfCancellationRequested();
                    IObject obj = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(_session, cls, objId, GetObjectFlags.Reload);
                    //if the object does not have the uniqueAttribute, the Clsid might be the base class name. Check the object can be undeleted and then
                    //record the error change here.
                    if (obj == null)
                    {
                        // The fallback lookup uses only the object ID, with no class, for objects
                        // that the class-scoped lookup did not return.
                        obj = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(_session, objId, GetObjectFlags.Reload);
                    }

                    if (obj != null)
                    {
                        // When the object belongs to a class other than the one being checked, the
                        // unique attribute is looked up again on the object's own class.
                        if (obj.ClassID != cls.ID)
                        {
                            objectHasUniqueAttribuite = isClassHasUniqueAttribute(obj.Class, out uniqueAttribute);
                        }

                        if (objectHasUniqueAttribuite)
                        {
                            // A positive count means an active object already has the same value;
                            // uniqValue receives that value for the report line.
                            if (objectDataAccess.GetCountOfActiveObjectsWithUniqueAttributeValue(_session, obj, uniqueAttribute, out uniqValue) > 0)
                            {
                                // The header text is written only once, before the first rejected
                                // object.
                                if (errorReportText.Length == 0)
                                {
                                    errorReportText.Append(
                                        "The following objects cannot be undeleted because they contain a unique attribute value that");
                                    errorReportText.Append("\n");
                                    errorReportText.Append("already exists on an active object:");
                                    errorReportText.Append("\n");
                                }

                                errorReportText.Append("\n");
                                // The format puts the class name before the class ID. Object 55 of
                                // class Invoice with ID 12 gives "-ObjectID:55, Class:Invoice(12),
                                // Unique Attribute:Number, Value:A-1".
                                errorReportText.AppendFormat("-ObjectID:{0}, Class:{4}({1}), Unique Attribute:{2}, Value:{3}", obj.ID, obj.ClassID, uniqueAttribute.Name,
                                    uniqValue, obj.Class.Name);
                                invalidObject = true;
                            }
                        }

                        if (!invalidObject)
                        {
                            // Reactivation happens in this order: the status is set on the object,
                            // stored through the data access for the working class, the object is
                            // queued for full-text indexing, and the event is logged as
                            // ObjectUndeleted.
                            obj.ActiveStatus = ObjectStatus.Active;
                            objectDataAccess.Activate(_session, cls, obj);
                            //after undelete add to FT queue
                            cls.QueueObjectForFullText(_session, obj.ID);
                            // Store event log entry and log ftentry deleted
                            ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IEventLogService>().StoreEventLogEntry(_session, EventLogType.ObjectUndeleted, obj.ID, obj.ClassID, string.Empty);
                        }
                    }
                }

                if (errorReportText.Length > 0)
                {
                    // Only rejected objects lead to a stored document, and the caller receives
                    // just its localized name.
                    Document data = WVUtilities.StoreDataAsOnbaseSystemDocument(_session, errorReportText.ToString());
                    return $"{data.NameLocalized}";
                }

                return string.Empty;
            }, cancellation);
        }

        /// <summary>
        /// Registers purge progress first, then passes false and true as the two flags, together
        /// with the explicit list of object IDs.
        /// </summary>
        public Task<Dictionary<string, string>> PurgeObjectsAsync(List<long> objectIds, CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
            InitializeSessionWithWVPurgeProgress(progress, cancellation);

            return RunAsync(() =>
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IPurgeObjectDataAccess>().
                    PurgeSpecificInactiveDeletedObjects(_session, false, true, objectIds);
            }, cancellation);
        }

        #region UsedInChecks

        /// <summary>
        /// Each "used in" check opens a fresh DataAccess and returns a plain yes or no for the
        /// given configuration item.
        /// </summary>
        public bool IsClassUsedInUserDefinedFilter(long classId)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsClassUsedInUserDefinedFilter(classId);
        }

        public bool IsAttributeUsedInUserDefinedFilter(long classId, long attributeId)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsAttributeUsedInUserDefinedFilter(classId, attributeId);
        }

        public bool IsAttributeUsedInOutlookIntegration(long classId, long attributeId)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsAttributeUsedInOutlookIntegration(classId, attributeId);
        }

        public bool IsFilterUsedInOutlookIntegration(long filterId)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsFilterUsedInOutlookIntegration(filterId);
        }

        public bool IsClassDocFolderUsedInOutlookIntegration(long folderId)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsClassDocFolderUsedInOutlookIntegration(folderId);
        }

        /// <summary>
        /// Returns a pair: whether the export succeeded, and a stream with the exported XML.
        /// DataAccess.ExportData shows how class IDs and filter IDs are paired.
        /// </summary>
        public Task<Tuple<bool, Stream>> ExportDataAsync(IEnumerable<long> classIds, IEnumerable<long> filterIds, string template, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                DataAccess data = new DataAccess(_session);
                return data.ExportData(classIds, filterIds, template, cancellation);
            }, cancellation);
        }

        /// <summary>
        /// Returns the import TransferLog serialized as XML. isTest and specificLifecycles are
        /// passed unchanged to the import manager.
        /// </summary>
        public Task<string> ImportDataAsync(string datasourceName, long applicationID, string template, string data, Dictionary<long, IEnumerable<long>> specificLifecycles,
            bool isTest, CancellationToken cancellation)
        {
            return RunAsync(() =>
            {
                DataAccess dataAccess = new DataAccess(_session);
                return dataAccess.ImportData(datasourceName, applicationID, template, data, specificLifecycles, isTest, cancellation);
            }, cancellation);
        }

        #endregion UsedInChecks

        #region WVDoctor

        /// <summary>
        /// DataAccess is built on the calling thread, and only the analysis runs on the thread
        /// pool. Task.Run with a delegate that returns a Task unwraps it, so the caller awaits the
        /// doctor's own result.
        /// </summary>
        public Task<WVResultsLog> WorkViewDoctorPerformAnalysis(IProgress<WVDoctorProgressInfo> progress, WorkViewDoctorTests testFlags, WorkViewDoctorMode mode, CancellationToken cancellation)
        {
            DataAccess dao = new DataAccess(_session);
            return Task.Run(() => dao.WorkViewDoctorPerformAnalysis(progress, testFlags, mode, cancellation));
        }

        public Task<WVResultsLog> CheckForViewUpdatesAsync(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
        {
            DataAccess dao = new DataAccess(_session);
            return Task.Run(() => dao.CheckForViewUpdates(progress, cancellation));
        }

        public Task<WVResultsLog> UpdateViewsAsync(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
        {
            DataAccess dao = new DataAccess(_session);
            return Task.Run(() => dao.UpdateViews(progress, cancellation));

        }
        #endregion

        #region Resources
        /// <summary>
        /// The token only stops the task from starting if it is already cancelled; the resource
        /// read itself takes no token.
        /// </summary>
        public Task<string> GetResourceDataAsync(long resourceid, CancellationToken cancellation)
        {
            DataAccess dao = new DataAccess(_session);
            return Task.Run(() => dao.GetResourceData(resourceid), cancellation);
        }
        #endregion

        #region Notifications

        /// <summary>
        /// Each notification is loaded by ID and executed in list order with null as its second
        /// argument. An exception from one notification stops the remaining ones.
        /// </summary>
        public void ExecuteNotificationsForTimer(long timerID, List<long> notificationIDs)
        {
            foreach (long notifyID in notificationIDs)
            {
                ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.INotificationProvider>().
                    FromID(_session.DataSourceName, notifyID).
                    Execute(_session, null);
            }
        }

        #endregion Notifications

        #region Application Configuration Locking
        /// <summary>
        /// Setting and removing the password both go straight to ApplicationConfigurationLocking
        /// with the data source name. Only the manager path below removes the lock without a
        /// password.
        /// </summary>
        public void SetApplicationConfigurationLockingPassword(long applicationID, string password)
        {
            ApplicationConfigurationLocking.SetPassword(_session.DataSourceName, applicationID, password);
        }

        public void RemoveApplicationConfigurationLockingPassword(long applicationID, string password)
        {
            ApplicationConfigurationLocking.RemovePassword(_session.DataSourceName, applicationID, password);
        }

        /// <summary>
        /// This is for the manager or administrator view, as they should be able to:
        /// 1. See if the app is locked
        /// 2. Remove the lock without knowing the password.
        /// </summary>
        /// <param name="applicationID"></param>
        public void RemoveApplicationConfigurationLockingPasswordWithoutPassword(long applicationID)
        {
            // For any other user the method returns without acting and without an error, so the
            // caller cannot tell from the call whether the lock was removed.
            if (isManagerOrAdministrator(_session.User))
            {
                ApplicationConfigurationLocking.RemovePassword(_session.DataSourceName, applicationID);
            }
        }

        /// <summary>
        /// Reads the application row and tests its ConfigurationLocked flag. An application that is
        /// not found counts as unlocked.
        /// </summary>
        public bool IsApplicationConfigurationLocked(long applicationID)
        {
            DataAccess data = new DataAccess(_session);
            return data.IsApplicationConfigurationLocked(applicationID);
        }

        /// <summary>
        /// Returns the raw flags value, or 0 when the application row is not found.
        /// </summary>
        public long GetApplicationFlags(long applicationID)
        {
            DataAccess data = new DataAccess(_session);
            return data.GetApplicationFlags(applicationID);
        }

        #endregion Application Configuration Locking

        #region Mobile App Configuration Updates

        /// <summary>
        /// Serializes the configuration returned by StockService.GetConfig(null) with Newtonsoft's
        /// default settings.
        /// </summary>
        public string GetResponsiveAppsConfiguration()
        {
            return JsonConvert.SerializeObject(StockService.GetConfig(null));
        }

        /// <summary>
        /// When the lock fails, the out values give the lock holder's display name and the lock
        /// time. When it succeeds, they are an empty string and DateTime.MinValue. An app that is
        /// not found or is not a draft makes TryLock throw before any lock is attempted.
        /// </summary>
        public bool TryLockMobileApp(long mobileAppID, out string lockedByUser, out DateTime lockedTime)
        {
            MobileApp.LockStatus lockStatus = new MobileApp.LockStatus();
            bool lockSucceeded = TryLock(_session, mobileAppID, out lockStatus);
            if (!lockSucceeded)
            {
                lockedByUser = lockStatus.UserWithLock.DisplayName;
                lockedTime = lockStatus.LockTime;
                return lockSucceeded;
            }

            lockedByUser = String.Empty;
            lockedTime = DateTime.MinValue;
            return lockSucceeded;
        }

        public void ReleaseMobileAppLock(long mobileAppID)
        {
            WorkViewServerMethodsImpl.UnlockMobileApp(_session, mobileAppID);
        }

        /// <summary>
        /// True only for user IDs 1 and 2; no role or group membership is checked.
        /// </summary>
        private static bool isManagerOrAdministrator(User user)
        {
            bool returnValue = false;
            if (user.ID == 1 || user.ID == 2)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the mobile app through FromIDNonCache. It throws RepositoryItemNotFoundException
        /// when the app is not found and MobileAppIsNotDraftException when it is not a draft, and
        /// only then calls the locking helper.
        /// </summary>
        private static bool TryLock(Session session, long mobileAppID, out MobileApp.LockStatus lockStatus)
        {
            IMobileApp mobileApp = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IMobileAppProvider>().FromIDNonCache(session.DataSourceName, mobileAppID);
            if (mobileApp == null)
            {
                throw new RepositoryItemNotFoundException(RepositoryItemType.MobileApp, mobileAppID);
            }

            if (!mobileApp.IsDraft)
            {
                throw new MobileAppIsNotDraftException(mobileAppID);
            }

            return MobileAppLockingHelper.TryLock(session, mobileAppID, out lockStatus);
        }

        /// <summary>
        /// Static, so ReleaseMobileAppLock and other callers can use it without an instance. It
        /// does no existence or draft check before unlocking.
        /// </summary>
        public static void UnlockMobileApp(Session session, long mobileAppID)
        {
            MobileAppLockingHelper.Unlock(session, mobileAppID);
        }
        #endregion Mobile App Configuration Updates

        #region INTERNAL CLASSES...

        /// <summary>
        /// Data layer for this class. Each instance is tied to one data source and, when built from
        /// a Session, to that session. It owns a WVAdminOperationsDataAccess for table, column and
        /// view checks, and runs both the static queries below and SQL text put together at call
        /// time.
        /// </summary>
        public class DataAccess : DataAccessBase
        {
            #region - QUERIES -

            /// <summary>
            /// The static queries are built once per type. They take their values in order from the
            /// arguments passed to Execute or ExecuteList, matching the order of the Value and
            /// Values slots. This one takes the attribute ID, then a class ID to exclude.
            /// </summary>
            private static IQuery _queryclassAttributeReference = Select.Columns(Schema.rmclass.Columns.CLASSID, Schema.rmclass.Columns.CLASSNAME, Schema.rmclass.Columns.EXTENDSCLASSID)
				 .From<Schema.rmclass>().LeftOuterJoin<Schema.rmclassattributes>().On.Column(Schema.rmclassattributes.Columns.CLASSID).Equals.Column(Schema.rmclass.Columns.CLASSID).Where.Column(Schema.rmclassattributes.Columns.ATTRIBUTEID).Equals.Value
				 .And.Column(Schema.rmclass.Columns.CLASSID).NotEquals.Value.EndQuery;

            /// <summary>
            /// Takes the same LIKE pattern four times, once per joined table. The left joins can
            /// return one filter several times, and the caller removes the repeats.
            /// </summary>
            private static IQuery _queryFilterAttributeReference = Select.Columns(Schema.rmfilter.Columns.FILTERID, Schema.rmfilter.Columns.RMFILTERNAME)
				 .From<Schema.rmfilter>()
				  .LeftOuterJoin<Schema.rmfilterviewattribute>().On.Column(Schema.rmfilterviewattribute.Columns.FILTERID).Equals.Column(Schema.rmfilter.Columns.FILTERID)
				   .LeftOuterJoin<Schema.rmfilterconstraint>().On.Column(Schema.rmfilterconstraint.Columns.FILTERID).Equals.Column(Schema.rmfilter.Columns.FILTERID)
				    .LeftOuterJoin<Schema.rmfilterentryattribute>().On.Column(Schema.rmfilterentryattribute.Columns.FILTERID).Equals.Column(Schema.rmfilter.Columns.FILTERID)
				     .LeftOuterJoin<Schema.rmfiltersort>().On.Column(Schema.rmfiltersort.Columns.FILTERID).Equals.Column(Schema.rmfilter.Columns.FILTERID)
				 .Where.Column(Schema.rmfilterviewattribute.Columns.DATAADDRESS).Like.Value
				 .Or.Column(Schema.rmfilterconstraint.Columns.DATAADDRESS).Like.Value
				 .Or.Column(Schema.rmfilterentryattribute.Columns.DATAADDRESS).Like.Value
				 .Or.Column(Schema.rmfiltersort.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _queryViewAttributeReference = Select.Columns(Schema.rmview.Columns.VIEWID, Schema.rmview.Columns.RMTITLE)
				.From<Schema.rmview>()
				 .LeftOuterJoin<Schema.rmviewitem>().On.Column(Schema.rmviewitem.Columns.VIEWID).Equals.Column(Schema.rmview.Columns.VIEWID)
				  .LeftOuterJoin<Schema.rmviewitemattribute>().On.Column(Schema.rmviewitemattribute.Columns.VIEWITEMID).Equals.Column(Schema.rmviewitem.Columns.VIEWITEMID)
				   .LeftOuterJoin<Schema.rmviewfields>().On.Column(Schema.rmviewfields.Columns.VIEWID).Equals.Column(Schema.rmview.Columns.VIEWID)
				.Where.Column(Schema.rmviewitemattribute.Columns.DATAADDRESS).Like.Value
				.Or.Column(Schema.rmviewfields.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _queryKeyTypeMapAttributeReference = Select.Columns(Schema.rmattributekeytypemap.Columns.KEYMAPID, Schema.rmattributekeytypemap.Columns.RMNAME)
				.From<Schema.rmattributekeytypemap>()
				 .LeftOuterJoin<Schema.rmattributekeytype>().On.Column(Schema.rmattributekeytype.Columns.KEYMAPID).Equals.Column(Schema.rmattributekeytypemap.Columns.KEYMAPID)
				.Where.Column(Schema.rmattributekeytype.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _queryFullTextAttributeReference = Select.Columns(Schema.rmfulltextattribute.Columns.FULLTEXTATTRIBUTEID, Schema.rmfulltextattribute.Columns.RMFIELDNAME)
				.From<Schema.rmfulltextattribute>()
				.Where.Column(Schema.rmfulltextattribute.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _queryOTPAttributeReference = Select.Columns(Schema.rmotpsection.Columns.SECTIONID, Schema.rmotpsection.Columns.RMTITLE)
				.From<Schema.rmotpsection>()
				  .LeftOuterJoin<Schema.rmotpsectionconstraint>().On.Column(Schema.rmotpsectionconstraint.Columns.SECTIONID).Equals.Column(Schema.rmotpsection.Columns.SECTIONID)
				.Where.Column(Schema.rmotpsectionconstraint.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _queryOTPSubFiltersAttributeReference = Select.Columns(Schema.rmsubfilter.Columns.SUBFILTERID, Schema.rmsubfilter.Columns.SUBFILTERNAME)
				.From<Schema.rmsubfilter>()
				  .LeftOuterJoin<Schema.rmsubfilterconstraint>().On.Column(Schema.rmsubfilterconstraint.Columns.SUBFILTERID).Equals.Column(Schema.rmsubfilter.Columns.SUBFILTERID)
				.Where.Column(Schema.rmsubfilterconstraint.Columns.VALUEDATAADDRESS).Like.Value.EndQuery;

            /// <summary>
            /// Unlike the other reference queries, this one matches the attribute ID exactly
            /// instead of using a LIKE pattern.
            /// </summary>
            private static IQuery _queryDataSetAttributeReference = Select.Columns(Schema.rmdataset.Columns.DATASETID, Schema.rmdataset.Columns.DATASETNAME)
				.From<Schema.rmdataset>()
				  .LeftOuterJoin<Schema.rmdatasetvalue>().On.Column(Schema.rmdatasetvalue.Columns.DATASETID).Equals.Column(Schema.rmdataset.Columns.DATASETID)
				   .LeftOuterJoin<Schema.rmattribute>().On.Column(Schema.rmattribute.Columns.DATASETID).Equals.Column(Schema.rmdatasetvalue.Columns.DATASETID)
				.Where.Column(Schema.rmattribute.Columns.ATTRIBUTEID).Equals.Value.EndQuery;

            /// <summary>
            /// Takes the attribute ID and a LIKE pattern on the default value;
            /// GetSequenceForThisAttribute passes "*S*".
            /// </summary>
            private static IQuery _querySequenceAttributeReferenceByrmAttribute = Select.From<Schema.rmattribute>()
				.Where.Column(Schema.rmattribute.Columns.ATTRIBUTEID).Equals.Value.And.Column(Schema.rmattribute.Columns.DEFAULTVALUE).Like.Value.EndQuery;

            private static IQuery _querySequenceAttributeReferenceByrmSequence = Select.From<Schema.rmsequences>()
				.Where.Column(Schema.rmsequences.Columns.SEQUENCEID).Equals.Value.EndQuery;

            private static IQuery _queryAttributeByID = Select.From<Schema.rmattribute>()
				.Where.Column(Schema.rmattribute.Columns.ATTRIBUTEID).Equals.Value.EndQuery;

            /// <summary>
            /// Returns the object count for one class; IsClassObjectsExist runs it once per class
            /// until a class has objects.
            /// </summary>
            private static IQuery _queryObjectsByClassIDCount = Select.Columns(FunctionExtensions.SQLCountOf(Schema.rmobject.Columns.OBJECTID))
				.From<Schema.rmobject>()
				.Where.Column(Schema.rmobject.Columns.CLASSID).Equals.Value.EndQuery;

            private static IQuery _queryObjectsByClassID = Select.From<Schema.rmobject>()
				.Where.Column(Schema.rmobject.Columns.CLASSID).Equals.Value.EndQuery;

            private static IQuery _queryCatalogByObjectIDList = Select.From<Schema.hscatalogitems>()
				.Where.Column(Schema.hscatalogitems.Columns.OBJECTID).In.Values.EndQuery;

            private static IQuery _queryGetClassByID = Select.From<Schema.rmclass>()
				.Where.Column(Schema.rmclass.Columns.CLASSID).Equals.Value.EndQuery;

            private static IQuery _classesForAnApplicationQuery = Select.Columns(Schema.rmapplicationclasses.Columns.CLASSID)
				.From<Schema.rmapplicationclasses>()
				.Where.Column(Schema.rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.Value.EndQuery;

            private static IQuery _queryObjectsForClassList = Select.Columns(Schema.rmobject.Columns.OBJECTID)
				.From<Schema.rmobject>()
				.Where.Column(Schema.rmobject.Columns.CLASSID).In.Values
				.OrderAscendingBy.Column(Schema.rmobject.Columns.CLASSID).EndQuery;

            private static IQuery _catlogByIdQuery = Select.From<Schema.hscatalog>()
				.Where.Column(Schema.hscatalog.Columns.HSCATALOGNUM).Equals.Value.EndQuery;

            private static IModifierQuery<Schema.rmobject> _deleteObjectIDQuery = Meldanix.Data.Delete<Schema.rmobject>.Where.Column(Schema.rmobject.Columns.OBJECTID).
                        In.Values.EndQuery;

            /// <summary>
            /// Keeps only filter rows whose USERNUM is not 0. The four user-defined filter queries
            /// below use the same test.
            /// </summary>
            private static IQuery _userDefinedFilterIdsUsingClassQuery = Select.Columns(Schema.rmfilter.Columns.FILTERID)
				.From<Schema.rmfilter>()
				.Where.Column(Schema.rmfilter.Columns.USERNUM).NotEquals.ConstantValue(0)
				.And.Column(Schema.rmfilter.Columns.CLASSID).Equals.Value.EndQuery;

            private static IQuery _userDefinedFiltersUsingViewAttributeQuery = Select.Columns(Schema.rmfilter.Columns.All, Schema.rmfilterviewattribute.Columns.All)
				.From<Schema.rmfilter>()
				 .InnerJoin<Schema.rmfilterviewattribute>().On.Column(Schema.rmfilter.Columns.FILTERID).Equals.Column(Schema.rmfilterviewattribute.Columns.FILTERID)
				.Where.Column(Schema.rmfilter.Columns.USERNUM).NotEquals.ConstantValue(0)
				.And.Column(Schema.rmfilterviewattribute.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _userDefinedFiltersUsingFixedConstraintAttributeQuery = Select.Columns(Schema.rmfilter.Columns.All, Schema.rmfilterconstraint.Columns.All)
				.From<Schema.rmfilter>()
				 .InnerJoin<Schema.rmfilterconstraint>().On.Column(Schema.rmfilter.Columns.FILTERID).Equals.Column(Schema.rmfilterconstraint.Columns.FILTERID)
				.Where.Column(Schema.rmfilter.Columns.USERNUM).NotEquals.ConstantValue(0)
				.And.Column(Schema.rmfilterconstraint.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _userDefinedFiltersUsingUserConstraintAttributeQuery = Select.Columns(Schema.rmfilter.Columns.All, Schema.rmfilterentryattribute.Columns.All)
				.From<Schema.rmfilter>()
				 .InnerJoin<Schema.rmfilterentryattribute>().On.Column(Schema.rmfilter.Columns.FILTERID).Equals.Column(Schema.rmfilterentryattribute.Columns.FILTERID)
				.Where.Column(Schema.rmfilter.Columns.USERNUM).NotEquals.ConstantValue(0)
				.And.Column(Schema.rmfilterentryattribute.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _userDefinedFiltersUsingSortAttributeQuery = Select.Columns(Schema.rmfilter.Columns.All, Schema.rmfiltersort.Columns.All)
				.From<Schema.rmfilter>()
				 .InnerJoin<Schema.rmfiltersort>().On.Column(Schema.rmfilter.Columns.FILTERID).Equals.Column(Schema.rmfiltersort.Columns.FILTERID)
				.Where.Column(Schema.rmfilter.Columns.USERNUM).NotEquals.ConstantValue(0)
				.And.Column(Schema.rmfiltersort.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _objHeadFootCellUsingAttributeQuery = Select.Columns(Schema.rmobjheadfootcell.Columns.CONTENT)
				.From<Schema.rmobjheadfootcell>()
				.Where.Column(Schema.rmobjheadfootcell.Columns.CONTENT).Like.Value.EndQuery;

            private static IQuery _otpSectionConstraintUsingAttributeQuery = Select.Columns(Schema.rmotpsectionconstraint.Columns.DATAADDRESS)
				.From<Schema.rmotpsectionconstraint>()
				.Where.Column(Schema.rmotpsectionconstraint.Columns.DATAADDRESS).Like.Value.EndQuery;

            private static IQuery _subFilterConstraintUsingAttributeQuery = Select.Columns(Schema.rmsubfilterconstraint.Columns.MAPPEDDATAADDRESS, Schema.rmsubfilterconstraint.Columns.VALUEDATAADDRESS)
				.From<Schema.rmsubfilterconstraint>()
				.Where.Column(Schema.rmsubfilterconstraint.Columns.MAPPEDDATAADDRESS).Like.Value
				.Or.Column(Schema.rmsubfilterconstraint.Columns.VALUEDATAADDRESS).Like.Value.EndQuery;

            private static IQuery _otpSectionUsingFilterQuery = Select.Columns(Schema.rmotpsection.Columns.FILTERID)
				.From<Schema.rmotpsection>()
				.Where.Column(Schema.rmotpsection.Columns.FILTERID).Equals.Value.EndQuery;

            /// <summary>
            /// Joins subsections to subfilters on KEYID and keeps only subsection type 1; the
            /// filter ID is the single value.
            /// </summary>
            private static IQuery _otpSubSectionUsingFilterQueryFilter = Select.Columns(Schema.rmotpsubsection.Columns.All, Schema.rmsubfilter.Columns.All)
				.From<Schema.rmotpsubsection>()
				 .LeftOuterJoin<Schema.rmsubfilter>().On.Column(Schema.rmsubfilter.Columns.SUBFILTERID).Equals.Column(Schema.rmotpsubsection.Columns.KEYID)
				.Where.Column(Schema.rmsubfilter.Columns.FILTERID).Equals.Value
				.And.Column(Schema.rmotpsubsection.Columns.SUBSECTIONTYPE).Equals.ConstantValue(1).EndQuery;

            private static IQuery _otpSubSectionUsingFilterQueryDocFolder = Select.Columns(Schema.rmotpsubsection.Columns.SECTIONID)
				.From<Schema.rmotpsubsection>()
				.Where.Column(Schema.rmotpsubsection.Columns.SUBSECTIONTYPE).Equals.ConstantValue(2)
				.And.Column(Schema.rmotpsubsection.Columns.KEYID).Equals.Value.EndQuery;

            /// <summary>
            /// Used both by the lock check and by the raw flags read, which both take the
            /// application ID.
            /// </summary>
            private static IQuery _rmApplicationIsLocked = Select.Columns(Schema.rmapplication.Columns.FLAGS)
				.From<Schema.rmapplication>()
				.Where.Column(Schema.rmapplication.Columns.RMAPPLICATIONID).Equals.Value.EndQuery;

            private static IQuery _filterQuery = Select.From<Schema.rmfilter>()
				.Where.Column(Schema.rmfilter.Columns.FILTERID).Equals.Value.EndQuery;

            private static IQuery _filterViewQuery = Select.From<Schema.rmfilterviewattribute>()
				.Where.Column(Schema.rmfilterviewattribute.Columns.FILTERID).Equals.Value.EndQuery;

            private static IQuery _filterEntryQuery = Select.From<Schema.rmfilterentryattribute>()
				.Where.Column(Schema.rmfilterentryattribute.Columns.FILTERID).Equals.Value.EndQuery;

            private static IQuery _filterFixedQuery = Select.From<Schema.rmfilterconstraint>()
				.Where.Column(Schema.rmfilterconstraint.Columns.FILTERID).Equals.Value.EndQuery;

            private static IQuery _filterSortQuery = Select.From<Schema.rmfiltersort>()
				.Where.Column(Schema.rmfiltersort.Columns.FILTERID).Equals.Value.EndQuery;

            private static ISubQuery _objectsForClassList = Select.Columns(Schema.rmobject.Columns.OBJECTID)
				.From<Schema.rmobject>()
				.Where.Column(Schema.rmobject.Columns.CLASSID).In.Values.EndQuery;

            #endregion - QUERIES -

            /// <summary>
            /// Null when the instance was built with the data-source-only constructor. Methods that
            /// read _session then fail, so they need an instance built with the Session
            /// constructor.
            /// </summary>
            private Session _session;
            private WVAdminOperationsDataAccess _adminDataAccess;

            /// <summary>
            /// Always creates the admin data access for the data source; this constructor leaves
            /// _session null.
            /// </summary>
            public DataAccess(string datasource)
                : base(datasource)
            {
                _adminDataAccess = new WVAdminOperationsDataAccess(datasource);
            }

            /// <summary>
            /// Chains to the data-source constructor with the session's data source name, then
            /// keeps the session for the methods and for OnSessionAttach.
            /// </summary>
            public DataAccess(Session session)
                : this(session.DataSourceName)
            {
                _session = session;
            }

            /// <summary>
            /// Hands this instance's session to the session state when it is attached; with the
            /// data-source-only constructor that value is null.
            /// </summary>
            protected internal override void OnSessionAttach(ISessionState obj)
            {
                obj.SessionObject = _session;
            }

            #region Methods

            /// <summary>
            /// Builds a one-column where clause, primaryKeyName equal to value, and selects a
            /// single row of type T with it.
            /// </summary>
            internal T GetWVConfigurationObjectByID<T>(string primaryKeyName, object value) where T : DataObject, new()
            {
                DataOperation operation = NewDataOperation();
                WhereClause where = new WhereClause();
                where.Add(primaryKeyName, value);
                return operation.Select<T>(where);
            }

            #region WVAdmin Attributes Delete Helpers

            /// <summary>
            /// Returns each class other than classId that has a row for the attribute, listed once.
            /// The Any check drops repeats that the join can produce and keeps the order in which
            /// classes were first seen.
            /// </summary>
            public List<AttributeRelatedInfoBase> GetAllClassesForThisAttributeExceptBaseClass(long attributeId, long classId)
            {
                List<AttributeRelatedInfoBase> classList = new List<AttributeRelatedInfoBase>();

                foreach (AggregateDataObject aggdo in _queryclassAttributeReference.ExecuteList(NewDataOperation(), attributeId, classId))
                {
                    Schema.rmclass rmClass = aggdo.GetDataObject<Schema.rmclass>();
                    if (!classList.Any(p => p.ID == rmClass.classid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(rmClass.classid, rmClass.classname);
                        classList.Add(customObject);
                    }
                }

                return classList;
            }

            /// <summary>
            /// Wraps the attribute ID as "*12*" for ID 12 and passes it to all four LIKE slots. The
            /// pattern is not tied to address segments, so it can also match addresses that contain
            /// 112 or 120. Repeated filters are dropped by ID.
            /// </summary>
            public List<AttributeRelatedInfoBase> GetAllFiltersForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> filterList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryFilterAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam, attributeIdParam,
                    attributeIdParam, attributeIdParam))
                {
                    Schema.rmfilter rmFilter = aggdo.GetDataObject<Schema.rmfilter>();
                    if (!filterList.Any(p => p.ID == rmFilter.filterid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(rmFilter.filterid, rmFilter.rmfiltername);
                        filterList.Add(customObject);
                    }
                }

                return filterList;
            }

            /// <summary>
            /// Same pattern approach as the filter lookup, across view item attributes and view
            /// fields, with repeated views dropped by ID.
            /// </summary>
            public List<AttributeRelatedInfoBase> GetAllViewsForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> viewList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryViewAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam, attributeIdParam))
                {
                    Schema.rmview view = aggdo.GetDataObject<Schema.rmview>();
                    if (!viewList.Any(p => p.ID == view.viewid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(view.viewid, view.rmtitle);
                        viewList.Add(customObject);
                    }
                }

                return viewList;
            }

            /// <summary>
            /// Key type maps are matched through their key type rows' data addresses, with one
            /// entry per key map ID.
            /// </summary>
            public List<AttributeRelatedInfoBase> GetAllKeyTypeMapsForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> keyTypeMapList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryKeyTypeMapAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam))
                {
                    Schema.rmattributekeytypemap attributeKeyTypeMap = aggdo.GetDataObject<Schema.rmattributekeytypemap>();
                    if (!keyTypeMapList.Any(p => p.ID == attributeKeyTypeMap.keymapid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(attributeKeyTypeMap.keymapid, attributeKeyTypeMap.rmname);
                        keyTypeMapList.Add(customObject);
                    }
                }

                return keyTypeMapList;
            }

            public List<AttributeRelatedInfoBase> GetAllFullTextAttributesForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> fullTextAttributesList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryFullTextAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam))
                {
                    Schema.rmfulltextattribute fullTextAttributes = aggdo.GetDataObject<Schema.rmfulltextattribute>();
                    if (!fullTextAttributesList.Any(p => p.ID == fullTextAttributes.fulltextattributeid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(fullTextAttributes.fulltextattributeid, fullTextAttributes.rmfieldname);
                        fullTextAttributesList.Add(customObject);
                    }
                }

                return fullTextAttributesList;
            }

            public List<AttributeRelatedInfoBase> GetAllOTPSectionsForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> otpSectionList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryOTPAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam))
                {
                    Schema.rmotpsection otpSection = aggdo.GetDataObject<Schema.rmotpsection>();
                    if (!otpSectionList.Any(p => p.ID == otpSection.sectionid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(otpSection.sectionid, otpSection.rmtitle);
                        otpSectionList.Add(customObject);
                    }
                }

                return otpSectionList;
            }

            public List<AttributeRelatedInfoBase> GetAllOTPSubFiltersForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> otpSectionList = new List<AttributeRelatedInfoBase>();
                string attributeIdParam = string.Format("*{0}*", attributeId);

                foreach (AggregateDataObject aggdo in _queryOTPSubFiltersAttributeReference.ExecuteList(NewDataOperation(), attributeIdParam))
                {
                    Schema.rmsubfilter subFilter = aggdo.GetDataObject<Schema.rmsubfilter>();
                    if (!otpSectionList.Any(p => p.ID == subFilter.subfilterid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(subFilter.subfilterid, subFilter.subfiltername);
                        otpSectionList.Add(customObject);
                    }
                }

                return otpSectionList;
            }

            public List<AttributeRelatedInfoBase> GetAllDataSetsForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> dataSetList = new List<AttributeRelatedInfoBase>();

                foreach (AggregateDataObject aggdo in _queryDataSetAttributeReference.ExecuteList(NewDataOperation(), attributeId))
                {
                    Schema.rmdataset dataSet = aggdo.GetDataObject<Schema.rmdataset>();
                    if (!dataSetList.Any(p => p.ID == dataSet.datasetid))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(dataSet.datasetid, dataSet.datasetname);
                        dataSetList.Add(customObject);
                    }
                }

                return dataSetList;
            }

            /// <summary>
            /// Finds the attribute only if its default value matches "*S*". It then takes the text
            /// between the first '[' and the first ']' as a sequence ID, so a default of "S[15]"
            /// yields 15. With no '[', or with no ']' after it, the list stays empty. Non-numeric
            /// text between the brackets makes Convert.ToInt64 throw FormatException.
            /// </summary>
            public List<AttributeRelatedInfoBase> GetSequenceForThisAttribute(long attributeId)
            {
                List<AttributeRelatedInfoBase> sequenceList = new List<AttributeRelatedInfoBase>();

                string attributeIdParam = "*S*";
                DataOperation dataOperation = NewDataOperation();
                Schema.rmattribute attribute = _querySequenceAttributeReferenceByrmAttribute.Execute<Schema.rmattribute>
                        (dataOperation, attributeId, attributeIdParam);

                if (attribute != null)
                {
                    string defaultValue = attribute.defaultvalue;
                    int bracketPosition = defaultValue.IndexOf("[");
                    int lastBracketPosition = defaultValue.IndexOf("]");
                    if (bracketPosition < 0 || lastBracketPosition <= bracketPosition)
                        return sequenceList;
                    defaultValue = defaultValue.Substring(bracketPosition + 1, lastBracketPosition - bracketPosition - 1);
                    long sequenceId = Convert.ToInt64(defaultValue);
                    // The sequence row only supplies the display name, keyname; the list holds at
                    // most this one entry.
                    Schema.rmsequences sequences = _querySequenceAttributeReferenceByrmSequence.Execute<Schema.rmsequences>(dataOperation, sequenceId);

                    if (!sequenceList.Any(p => p.ID == sequenceId))
                    {
                        AttributeRelatedInfoBase customObject = new AttributeRelatedInfoBase(sequenceId, sequences.keyname);
                        sequenceList.Add(customObject);
                    }
                }

                return sequenceList;
            }
            #endregion WVAdmin Attributes Delete Helpers

            /// <summary>
            /// Returns the longest stored value length in the attribute's column of table
            /// rmobjectinstance{classID}; class 30 gives rmobjectinstance30. Returns 0 when no
            /// query is chosen or when the maximum is NULL.
            /// </summary>
            public long GetMaxAttributeValueLengthByClassID(long classID, long attributeID)
            {
                long returnValue = 0;

                // The column name comes from the attribute's configuration row, read through the
                // admin data access's operation.
                string selectedField = WorkViewUtilities.GetColumnName(_queryAttributeByID.Execute<Schema.rmattribute>(_adminDataAccess.DataOperation, attributeID));

                string dynamicTableName = string.Format("rmobjectinstance{0}", classID);
                using (ObtainSustainedConnection())
                {
                    DatabaseProvider databaseType = this.Database.Properties.DatabaseProvider;

                    CompiledOperation dynamicCommand = null;
                    bool forView = false;
                    // The max query runs when CheckIfTableColumnExists returns true, or when it
                    // returns false and CheckIfViewExists reports a view with that name. When both
                    // are false, the method returns 0.
                    bool tableOrColumnDoesNotExists = _adminDataAccess.CheckIfTableColumnExists(dynamicTableName, selectedField);

                    if (!tableOrColumnDoesNotExists)
                    {
                        forView = _adminDataAccess.CheckIfViewExists(dynamicTableName);
                    }

                    if (tableOrColumnDoesNotExists || forView)
                    {
                        // Only SQL Server (len) and Oracle (length) get a query. Any other
                        // provider leaves dynamicCommand null and the result at 0.
                        if (databaseType == DatabaseProvider.SqlServer)
                        {
                            dynamicCommand = new CompiledOperation(string.Format("select max(len({0})) from dranerel.{1}", selectedField, dynamicTableName));
                        }
                        else if (databaseType == DatabaseProvider.Oracle)
                        {
                            dynamicCommand = new CompiledOperation(string.Format("select max(length({0})) from dranerel.{1}", selectedField, dynamicTableName));
                        }

                        if (dynamicCommand != null)
                        {
                            using (IDataReader reader = _adminDataAccess.DataOperation.ExecuteReader(dynamicCommand))
                            {
                                while (reader.Read())
                                {
                                    // MAX over no rows returns NULL, and that is treated as 0.
                                    if (reader.GetValue(0) == DBNull.Value)
                                    {
                                        break;
                                    }

                                    returnValue = Convert.ToInt64(reader.GetValue(0));
                                    break;
                                }
                            }
                        }
                    }
                }

                return returnValue;
            }

            /// <summary>
            /// Iterator method: nothing below runs until the caller enumerates. It checks the
            /// names, runs one test statement for the current provider, and then yields the
            /// external data set values from the preview provider.
            /// </summary>
            public IEnumerable<string> TestLocalConnection(string serverName, string database, string tableName,
                string columnName, long? flags = null)
            {
                // Only the exact string "(local)" marks a local server, compared case-sensitively
                // under the current culture. That marker skips the identifier check that any other
                // server name gets.
                bool serverIsLocal = serverName.Equals("(local)", StringComparison.CurrentCulture);
                if (!serverIsLocal)
                    ensureStringIsSQLSafe(serverName);
                ensureStringIsSQLSafe(database);
                ensureStringIsSQLSafe(tableName);
                ensureStringIsSQLSafe(columnName);

                DataOperation op = NewDataOperation();

                DatabaseProvider databaseType = this.Database.Properties.DatabaseProvider;
                string providerQuery = string.Empty;

                // Escaping happens after the identifier checks, so the checks see the raw names.
                if (WorkViewUtilities.DBIdentifierShouldBeEscaped(tableName))
                    tableName = WorkViewUtilities.EscapeDBNameParts(tableName);

                if (WorkViewUtilities.DBIdentifierShouldBeEscaped(columnName))
                    columnName = WorkViewUtilities.EscapeDBNameParts(columnName);

                if (databaseType == DatabaseProvider.Oracle)
                {
                    string localDatabase = string.Empty;
                    // The global_name query runs only when a database was named, because its
                    // result is only compared with that name.
                    if (StringUtils.IsNotNullOrEmpty(database))
                    {
                        CompiledOperation op1 = new CompiledOperation("select global_name from global_name");
                        if (op1 != null)
                        {
                            using (IDataReader reader1 = op.ExecuteReader(op1))
                            {
                                while (reader1.Read())
                                {
                                    localDatabase = Convert.ToString(reader1.GetValue(0));
                                    break;
                                }
                            }
                        }
                    }

                    // Oracle accepts only the local server, and a named database must equal the
                    // connected global name, ignoring case.
                    if (!serverIsLocal)
                        throw new InvalidConfigurationException(Strings.GetString("STR_RC_OS_ORA_SUPPORTS_ONLY_LOCAL_SERVER"));

                    if (StringUtils.IsNotNullOrEmpty(database) && !localDatabase.Equals(database, StringComparison.CurrentCultureIgnoreCase))
                        throw new InvalidConfigurationException(string.Format("Oracle only supports local database {0}", localDatabase));

                    // When no table name is given, whatever the column, the Oracle test falls back
                    // to reading sysDate.
                    if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNullOrEmpty(columnName))
                    {
                        // If just the table name is provided, execute a basic count.
                        providerQuery = string.Format("select count(*) from {0}", tableName);
                    }
                    else if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNotNullOrEmpty(columnName))
                    {
                        // If just the table name and column name are provided, execute a specific column count.
                        providerQuery = string.Format("select count({1}) from {0}", tableName, columnName);
                    }
                    else
                    {
                        // If only the datasource is provied, just do a select sysDate
                        providerQuery = "SELECT sysDate from dual";

                    }
                }
                else if (databaseType == DatabaseProvider.SqlServer)
                {
                    // A local server with no database name queries the table directly, and every
                    // other case adds a qualifier. Server "LNK1", database "Sales" and table
                    // "Orders" with no column give "select count(*) from [LNK1].Sales.Orders";
                    // with "(local)" the result is "select count(*) from Sales.Orders".
                    if (StringUtils.IsNullOrEmpty(database) && serverIsLocal)
                    {
                        if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNullOrEmpty(columnName))
                        {
                            // If just the table name is provided, execute a basic count.
                            providerQuery = string.Format("select count(*) from {0}", tableName);
                        }
                        else if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNotNullOrEmpty(columnName))
                        {
                            // If just the table name and column name are provided, execute a specific column count.
                            providerQuery = string.Format("select count({1}) from {0}", tableName, columnName);
                        }
                        else
                        {
                            // If only the datasource is provied, check the schema information.
                            providerQuery = "SELECT 'something'";
                        }
                    }
                    else
                    {
                        if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNullOrEmpty(columnName))
                        {
                            // If just the table name is provided, execute a basic count.
                            providerQuery = serverIsLocal ?
                                string.Format("select count(*) from {0}.{1}", database, tableName) :
                                string.Format("select count(*) from [{0}].{1}.{2}", serverName, database, tableName);
                        }
                        else if (StringUtils.IsNotNullOrEmpty(tableName) && StringUtils.IsNotNullOrEmpty(columnName))
                        {
                            // If just the table name and column name are provided, execute a specific column count.
                            providerQuery = serverIsLocal ?
                                string.Format("select count({2}) from {0}.{1}", database, tableName, columnName) :
                                string.Format("select count({3}) from [{0}].{1}.{2}", serverName, database, tableName, columnName);
                        }
                        else
                        {
                            // If only the datasource is provided, check the schema information.
                            providerQuery = serverIsLocal ?
                                string.Format("select count(*) from {0}.INFORMATION_SCHEMA.TABLES", database) :
                                string.Format("select count(*) from [{0}].{1}.INFORMATION_SCHEMA.TABLES", serverName, database);
                        }
                    }
                }

                try
                {
                    // Only success matters here, because the statement's result is discarded. Any
                    // failure is rethrown as InvalidConfigurationException carrying the original
                    // message.
                    op.ExecuteNonQuery(providerQuery);
                }
                catch (Exception ex)
                {
                    throw new InvalidConfigurationException(Strings.GetString("STR_LOSTDBCONNECTION_EVENT", ex.Message));
                }

                // Defaults to GeneratesRequiredExternalTables when the caller passes no flags. A
                // passed value replaces this default entirely rather than adding to it.
                var localFlags = DataSetFlags.GeneratesRequiredExternalTables;

                if (flags.HasValue)
                {
                    localFlags = (DataSetFlags)flags.Value;
                }
                var data = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetValueProvider>()
                    .PreviewExternalDataSetValues_LocalOrLinkedServer(_session, serverName, database, tableName, columnName, localFlags);

                foreach (IDataSetValue element in data)
                {
                    yield return element.DataValue;
                }
            }

            /// <summary>
            /// Recomputes every object name of the class from its name pattern and writes only the
            /// name column back, returning how many rows were updated. Class and attribute caches
            /// are cleared first, so the class and its pattern are read fresh.
            /// </summary>
            public long UpdateObjectNames(long classID, CancellationToken cancellation)
            {
                ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().ClearCache(_session.DataSourceName);
                ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeProvider>().ClearCache(_session.DataSourceName);
                long count = 0;
                DataOperation operation = NewDataOperation();
                var cls = ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IClassDataAccess>().GetClassByID(DataSourceName, classID);
                var search = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().
                    CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps(_session, cls)).
                    ExecuteCursor();

                // The cursor fetches 2000 rows per bulk read, and GetNextBulkGenericDataObject
                // returns null once the rows run out, which ends the loop.
                search.SetupBulkReads(2000);

                GenericDataObject result = null;
                IObject obj = null;

                while (true)
                {
                    cancellation.ThrowIfCancellationRequested();

                    result = search.GetNextBulkGenericDataObject();
                    if (result == null)
                        break;

                    object v;
                    // The value stored under "_1" is taken as the object ID. Rows without that
                    // entry are skipped and not counted.
                    if (result.TryGetValue("_1", out v))
                    {
                        obj = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().
                            GetObject(_session, classID, Convert.ToInt64(v), GetObjectFlags.NoUpdateObjectData);
                        obj.Name = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().
                            ResolveStringValue(obj, cls.ObjectNamePatternLocalized, true);
                        // The rmobject from GetDataObjectCopy is written back through a where
                        // clause on the object ID, and only RMOBJECTNAME is set.
                        Schema.rmobject robj = ((Meldanix.WorkView.IDataObjectContainer<Schema.rmobject>)obj).GetDataObjectCopy();
                        operation.Update<Schema.rmobject>(robj, new WhereClause(Schema.rmobject.Columns.OBJECTID, obj.ID), Schema.rmobject.Columns.RMOBJECTNAME);
                        count++;
                    }
                }

                return count;
            }

            public string ValidateCalculationSyntaxAsync(string equation, CancellationToken cancellation)
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IEquationManifestService>().ValidateEquation(equation);
            }

            /// <summary>
            /// Clears the whole data source cache, then runs the given aggregate over every object
            /// of the class as an ObjectModified event. ExecuteClassAggregates does the same,
            /// passing 0 in place of an aggregate ID.
            /// </summary>
            public bool ExecuteSingleAggregate(long classID, long aggregateID, CancellationToken cancellation,
                IProgress<AggregateExecuteProgressInfo> progress)
            {
                var dsCaceh = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSourceCacheProvider>();
                dsCaceh.ClearDataSourceCache(_session.DataSourceName);

                SetupClassTriggerManager(classID).
                    ExecuteAggregateOnAllObjectInstancesOfClass(ObjectEventType.ObjectModified,
                    cancellation, progress, classID, aggregateID);
                return true;
            }

            public bool ExecuteClassAggregates(long classID, CancellationToken cancellation,
                IProgress<AggregateExecuteProgressInfo> progress)
            {
                var dsCaceh = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSourceCacheProvider>();
                dsCaceh.ClearDataSourceCache(_session.DataSourceName);

                SetupClassTriggerManager(classID).
                    ExecuteAggregateOnAllObjectInstancesOfClass(ObjectEventType.ObjectModified,
                    cancellation, progress, classID, 0);
                return true;
            }

            private Meldanix.WorkView.Internal.IClassTriggerManager SetupClassTriggerManager(long classID)
            {
                ServiceProvider.GetRequiredService<Meldanix.WorkView.IProviderAccess>();
                ServiceProvider.GetRequiredService<Meldanix.WorkView.IDataObjectHelper>();
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILegacyWorkView>();
                ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Facades.IObjectFacade>();

                var trigger = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IClassTriggerManagerFactory>().
                    CreateClassTriggerManager_DoNotUse(_session);

                return trigger;
            }

            /// <summary>
            /// Reads the declared maximum length of the rmtext column from the catalog views. On
            /// SQL Server, CHARACTER_MAXIMUM_LENGTH is -1 for a max-sized column. When no row comes
            /// back, the length is 0.
            /// </summary>
            public Tuple<long, bool> GetMaxAllowedAlphanumericTypeAttributeLength()
            {
                long databaseStringLargestLength = 0;
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("SELECT  ");

                DatabaseProvider databaseType = Database.Properties.DatabaseProvider;

                if (databaseType == DatabaseProvider.SqlServer)
                {
                    queryBuilder.Append("CHARACTER_MAXIMUM_LENGTH ");
                    queryBuilder.Append("FROM INFORMATION_SCHEMA.COLUMNS ");
                    queryBuilder.Append("WHERE TABLE_NAME  = 'rmtext' AND  COLUMN_NAME='rmtext'");
                }

                // Oracle stores unquoted names in upper case, which is why the names here are
                // RMTEXT.
                if (databaseType == DatabaseProvider.Oracle)
                {
                    queryBuilder.Append("CHAR_LENGTH ");
                    queryBuilder.Append("FROM ALL_TAB_COLS ");
                    queryBuilder.Append("WHERE TABLE_NAME  = 'RMTEXT' AND  COLUMN_NAME='RMTEXT'");
                }

                CompiledOperation op1 = new CompiledOperation(queryBuilder.ToString());

                if (op1 != null)
                {
                    using (IDataReader reader1 = NewDataOperation().ExecuteReader(op1))
                    {
                        while (reader1.Read())
                        {
                            databaseStringLargestLength = Convert.ToInt64(reader1.GetValue(0));
                            break;
                        }
                    }
                }

                return new Tuple<long, bool>(databaseStringLargestLength, Database.Properties.SupportsUnicode);
            }

            /// <summary>
            /// Pairs classIds and filterIds by position. For index i, a positive filter ID that
            /// resolves picks the objects; otherwise every object of the class is used. filterIds
            /// needs at least as many entries as classIds, or ElementAt throws. Classes that do not
            /// resolve are left out. The export is written to a GUID-named XML file in the temp
            /// directory and read back into memory.
            /// </summary>
            public Tuple<bool, Stream> ExportData(IEnumerable<long> classIds, IEnumerable<long> filterIds, string template, CancellationToken cancellation)
            {
                ITransferTemplate transferTemplate = ServiceProvider.GetRequiredService<ITransferObjectProvider>().
                    CreateTransferTemplateFromRawXml(DataSourceName, template);

                var objectCollections = new List<Meldanix.WorkView.Core.ExportManager.ClassObjectCollection>();

                for (int i = 0; i < classIds.Count(); i++)
                {
                    long classId = classIds.ElementAt(i);
                    long filterId = filterIds.ElementAt(i);

                    IClass cls = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session.DataSourceName, classId);

                    if (cls != null)
                    {
                        bool filterApplied = false;
                        ICoreObjectList<IObject> objects = new CoreObjectList<IObject>();
                        if (filterId > 0)
                        {
                            IFilter filter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session.DataSourceName, filterId, false);
                            if (filter != null)
                            {
                                objects = GetObjects(filter, cancellation);
                                filterApplied = true;
                            }
                        }

                        if (!filterApplied)
                        {
                            objects = GetObjects(cls, cancellation);
                        }

                        objectCollections.Add(new Meldanix.WorkView.Core.ExportManager.ClassObjectCollection(cls, objects, filterApplied));
                    }
                }

                Guid id = Guid.NewGuid();
                ExportResult exportResult = ServiceProvider.GetRequiredService<ITransferObjectProvider>().
                    CreateExportManager(_session).
                    Export(transferTemplate, objectCollections, new Meldanix.WorkView.Core.ExportOptions()
                    {
                        CreateNewFilePerTopLevelInstanceMapping = false,
                        ExportDestinationPath = TempFileStorage.TempDirectory,
                        ExportDestinationFilename = $"{id.ToString()}.xml",
                    }, cancellation);

                MemoryStream memStream = new MemoryStream();

                if (exportResult.FileWritten)
                {
                    byte[] bytes = Utility.ReadFile(Path.Combine(TempFileStorage.TempDirectory, $"{id.ToString()}.xml"));
                    // The writer is flushed but not disposed, because disposing a BinaryWriter
                    // also closes the MemoryStream that is returned. The position is reset so the
                    // caller reads from the start.
                    BinaryWriter writer = new BinaryWriter(memStream);
                    writer.Write(bytes);
                    writer.Flush();
                    memStream.Position = 0;
                }

                // When no file was written, the returned stream is empty. Success comes from the
                // export result itself, separately from whether a file was written.
                return new Tuple<bool, Stream>(exportResult.Success, memStream);
            }

            /// <summary>
            /// Runs the filter with a cap of 1000000 rows and loads each object with
            /// NoUpdateObjectData.
            /// </summary>
            private ICoreObjectList<IObject> GetObjects(IFilter wvFilter, CancellationToken cancellation)
            {
                var objects = new CoreObjectList<IObject>();

                IFilterQuery query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().
                    CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(_session, wvFilter));

                // For an external class with the SuppressAuthoExtension flag,
                // SuppressAutoExtensionOfExternals is set to true for the session before the
                // query. The finally block sets it back to false, even when cancellation throws.
                var externalAndSuppressAutoExtension = query.Class.IsExternal && (query.Class.Flags & ClassFlags.SuppressAuthoExtension) == ClassFlags.SuppressAuthoExtension;

                try
                {
                    if (externalAndSuppressAutoExtension)
                    {
                        //Get the actual ID of the external by extending the objects
                        ServiceProvider.GetRequiredService<IObjectServicePrivate>().SuppressAutoExtensionOfExternals(_session, true);
                    }

                    var data = query.Execute(1000000, false);

                    foreach (IViewData viewData in data)
                    {
                        // Only check the cancel token when an actual cancellation token was passed
                        if (cancellation != CancellationToken.None)
                            cancellation.ThrowIfCancellationRequested();

                        objects.Add(viewData.GetObject(GetObjectFlags.NoUpdateObjectData));
                    }
                }
                finally
                {
                    if (externalAndSuppressAutoExtension)
                    {
                        //return to the normal state of the setting.
                        ServiceProvider.GetRequiredService<IObjectServicePrivate>().SuppressAutoExtensionOfExternals(_session, false);
                    }
                }

                return objects;
            }

            /// <summary>
            /// Same steps as the filter overload, but the query covers every object of the class.
            /// </summary>
            private ICoreObjectList<IObject> GetObjects(IClass wvClass, CancellationToken cancellation)
            {
                var objects = new CoreObjectList<IObject>();

                IFilterQuery query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().
                    CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps(_session, wvClass));

                var externalAndSuppressAutoExtension = query.Class.IsExternal && (query.Class.Flags & ClassFlags.SuppressAuthoExtension) == ClassFlags.SuppressAuthoExtension;
                try
                {
                    if (externalAndSuppressAutoExtension)
                    {
                        //Get the actual ID of the external by extending the objects
                        ServiceProvider.GetRequiredService<IObjectServicePrivate>().SuppressAutoExtensionOfExternals(_session, true);
                    }
                    var data = query.Execute(1000000, false);

                    foreach (IViewData viewData in data)
                    {
                        // Only check the cancel token when an actual cancellation token was passed
                        if (cancellation != CancellationToken.None)
                            cancellation.ThrowIfCancellationRequested();

                        objects.Add(viewData.GetObject(GetObjectFlags.NoUpdateObjectData));
                    }
                }

                finally
                {
                    if (externalAndSuppressAutoExtension)
                    {
                        //return to the normal state of the setting.
                        ServiceProvider.GetRequiredService<IObjectServicePrivate>().SuppressAutoExtensionOfExternals(_session, false);
                    }
                }

                return objects;
            }

            /// <summary>
            /// The template is parsed against this instance's data source, while the application is
            /// looked up in the datasourceName argument.
            /// </summary>
            public string ImportData(string datasourceName, long applicationID, string template, string data, Dictionary<long, IEnumerable<long>> specificLifecycles,
                bool isTest, CancellationToken cancellation)
            {
                ITransferTemplate transferTemplate = ServiceProvider.GetRequiredService<ITransferObjectProvider>().
                    CreateTransferTemplateFromRawXml(DataSourceName, template);

                IApplication application = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().
                    FromID(datasourceName, applicationID);
                Meldanix.WorkView.Core.IImportResult importResult = ServiceProvider.GetRequiredService<ITransferObjectProvider>().
                    CreateImportManager(_session).ImportObjectsFromXml(application, transferTemplate, data, specificLifecycles,
                    isTest, cancellation);

                string returnString = string.Empty;

                // The import's TransferLog is serialized to an XML string, which is what callers
                // receive instead of the result object.
                XmlSerializer serializer = new XmlSerializer(typeof(Meldanix.WorkView.Core.TransferLog));
                using (StringWriter wr = new StringWriter())
                {
                    serializer.Serialize(wr, importResult.TransferLog);
                    returnString = wr.ToString();
                }

                return returnString;
            }

            /// <summary>
            /// Each doctor call builds a new WorkViewDoctor from the registered test runner, test
            /// factory and strings, so nothing carries over between runs.
            /// </summary>
            public async Task<WVResultsLog> WorkViewDoctorPerformAnalysis(IProgress<WVDoctorProgressInfo> progress,
                WorkViewDoctorTests tests, WorkViewDoctorMode mode, CancellationToken cancellation)
            {
                WorkViewDoctor doctor = CreateDoctor(progress, cancellation);
                return await doctor.Analyze(_session, progress, tests, mode, cancellation);
            }

            public Task<WVResultsLog> CheckForViewUpdates(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
            {
                WorkViewDoctor doctor = CreateDoctor(progress, cancellation);
                return doctor.CheckForViewUpdates(_session, progress, cancellation);
            }

            public Task<WVResultsLog> UpdateViews(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
            {
                WorkViewDoctor doctor = CreateDoctor(progress, cancellation);
                return doctor.UpdateViews(_session, progress, cancellation);
            }

            private WorkViewDoctor CreateDoctor(IProgress<WVDoctorProgressInfo> progress, CancellationToken cancellation)
            {
                return new WorkViewDoctor(
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Doctor.IWorkViewTestRunner>(),
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Doctor.IDoctorTestFactory>(),
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>()
                    );
            }

            public string GetResourceData(long resourceid)
            {
                return ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IResourceProvider>().
                    FromIDNonCache(_session.DataSourceName, resourceid).ResourceData;
            }

            /// <summary>
            /// Builds a temporary filter from unsaved client objects and returns up to 2000 result
            /// rows plus a total count. If several rmfilter objects are passed, the last one is
            /// used. View columns, sorts and fixed constraints are collected by type, and other
            /// types are ignored. View columns are then ordered by sequenceid.
            /// </summary>
            public CompressedFilterModel GetFilterResults(Session session, bool getOnlyDeletedResults, IEnumerable<DataObject> dobjectList1)
            {
                var filterFactory = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();

                //Make a deep copy of the datobjects for preview to avoid an issue. When a user modfieds data object(ex. adding an attribute as a view column
                //and then cancels the update/save action), the update produces ORA-01843 saying that it's not a valid month
                List<DataObject> dobjectList = new List<DataObject>();
                foreach (DataObject dobject in dobjectList1)
                {
                    DataObject dobjectCopy = dobject.Clone() as DataObject;
                    dobjectList.Add(dobjectCopy);
                }

                Schema.rmfilter rmFilter = null;
                List<Schema.rmfilterviewattribute> viewAttributesFromClient = new List<Schema.rmfilterviewattribute>();
                List<Schema.rmfiltersort> sortsFromClient = new List<Schema.rmfiltersort>();
                List<Schema.rmfilterconstraint> fixedConstraintsFromClient = new List<Schema.rmfilterconstraint>();
                var result = new CompressedFilterModel();
                foreach (var dataObject in dobjectList)
                {
                    if (dataObject is Schema.rmfilter)
                    {
                        rmFilter = dataObject as Schema.rmfilter;
                    }
                    else if (dataObject is Schema.rmfilterviewattribute)
                    {
                        var va = dataObject as Schema.rmfilterviewattribute;
                        viewAttributesFromClient.Add(va);
                    }
                    else if (dataObject is Schema.rmfiltersort)
                    {
                        var so = dataObject as Schema.rmfiltersort;
                        sortsFromClient.Add(so);
                    }
                    else if (dataObject is Schema.rmfilterconstraint)
                    {
                        var fc = dataObject as Schema.rmfilterconstraint;
                        fixedConstraintsFromClient.Add(fc);
                    }
                }

                //reorder the columns
                viewAttributesFromClient = viewAttributesFromClient.OrderBy(va => va.sequenceid).ToList();

                // The list must contain an rmfilter object; without one the preview cannot build a
                // filter and throws.
                if (rmFilter == null)
                    throw new Exception("rmFilter object has not been set by Onbase Studio.");

                // The real ID is set aside and -1 is given to the constructor. The real ID is then
                // put on every constraint and sort and back on the filter, so all created items
                // point to the saved filter's ID.
                long rmFilterId = rmFilter.filterid;
                rmFilter.filterid = -1;
                var filter = new Meldanix.WorkView.Core.Filter(session.DataSourceName, rmFilter,
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.IDataObjectHelper>(), true);

                // If the class cannot be resolved, the empty model is returned and no query runs.
                if (filter.Class != null)
                {
                    // Clear Query before execution to ensure we Query based on class and fallback classes set, vs what was left on the internal
                    // query object.
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.IQueryItemService>().ClearFilterQuery(session, filter);

                    // One counter numbers constraints, sorts and view columns, in that order. Two
                    // constraints, one sort and three columns get IDs 0–1, 2 and 3–5, so no two
                    // items share an ID.
                    long constraintIdCounter = 0;

                    var constraintsForFilter = new CoreObjectList<IFilterConstraint>();
                    foreach (Schema.rmfilterconstraint fc in fixedConstraintsFromClient)
                    {
                        // A data address that starts with '-' is rejected with an exception. The
                        // same test applies to constraints, sorts and view columns.
                        if (fc.dataaddress.StartsWith("-"))
                            throw new Exception("Attributes that have not yet been saved cannot be added to the filter as a fixed constraint ");
                        string attVal = fc.attributevalue;

                        var da = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().
                            CreateDottedAddress(session, filter.Class, fc.dataaddress);
                        Meldanix.WorkView.AttributeType attributeType = da.GetLastAttribute(false).Type;
                        Meldanix.WorkView.Core.FilterConstraint filterConstraint = new Meldanix.WorkView.Core.FilterConstraint(DataSourceName,
                            ServiceProvider.GetRequiredService<Meldanix.WorkView.IDataObjectHelper>());
                        filterConstraint.FilterID = rmFilterId;
                        filterConstraint.DataAddress = fc.dataaddress;
                        filterConstraint.Operator = (Meldanix.WorkView.wvOperator)fc.rmoperator;
                        filterConstraint.AttributeValue = attVal;
                        filterConstraint.ConnectorFlags = (Meldanix.WorkView.wvConnector)fc.connectorflags;
                        filterConstraint.GroupingFlags = (Meldanix.WorkView.wvGrouping)fc.groupingflags;
                        filterConstraint.ID = constraintIdCounter++;
                        constraintsForFilter.Add(filterConstraint);
                    }

                    filter.FixedConstraints = constraintsForFilter;

                    var sortsForFilter = new CoreObjectList<IFilterSort>();

                    foreach (Schema.rmfiltersort s in sortsFromClient)
                    {
                        if (s.dataaddress.StartsWith("-"))
                            throw new Exception("Attributes that have not yet been saved cannot be added to the filter as a sort attribute");
                        // A bascending value of 1 means ascending; any other value means
                        // descending.
                        Meldanix.WorkView.IFilterSort sort = filterFactory.
                            CreateFilterSortInstance(DataSourceName, rmFilterId, s.dataaddress, (s.bascending == 1) ? Meldanix.WorkView.SortType.Ascending : Meldanix.WorkView.SortType.Descending, 0);
                        sort.ID = constraintIdCounter++;
                        sortsForFilter.Add(sort);
                    }

                    filter.FixedSorts = sortsForFilter;

                    var viewAttributesForFilter = new CoreObjectList<IFilterViewAttribute>();

                    foreach (Schema.rmfilterviewattribute sva in viewAttributesFromClient)
                    {
                        if (sva.dataaddress.StartsWith("-"))
                            throw new Exception("Not saved attribute can not be added to the filter as a view attribute");

                        IFilterViewAttribute attribute = filterFactory.
                            CreateFilterViewAttributeInstance(DataSourceName, filter, sva.dataaddress);
                        attribute.HeadingName = sva.headingname;
                        // A stored width of 0 means no width was set, so a default is computed
                        // from the attribute's type, localized heading and length. When the
                        // attribute cannot be resolved, Unknown and 0 are used.
                        if (sva.width != 0)
                            attribute.Width = sva.width;
                        else
                        {
                            IAttribute att = attribute.GetAttribute();
                            long attributeLength = 0;
                            AttributeType attributeType = AttributeType.Unknown;
                            if (att != null)
                            {
                                attributeLength = att.DataLen;
                                attributeType = att.Type;
                            }

                            attribute.Width = WorkViewUtilities.GetDefaultColumnWidth((AttributeType)attributeType,
                                attribute.HeadingNameLocalized,
                                attributeLength);
                        }

                        attribute.ID = constraintIdCounter++;
                        viewAttributesForFilter.Add(attribute);
                    }

                    filter.ViewAttributes = viewAttributesForFilter;
                    filter.ID = rmFilterId;

                    //Create filter query
                    long maxReturnCount = 2000;
                    IFilterQuery filterQuery = null;
                    //When only deleted results are requested, query the deleted objects; otherwise use the default rule.
                    if (getOnlyDeletedResults)
                        filterQuery = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().
                            CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(session, filter, 0, 0, Meldanix.WorkView.ObjectStatus.Deleted));
                    else
                        filterQuery = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().
                            CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(session, filter));

                    // The query stops at maxReturnCount rows, and the same limit is passed to the
                    // model builder.
                    var queryResults = filterQuery.Execute(maxReturnCount, false);

                    result = ModelBuilder.Build(
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>(),
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>(),
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>(),
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.ICompositeKeyService>(),
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(),
                        queryResults,
                        Meldanix.WorkView.FilterExecutionContext.WorkView,
                        maxReturnCount,
                        Meldanix.WorkView.SerializerType.JsonNewtonsoft) as CompressedFilterModel;

                    // With DISTINCT, the count is the number of rows fetched, which is capped at
                    // 2000. Otherwise a separate count query gives the full total.
                    if (filterQuery.UseDistinct)
                        result.Count = queryResults.Count;
                    else
                        result.Count = (int)filterQuery.ExecuteForCount();
                }

                return result;
            }

            /// <summary>
            /// Stops at the first class with objects and returns its ID; 0 means no class had any.
            /// A null count leaves count unchanged, and it is always 0 at that point.
            /// </summary>
            public long IsClassObjectsExist(IEnumerable<long> classIDList)
            {
                long count = 0;
                DataOperation op = NewDataOperation();

                foreach (long classID in classIDList)
                {
                    long? tempCount = _queryObjectsByClassIDCount.Execute(op, classID).GetSqlCount(Schema.rmobject.Columns.OBJECTID);
                    if (tempCount.HasValue)
                        count = tempCount.Value;

                    if (count > 0)
                    {
                        return classID;
                    }
                }

                return 0;
            }

            /// <summary>
            /// The list always starts with "(local)". Only SQL Server adds entries, one per row,
            /// taken from the first column of sp_LinkedServers, so other providers get just
            /// "(local)".
            /// </summary>
            public List<string> GetLinkedServerList()
            {
                List<string> data = new List<string>();
                data.Add("(local)");

                DataOperation dataOperation = NewDataOperation();
                DatabaseProvider databaseType = Database.Properties.DatabaseProvider;
                if (databaseType == DatabaseProvider.SqlServer)
                {
                    string storedProcedureQuery = "exec sp_LinkedServers";
                    using (IDataReader reader1 = dataOperation.ExecuteReader(new CompiledOperation(storedProcedureQuery)))
                    {
                        while (reader1.Read())
                        {
                            string data1 = Convert.ToString(reader1.GetValue(0));
                            data.Add(data1);
                        }
                    }
                }
                return data;
            }

            /// <summary>
            /// All five inputs pass the identifier check before any SQL text is built. The
            /// provider's short name is the first parenthesized part of the description: "Example
            /// Provider (PROV1)" gives "PROV1", and a description with no parentheses gives an
            /// empty string.
            /// </summary>
            public void AddLinkedServer(string name, string provider, string source, string userid, string password)
            {
                ensureStringIsSQLSafe(name);
                ensureStringIsSQLSafe(provider);
                ensureStringIsSQLSafe(source);
                ensureStringIsSQLSafe(password);
                ensureStringIsSQLSafe(userid);
                DataOperation data = NewDataOperation();
                string p = Regex.Match(provider, @"\(([^)]*)\)").Groups[1].Value;
                try
                {
                    // Adds the server first, then its login mapping; the second procedure runs
                    // only if the first did not throw.
                    string storedProcedureQuery = string.Format("exec sp_addlinkedserver @server = {0}, @srvproduct = N'', @provider = {1}, @datasrc = {2}", name, p, source);
                    data.ExecuteReader(new CompiledOperation(storedProcedureQuery));

                    storedProcedureQuery = string.Format("exec sp_addlinkedsrvlogin @rmtsrvname = {0}, @useself = 'FALSE', @locallogin = NULL, @rmtuser = {1}, @rmtpassword = {2}", name, userid, password);
                    data.ExecuteNonQuery(storedProcedureQuery);
                }
                catch (Exception ex)
                {
                    // The message is the localized text followed by the exception's full ToString
                    // text, not just its Message.
                    throw new InvalidOperationException(Strings.GetString("STR_RC_WVC_LINK_SERVER_CREATE_ERR") + ex);
                }
            }

            /// <summary>
            /// Counts non-null values in the attribute's column of rmobjectinstance{classId}.
            /// Returns true when that count is 0 or NULL, and false when any row holds a value.
            /// </summary>
            public bool CheckIfTheDataIsPresentForTheAttribute(long attributeId, long classId)
            {
                Meldanix.Data.DataType dataType;
                Schema.rmattribute attribute = _queryAttributeByID.Execute<Schema.rmattribute>(NewDataOperation(), attributeId);

                string columnPrefix = GetColumnInfo(attribute, out dataType);
                string dynamicTableName = string.Format("rmobjectinstance{0}", classId);

                long count = 0;
                using (ObtainSustainedConnection())
                {
                    CompiledOperation dynamicCommand = null;

                    dynamicCommand = new CompiledOperation(string.Format("select count({0}) from dranerel.{1} where {0} IS NOT NULL ", columnPrefix, dynamicTableName));

                    if (dynamicCommand != null)
                    {
                        using (IDataReader reader = NewDataOperation().ExecuteReader(dynamicCommand))
                        {
                            while (reader.Read())
                            {
                                if (reader.GetValue(0) == DBNull.Value)
                                {
                                    break;
                                }

                                count = Convert.ToInt64(reader.GetValue(0));
                                break;
                            }
                        }
                    }
                }

                if (count <= 0)
                    return true;
                return false;
            }

            public bool CheckIfNewPrecisionIsOKWithExistingData(long attributeId, long classId, long newPrecision)
            {
                // Builds 10 to the power of (20 − newPrecision) as text: newPrecision 6 takes 14
                // zeros and gives 100000000000000. Values at or above that number, or at or below
                // its negative, are counted as not fitting. A newPrecision above 20 or below 0
                // makes Substring throw ArgumentOutOfRangeException.
                string num = "1" + "00000000000000000000".Substring(0, (int)(20 - newPrecision));
                Meldanix.Data.DataType dataType;
                Schema.rmattribute attribute = _queryAttributeByID.Execute<Schema.rmattribute>(NewDataOperation(), attributeId);

                string columnPrefix = GetColumnInfo(attribute, out dataType);
                string dynamicTableName = string.Format("rmobjectinstance{0}", classId);

                long count = 0;
                using (ObtainSustainedConnection())
                {
                    CompiledOperation dynamicCommand = null;

                    dynamicCommand = new CompiledOperation(string.Format("select count({0}) from dranerel.{1} where {0} >= {2} or {0} <= -{2}", columnPrefix, dynamicTableName, num));

                    if (dynamicCommand != null)
                    {
                        using (IDataReader reader = NewDataOperation().ExecuteReader(dynamicCommand))
                        {
                            while (reader.Read())
                            {
                                if (reader.GetValue(0) == DBNull.Value)
                                {
                                    break;
                                }

                                count = Convert.ToInt64(reader.GetValue(0));
                                break;
                            }
                        }
                    }
                }

                // True means no existing value breaks the limit built above.
                if (count <= 0)
                    return true;
                return false;
            }

            #region Filter Friendly View

            /// <summary>
            /// The name is checked before the rm_ prefix is added, so "Open" is checked as given
            /// and then becomes "rm_Open".
            /// </summary>
            public long ClearFilterFriendlyView(string viewName)
            {
                ensureStringIsSQLSafe(viewName);
                long result = 0;
                var sqlUtils = new WVAdminOperationsDataAccess(_session.DataSourceName);
                viewName = string.Format("rm_{0}", viewName);

                if (!sqlUtils.CheckIfViewExists(viewName))
                {
                    return result = 1;
                }

                sqlUtils.DropIfViewExists(viewName);
                return result;
            }

            /// <summary>
            /// A null or empty name skips all work and returns 0. Otherwise the filter and its four
            /// child lists are loaded by filter ID through one operation, and the headings are
            /// renamed to named dotted addresses. The filter's SQL then becomes the body of a view
            /// in the dranerel schema, and GrantRights runs on it.
            /// </summary>
            public long CreateFilterFriendlyView(string viewName, long filterID)
            {
                ensureStringIsSQLSafe(viewName);
                long result = 0;
                DataOperation operation = NewDataOperation();
                WVAdminOperationsDataAccess admindataaccess = new WVAdminOperationsDataAccess(_session.DataSourceName);

                if (StringUtils.IsNotNullOrEmpty(viewName))
                {
                    viewName = string.Format("rm_{0}", viewName);

                    Schema.rmfilter filterobj = _filterQuery.Execute<Schema.rmfilter>(operation, filterID);
                    DataObjectList<Schema.rmfilterviewattribute> viewobjList = _filterViewQuery.ExecuteList<Schema.rmfilterviewattribute>(operation, filterID);
                    DataObjectList<Schema.rmfilterentryattribute> entryobjList = _filterEntryQuery.ExecuteList<Schema.rmfilterentryattribute>(operation, filterID);
                    DataObjectList<Schema.rmfilterconstraint> fixedobjList = _filterFixedQuery.ExecuteList<Schema.rmfilterconstraint>(operation, filterID);
                    DataObjectList<Schema.rmfiltersort> sortobjList = _filterSortQuery.ExecuteList<Schema.rmfiltersort>(operation, filterID);

                    // Returns 1 before any SQL is built when two view columns share a data
                    // address, since their renamed headings would come out identical.
                    if (!this.ReplaceFilterViewAttributeHeadingsByAttributeName(viewobjList.ToArray(), viewName, filterobj.rmfiltername, filterobj.classid))
                    {
                        return result = 1;
                    }

                    IFilter filter = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().
                        CreateFilter(_session, filterobj, viewobjList.ToArray(),
                        sortobjList.ToArray(), fixedobjList.ToArray(), entryobjList.ToArray());

                    // When the class is not found, the class provider cache is cleared and
                    // filter.Class is read again; only a second null returns 2.
                    if (filter.Class == null)
                    {
                        ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().ClearCache(_session.DataSourceName);

                        if (filter.Class == null)
                        {
                            return result = 2;
                        }
                    }

                    string query = string.Empty;

                    try
                    {
                        query = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().
                            GetFilterSQLByID(_session, filter, operation, false, true, true, false);
                    }
                    catch
                    {
                        // Any exception while generating the filter SQL becomes code 2.
                        return result = 2;
                    }

                    // An existing view is not replaced; the method returns 3 instead.
                    if (admindataaccess.CheckIfViewExists(viewName))
                    {
                        return result = 3;
                    }

                    string queryString = string.Format("Create View dranerel.{0} as {1}", viewName, query);
                    admindataaccess.ExecuteSqlAsAdmin(queryString);
                    admindataaccess.GrantRights(viewName);
                }

                return result;
            }

            /// <summary>
            /// Returns false when two rows share a data address. Otherwise it replaces each row's
            /// headingname with the named form of its numeric dotted address. The loaded rows are
            /// changed in place, so CreateFilter then receives the named headings.
            /// </summary>
            private bool ReplaceFilterViewAttributeHeadingsByAttributeName(Schema.rmfilterviewattribute[] filterViewAttributeList,
                string friendlyName, string filterName, long classId)
            {
                if (!filterViewAttributeList.IsDistinct<Schema.rmfilterviewattribute, string>(x => x.dataaddress))
                {
                    return false;
                }

                foreach (var filterViewAttribute in filterViewAttributeList)
                {
                    string dottedIds = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().
                        NumericDottedAddressToNamedDottedAddressFromDataBase(_session.DataSourceName, classId,
                        filterViewAttribute.dataaddress);

                    filterViewAttribute.headingname = dottedIds;
                }


                return true;
            }

            #endregion Filter Friendly View

            /// <summary>
            /// Iterator, like TestLocalConnection. It checks all five inputs and opens an ODBC
            /// connection with a string such as "DSN=Sales;UID=u1;PWD=pw;". It then runs a count
            /// over the column, closes the connection in finally, and yields the preview values.
            /// </summary>
            public IEnumerable<string> TestExternalOdbcConnection(string dataSourceName, string username, string tableName,
                string columnName, string plainTextPassword, long? flags = null)
            {
                ensureStringIsSQLSafe(dataSourceName);
                ensureStringIsSQLSafe(username);
                ensureStringIsSQLSafe(tableName);
                ensureStringIsSQLSafe(columnName);
                ensureStringIsSQLSafe(plainTextPassword);

                #region Table and Value Resolution
                if (WorkViewUtilities.DBIdentifierShouldBeEscaped(tableName))
                    tableName = WorkViewUtilities.EscapeDBNameParts(tableName);

                if (WorkViewUtilities.DBIdentifierShouldBeEscaped(columnName))
                    columnName = WorkViewUtilities.EscapeDBNameParts(columnName);
                #endregion

                string testQuery = string.Format("select count({1}) from {0}", tableName, columnName);

                DbConnection con = null;

                StringBuilder connectionString = new StringBuilder(48);
                connectionString.Append("DSN=").Append(dataSourceName).Append(";");
                connectionString.Append("UID=").Append(username).Append(";");
                connectionString.Append("PWD=").Append(plainTextPassword).Append(";");

                try
                {
                    con = new System.Data.Odbc.OdbcConnection(connectionString.ToString());
                    con.Open();

                    using (DbCommand dbc = con.CreateCommand())
                    {
                        dbc.CommandType = CommandType.Text;
                        dbc.CommandText = testQuery;

                        // The reader is never read; running the command is enough to show that the
                        // table and column can be reached.
                        dbc.ExecuteReader();
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidConfigurationException(Strings.GetString("STR_LOSTDBCONNECTION_EVENT", ex.Message));
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }
                }

                // Defaults to IsPreview here, which differs from the local test's default; a
                // passed value replaces it.
                var localFlags = DataSetFlags.IsPreview;

                if (flags.HasValue)
                {
                    localFlags = (DataSetFlags)flags.Value;
                }

                var data = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetValueProvider>().
                    PreviewExternalDataSetValues_ODBCConnection(
                    _session,
                    dataSourceName,
                    username,
                    tableName,
                    columnName,
                    plainTextPassword,
                    localFlags);

                foreach (IDataSetValue element in data)
                {
                    yield return element.DataValue;
                }
            }


            /// <summary>
            /// True when any filter row with a nonzero USERNUM names this class.
            /// </summary>
            public bool IsClassUsedInUserDefinedFilter(long classId)
            {
                DataOperation dataOperation = NewDataOperation();

                return _userDefinedFilterIdsUsingClassQuery.Execute(dataOperation, classId) != null;
            }

            /// <summary>
            /// Each of the four queries narrows candidates with the *id* pattern, and
            /// IsAttributeIdInDottedAddress then requires a whole-number segment match. So
            /// attribute 12 matches "4.12" but not "4.112". Checks stop at the first hit, in this
            /// order: view columns, fixed constraints, user constraints, sorts.
            /// </summary>
            public bool IsAttributeUsedInUserDefinedFilter(long classId, long attributeId)
            {
                DataOperation dataOperation = NewDataOperation();

                string attributeIdParam = "*" + attributeId + "*";

                IEnumerable<AggregateDataObject> aggDataObjs =
                    _userDefinedFiltersUsingViewAttributeQuery.ExecuteList(dataOperation, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmfilterviewattribute>(aggDataObjs, dobj => dobj.dataaddress, attributeId))
                    return true;

                aggDataObjs =
                    _userDefinedFiltersUsingFixedConstraintAttributeQuery.ExecuteList(dataOperation, attributeIdParam);
                if (IsAttributeIdInDottedAddress<Schema.rmfilterconstraint>(aggDataObjs, dobj => dobj.dataaddress, attributeId))
                    return true;

                aggDataObjs =
                    _userDefinedFiltersUsingUserConstraintAttributeQuery.ExecuteList(dataOperation, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmfilterentryattribute>(aggDataObjs, dobj => dobj.dataaddress, attributeId))
                    return true;

                aggDataObjs =
                    _userDefinedFiltersUsingSortAttributeQuery.ExecuteList(dataOperation, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmfiltersort>(aggDataObjs, dobj => dobj.dataaddress, attributeId))
                    return true;

                return false;
            }

            /// <summary>
            /// Checks header and footer cell content, OTP section constraints, and both address
            /// columns of subfilter constraints, stopping at the first confirmed match.
            /// </summary>
            public bool IsAttributeUsedInOutlookIntegration(long classId, long attributeId)
            {
                DataOperation dataOperation = NewDataOperation();

                string attributeIdParam = "*" + attributeId + "*";

                DataObjectList<Schema.rmobjheadfootcell> objHeadFootCells =
                    _objHeadFootCellUsingAttributeQuery.ExecuteList<Schema.rmobjheadfootcell>(dataOperation, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmobjheadfootcell>(objHeadFootCells, dobj => dobj.content, attributeId))
                    return true;

                DataObjectList<Schema.rmotpsectionconstraint> otpSectionConstraints =
                    _otpSectionConstraintUsingAttributeQuery.ExecuteList<Schema.rmotpsectionconstraint>(dataOperation, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmotpsectionconstraint>(otpSectionConstraints, dobj => dobj.dataaddress, attributeId))
                    return true;

                DataObjectList<Schema.rmsubfilterconstraint> subfilterConstraints =
                    _subFilterConstraintUsingAttributeQuery.ExecuteList<Schema.rmsubfilterconstraint>(dataOperation,
                        attributeIdParam, attributeIdParam);

                if (IsAttributeIdInDottedAddress<Schema.rmsubfilterconstraint>(subfilterConstraints, dobj => dobj.mappeddataaddress,
                    dobj => dobj.valuedataaddress, attributeId))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Checks OTP sections first and queries subsections only when no section matched.
            /// </summary>
            public bool IsFilterUsedInOutlookIntegration(long filterId)
            {
                DataOperation dataOperation = NewDataOperation();
                bool returnValue = false;
                if (_otpSectionUsingFilterQuery.Execute(dataOperation, filterId) != null)
                {
                    returnValue = true;
                }

                if (!returnValue && _otpSubSectionUsingFilterQueryFilter.Execute(dataOperation, filterId) != null)
                {
                    returnValue = true;
                }

                return returnValue;
            }

            public bool IsClassDocFolderUsedInOutlookIntegration(long folderId)
            {
                DataOperation dataOperation = NewDataOperation();

                return _otpSubSectionUsingFilterQueryDocFolder.Execute(dataOperation, folderId) != null;
            }

            /// <summary>
            /// Overload for joined query rows: it takes the Tdataobject part of each row before
            /// testing its address.
            /// </summary>
            private bool IsAttributeIdInDottedAddress<Tdataobject>(IEnumerable<AggregateDataObject> agdoList,
                Func<Tdataobject, string> fnGetDottedAddress,
                long attributeId) where Tdataobject : DataObject
            {
                foreach (AggregateDataObject aggdo in agdoList)
                {
                    Tdataobject dataObj = aggdo.GetDataObject<Tdataobject>();
                    if (IsAttributeIdInDottedAddress(fnGetDottedAddress(dataObj), attributeId))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Single-address form; it forwards with no second selector.
            /// </summary>
            private bool IsAttributeIdInDottedAddress<Tdataobject>(DataObjectList<Tdataobject> dbObjectList,
               Func<Tdataobject, string> fnGetDottedAddress,
               long attributeId) where Tdataobject : class, new()
            {
                return IsAttributeIdInDottedAddress(dbObjectList, fnGetDottedAddress, null, attributeId);
            }

            /// <summary>
            /// Delegates the character test to WorkViewUtilities and passes the localized message
            /// used when the input is rejected.
            /// </summary>
            private void ensureStringIsSQLSafe(string source)
            {
                // This check forces the user to enter a valid SQL identifier.
                // This will prevent the user from including full queries in the input.
                // The ID in this case refers to a table. view, or column reference.
                WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(source, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));
            }

            /// <summary>
            /// Tests the first address and, when a second selector is given, the second one too,
            /// returning true at the first match in any row.
            /// </summary>
            private bool IsAttributeIdInDottedAddress<Tdataobject>(DataObjectList<Tdataobject> dbObjectList,
              Func<Tdataobject, string> fnGetDottedAddress1,
              Func<Tdataobject, string> fnGetDottedAddress2,
              long attributeId) where Tdataobject : class, new()
            {
                foreach (Tdataobject dBObjectData in dbObjectList)
                {
                    if (IsAttributeIdInDottedAddress(fnGetDottedAddress1(dBObjectData), attributeId))
                        return true;

                    if (fnGetDottedAddress2 != null && IsAttributeIdInDottedAddress(fnGetDottedAddress2(dBObjectData), attributeId))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Splits on '.', drops empty parts, and compares each part that parses as a long. For
            /// attribute 17, "3..17.name" gives parts 3, 17 and name, and the method returns true
            /// at 17; parts that are not numbers are ignored.
            /// </summary>
            private bool IsAttributeIdInDottedAddress(string dottedAddress, long attributeId)
            {
                var dottedAddresses = dottedAddress.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var address in dottedAddresses)
                {
                    long addressAttributeId;
                    if (long.TryParse(address, out addressAttributeId))
                    {
                        if (attributeId == addressAttributeId)
                            return true;
                    }
                }

                return false;
            }
            /// <summary>
            /// The column name is the attribute's prefix followed by its ID, so prefix p and ID 42
            /// give "p42". The data type comes back through the out parameter.
            /// </summary>
            private static string GetColumnInfo(Schema.rmattribute attribute, out Meldanix.Data.DataType dbDataType)
            {
                string prefix = attribute.AttributePrefix();
                dbDataType = attribute.AttributeDataType();
                return prefix + attribute.attributeid.ToString();
            }

            #region Application Configuration Locking
            public bool IsApplicationConfigurationLocked(long applicationId)
            {
                bool returnValue = false;
                DataOperation dataOperation = NewDataOperation();
                var result = _rmApplicationIsLocked.Execute<Schema.rmapplication>(dataOperation, applicationId);
                if (result != null)
                {
                    returnValue = result.flags.IsFlagSet(ApplicationFlags.ConfigurationLocked);
                }

                return returnValue;
            }

            public long GetApplicationFlags(long applicationId)
            {
                long returnValue = 0; //default value
                DataOperation dataOperation = NewDataOperation();
                var result = _rmApplicationIsLocked.Execute<Schema.rmapplication>(dataOperation, applicationId);
                if (result != null)
                {
                    returnValue = result.flags;
                }

                return returnValue;
            }

            #endregion Application Configuration Locking

            #endregion Methods
        }

        /// <summary>
        /// Maps an object row and its class row to storage names. A class whose extendsclassid is
        /// not 0 has a table name with an underscore and a view name without one: class 101 gives
        /// table rmobjectinstance_101 and view rmobjectinstance101. Any other class gives table
        /// rmobjectinstance101 and an empty view name.
        /// </summary>
        private class ClassObjectInfo
        {
            private Schema.rmobject _rmObject;
            private Schema.rmclass _rmClass;
            public ClassObjectInfo(Schema.rmobject ob, Schema.rmclass cla)
            {
                _rmObject = ob;
                _rmClass = cla;
            }

            internal long ObjectID
            {
                get { return _rmObject.objectid; }
            }

            internal long ClassID
            {
                get { return _rmClass.classid; }
            }

            internal string TableName
            {
                get
                {
                    if (_rmClass.extendsclassid != 0)
                    {
                        return "rmobjectinstance_" + _rmClass.classid;
                    }

                    return "rmobjectinstance" + _rmClass.classid;
                }
            }

            internal string ViewName
            {
                get
                {
                    if (_rmClass.extendsclassid != 0)
                    {
                        return "rmobjectinstance" + _rmClass.classid;
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Holds the ID and display name of an item that refers to an attribute. The
        /// Get...ForThisAttribute methods return lists of these, one entry per distinct ID.
        /// </summary>
        public class AttributeRelatedInfoBase
        {
            private long _id = 0;
            private string _name = string.Empty;

            public AttributeRelatedInfoBase(long id, string name)
            {
                this._id = id;
                this._name = name;
            }

            [ElementField]
            public long ID
            {
                get { return _id; }
                set { _id = value; }
            }

            [ElementField]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }
        }
        #endregion INTERNAL CLASSES
    }
}
