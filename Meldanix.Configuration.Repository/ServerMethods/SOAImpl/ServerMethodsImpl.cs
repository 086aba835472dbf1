/*
 * Talks to an application server on behalf of a configuration repository client: each method
 * builds a Request with a service provider, a name and parameters, sends it through the held
 * AppServerConnection, and maps the Response back into typed results. ConnectAsync must run before
 * any other call, because it creates the connection and keeps the connect parameters that every
 * helper and property reads. Bulk data comes back as a streamed gzip file. It is downloaded into a
 * temporary file, decompressed, and parsed by one of two nested XML readers. Sub-area method sets
 * are built lazily by reflection and cached per type, and the blocking members simply wait on
 * their async forms.
 */
using Meldanix.Configuration.Repository.Server;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Logging;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl
{
	/// <summary>
	/// Owns the connection once ConnectAsync has created it and releases it in Dispose; the
	/// repository passed to SetRepository is only referenced, not owned.
	/// </summary>
	public class ServerMethodsImpl : IServerMethods, IDisposable
	{
		/// <summary>
		/// Default service provider: ExecuteRequest, ExecuteRequestAsync,
		/// ExecuteServiceRequestAsync, ExecuteLongRunningServiceRequestAsync and
		/// ExecuteBeginEndRequestAsync put it on any request whose ServiceProvider is null, empty
		/// or whitespace.
		/// </summary>
		internal const string SERVICE_PROVIDER = "OnBase\\Studio";

		#region private members

		/// <summary>
		/// Null until ConnectAsync runs; every request, upload, download and the sub-area objects
		/// go through it.
		/// </summary>
		public AppServerConnection _connection;

		/// <summary>
		/// Guards only the creation step in GetServerMethodsImpl, so that two threads asking for
		/// the same sub-area build a single instance.
		/// </summary>
		readonly private object _lock = new object();
		/// <summary>
		/// Set through SetRepository. It is read when the session reconnects and when
		/// SaveRepositoryAsync builds task configurations, and it may still be null at both points.
		/// </summary>
		private Repository _repository;

		private ConnectParameters _connectParam;

		/// <summary>
		/// Maps each sub-area implementation type to its single cached instance; it is read without
		/// the lock and only added to under _lock.
		/// </summary>
		private Dictionary<Type, object> _type2ServiceMethodsImpl = new Dictionary<Type, object>();

		/// <summary>
		/// Makes Dispose idempotent, so a second call does nothing.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// General use lock for logical synchronization
		/// </summary>
		private readonly System.Threading.SemaphoreSlim _semaphoreLock = new System.Threading.SemaphoreSlim(1);
		#endregion private members

		#region public members

		/// <summary>
		/// Leaves all state unset; the object becomes usable only after ConnectAsync.
		/// </summary>
		public ServerMethodsImpl()
		{
		}

		#region IServerMethods

		public string SessionID
		{
			// This is the only member that tolerates a missing connection; it returns an empty
			// string instead of dereferencing null.
			get
			{ if (_connection == null) return String.Empty; else return _connection.SessionID; }
		}

		/// <summary>
		/// Both this property and DataSourceName read the parameters stored by ConnectAsync, so
		/// they need a prior connect.
		/// </summary>
		public string AppServerURL
		{ get { return _connectParam.AppServerURL; } }

		public string DataSourceName
		{ get { return _connectParam.DataSourceName; } }

		/// <summary>
		/// This property and the five after it return the instance cached in
		/// _type2ServiceMethodsImpl, so repeated reads on one object yield the same object.
		/// </summary>
		public IWorkflowServerMethods Workflow
		{ get { return GetServerMethodsImpl<WorkflowServerMethodsImpl>(); } }

		public IWorkflowTaskServerMethods WorkflowTask
		{ get { return GetServerMethodsImpl<WorkflowTaskServerMethodsImpl>(); } }

		public IWorkViewServerMethods WorkView
		{ get { return GetServerMethodsImpl<WorkViewServerMethodsImpl>(); } }

		public IEISServerMethods EIS
		{ get { return GetServerMethodsImpl<EISServerMethodsImpl>(); } }

		public INotificationsServerMethods Notifications
		{ get { return GetServerMethodsImpl<NotificationsServerMethodsImpl>(); } }

		public IScanProcessServerMethods ScanProcess
		{ get { return GetServerMethodsImpl<ScanProcessServerMethodsImpl>(); } }

		/// <summary>
		/// Replaces the connection and parameters, then returns the connect task unawaited, so the
		/// caller observes connect failures and cancellation.
		/// </summary>
		public Task ConnectAsync(ConnectParameters connectParam, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			_connectParam = connectParam;
			_connection = new AppServerConnection(connectParam);
			// The handler reads _repository when the event fires, not at subscription, so a
			// repository set later through SetRepository is still notified, but only when it is a
			// ServerRepository.
			_connection.SessionReconnected += (object o, EventArgs args) =>
			{
				if (_repository != null)
				{
					if (_repository is ServerRepository)
						((ServerRepository)_repository).OnSessionReconnected();
				}
			};

			return _connection.ConnectAsync(progress, cancellation);
		}

		public void Disconnect()
		{
			_connection.Disconnect();
		}

		/// <summary>
		/// Sends the client version as text and reads a single flag, ScopeMigrationRequired, from
		/// the nested Workflow element of the response.
		/// </summary>
		public async Task<PreInitialConnectData> OnPreInitialConnectAsync(Version clientVersion)
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\OnPreInitialConnect";
			request.AddParameter("ClientVersion", clientVersion.ToString());
			Response response = await ExecuteRequestAsync(request).ConfigureAwait(false);

			PreInitialConnectData results = new PreInitialConnectData();
			Element workflowData = (Element)response.Parameters.AccessElement("Workflow");
			results.Workflow.ScopeMigrationRequired = Convert.ToBoolean(workflowData["ScopeMigrationRequired"]);

			return results;
		}

		/// <summary>
		/// Copies the initial-connect response into OnInitialConnectResult: scalar values pass
		/// through Convert, and nested structures are kept as raw Element objects for later use.
		/// </summary>
		public async Task<OnInitialConnectResult> OnInitialConnectAsync(Version clientVersion)
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\OnInitialConnect";
			request.AddParameter("ClientVersion", clientVersion.ToString());
			Response response = await ExecuteRequestAsync(request).ConfigureAwait(false);

			OnInitialConnectResult results = new OnInitialConnectResult();
			results.IsWorkflowAdministrator = Convert.ToBoolean(response["IsWorkflowAdministrator"]);
			results.IsAppServerAdministrator = Convert.ToBoolean(response["IsAppServerAdministrator"]);
			results.IsEISGatewayLicensed = Convert.ToBoolean(response["IsEISGatewayLicensed"]);
			results.IsEISMessageBrokerLicensed = Convert.ToBoolean(response["IsEISMessageBrokerLicensed"]);
			results.EISBrokerSettings = (Element)response.Parameters.AccessElement("EISBrokerSettings");
			results.IsProductionDatabase = Convert.ToBoolean(response["IsProductionDatabase"]);
			results.UserID = Convert.ToInt64(response["UserID"]);
			results.UserName = Convert.ToString(response["UserName"]);
			results.UserDisplayName = Convert.ToString(response["UserDisplayName"]);
			results.IsUserInstitutionalSuperUser = Convert.ToBoolean(response["IsUserInstitutionalSuperUser"]);
			results.WorkflowLicensed = Convert.ToBoolean(response["WorkflowLicensed"]);
			results.MaximumAllowedLifeCycles = Convert.ToInt64(response["MaximumAllowedLifeCycles"]);
			// The response key here and the one for DatasourceIsUnicode differ from the property
			// names, so renaming either side needs the other kept in step.
			results.DatabaseContainsCallWebServiceSOAPToolkitActions = Convert.ToBoolean(response["ContainsCWSToolKitActions"]);
			results.WorkViewLicensed = Convert.ToBoolean(response["WorkViewLicensed"]);
			results.WorkViewEnabled = Convert.ToBoolean(response["WorkViewEnabled"]);
			results.HasSystemConfigRight = Convert.ToBoolean(response["HasSystemConfigRight"]);
			results.OnBaseAppsEnabled = Convert.ToBoolean(response["OnBaseAppsEnabled"]);
			results.WorkflowEnabled = Convert.ToBoolean(response["WorkflowEnabled"]);
			results.WVSystemPaths = (Element)response.Parameters.AccessElement("WVSystemPaths");
			results.WVOptions = (Element)response.Parameters.AccessElement("WVOptions");
			results.WVPerceptiveSettings = (Element)response.Parameters.AccessElement("WVPerceptiveSettings");

			// The Version(string) constructor throws if the server sends a version text it cannot
			// parse, which fails the whole connect result.
			results.AppServerVersion = new Version(Convert.ToString(response["AppServerVersion"]));
			results.DatasourceIsUnicode = Convert.ToBoolean(response["IsUnicode"]);
			results.Is64BitDatabase = Convert.ToBoolean(response["Is64BitDatabase"]);
			// The integer is cast directly to the enum; C# casts do not check that the value is
			// defined.
			results.DatabaseProvider = (Meldanix.Data.DatabaseProvider)Convert.ToInt32(response["DatabaseProvider"]);
			results.DocumentPacketsLicensed = Convert.ToBoolean(response["DocumentPacketsLicensed"]);
			results.CanCreateWorkflowUnitySchedulerTasks = Convert.ToBoolean(response["CanCreateWorkflowUnitySchedulerTasks"]);

			results.IsWorkViewSchemaPresent = Convert.ToBoolean(response["IsWorkViewSchemaPresent"]);
			results.IsConfigRightsEnabled = Convert.ToBoolean(response["IsConfigRightsEnabled"]);
			results.UseRealNames = Convert.ToBoolean(response["UseRealNames"]);
			results.InstitutionLevel = Convert.ToInt64(response["InstitutionLevel"]);

			results.WorkflowGlobals = (Element)response.Parameters.AccessElement("WorkflowGlobals");
			results.ChangeControlGlobals = (Element)response.Parameters.AccessElement("ChangeControlGlobals");
			results.OnBaseConfigurationGlobals = (Element)response.Parameters.AccessElement("OnBaseConfigurationGlobals");

			// Permissions carries two lists whose entries each hold an ID. Each ID is converted to
			// long and cast to its enum, for example an entry with ID 12 becomes
			// (ClientPrivilege)12 whether or not that member exists.
			Element permElement = (Element)response.Parameters.AccessElement("Permissions");
			ElementList list = (ElementList)permElement["ClientPrivileges"];
			results.ClientPrivileges = new List<ClientPrivilege>(
				System.Linq.Enumerable.Select(list, o => (ClientPrivilege)Convert.ToInt64(o["ID"]))
			);
			list = (ElementList)permElement["ConfigurationRights"];
			results.ConfigurationRights = new List<ConfigurationRight>(
				System.Linq.Enumerable.Select(list, o => (ConfigurationRight)Convert.ToInt64(o["ID"]))
			);

			return results;
		}

		/// <summary>
		/// Asks for all items of the given types in one begin/end request, then downloads the
		/// returned Package file and parses it into one RepositoryItemDataList per type; the
		/// HashSet means each type is sent once.
		/// </summary>
		public async Task<GetRepositoryContentsResults> GetRepositoryItemsAsync(HashSet<RepositoryItemType> itemTypeList, CancellationToken cancellation, IProgress<Common.Core.Repository.RepositoryProgressInfo> progress)
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\GetRepositoryItems";
			ElementList array = new ElementList("ItemType");
			foreach (RepositoryItemType itemType in itemTypeList)
			{
				Element e = new Element();
				// Each type travels as its numeric value in a long, one Element per type under the
				// ItemTypeList parameter.
				e["ItemType"] = (long)itemType;
				array.AddFast(e);
			}
			request.AddParameter("ItemTypeList", array);

			Progress<Element> progressElement = null;
			if (progress != null)
			{
				// Progress<Element> posts each report to the synchronization context that was
				// current when it was constructed, where it is wrapped in RepositoryProgressInfo
				// for the caller.
				progressElement = new Progress<Element>(ele => {
					if (progressElement != null)
						progress.Report(new RepositoryProgressInfo(ele));
				});
			}
			Response response = await ExecuteBeginEndRequestAsync(request, cancellation, progressElement).ConfigureAwait(false);

			GetRepositoryContentsResults result = new GetRepositoryContentsResults();

			//The Package response parameter now must be
			//downloaded separately in a stream
			StreamedFile sf = (StreamedFile)response.GetStreamedFile("Package");
			// Announces the download phase with 0 of sf.Length bytes before the first chunk
			// arrives.
			if (progress != null)
				progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, 0, sf.Length));

			TemporaryFile tempFile = null;
			try
			{
				tempFile = TemporaryFile.Generate();
				Stream ms = tempFile.Open();
				// Throwing from the chunk callback stops the transfer at the next chunk; otherwise
				// the running byte total is reported against the file length.
				await DownloadFileAsync(sf, ms, a => {
					cancellation.ThrowIfCancellationRequested();
					if (progress != null)
						progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, (long)a.TotalBytes, sf.Length));
				}).ConfigureAwait(false);
				// Checked again after the transfer, since cancellation may arrive after the last
				// chunk callback.
				cancellation.ThrowIfCancellationRequested();

				// The download leaves the position at the end of the data, so the stream is
				// rewound before decompressing.
				ms.Seek(0, SeekOrigin.Begin);
				// Disposing the GZipStream also disposes ms, because it is created without
				// leaveOpen.
				using (GZipStream zippedStream = new GZipStream(ms, CompressionMode.Decompress))
				{
					XmlPackageReader reader = new XmlPackageReader();
					reader.Read(zippedStream);
					result.RepositoryItemDatas = reader.GetRepositoryItemDatas();
				}
				// On success the temporary file is released here; on any failure the catch
				// releases it and rethrows the original exception.
				tempFile.Dispose();
			}
			catch (Exception)
			{
				tempFile?.Dispose();
				throw;
			}
			
			return result;
		}

		/// <summary>
		/// Works like GetRepositoryItemsAsync but downloads two files from one response, Package
		/// for items and RelationshipPackage for relationships, each through its own temporary file
		/// and reader.
		/// </summary>
		public async Task<GetRelatedOnDemandItemsResults> GetRelatedOnDemandItemsAsync(IEnumerable<ItemID> relatedToItemList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\GetRelatedOnDemandItems";
			ElementList array = new ElementList("RelatedToItemID");
			foreach (ItemID e in relatedToItemList)
				array.AddFast(e.ToElement());
			request.AddParameter("RelatedToItemIDList", array);

			Progress<Element> progressElement = null;
			if (progress != null)
			{
				progressElement = new Progress<Element>(ele => {
					if (progressElement != null)
						progress.Report(new RepositoryProgressInfo(ele));
				});
			}
			Response response = await ExecuteBeginEndRequestAsync(request, cancellation, progressElement).ConfigureAwait(false);

			GetRelatedOnDemandItemsResults result = new GetRelatedOnDemandItemsResults();

			//The Package response parameter now must be
			//downloaded separately in a stream
			StreamedFile sf = (StreamedFile)response.GetStreamedFile("Package");
			if (progress != null)
				progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, 0, sf.Length));

			TemporaryFile tempFile = null;
			Stream ms;
			try
			{
				tempFile = TemporaryFile.Generate();
				ms = tempFile.Open();
				await DownloadFileAsync(sf, ms, a => {
					cancellation.ThrowIfCancellationRequested();
					if (progress != null)
						progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, (long)a.TotalBytes, sf.Length));
				}).ConfigureAwait(false);
				cancellation.ThrowIfCancellationRequested();

				ms.Seek(0, SeekOrigin.Begin);
				using (GZipStream zippedStream = new GZipStream(ms, CompressionMode.Decompress))
				{
					XmlPackageReader reader = new XmlPackageReader();
					reader.Read(zippedStream);
					result.RepositoryItemDatas = reader.GetRepositoryItemDatas();
				}
				tempFile.Dispose();
			}
			catch (Exception)
			{
				tempFile?.Dispose();
				throw;
			}

			//now must download the relationships package
			sf = (StreamedFile)response.GetStreamedFile("RelationshipPackage");
			// The progress count restarts at 0 for the second file, so the caller sees two
			// download phases.
			if (progress != null)
				progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, 0, sf.Length));

			// Cleared before the second attempt so that a failure here does not dispose the first
			// temporary file a second time.
			tempFile = null;
			try
			{
				tempFile = TemporaryFile.Generate();
				ms = tempFile.Open();
				await DownloadFileAsync(sf, ms, a => { 
					cancellation.ThrowIfCancellationRequested();
					if (progress != null)
						progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Downloading, (long)a.TotalBytes, sf.Length));
				}).ConfigureAwait(false);
				cancellation.ThrowIfCancellationRequested();

				ms.Seek(0, SeekOrigin.Begin);
				using (GZipStream zippedStream = new GZipStream(ms, CompressionMode.Decompress))
				{
					XmlRelationshipPackageReader reader = new XmlRelationshipPackageReader();
					reader.Read(zippedStream);
					result.RelationshipsItemDatas = reader.GetRepositoryItemDatas();
				}
				tempFile.Dispose();
			}
			catch (Exception)
			{
				tempFile?.Dispose();
				throw;
			}

			return result;
		}

		/// <summary>
		/// Goes to the Utility provider rather than the default and blocks the caller; the response
		/// is not read.
		/// </summary>
		public void PingAppServer()
		{
			Request request = new Request();
			request.ServiceProvider = "Utility";
			request.Name = "Ping";
			ExecuteRequest(request);
		}

		/// <summary>
		/// Order matters: BeginUploadFile registers the StreamedFile, UploadFileAsync then sends
		/// its bytes, and only after that does ArchiveConfigurationReport refer to the same file
		/// along with its metadata.
		/// </summary>
		public async Task ArchiveConfigurationReportAsync(FileTypes fileType, string fileExtension, System.IO.Stream contents, string description)
		{
			StreamedFile sf = new StreamedFile(contents);
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\BeginUploadFile";
			request.AddParameter("file", sf);
			await ExecuteServiceRequestAsync(request).ConfigureAwait(false);

			// UploadFileAsync works synchronously, so the contents are fully sent before the
			// archive request is built.
			await UploadFileAsync(sf, contents, null).ConfigureAwait(false);

			request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Workflow\\ArchiveConfigurationReport";
			request.AddParameter("fileTypeID", (long)fileType);
			request.AddParameter("description", description);
			request.AddParameter("file", sf);
			request.AddParameter("extension", fileExtension);
			await ExecuteServiceRequestAsync(request).ConfigureAwait(false);
		}

		public Task ResetAppServerCacheAsync()
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\ResetAppServerCache";
			return ExecuteServiceRequestAsync(request);
		}
		
		/// <summary>
		/// Uses a begin/end request without cancellation or progress and returns the ID of each
		/// entry in the codes list as a long.
		/// </summary>
		public async Task<IEnumerable<long>> GetProductCodesAsync()
		{
			Request request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\GetProductCodes";
			ElementList codes = (ElementList)(await ExecuteBeginEndRequestAsync(request, CancellationToken.None, null).ConfigureAwait(false)).Parameters.AccessList("codes");
			var results = new List<long>();
			foreach (Element code in codes)
				results.Add(Convert.ToInt64(code["ID"]));
			return results;
		}

		/// <summary>
		/// Uploads every blob first, then sends the commands XML with the blob file IDs, and
		/// unpacks the save results: validation errors, reassigned IDs and style IDs, last-modified
		/// data, an optional refreshed package, and task configurations.
		/// </summary>
		public async Task<SaveRepositoryResults> SaveRepositoryAsync(SaveCommandsInfo saveCommandsInfo, Version studioVersion, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			ElementList blobElementList = new ElementList("Blob");

			// Each blob key makes a registration call and a blocking upload, so two keys produce
			// two BeginUploadFile calls and a Blobs list with two Key/FileId entries.
			foreach (string blobKey in saveCommandsInfo.BlobKeys)
			{
				StreamedFile blobsf = new StreamedFile(saveCommandsInfo.GetBlobStream(blobKey));
				Request blobSFCreateRequest = new Request();
				blobSFCreateRequest.ServiceProvider = SERVICE_PROVIDER;
				blobSFCreateRequest.Name = "Repository\\BeginUploadFile";
				blobSFCreateRequest.AddParameter("file", blobsf);
				await ExecuteServiceRequestAsync(blobSFCreateRequest).ConfigureAwait(false);

				await UploadFileAsync(blobsf, blobsf.Stream, null).ConfigureAwait(false);

				Element blobElement = new Element();
				blobElement["Key"] = blobKey;
				// FileId is the id of the uploaded stream, which is how the save request finds the
				// blob under its Key.
				blobElement["FileId"] = blobsf.Id;
				blobElementList.AddFast(blobElement);
			}

			//this must happen after the blobs are uploaded
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\SaveRepository";
			request.AddParameter("ClientVersion", studioVersion.ToString());
			request.AddParameter("Blobs", blobElementList);
			request.AddParameter("Commands", saveCommandsInfo.CommandsXml);

			Progress<Element> progressElement = null;
			if (progress != null)
			{
				progressElement = new Progress<Element>(ele => {
					if (progressElement != null)
						progress.Report(new RepositoryProgressInfo(ele));
				});
			}
			ConfigurationLog.Write("Executing request on application server");
			Response response = await ExecuteBeginEndRequestAsync(request, cancellation, progressElement).ConfigureAwait(false);

			var results = new SaveRepositoryResults();
			Element saveResults = (Element)response.Parameters.AccessElement("Results");

			ElementList validationErrorElementList = saveResults["ValidationErrors"] as ElementList;
			// The soft cast leaves ValidationErrors unset when the list is missing or empty; the
			// three lists after it are cast directly.
			if (validationErrorElementList != null && validationErrorElementList.Count > 0)
				results.ValidationErrors = new CommandValidationResults(validationErrorElementList);

			ElementList allocatedIDElementList = (ElementList)saveResults["AllocatedIDs"];
			foreach (Element e in allocatedIDElementList)
			{
				results.AllocatedIDs.Add(new SaveRepositoryResults.AllocatedIDInfo
				{
					Type = (RepositoryItemType)Convert.ToInt64(e["Type"]),
					OldID = Convert.ToInt64(e["OldID"]),
					NewID = Convert.ToInt64(e["NewID"]),
					ScopeID = Convert.ToInt64(e["ScopedID"]),
				});
			}

			ElementList allocatedStyleIDElementList = (ElementList)saveResults["AllocatedStyleIDs"];
			foreach (Element e in allocatedStyleIDElementList)
			{
				results.AllocatedGraphicalStyleIDs.Add(new SaveRepositoryResults.AllocatedGraphicalStyleIDInfo
				{
					Type = (RepositoryItemType)Convert.ToInt64(e["Type"]),
					ID = Convert.ToInt64(e["ID"]),
					StyleID = Convert.ToInt64(e["StyleID"]),
				});
			}

			ElementList allocatedLifeCycleShapeStyleIDElementList = (ElementList)saveResults["AllocatedLifeCycleShapeStyleIDs"];
			foreach (Element e in allocatedLifeCycleShapeStyleIDElementList)
			{
				results.AllocatedLifeCycleShapeStyleIDs.Add(new SaveRepositoryResults.AllocatedLifeCycleShapeStyleIDInfo
				{
					LifeCycleID = Convert.ToInt64(e["LifeCycleID"]),
					ShapeID = Convert.ToInt64(e["ShapeID"]),
					StyleID = Convert.ToInt64(e["StyleID"]),
				});
			}

			// Groups last-modified entries first by item type and then by item ID, creating a
			// type's inner dictionary the first time that type appears.
			ElementList lastModifiedInfoElementList = (ElementList)saveResults["LastModifiedInfo"];
			foreach (Element e in lastModifiedInfoElementList)
			{
				RepositoryItemType type = (RepositoryItemType)Convert.ToInt64(e["Type"]);
				Dictionary<long, RepositoryItemLastModifiedInfo> items;
				if (!results.LastModifiedItemInfo.TryGetValue(type, out items))
				{
					items = new Dictionary<long, RepositoryItemLastModifiedInfo>();
					results.LastModifiedItemInfo.Add(type, items);
				}

				ElementList eList = (ElementList)e["IDList"];
				foreach (Element element in eList)
				{
					Element data = (Element)element["Data"];
					var rilm = new RepositoryItemLastModifiedInfo(type, data);
					// Dictionary.Add throws ArgumentException if one type lists the same ID twice,
					// which fails the whole save result.
					items.Add(rilm.ID, rilm);
				}
			}

			//Refresh the client's items now retrieves all
			//items from the server instead of the command list.
			//This allow cascading changes to get incorporated
			//into the client ItemProperty objects.
			StreamedFile refreshedSF = (StreamedFile)response.GetStreamedFile("Package");
			// The refreshed package is optional; when it is absent RefreshClientItemDatas stays
			// unset.
			if (refreshedSF != null)
			{
				ConfigurationLog.Write("Downloading refreshed repository items... (length {0})", refreshedSF.Length);
				TemporaryFile tempFile = null;
				try
				{
					tempFile = TemporaryFile.Generate();
					Stream ms = tempFile.Open();
					// Only cancellation is checked here; no download progress is reported during
					// this transfer.
					await DownloadFileAsync(refreshedSF, ms, a => {
						cancellation.ThrowIfCancellationRequested();
					});
					cancellation.ThrowIfCancellationRequested();

					ConfigurationLog.Write("Stream size is {0}", ms.Length);
					ms.Seek(0, SeekOrigin.Begin);
					using (GZipStream zippedStream = new GZipStream(ms, CompressionMode.Decompress))
					{
						XmlPackageReader reader = new XmlPackageReader();
						reader.Read(zippedStream);
						results.RefreshClientItemDatas = reader.GetRepositoryItemDatas();
					}
					tempFile.Dispose();
				}
				catch (Exception)
				{
					tempFile?.Dispose();
					throw;
				}
			}

			// Without a repository no task configurations are read and TasksToRefreshConfiguration
			// stays unset.
			if (_repository != null)
			{
				var taskConfigsElementList = (ElementList)response.Parameters.AccessList("TaskConfiguration");

				results.TasksToRefreshConfiguration = new Dictionary<ItemID, ITaskConfiguration>();
				foreach (Element taskConfigsElement in taskConfigsElementList)
				{
					ItemID itemID = new ItemID((Element)taskConfigsElement["ID"]);
					// The factory passed in turns an element into a PortfolioRelation bound to
					// _repository, blocking on the async creation with no cancellation.
					ITaskConfiguration config = new Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationImpl(
						(Element)taskConfigsElement["Config"],
						ele => Meldanix.Common.Core.OnBaseStudio.AsyncUtils.RunSynchronously(() => Meldanix.Configuration.Repository.Items.PortfolioRelation.CreateFromElementAsync(_repository, (Element)ele, CancellationToken.None))
					);

					// Indexer assignment, so a repeated ItemID keeps the last configuration
					// instead of throwing.
					results.TasksToRefreshConfiguration[itemID] = config;
				}
			}
			
			return results;
		}

		/// <summary>
		/// Returns the raw objects list; interpreting its entries is left to the caller, which can
		/// pass a selection back to RemoveServerLocksAsync.
		/// </summary>
		public async Task<ElementList> GetServerLocksAsync()
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\GetLockedObjects";
			return (ElementList)(await ExecuteBeginEndRequestAsync(request, CancellationToken.None, null)).Parameters.AccessList("objects");
		}

		/// <summary>
		/// Returns true whenever the awaited request completes; the response content is not read.
		/// </summary>
		public async Task<bool> RemoveServerLocksAsync(ElementList lockElementList)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "Repository\\RemoveLocks";
			request.AddParameter("selection", lockElementList);
			await ExecuteBeginEndRequestAsync(request, CancellationToken.None, null).ConfigureAwait(false);
			return true;
		}
		
		/// <summary>
		/// Duplicate IDs are dropped before the request, for example 5, 3, 5 sends two IDs joined
		/// by a comma. Only one image request runs at a time through _semaphoreLock. Any failure,
		/// including a bad base64 value or a repeated ID in the reply, is swallowed and returns
		/// what was collected so far, possibly nothing.
		/// </summary>
		public async Task<Dictionary<long, byte[]>> GetImagesAsync(IEnumerable<long> imageIDList)
		{
			HashSet<long> imageIDHashSet = new HashSet<long>(imageIDList);
			StringBuilder sb = new StringBuilder();
			foreach (long id in imageIDHashSet)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(id);
			}
			var result = new Dictionary<long, byte[]>();
			try
			{
				var request = new Request();
				request.Name = "Repository\\GetBitmapIconImages";
				request.ServiceProvider = SERVICE_PROVIDER;
				request.AddParameter("ids", sb.ToString());

				Response response;
				try
				{
					await _semaphoreLock.WaitAsync();
					response = await ExecuteRequestAsync(request);
				}
				finally
				{
					_semaphoreLock.Release();
				}

				// Failures reported by Validate also land in the empty catch below.
				response.Validate();
				foreach (Element e in (ElementList)response.Parameters.AccessList("images"))
				{
					long id = Convert.ToInt64(e["ID"]);
					string base64 = Convert.ToString(e["Image"]);
					// A blank Image value is stored as a null entry, so the key is present with no
					// bytes.
					byte[] data = String.IsNullOrWhiteSpace(base64) ? null : Convert.FromBase64String(base64);
					result.Add(id, data);
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Blocking twin of GetImagesAsync with the same de-duplication and error swallowing, but
		/// it does not take _semaphoreLock.
		/// </summary>
		public Dictionary<long, byte[]> GetImages(IEnumerable<long> imageIDList)
		{
			HashSet<long> imageIDHashSet = new HashSet<long>(imageIDList);
			StringBuilder sb = new StringBuilder();
			foreach (long id in imageIDHashSet)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(id);
			}
			var result = new Dictionary<long, byte[]>();
			try
			{
				var request = new Request();
				request.Name = "Repository\\GetBitmapIconImages";
				request.ServiceProvider = SERVICE_PROVIDER;
				request.AddParameter("ids", sb.ToString());

				Response response = ExecuteRequest(request);
				response.Validate();
				foreach (Element e in (ElementList)response.Parameters.AccessList("images"))
				{
					long id = Convert.ToInt64(e["ID"]);
					string base64 = Convert.ToString(e["Image"]);
					byte[] data = String.IsNullOrWhiteSpace(base64) ? null : Convert.FromBase64String(base64);
					result.Add(id, data);
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// No service provider is set here, so ExecuteRequestAsync fills in the default; one
		/// RepositoryItemDocumentation is built per entry of the List parameter.
		/// </summary>
		public async Task<IEnumerable<RepositoryItemDocumentation>> GetItemDocumentationAsync(IEnumerable<ItemID> idList)
		{
			var request = new Request();
			request.Name = "Repository\\GetItemDocumentation";
			var idElementList = new ElementList("ID");
			foreach (ItemID id in idList)
				idElementList.AddFast(id.ToElement());
			request.AddParameter("IDList", idElementList);
			ElementList array = (ElementList)(await ExecuteRequestAsync(request).ConfigureAwait(false)).Parameters.AccessList("List");
			var result = new List<RepositoryItemDocumentation>(array.Count);
			foreach (Element e in array)
			{
				result.Add(new RepositoryItemDocumentation(e));
			}
			return result;
		}

		/// <summary>
		/// The download process is disposed once the download completes, before the returned task
		/// completes. Callers await the task and then read the stream. The buffer is 100 KB
		/// (1024 * 100 bytes), and exceptions raised during streaming are logged rather than
		/// rethrown here.
		/// </summary>
		public async Task DownloadFileAsync(StreamedFile sf, Stream stream, FileDownloadProcess.FileDownloadProcessProgressHandler progress)
		{
			using (FileDownloadProcess d = new FileDownloadProcess(sf.Id, stream, new byte[1024 * 100], false, (object s, FileStreamExceptionArgs a) =>
			{
				ConfigurationLog.Write(a.Exception);
			}))
			{
				// The handler is attached before the process runs so the first chunk is reported
				// too.
				if (progress != null)
					d.FileDownloadProgress += progress;

				await ExecuteProcessAsync(d).ConfigureAwait(false);
			}
		}
		
		// WARNING: Blocks until file upload is complete
		public Task UploadFileAsync(StreamedFile sf, Stream stream, ProgressChangedDelegate progress)
		{
			// Uses a 10 KB buffer (1024 * 10 bytes) and runs on the calling thread with the
			// connection's client and session; the returned task is already complete.
			using (FileUploadProgressProcess u = new FileUploadProgressProcess(sf.Id, stream, new byte[1024 * 10], progress))
			{
				u.Process(_connection.ServiceClient, _connection.SessionID);
			}
			return Task.FromResult(true);
		}
		#endregion IServerMethods

		#region helper methods

		/// <summary>
		/// Supplies the repository that the reconnect handler and SaveRepositoryAsync use; it can
		/// be called before or after ConnectAsync.
		/// </summary>
		internal void SetRepository(Repository repository)
		{
			_repository = repository;
		}

		/// <summary>
		/// Finds the type's non-public instance constructor taking (AppServerConnection,
		/// ServerMethodsImpl) and passes it the current connection and this object. The result is
		/// cached, so the instance keeps the connection that was current when it was built. Every
		/// failure, including a missing constructor, is rethrown wrapped with the type's full name.
		/// </summary>
		private Tservermethods GetServerMethodsImpl<Tservermethods>() where Tservermethods : class
		{
			Type tservermethods = typeof(Tservermethods);
			try
			{
				object o;
				if (!_type2ServiceMethodsImpl.TryGetValue(tservermethods, out o))
				{
					lock (_lock)
					{
						// Checked again inside the lock because another thread may have added the
						// instance between the first lookup and acquiring the lock.
						if (!_type2ServiceMethodsImpl.TryGetValue(tservermethods, out o))
						{
							ConstructorInfo constructor = tservermethods.GetConstructor(
								BindingFlags.Instance | BindingFlags.NonPublic, null,
								new[] { typeof(AppServerConnection), typeof(ServerMethodsImpl) },
								null);
							if (constructor == null)
								throw new Exception("Unable to find constructor");

							o = constructor.Invoke(new object[] {
								_connection, this
							});

							_type2ServiceMethodsImpl.Add(tservermethods, o);
						}
					}
				}
				return (o as Tservermethods);
			}
			catch (Exception e)
			{
				throw new Exception("Unable to create server methods implementation for " + tservermethods.FullName, e);
			}
		}

		/// <summary>
		/// The returned task is the request itself; uploads for the given files run in a
		/// continuation after it completes or is cancelled (NotOnFaulted), so awaiting the result
		/// does not wait for them.
		/// </summary>
		internal Task<Response> ExecuteServiceRequestAsync(Request request, params StreamedFile[] uploadFiles)
		{
			if (String.IsNullOrWhiteSpace(request.ServiceProvider))
				request.ServiceProvider = SERVICE_PROVIDER;

			Task<Response> t = _connection.ExecuteRequestAsync(request);

			if (uploadFiles.Length > 0)
			{
				//use a continuewith to start the upload it after the service
				//request has created the temp record
				t.ContinueWith(task =>
				{
					foreach (StreamedFile sf in uploadFiles)
					{
						using (FileUploadProgressProcess u = new FileUploadProgressProcess(sf.Id, sf.Stream, new byte[1024 * 10], null))
						{
							u.Process(_connection.ServiceClient, _connection.SessionID);
						}
					}
				}, CancellationToken.None, TaskContinuationOptions.NotOnFaulted, TaskScheduler.Default);
			}
			return t;
		}

		/// <summary>
		/// Unlike ExecuteServiceRequestAsync, the uploads run one after another before the response
		/// is returned, so awaiting this covers them.
		/// </summary>
		async internal Task<Response> ExecuteLongRunningServiceRequestAsync(Request request, params StreamedFile[] uploadFiles)
		{
			if (String.IsNullOrWhiteSpace(request.ServiceProvider))
				request.ServiceProvider = SERVICE_PROVIDER;

			//use an async version of the service request call
			Response response = await _connection.ExecuteLongRunningRequestAsync(request).ConfigureAwait(false);

			if (uploadFiles.Length > 0)
			{
				foreach (StreamedFile sf in uploadFiles)
				{
					using (FileUploadProgressProcess u = new FileUploadProgressProcess(sf.Id, sf.Stream, new byte[1024 * 10], null))
					{
						u.Process(_connection.ServiceClient, _connection.SessionID);
					}
				}
			}

			return response;
		}

		/// <summary>
		/// The only helper that forwards cancellation and intermediate progress elements; the
		/// repository and generator calls use it for their long server operations.
		/// </summary>
		internal Task<Response> ExecuteBeginEndRequestAsync(Request request, CancellationToken cancellation, IProgress<Element> progress = null)
		{
			if (String.IsNullOrWhiteSpace(request.ServiceProvider))
				request.ServiceProvider = SERVICE_PROVIDER;

			return _connection.ExecuteBeginEndRequestAsync(request, cancellation, progress);
			
		}

		/// <summary>
		/// Plain pass-through; DownloadFileAsync uses it to run its download process on the
		/// connection.
		/// </summary>
		internal Task<ClientProcess> ExecuteProcessAsync(ClientProcess process)
		{ return _connection.ExecuteProcessAsync(process); }

		internal Response ExecuteRequest(Request request)
		{
			if (String.IsNullOrWhiteSpace(request.ServiceProvider))
				request.ServiceProvider = SERVICE_PROVIDER;

			return _connection.ExecuteRequest(request);
		}

		internal Task<Response> ExecuteRequestAsync(Request request)
		{
			if (String.IsNullOrWhiteSpace(request.ServiceProvider))
				request.ServiceProvider = SERVICE_PROVIDER;

			return _connection.ExecuteRequestAsync(request);
		}

		/// <summary>
		/// Hands out the connection's client and session for callers that drive their own
		/// transfers, as UploadFileAsync does.
		/// </summary>
		public void GetServiceClientAndSessionId(out Meldanix.Public.IServiceClient serviceClient, out string sessionID)
		{
			serviceClient = _connection.ServiceClient;
			sessionID = _connection.SessionID;
		}
		#endregion helper methods


		#region IDeprecated

		/// <summary>
		/// Returns one DocumentIDAndNameData per entry of the List parameter; the flag is sent as
		/// LargeIcons.
		/// </summary>
		public async Task<IEnumerable<DocumentIDAndNameData>> GetIconsInformationAsync(bool largeIcons, CancellationToken cancellation)
		{
			var request = new Request();
			request.Name = "Repository\\GetIconsInformation";
			request.AddParameter("LargeIcons", largeIcons);
			ElementList array = (ElementList)(await ExecuteBeginEndRequestAsync(request, cancellation, null).ConfigureAwait(false)).Parameters.AccessList("List");
			var result = new List<DocumentIDAndNameData>();
			foreach (Element e in array)
				result.Add(new DocumentIDAndNameData(e));
			return result;
		}

		/// <summary>
		/// Downloads one Package file and parses it with the relationship reader, yielding a
		/// separate list for each relationship element; only cancellation is checked during the
		/// transfer.
		/// </summary>
		public async Task<IEnumerable<RepositoryRelationshipItemDataList>> GetRelationshipsAsync(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			Request request = new Request();
			request.Name = "Repository\\GetRelationships";
			ElementList array = new ElementList("Rel");
			foreach (RepositoryItemType2RelationshipKeyPair itemType2RelationshipKeyPair in parent2RelKeyList)
				array.AddFast(itemType2RelationshipKeyPair.ToElement());
			request.AddParameter("Relationships", array);

			Progress<Element> progressElement = null;
			if (progress != null)
			{
				progressElement = new Progress<Element>(ele => {
					if (progressElement != null)
						progress.Report(new RepositoryProgressInfo(ele));
				});
			}
			Response response = await ExecuteBeginEndRequestAsync(request, cancellation, progressElement).ConfigureAwait(false);

			StreamedFile sf = (StreamedFile)response.GetStreamedFile("Package");
			// Starts as an empty list and is replaced by the reader's list after a successful
			// parse.
			IReadOnlyList<RepositoryRelationshipItemDataList> results = new List<RepositoryRelationshipItemDataList>();

			TemporaryFile tempFile = null;
			try
			{
				tempFile = TemporaryFile.Generate();
				Stream ms = tempFile.Open();
				await DownloadFileAsync(sf, ms, a => {
					cancellation.ThrowIfCancellationRequested();
				}).ConfigureAwait(false);
				cancellation.ThrowIfCancellationRequested();

				ms.Seek(0, SeekOrigin.Begin);
				using (GZipStream zippedStream = new GZipStream(ms, CompressionMode.Decompress))
				{
					XmlRelationshipPackageReader reader = new XmlRelationshipPackageReader();
					reader.Read(zippedStream);
					results = reader.GetRepositoryItemDatas();
				}
				tempFile.Dispose();
			}
			catch (Exception)
			{
				tempFile?.Dispose();
				throw;
			}
			
			return results;
		}

		/// <summary>
		/// Takes no input and maps each entry of the List parameter to a DocumentIDAndNameData.
		/// </summary>
		public async Task<IEnumerable<DocumentIDAndNameData>> GetHTMLFormTemplatesAsync(CancellationToken cancellation)
		{
			var request = new Request();
			request.Name = "Repository\\GetHTMLFormTemplates";
			ElementList list = (ElementList)(await ExecuteBeginEndRequestAsync(request, cancellation, null).ConfigureAwait(false)).Parameters.AccessList("List");
			var results = new List<DocumentIDAndNameData>();
			foreach (Element e in list)
				results.Add(new DocumentIDAndNameData(e));
			return results;
		}
	
		/// <summary>
		/// Uses the ItemGeneratorSOA request family and returns the raw objects list.
		/// </summary>
		public async Task<ElementList> GetGeneratorBatchesAsync()
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\GetGeneratorBatches";
			return (ElementList)(await ExecuteBeginEndRequestAsync(request, CancellationToken.None, null).ConfigureAwait(false)).Parameters.AccessList("objects");
		}

		/// <summary>
		/// progress must not be null: the callback reports to it without a check, unlike the
		/// repository methods. The boolean Results value of the response is returned.
		/// </summary>
		public async Task<bool> ExecuteGeneratorAsync(
			long id,
			CancellationToken cancellation,
			IProgress<ItemGeneratorExecuteProgressInfo> progress)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\ExecuteItemGenerator";
			request.AddParameter("GeneratorID", id);
			Response response = await ExecuteBeginEndRequestAsync(
				request,
				cancellation,
				new Progress<Element>(ele => { progress.Report(new ItemGeneratorExecuteProgressInfo(ele)); })).ConfigureAwait(false);
			return Convert.ToBoolean(response["Results"]);
		}

		/// <summary>
		/// Same as ExecuteGeneratorAsync but runs a generator set; the ID is still sent under
		/// GeneratorID.
		/// </summary>
		public async Task<bool> ExecuteGeneratorSetAsync(
			long id,
			CancellationToken cancellation,
			IProgress<ItemGeneratorExecuteProgressInfo> progress)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\ExecuteItemGeneratorSet";
			request.AddParameter("GeneratorID", id);
			Response response = await ExecuteBeginEndRequestAsync(
				request,
				cancellation,
				new Progress<Element>(ele => { progress.Report(new ItemGeneratorExecuteProgressInfo(ele)); })).ConfigureAwait(false);
			return Convert.ToBoolean(response["Results"]);
		}

		/// <summary>
		/// Returns true whenever the request completes; the response is not read.
		/// </summary>
		public async Task<bool> RemoveServerGeneratorBatchAsync(long batchID)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\RemoveBatch";
			request.AddParameter("batchID", batchID);
			await ExecuteBeginEndRequestAsync(request, CancellationToken.None, null).ConfigureAwait(false);
			return true;
		}

		/// <summary>
		/// Calls the connection directly rather than a helper, so the provider is set explicitly;
		/// the answer is read from the lower-case result key.
		/// </summary>
		public bool BatchExistsForGenerator(long generatorID)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\BatchExistsForGenerator";
			request.AddParameter("generatorID", generatorID);
			Response response = _connection.ExecuteRequest(request);
			return Convert.ToBoolean(response["result"]);
		}

		/// <summary>
		/// Same pattern as BatchExistsForGenerator, keyed by generatorSetID.
		/// </summary>
		public bool BatchExistsForGeneratorSet(long generatorSetID)
		{
			var request = new Request();
			request.ServiceProvider = SERVICE_PROVIDER;
			request.Name = "ItemGeneratorSOA\\BatchExistsForGeneratorSet";
			request.AddParameter("generatorSetID", generatorSetID);
			Response response = _connection.ExecuteRequest(request);
			return Convert.ToBoolean(response["result"]);
		}
		#endregion IDeprecated

		#region Blocking forms
		// Each blocking member waits on its async form.

		public PreInitialConnectData OnPreInitialConnect(Version clientVersion)
		{
			// GetResult rethrows the task's exception itself rather than wrapping it in an
			// AggregateException; the other blocking members behave the same way.
			return OnPreInitialConnectAsync(clientVersion).GetAwaiter().GetResult();
		}

		public OnInitialConnectResult OnInitialConnect(Version clientVersion)
		{
			return OnInitialConnectAsync(clientVersion).GetAwaiter().GetResult();
		}

		public void ArchiveConfigurationReport(FileTypes fileType, string fileExtension, System.IO.Stream contents, string description)
		{
			ArchiveConfigurationReportAsync(fileType, fileExtension, contents, description).GetAwaiter().GetResult();
		}

		public void ResetAppServerCache()
		{
			ResetAppServerCacheAsync().GetAwaiter().GetResult();
		}

		public IEnumerable<RepositoryItemDocumentation> GetItemDocumentation(IEnumerable<ItemID> idList)
		{
			return GetItemDocumentationAsync(idList).GetAwaiter().GetResult();
		}

		public IEnumerable<DocumentIDAndNameData> GetIconsInformation(bool largeIcons, CancellationToken cancellation)
		{
			return GetIconsInformationAsync(largeIcons, cancellation).GetAwaiter().GetResult();
		}

		public IEnumerable<RepositoryRelationshipItemDataList> GetRelationships(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			return GetRelationshipsAsync(parent2RelKeyList, cancellation, progress).GetAwaiter().GetResult();
		}

		public IEnumerable<DocumentIDAndNameData> GetHTMLFormTemplates(CancellationToken cancellation)
		{
			return GetHTMLFormTemplatesAsync(cancellation).GetAwaiter().GetResult();
		}
		#endregion Blocking forms

		#region IDisposable

		/// <summary>
		/// Standard dispose pattern: releases managed state once and suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path releases the connection; _isDisposed is set either way so later
		/// calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					_connection.Dispose();
				}

				_isDisposed = true;
			}
		}

		#endregion IDisposable

		#endregion public members

		/// <summary>
		/// Parses a Package document whose children are named after RepositoryItemType members,
		/// each holding item data entries. Entries for the same type are merged into one list, and
		/// children with unknown names are skipped. The dictionary it returns is its own live
		/// collection.
		/// </summary>
		private class XmlPackageReader
		{
			public const string XML_PACKAGE = "Package";

			private readonly Dictionary<RepositoryItemType, RepositoryItemDataList> _itemType2ItemDataList = new Dictionary<RepositoryItemType, RepositoryItemDataList>();

			public XmlPackageReader() { }

			public IEnumerable<RepositoryItemType> ItemTypes
			{ get { return _itemType2ItemDataList.Keys; } }

			public IDictionary<RepositoryItemType, RepositoryItemDataList> GetRepositoryItemDatas()
			{ return _itemType2ItemDataList; }

			public void Read(Stream stream)
			{
				// CloseInput is false, so disposing the XmlReader leaves the decompression stream
				// to its own using block; CheckCharacters is false, so characters outside XML's
				// allowed range do not stop the parse.
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				settings.CloseInput = false;
				settings.CheckCharacters = false;
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					Read(reader);
				}
			}

			/// <summary>
			/// Works both on a fresh reader and on one already positioned: it first moves past the
			/// start state and any XML declaration, then requires the root to be named Package,
			/// compared case-sensitively.
			/// </summary>
			public void Read(XmlReader xmlReader)
			{
				if (xmlReader.NodeType == XmlNodeType.None)
					xmlReader.Read();

				while (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
					xmlReader.Read();

				if (!String.Equals(xmlReader.Name, XML_PACKAGE, StringComparison.Ordinal))
					throw new Exception("Unexpected xml element " + xmlReader.Name);

				if (!xmlReader.IsEndElement(XML_PACKAGE))
				{
					xmlReader.Read();
					while (!xmlReader.IsEndElement(XML_PACKAGE))
					{
						string itemName = xmlReader.Name;

						RepositoryItemType itemType;
						// The element name must match an enum member name exactly; an unknown name
						// is passed over with Skip, which moves past its whole subtree.
						if (Enum.TryParse(itemName, out itemType))
						{
							RepositoryItemDataList rilist;
							if (!_itemType2ItemDataList.TryGetValue(itemType, out rilist))
							{
								rilist = new RepositoryItemDataList(itemType);
								_itemType2ItemDataList.Add(itemType, rilist);
							}

							if (!xmlReader.IsEndElement(itemName))
							{
								xmlReader.Read();
								// Each RepositoryItemData construction consumes its entry from the
								// reader; this loop relies on it advancing to reach the closing
								// tag.
								while (!xmlReader.IsEndElement(itemName))
								{
									RepositoryItemData rid = new RepositoryItemData(xmlReader);
									rilist.AddItem(rid);
								}
							}

							// Moves past the type element's closing tag, or past an empty element,
							// to the next sibling.
							xmlReader.Read();
						}
						else
						{
							xmlReader.Skip();
						}
					}
				}

				// Moves past the Package closing tag so the reader is left after the document
				// root.
				xmlReader.Read();
			}
		}

		/// <summary>
		/// Parses a Package whose children name an item type and carry RelatedType and Tag
		/// attributes. Each child becomes its own list keyed by the related type and tag, so
		/// repeated elements are not merged.
		/// </summary>
		private class XmlRelationshipPackageReader
		{
			public const string XML_PACKAGE = "Package";

			private readonly List<RepositoryRelationshipItemDataList> _relationshipItemDataList = new List<RepositoryRelationshipItemDataList>();

			public XmlRelationshipPackageReader() { }

			public IReadOnlyList<RepositoryRelationshipItemDataList> GetRepositoryItemDatas()
			{ return _relationshipItemDataList; }

			public void Read(Stream stream)
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreProcessingInstructions = true;
				settings.IgnoreWhitespace = true;
				settings.CloseInput = false;
				settings.CheckCharacters = false;
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					Read(reader);
				}
			}

			public void Read(XmlReader xmlReader)
			{
				if (xmlReader.NodeType == XmlNodeType.None)
					xmlReader.Read();

				while (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
					xmlReader.Read();

				if (!String.Equals(xmlReader.Name, XML_PACKAGE, StringComparison.Ordinal))
					throw new Exception("Unexpected xml element " + xmlReader.Name);

				if (!xmlReader.IsEndElement(XML_PACKAGE))
				{
					xmlReader.Read();
					while (!xmlReader.IsEndElement(XML_PACKAGE))
					{
						string itemName = xmlReader.Name;

						RepositoryItemType thisType;
						// Placeholder value, used only after RelatedType has parsed successfully.
						RepositoryItemType relatedType = (RepositoryItemType)(-1);
						string tag = String.Empty;
						if (Enum.TryParse(itemName, out thisType))
						{
							// Captured before the attribute walk, because moving onto attributes
							// changes what the reader reports.
							bool emptyTag = xmlReader.IsEndElement(itemName);

							bool passedType = false;
							if (xmlReader.MoveToFirstAttribute())
							{
								do
								{
									if (String.Equals(xmlReader.Name, "RelatedType", StringComparison.Ordinal))
									{
										// A RelatedType the client enum does not know ends the
										// attribute walk with passedType still false, so that
										// element produces no list.
										if (!Enum.TryParse(xmlReader.Value, out relatedType))
										{ // Not supported by client, emptying out relationship
											xmlReader.Skip();
											break;
										}
										else
										{
											passedType = true;
										}
									}
									else if (String.Equals(xmlReader.Name, "Tag", StringComparison.Ordinal))
										tag = xmlReader.Value;
								} while (xmlReader.MoveToNextAttribute());
							}
							if (passedType)
							{
								// A new list is created for every element, so two elements with
								// the same type, related type and tag produce two entries.
								RepositoryRelationshipItemDataList rilist = new RepositoryRelationshipItemDataList(thisType, new RepositoryRelationshipKey(relatedType, tag));
								_relationshipItemDataList.Add(rilist);

								if (!emptyTag)
								{
									xmlReader.Read();
									while (!xmlReader.IsEndElement(itemName))
									{
										RepositoryRelationshipItemData rid = new RepositoryRelationshipItemData(xmlReader);
										rilist.AddItem(rid);
									}
								}

								// Moves past the element's closing tag, or past an empty element,
								// before the next sibling is examined.
								xmlReader.Read();
							}
						}
						else
						{
							xmlReader.Skip();
						}
					}
				}
				// Moves past the Package closing tag, matching XmlPackageReader.
				xmlReader.Read();
			}
		}
	}
}
