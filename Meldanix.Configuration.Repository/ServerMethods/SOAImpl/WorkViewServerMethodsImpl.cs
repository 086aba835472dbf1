/*
 * Turns each interface call into a named service request, sends it through the shared
 * server-methods object, and converts the reply's parameters into plain .NET values. Most methods
 * follow one shape: build a Request, set its Name (and for many a ServiceProvider), add
 * parameters, execute, then read reply keys through Convert. Long-running calls use the begin/end
 * async path with a cancellation token and a Progress bridge that turns raw Elements into status
 * text or typed progress objects. Files travel as streamed files: downloads are copied into memory
 * streams, and the one upload first sends a begin request and then pushes the bytes over the
 * connection. Apart from the two collaborators injected at construction, no state is kept between
 * calls.
 */
using System;
using System.IO;
using System.Text;
using Meldanix.Types;
using Meldanix.Public;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.WorkView;
using System.Collections;
using System.Data;
using Meldanix.Services.Client;
using Meldanix.Common.Core.WorkView.Models.FilterModels;
using Meldanix.Data;
using Meldanix.Common.Core.TaskDialog;
using System.Globalization;
using System.Threading.Tasks;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl {
	public  class WorkViewServerMethodsImpl : IWorkViewServerMethods {


		/// <summary>
		/// Read only by UploadDataToServerAsync, which needs its service client and session ID to
		/// push file bytes; every other call goes through _serverMethods.
		/// </summary>
		private Meldanix.Configuration.Repository.Server.AppServerConnection _connection;
		/// <summary>
		/// Sends every request and runs the download processes: synchronous methods use
		/// ExecuteRequest, the others its async, begin/end, long-running or process variants.
		/// </summary>
		private ServerMethodsImpl _serverMethods;

		/// <summary>
		/// Both collaborators are stored as given with no null check, so a missing one only
		/// surfaces at the first call that uses it.
		/// </summary>
		internal WorkViewServerMethodsImpl(Meldanix.Configuration.Repository.Server.AppServerConnection connection, ServerMethodsImpl serverMethods)  {
			this._connection = connection;
			this._serverMethods = serverMethods;
		}

		/// <summary>
		/// An iterator: the request is sent when enumeration starts, not when the method is called,
		/// and each fresh enumeration sends it again, so a caller needing the list twice should
		/// materialize it once. Each DataSources element yields its Name value.
		/// </summary>
		public IEnumerable<string> GetDSNs()  {
			Request request = new Request();
			request.Name = @"Repository\GetDataSourceNames";
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"DataSources"))  {
				yield return Convert.ToString(element["Name"]);
			}
		}

		/// <summary>
		/// File name and contents are sent as-is and the reply is not read, so completing
		/// ExecuteRequest is the whole result.
		/// </summary>
		public void SetWorkViewMessageTemplateContents(string fileName, string templateContents)  {
			Request request = new Request();
			request.Name = @"WorkView\SetWorkViewMessageTemplateContents";
			request.AddParameter(@"FileName", fileName);
			request.AddParameter(@"Contents", templateContents);
			this._serverMethods.ExecuteRequest(request);
		}

		/// <summary>
		/// Lazy like GetDSNs, so nothing is sent until the sequence is enumerated; each FileName is
		/// converted with the invariant culture.
		/// </summary>
		public IEnumerable<string> GetWorkViewMessageTemplateFileNames()  {
			Request request = new Request();
			request.Name = @"WorkView\GetWorkViewMessageTemplateFileNames";
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"FileNames"))  {
				yield return Convert.ToString(element[@"FileName"], System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The returned value is the IsMigrationRequired flag from the reply, converted to bool.
		/// </summary>
		public bool CheckIfTemplateSyncInFileDB()  {
			Request request = new Request();
			request.Name = @"WorkView\CheckIfTemplateSyncInFileDB";
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response.Parameters.Values[@"IsMigrationRequired"]);
		}

		/// <summary>
		/// Lazy iterator yielding one string per element of the Servers list.
		/// </summary>
		public IEnumerable<string> GetWorkViewLinkedServers()  {
			Request request = new Request();
			request.Name = @"WorkView\GetWorkViewLinkedServers";
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"Servers"))  {
				yield return Convert.ToString(element[@"Name"]);
			}
		}

		/// <summary>
		/// Each id becomes its own Element holding a classID value, so {3, 9} is sent as a
		/// two-element ClassIDList and an empty sequence sends an empty list; the single ClassID
		/// value in the reply comes back as a long.
		/// </summary>
		public long IsClassObjectsExist(IEnumerable<long> classIds)  {
			Request request = new Request();
			request.Name = @"WorkView\IsClassObjectsExist";
			ElementList list = new ElementList();
			foreach (long classId in classIds)  {
				Element element = new Element();
				element[@"classID"] = classId;
				list.Add(element);
			}
			request.AddParameter(@"ClassIDList", list);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToInt64(response[@"ClassID"]);
		}

		/// <summary>
		/// Serializes the filter objects into an XML string, sends it with the deleted-only flag
		/// and the result limit, and rebuilds the compressed model from the FilterResults element
		/// of the reply.
		/// </summary>
		public CompressedFilterModel GetFilterPreviewResults(IEnumerable<DataObject> filterDataObjects, bool getOnlyDeletedResults, long maxResults)  {
			string dataObjectsXml;
			// No byte-order mark is emitted, so the later UTF8.GetString call does not leave a
			// U+FEFF character at the start of the string.
			Encoding encoding = new UTF8Encoding(false);
			using (MemoryStream memStream = new MemoryStream()) {
			// No XML declaration is written, and with CheckCharacters off, values holding
			// characters XML forbids are written instead of raising an exception.
			XmlWriterSettings opt = new XmlWriterSettings();
				opt.OmitXmlDeclaration = true;
				opt.CheckCharacters = false;
				opt.Encoding = encoding;
				using (XmlWriter writer = XmlWriter.Create(memStream, opt)) {
					// Produces <ItemData><DataObjects><TypeName c0=".."
					// c1=".."/>...</DataObjects></ItemData>, with one child per data object.
					writer.WriteStartElement("ItemData");

						writer.WriteStartElement("DataObjects");
						foreach (DataObject dataObject in filterDataObjects) {
							// The element name is the runtime class name, so a subclass is written
							// under its own name rather than its base type's.
							string tableName = dataObject.GetType().Name;
							writer.WriteStartElement(tableName);
							// Attributes are positional: the i-th column becomes "c"+i, so values
							// 42 and "abc" give c0="42" c1="abc", and the order of ColumnValues
							// carries the meaning. The invariant culture keeps number formatting
							// independent of the client locale.
							ColumnValue[] columns = dataObject.ColumnValues.ToArray();
							for (int i = 0; i < columns.Length; ++i) {
								writer.WriteAttributeString("c" + i, Convert.ToString(columns[i].Value, CultureInfo.InvariantCulture));
							}
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					writer.WriteEndElement();
				}
				// Runs after the writer's using block has closed it, which flushes pending output
				// into memStream; reading the buffer inside that block could return truncated XML.
				dataObjectsXml = Encoding.UTF8.GetString(memStream.ToArray());
			}

			Request request = new Request();
			request.Name = @"WorkView\GetFilterPreviewResults";
			request.AddParameter(@"FilterDataObjects", dataObjectsXml);
			request.AddParameter(@"GetOnlyDeletedResults", getOnlyDeletedResults);
			request.AddParameter(@"MaxResults", maxResults);

			var response = this._serverMethods.ExecuteRequest(request);
			// The as cast yields null instead of throwing when FilterResults is not an Element,
			// and CreateFromElement then receives that null.
			return CompressedFilterModel.CreateFromElement(response.Parameters.AccessElement(@"FilterResults") as Element);
		}
		
		/// <summary>
		/// Lazy iterator: the test runs only when the result is enumerated, so a caller that never
		/// enumerates never tests the connection. A null Flags is passed through unchanged.
		/// </summary>
		public IEnumerable<string> TestConnection_LocalOrLinkedServer(string serverName, string database, string tableName, string columnName, long? flags)  {
			Request request = new Request();
			request.Name = @"WorkView\TestConnection_LocalOrLinkedServer";
			request.AddParameter(@"ServerName", serverName);
			request.AddParameter(@"Database", database);
			request.AddParameter(@"TableName", tableName);
			request.AddParameter(@"ColumnName", columnName);
			request.AddParameter(@"Flags", flags);
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"DataSetValues"))  {
				yield return Convert.ToString(element[@"Value"]);
			}
		}

		/// <summary>
		/// The password goes out in the Password parameter exactly as supplied; each DataSetValues
		/// element yields its Value, and nothing is sent until enumeration.
		/// </summary>
		public IEnumerable<string> TestConnection_ODBCConnection(string dataSource, string userName, string tableName, string columnName, string plainTextPassword, long? flags)  {
			Request request = new Request();
			request.Name = @"WorkView\TestConnection_ODBCConnection";
			request.AddParameter(@"DataSource", dataSource);
			request.AddParameter(@"UserName", userName);
			request.AddParameter(@"Password", plainTextPassword);
			request.AddParameter(@"TableName", tableName);
			request.AddParameter(@"ColumnName", columnName);
			request.AddParameter(@"Flags", flags);
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"DataSetValues"))  {
				yield return Convert.ToString(element[@"Value"]);
			}
		}

		/// <summary>
		/// Uses the same service name as TestConnection_ODBCConnection, sends string.Empty as
		/// Password, and adds DataSetID, which that method never sends.
		/// </summary>
		public IEnumerable<string> TestConnection_ODBCConnection_StoredPassword(string dataSource, string userName, string tableName, string columnName, long dataSetID, long? flags)  {
			Request request = new Request();
			request.Name = @"WorkView\TestConnection_ODBCConnection";
			request.AddParameter(@"DataSource", dataSource);
			request.AddParameter(@"UserName", userName);
			request.AddParameter(@"Password", string.Empty);
			request.AddParameter(@"TableName", tableName);
			request.AddParameter(@"ColumnName", columnName);
			request.AddParameter(@"Flags", flags);
			request.AddParameter(@"DataSetID", dataSetID);
			Response response = this._serverMethods.ExecuteRequest(request);
			foreach (Element element in response.Parameters.AccessList(@"DataSetValues"))  {
				yield return Convert.ToString(element[@"Value"]);
			}
		}

		/// <summary>
		/// The service name sent differs from this method's name; the reply's Contents value is
		/// returned as a string.
		/// </summary>
		public string GetTemplateContents(string fileName)  {
			Request request = new Request();
			request.Name = @"WorkView\GetWorkViewMessageTemplateContents";
			request.AddParameter(@"FileName", fileName);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToString(response[@"Contents"]);
		}

		/// <summary>
		/// SuccessCode is returned as a raw long; this method gives no meaning to particular
		/// values.
		/// </summary>
		public long ClearFilterFriendlyView(string viewName)  {
            Request request = new Request();
            request.Name = @"WorkView\ClearFilterFriendlyView";
            request.AddParameter(@"ViewName", viewName);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToInt64(response[@"SuccessCode"]);
		}

		/// <summary>
		/// Sends the view name with the filter id and, like ClearFilterFriendlyView, returns
		/// SuccessCode as a long.
		/// </summary>
		public long CreateFilterFriendlyView(string viewName, long filterID)  {
            Request request = new Request();
            request.Name = @"WorkView\CreateFilterFriendlyView";
            request.AddParameter(@"ViewName", viewName);
            request.AddParameter(@"FilterID", filterID);
            Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToInt64(response[@"SuccessCode"]);
		}

		/// <summary>
		/// Exists from the reply becomes the result.
		/// </summary>
		public bool CheckIfWorkViewMessageTemplateFileExists(string fileName)    {
			Request request = new Request();
			request.Name = @"WorkView\CheckIfWorkViewMessageTemplateFileExists";
			request.AddParameter(@"FileName", fileName);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"Exists"]);
		}

		/// <summary>
		/// Goes through the begin/end path so it can be cancelled; the tuple holds ReportID first
		/// and FixNeeded second, and ConfigureAwait(false) lets the conversion run off the caller's
		/// context.
		/// </summary>
		public async Task<Tuple<long, bool>> ValidateApplicationAsync(long appID, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ValidateApplication";
			request.AddParameter(@"AppID", appID);
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation).ConfigureAwait(false);
			return new Tuple<long, bool>(Convert.ToInt64(response[@"ReportID"]), Convert.ToBoolean(response[@"FixNeeded"]));
		}

		/// <summary>
		/// Same shape as ValidateApplicationAsync, but the second tuple item is IsFixed.
		/// </summary>
		public async Task<Tuple<long, bool>> FixApplicationIssuesAsync(long appID, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\FixApplicationIssues";
			request.AddParameter(@"AppID", appID);
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation).ConfigureAwait(false);
			return new Tuple<long, bool>(Convert.ToInt64(response[@"ReportID"]), Convert.ToBoolean(response[@"IsFixed"]));
		}

	    /// <summary>
	    /// Fetches the report's streamed-file handle, downloads it into memory and returns the
	    /// whole content as text, or string.Empty when the reply carries no streamed file.
	    /// </summary>
	    public async Task<string> GetWVAppValidationReportAsync(long reportDocumentID)
	    {
			Request request = new Request();
			request.ServiceProvider = "OnBase\\Studio";
			request.Name = @"WorkView\GetValidationReportDocument";
			request.AddParameter(@"ID", reportDocumentID);
			Response response = await this._serverMethods.ExecuteRequestAsync(request);
			// The as cast gives null both when no file is present and when the object is of
			// another type, and either way the method falls through to string.Empty.
			var sf = response.GetStreamedFile("StreamdFile") as StreamedFile;
	        if (sf != null)
	        {
	            using (MemoryStream ms = new MemoryStream())
	            {
                    // Downloads in 100 KB chunks (100 * 1024 = 102,400 bytes) into ms; the handler
                    // attached next does nothing, so progress is ignored.
                    var process = new FileDownloadProcess(sf.Id, ms, new byte[100 * 1024], false);
		            process.FileDownloadProgress +=
			            a => { };
		            await this._serverMethods.ExecuteProcessAsync(process);
		            // Writing moved the position to the end of the data, so without rewinding,
		            // ReadToEnd would return an empty string.
		            ms.Seek(0, SeekOrigin.Begin);
		            // Disposing the reader also disposes ms; the outer using then disposes it
		            // again, which MemoryStream tolerates.
		            using (var reader = new StreamReader(ms))
		            {
						return reader.ReadToEnd();
		            }	                
	            }
	        }
		   return string.Empty;
	    }

	    /// <summary>
	    /// Every call throws, so the report can only be fetched through the async variant above.
	    /// </summary>
	    public string GetWVAppValidationReport(long reportDocumentID)
	    {
            // This function is incompatible for sync calls since some of the things we call downstream
            // are asynchronous in nature, which would lead to deadlock
            throw new InvalidOperationException();
	    }

		/// <summary>
		/// Begin/end request with cancellation; the empty Progress has no handler, so any progress
		/// the server sends is dropped, and Result becomes the returned bool.
		/// </summary>
		public async Task<bool> ClearWVCatalogClassDataAsync(long catalogID, long classID, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\FullText\ClearIndex";
			request.AddParameter(@"CatalogID", catalogID);
			request.AddParameter(@"ClassID", classID);
		Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>()).ConfigureAwait(false);
		return Convert.ToBoolean(response[@"Result"]);
		}

		/// <summary>
		/// Server progress becomes status text on progress.Content, the purge date is sent as an
		/// epoch number, and the two counts return in a dictionary.
		/// </summary>
		public async Task<Dictionary<string, string>> PurgeWVClassHistoryAsync(long applicationID, long classID, DateTime purgeDate, System.Threading.CancellationToken cancellation, ProgressDialogProgressInfo progress)
        {
	        // Progress value needs to be marshalled to the UI
            IProgress<Element> progressDialog = new Progress<Element>
            (
                (Element p) =>
                {
                    // Progress<T> posts its handler to the SynchronizationContext captured when it
                    // was constructed, here the caller's context at method entry, so this
                    // assignment runs there even though the request is awaited with
                    // ConfigureAwait(false).
                    progress.Content = Convert.ToString(p.GetProperty("Status"));
                }
            );

            Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\Objects\PurgeObjectHistory";
			request.AddParameter(@"ApplicationID", applicationID);
			request.AddParameter(@"ClassID", classID);
			// Utility.DateTimeToEpoch turns the date into a number, so the server receives no
			// DateTime value.
			request.AddParameter(@"TransactionDateTime", Meldanix.Public.Utility.DateTimeToEpoch(purgeDate));
			// The inner Progress forwards each Element to progressDialog, whose handler performs
			// the update.
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(ele => progressDialog.Report(ele))).ConfigureAwait(false);
            
			// The same two keys are used by the other purge and delete methods, so callers read
			// every result the same way; the values stay strings.
			var countInfo = new Dictionary<string, string>
			{
                {"WVObjectsPurgedCount", Convert.ToString(response[@"PurgeHistoryObjectsCount"])},
                {"TotalWVObjectToBePurgedCount", Convert.ToString(response[@"TotalWVObjectToPurge"])}
            };

            return countInfo;

		}

		/// <summary>
		/// Same flow as the class history purge, with only ClassID sent; the count comes from
		/// DeletedClassObjectsCount but is stored under the shared WVObjectsPurgedCount key.
		/// </summary>
		public async Task<Dictionary<string, string>> DeleteClassObjectsAsync(long classID, System.Threading.CancellationToken cancellation, ProgressDialogProgressInfo progress)        {
			// Progress value needs to be marshalled to the UI
			IProgress<Element> progressDialog = new Progress<Element>(p => { progress.Content = Convert.ToString(p.GetProperty("Status")); });
            
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\Objects\DeleteClassObjects";
			request.AddParameter(@"ClassID", classID);

			// Forwarding through progressDialog means status updates land on progress.Content
			// through the context captured at method entry.
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(ele => progressDialog.Report(ele))).ConfigureAwait(false);
			var deleteCountInfo = new Dictionary<string, string>
			{
				{"WVObjectsPurgedCount", Convert.ToString(response[@"DeletedClassObjectsCount"])},
				{"TotalWVObjectToBePurgedCount", Convert.ToString(response[@"TotalWVObjectToPurge"])}
			};

			return deleteCountInfo;
		}

        /// <summary>
        /// The two flags are sent independently, so either, both or neither kind of object can be
        /// requested; the date is passed as a DateTime, not as an epoch number.
        /// </summary>
        public async Task<Dictionary<string, string>> PurgeWVInactiveOrDeletedObjectsAsync(bool includeInactiveObjects, bool includeDeletedObjects, DateTime purgeDate, System.Threading.CancellationToken cancellation, Meldanix.Common.Core.TaskDialog.ProgressDialogProgressInfo progress)        {
            // Progress value needs to be marshalled to the UI
            IProgress<Element> progressInfo = new Progress<Element>
            (
                (Element p) =>
                {
                    progress.Content = Convert.ToString(p.GetProperty("Status"));
                }
            );
            
            Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\Objects\PurgeInactiveDeletedObjects";
			request.AddParameter(@"Inactive", includeInactiveObjects);
			request.AddParameter(@"Deleted", includeDeletedObjects);
			request.AddParameter(@"PurgeDate", purgeDate);
			// Reports are forwarded through progressInfo, built above, so status text reaches
			// progress.Content as in the other purge methods.
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(ele => progressInfo.Report(ele))).ConfigureAwait(false);
            
			var deleteCountInfo = new Dictionary<string, string>
			{
                {"WVObjectsPurgedCount", Convert.ToString(response[@"PurgedInactiveDeletedObjectsCount"])},
                {"TotalWVObjectToBePurgedCount", Convert.ToString(response[@"TotalWVObjectToPurge"])}
            };

            return deleteCountInfo;

		}

		/// <summary>
		/// Returns Success from the reply; errorMessage is string.Empty on success and the reply's
		/// ErrorMessage otherwise, so the out parameter is assigned on both paths as C# requires.
		/// </summary>
		public bool TryCreateWVIndexPath(string path, out string errorMessage)  {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\FullText\TryCreateIndexPath";
			request.AddParameter(@"Path", path);
			Response response = this._serverMethods.ExecuteRequest(request);
			bool success = Convert.ToBoolean(response[@"Success"]);
			if (success) {
				errorMessage = string.Empty;
				return success;
			}
			errorMessage = Convert.ToString(response[@"ErrorMessage"]);
			return success;
		}

		/// <summary>
		/// The tuple is (ItemCount, Time, Velocity): Time stays the string the server sent, and the
		/// other two are converted to long.
		/// </summary>
		public async Task<Tuple<long, string, long>> FullTextIndexWVClassAsync(long catalogID, long classID, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\FullText\IndexClass";
			request.AddParameter(@"CatalogID", catalogID);
			request.AddParameter(@"ClassID", classID);

            // pass an IProgress here so to make it asynchronous
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>()).ConfigureAwait(false);
		long itemCount = Convert.ToInt64(response[@"ItemCount"]);
			string time = Convert.ToString(response[@"Time"]);
			long velocity = Convert.ToInt64(response[@"Velocity"]);
			return new Tuple<long, string, long>(itemCount, time, velocity);
		}

		/// <summary>
		/// MaxLength for the given class and attribute pair is returned as a long.
		/// </summary>
		public long GetMaxAttributeValueLengthByClassID(long classID, long attributeID)
		{
			Request request = new Request();
			request.Name = @"WorkView\GetMaxAttributeValueLengthByClassID";
			request.AddParameter(@"ClassID", classID);
			request.AddParameter(@"AttributeID", attributeID);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToInt64(response[@"MaxLength"]);
		}

		/// <summary>
		/// Two ids are sent and ValidationFlag from the reply becomes the result.
		/// </summary>
		public bool ChangeAttributeDataTypeValidation(long applicationId, long classId)
		{
			Request request = new Request();
			request.Name = @"WorkView\ChangeAttributeDataTypeValidation";
			request.AddParameter(@"AttributeID", applicationId);
			request.AddParameter(@"ClassID", classId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"ValidationFlag"]);
		}

		/// <summary>
		/// Sends the attribute, the class and the proposed precision; ValidationFlag from the reply
		/// is the answer.
		/// </summary>
		public bool ChangeDecimalPrecisionValidation(long attributeId, long classId, long newPrecision)
		{
			Request request = new Request();
			request.Name = @"WorkView\ChangeDecimalPrecisionValidation";
			request.AddParameter(@"AttributeID", attributeId);
			request.AddParameter(@"ClassID", classId);
			request.AddParameter(@"NewPrecision", newPrecision);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"ValidationFlag"]);
		}

		/// <summary>
		/// A single class id in, the CompositeKeysExist flag out.
		/// </summary>
		public bool CompositeKeysExist(long classId)
		{
			Request request = new Request();
			request.Name = @"WorkView\CompositeKeysExist";
			request.AddParameter(@"ClassID", classId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"CompositeKeysExist"]);
		}

		/// <summary>
		/// Takes no input; Item1 is MaxLength and Item2 is SupportsUnicode.
		/// </summary>
		public Tuple<long, bool> GetMaxAllowedAlphanumericTypeAttributeLength()
		{
			Request request = new Request();
			request.Name = @"WorkView\GetMaxAllowedAlphanumericTypeAttributeLength";
			Response response = this._serverMethods.ExecuteRequest(request);
			return new Tuple<long, bool>(Convert.ToInt64(response[@"MaxLength"]), Convert.ToBoolean(response[@"SupportsUnicode"]));
		}

		/// <summary>
		/// Ids are wrapped one per Element under objectID, so [10, 11] becomes a two-element
		/// DeletedObjectIds list; DocumentInfo comes back as a string.
		/// </summary>
		public async Task<string> UndeleteObjectsAsync(List<long> objectIds, long classId, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\UndeleteObjects";
			request.AddParameter(@"ClassID", classId);
			ElementList objectIdsList = new ElementList();
			foreach (long objectId in objectIds)			{
				Element objectIdElement = new Element();
				objectIdElement[@"objectID"] = objectId;
				objectIdsList.Add(objectIdElement);
			}
			request.AddParameter(@"DeletedObjectIds", objectIdsList);

			// Passing an IProgress here to make it run async - no need to send server notifications to client
            Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>()).ConfigureAwait(false);
			return Convert.ToString(response[@"DocumentInfo"]);
		}

		/// <summary>
		/// Sends no class id, only the object ids, under the same DeletedObjectIds name that
		/// UndeleteObjectsAsync uses.
		/// </summary>
		public async Task<Dictionary<string, string>> PurgeObjectsAsync(List<long> objectIds, System.Threading.CancellationToken cancellation, ProgressDialogProgressInfo progress)        {
			// Progress value needs to be marshalled to the UI
			IProgress<Element> progressDialog = new Progress<Element>
			(
				p =>
				{
					progress.Content = Convert.ToString(p.GetProperty("Status"));
				}
			);

			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\PurgeObjects";

			ElementList objectIdsList = new ElementList();
			foreach (long objectId in objectIds)
			{
				Element objectIdElement = new Element();
				objectIdElement[@"objectID"] = objectId;
				objectIdsList.Add(objectIdElement);
			}
			request.AddParameter(@"DeletedObjectIds", objectIdsList);

			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(ele => progressDialog.Report(ele))).ConfigureAwait(false);
			// NumPurged is stored under the shared WVObjectsPurgedCount key so this result matches
			// the other purge results.
			var deleteCountInfo = new Dictionary<string, string>
			{
                {"WVObjectsPurgedCount", Convert.ToString(response[@"NumPurged"])},
                {"TotalWVObjectToBePurgedCount", Convert.ToString(response[@"TotalWVObjectToPurge"])}

			};

			return deleteCountInfo;
		}

		/// <summary>
		/// Runs with cancellation, discards progress, and returns UpdatedObjectsCount as a long.
		/// </summary>
		public async Task<long> UpdateObjectNamesAsync(long classid, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\UpdateObjectNames";
			request.AddParameter(@"ClassID", classid);

			// Passing an IProgress here to make it run async - no need to send server notifications to client
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>()).ConfigureAwait(false);
			return Convert.ToInt64(response[@"UpdatedObjectsCount"]);
		}

        /// <summary>
        /// The result is the reply's ErrorMessage text, converted with Convert.ToString.
        /// </summary>
        public async Task<string> ValidateCalculationSyntaxAsync(string equation, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ValidateCalculationSyntax";
			request.AddParameter(@"Equation", equation);
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>()).ConfigureAwait(false);
			return Convert.ToString(response[@"ErrorMessage"]);
		}

		/// <summary>
		/// Each progress Element is turned into an AggregateExecuteProgressInfo by
		/// AggregateExecuteProgressInfoSerializer before it reaches the caller; Succeeded becomes
		/// the returned bool.
		/// </summary>
		public async Task<bool> ExecuteSingleAggregateAsync(long classID, long aggregateID, System.Threading.CancellationToken cancellation, IProgress<AggregateExecuteProgressInfo> progress)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ExecuteSingleAggregate";
			request.AddParameter(@"ClassID", classID);
			request.AddParameter(@"AggregateID", aggregateID);

			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>
			(
				element =>
				{
					// Called for every report the server sends, so progress must not be null or
					// the callback throws NullReferenceException.
					progress.Report(AggregateExecuteProgressInfoSerializer.CreateFromElement(element));
				}
            )).ConfigureAwait(false);

			return Convert.ToBoolean(response[@"Succeeded"]);
		}

		/// <summary>
		/// Same as ExecuteSingleAggregateAsync except that only ClassID is sent.
		/// </summary>
		public async Task<bool> ExecuteClassAggregatesAsync(long classID, System.Threading.CancellationToken cancellation, IProgress<AggregateExecuteProgressInfo> progress)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ExecuteClassAggregates";
			request.AddParameter(@"ClassID", classID);

			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(element => progress.Report(AggregateExecuteProgressInfoSerializer.CreateFromElement(element)))).ConfigureAwait(false);
			return Convert.ToBoolean(response[@"Succeeded"]);
		}

		/// <summary>
		/// This check and the next four share one pattern: one or two ids go in and the InUse flag
		/// comes out as a bool.
		/// </summary>
		public bool IsClassUsedInUserDefinedFilter(long classId)
		{
			Request request = new Request();
			request.Name = @"WorkView\IsClassUsedInUserDefinedFilter";
			request.AddParameter(@"ClassID", classId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"InUse"]);
		}

		public bool IsAttributeUsedInUserDefinedFilter(long classId, long attributeId)
		{
			Request request = new Request();
			request.Name = @"WorkView\IsAttributeUsedInUserDefinedFilter";
			request.AddParameter(@"ClassID", classId);
			request.AddParameter(@"AttributeId", attributeId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"InUse"]);
		}

		public bool IsAttributeUsedInOutlookIntegration(long classId, long attributeId)
		{
			Request request = new Request();
			request.Name = @"WorkView\IsAttributeUsedInOutlookIntegration";
			request.AddParameter(@"ClassID", classId);
			request.AddParameter(@"AttributeId", attributeId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"InUse"]);
		}

		public bool IsFilterUsedInOutlookIntegration(long filterId)
		{
			Request request = new Request();
			request.Name = @"WorkView\IsFilterUsedInOutlookIntegration";
			request.AddParameter(@"FilterId", filterId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"InUse"]);
		}

		public bool IsClassDocFolderUsedInOutlookIntegration(long folderId)
		{
			Request request = new Request();
			request.Name = @"WorkView\IsClassDocFolderUsedInOutlookIntegration";
			request.AddParameter(@"FolderId", folderId);
			Response response = this._serverMethods.ExecuteRequest(request);
			return Convert.ToBoolean(response[@"InUse"]);
		}

        /// <summary>
        /// Builds ClassIds and FilterIds lists with one Element per id, runs the export with
        /// cancellation, and returns the Success flag paired with the downloaded Output as a
        /// stream.
        /// </summary>
        public async Task<Tuple<bool, Stream>> ExportDataAsync(IEnumerable<long> classIds, IEnumerable<long> filterIds, string template, System.Threading.CancellationToken cancellation)        {
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ExportData";
            ElementList classIdList = new ElementList();
            foreach (var classId in classIds)
            {
                var classIdElement = new Element();
                classIdElement["ClassId"] = classId;
                classIdList.Add(classIdElement);
            }
            request.AddParameter(@"ClassIds", classIdList);
            ElementList filterIdList = new ElementList();
            foreach (var filterId in filterIds)
            {
	            var filterIdElement = new Element();
                filterIdElement["FilterId"] = filterId;
                filterIdList.Add(filterIdElement);
            }
            request.AddParameter(@"FilterIds", filterIdList);
			request.AddParameter(@"Template", template);
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation).ConfigureAwait(false);
			var success = false;
			// A missing Success key leaves success false instead of converting a null.
			if (response[@"Success"] != null)
			{
				success = Convert.ToBoolean(response[@"Success"]);
			}
			// ms stays null when the reply has no Output, so callers must handle a null stream;
			// when present it is returned open and rewound, and disposing it falls to the caller.
			MemoryStream ms = null;
			if (response[@"Output"] != null)
			{
				var sf = response.GetStreamedFile(@"Output") as StreamedFile;
				ms = new MemoryStream();
				// Same 100 KB chunked download as the report method, with no progress handler.
				var process = new FileDownloadProcess(sf.Id, ms, new byte[100 * 1024], false);
                await this._serverMethods.ExecuteProcessAsync(process).ConfigureAwait(false);
				ms.Seek(0, SeekOrigin.Begin);
			}

            return new Tuple<bool, Stream>(success, ms);
		}

        /// <summary>
        /// Uploads the data first, then starts the import that carries the uploaded file, and
        /// returns the TransferLog text.
        /// </summary>
        public async Task<string> ImportDataAsync(string datasourceName, long applicationID, string template, string data, Dictionary<long, IEnumerable<long>> specificLifecycles, bool isTest, System.Threading.CancellationToken cancellation)        {
			StreamedFile sf = null;
			using (var ms = new MemoryStream())
			using (var writer = new StreamWriter(ms))
			{
				writer.Write(data);
				writer.Flush();
				ms.Position = 0;
				// The upload finishes inside the using block, because disposing the writer also
				// disposes ms, which the upload reads.
				sf = await UploadDataToServerAsync(ms, @"OnBase\Studio", @"WorkView\BeginUploadPackage");
			}
            
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ImportData";
			request.AddParameter(@"DatasourceName", datasourceName);
			request.AddParameter(@"ApplicationID", applicationID);
			request.AddParameter(@"Template", template);
			request.AddParameter(@"Data", sf);
			request.AddParameter(@"IsTest", isTest);
            // Each dictionary entry becomes an Element with ClassId and a nested LifecycleIds
            // list, so {5: [7, 8]} yields one entry with two LifecycleId children; an empty
            // dictionary sends an empty list, and a null one throws at Keys.
            var lifecycleList = new ElementList();
            foreach(var classId in specificLifecycles.Keys)
            {
                var classIdAndLifecycles = new Element();
                classIdAndLifecycles["ClassId"] = classId;
                var lifecycleIdList = new ElementList();
                foreach(var lifecycleId in specificLifecycles[classId])
                {
                    var lifecycleIdElement = new Element();
                    lifecycleIdElement["LifecycleId"] = lifecycleId;
                    lifecycleIdList.Add(lifecycleIdElement);
                }
                classIdAndLifecycles["LifecycleIds"] = lifecycleIdList;
                lifecycleList.Add(classIdAndLifecycles);
            }
            request.AddParameter(@"SpecificLifecycles", lifecycleList);
			Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation).ConfigureAwait(false);
            return Convert.ToString(response[@"TransferLog"]);
		}

        /// <summary>
        /// Flags and mode are added as enum values, progress Elements become WVDoctorProgressInfo
        /// through WVDoctorProgressInfoSerialization, and the reply's Log element becomes the
        /// returned results log.
        /// </summary>
        public async Task<WVResultsLog> WorkViewDoctorPerformAnalysis(IProgress<WVDoctorProgressInfo> progress, WorkViewDoctorTests testFlags, WorkViewDoctorMode mode, System.Threading.CancellationToken token) 
        {
            Request request = new Request();
            request.ServiceProvider = @"OnBase\Studio";
            request.Name = @"WorkView\WorkViewDoctorPerformAnalysis";
			request.AddParameter("Flags", testFlags);
			request.AddParameter("Mode", mode);
			Response response = await _serverMethods.ExecuteBeginEndRequestAsync(request, token, new Progress<Element>(
			element =>
			{
				progress.Report(WVDoctorProgressInfoSerialization.FromElement(element));
			})).ConfigureAwait(false);
            
            // The as cast yields null rather than throwing if Log is not an Element, and
            // FromElement receives that null.
            var log = response.Parameters.AccessElement("Log") as Element;
	        return WVResultsLog.FromElement(log);
        }

        /// <summary>
        /// Same pattern with no parameters: progress is translated the same way and the Log element
        /// is read back.
        /// </summary>
        public async Task<WVResultsLog> CheckForViewUpdatesAsync(IProgress<WVDoctorProgressInfo> progress, System.Threading.CancellationToken token)
        {
            Request request = new Request();
            request.ServiceProvider = @"OnBase\Studio";
            request.Name = @"WorkView\CheckForViewUpdates";
            var response = await _serverMethods.ExecuteBeginEndRequestAsync(request, token, new Progress<Element>(
                element =>
                {
					progress.Report(WVDoctorProgressInfoSerialization.FromElement(element));
                })
            ).ConfigureAwait(false);

            var log = response.Parameters.AccessElement("Log") as Element;
			return WVResultsLog.FromElement(log);
        }
        /// <summary>
        /// Identical in shape to CheckForViewUpdatesAsync; only the service name differs.
        /// </summary>
        public async Task<WVResultsLog> UpdateViewsAsync(IProgress<WVDoctorProgressInfo> progress, System.Threading.CancellationToken token)
        {
            Request request = new Request();
            request.ServiceProvider = @"OnBase\Studio";
            request.Name = @"WorkView\UpdateViews";
            var response = await _serverMethods.ExecuteBeginEndRequestAsync(request, token, new Progress<Element>(
	            element =>
	            {
		            progress.Report(WVDoctorProgressInfoSerialization.FromElement(element));
	            })
            ).ConfigureAwait(false);

            var log = response.Parameters.AccessElement("Log") as Element;
			return WVResultsLog.FromElement(log);
        }

        /// <summary>
        /// Begin/end call with no progress reporter and no ConfigureAwait(false), so the conversion
        /// of resourcedata resumes on the caller's context when there is one.
        /// </summary>
        public async Task<string> GetResourceDataAsync(long resourceid, System.Threading.CancellationToken cancellation)
        {
            Request request = new Request();
            request.ServiceProvider = @"OnBase\Studio";
            request.Name = @"WorkView\GetResourceData";
            request.AddParameter("resourceid", resourceid);
            Response response = await this._serverMethods.ExecuteBeginEndRequestAsync(request, cancellation);

            return Convert.ToString(response[@"resourcedata"]);
        }

		/// <summary>
		/// Pass-through for requests built elsewhere; no service provider or name is set here, so
		/// the caller must fill the request in completely.
		/// </summary>
		public Response ExecuteServiceRequest(Request request)
		{
			return _serverMethods.ExecuteRequest(request);
		}

		/// <summary>
		/// The password is sent as the Password parameter and the reply is not read.
		/// </summary>
		public void SetApplicationConfigurationLockingPassword(long applicationID, string password)
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\SetApplicationConfigurationLockingPassword";
			request.AddParameter(@"ApplicationID", applicationID);
			request.AddParameter(@"Password", password);
			_serverMethods.ExecuteRequest(request);
		}

		public void RemoveApplicationConfigurationLockingPassword(long applicationID, string password)
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\RemoveApplicationConfigurationLockingPassword";
			request.AddParameter(@"ApplicationID", applicationID);
			request.AddParameter(@"Password", password);
			_serverMethods.ExecuteRequest(request);
		}

		/// <summary>
		/// Same as the password-based removal above, but only the application id is sent.
		/// </summary>
		public void RemoveApplicationConfigurationLockingPasswordWithoutPassword(long applicationID)
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\RemoveApplicationConfigurationLockingPasswordWithoutPassword";
			request.AddParameter(@"ApplicationID", applicationID);
			_serverMethods.ExecuteRequest(request);
		}

		/// <summary>
		/// IsLocked from the reply becomes the result.
		/// </summary>
		public bool IsApplicationConfigurationLocked(long applicationID)
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\IsApplicationConfigurationLocked";
			request.AddParameter(@"ApplicationID", applicationID);
			Response response = _serverMethods.ExecuteRequest(request);

			return Convert.ToBoolean(response[@"IsLocked"]);
		}

        /// <summary>
        /// Returns the flags as a raw long; no bits are read here.
        /// </summary>
        public long GetApplicationFlags(long applicationID)
        {
	        Request request = new Request();
	        request.ServiceProvider = @"OnBase\Studio";
	        request.Name = @"WorkView\GetApplicationFlags";
	        request.AddParameter(@"ApplicationID", applicationID);
	        Response response = _serverMethods.ExecuteRequest(request);

	        return Convert.ToInt64(response[@"ApplicationFlags"]);
        }

		/// <summary>
		/// The result value is returned as a string with no parsing.
		/// </summary>
		public string GetResponsiveAppsConfiguration()
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\GetResponsiveAppsConfiguration";
			Response response = _serverMethods.ExecuteRequest(request);
			return Convert.ToString(response[@"result"]);
        }

		/// <summary>
		/// Asks the server for the lock and reports the current holder when it is refused; two
		/// known server error codes are turned into typed exceptions.
		/// </summary>
		public bool TryLockMobileApp(long mobileAppID, out string lockedByUser, out DateTime lockedTime) 
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\TryGetMobileAppLock";
			request.AddParameter(@"MobileAppID", mobileAppID);
			Response response = null;
			try
			{
				response = _serverMethods.ExecuteRequest(request);
			}
			catch (Exception serviceException)
			{
				// Only two error codes are mapped, each wrapping the original exception as its
				// inner exception; any other code, or an exception with no code, falls through.
				if (RepositoryUtils.TryGetErrorCodeForServiceException(serviceException, out string errorCode))
				{
					if (string.Equals(errorCode, "REPOSITORY_ITEM_DOES_NOT_EXIST", StringComparison.Ordinal))
					{
						throw new RepositoryItemNotFoundException(RepositoryItemType.MobileApp, mobileAppID, serviceException);
					}
					else if (string.Equals(errorCode, "MOBILE_APP_NOT_DRAFT", StringComparison.Ordinal))
					{
						throw new MobileAppIsNotDraftException(mobileAppID, serviceException);
					}
				}

				// throw; rethrows the original exception with its stack trace intact.
				throw;
			}

			var lockAcquired = Convert.ToBoolean(response[@"LockAcquired"]);
			// When the lock is acquired the out values are placeholders (empty name,
			// DateTime.MinValue); otherwise they come from the reply, and the time is converted
			// from an epoch number by Utility.EpochToDateTime.
			lockedByUser = lockAcquired ? string.Empty : Convert.ToString(response[@"LockedByUserName"]);
			lockedTime = lockAcquired ? DateTime.MinValue : Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response[@"LockedDateTime"]));
			return lockAcquired;
		}

		/// <summary>
		/// The reply is not read.
		/// </summary>
		public void ReleaseMobileAppLock(long mobileAppID)
		{
			Request request = new Request();
			request.ServiceProvider = @"OnBase\Studio";
			request.Name = @"WorkView\ReleaseMobileAppLock";
			request.AddParameter(@"MobileAppID", mobileAppID);
			_serverMethods.ExecuteRequest(request);
		}

		/// <summary>
		/// Two-step upload: the begin request carries the StreamedFile, whose Id then tells the
		/// upload process which file the bytes belong to, and the bytes go out in 10 KB
		/// (10,240-byte) chunks. Callers set the stream to its start first, as ImportDataAsync
		/// does.
		/// </summary>
		private async Task<StreamedFile> UploadDataToServerAsync(Stream fileData, string serviceProvider, string serviceName)
		{
			var sf = new StreamedFile(fileData);

			var beginUpload = new Request();
			beginUpload.ServiceProvider = serviceProvider;
			beginUpload.Name = serviceName;
			beginUpload.AddParameter("file", sf);
			await this._serverMethods.ExecuteLongRunningServiceRequestAsync(beginUpload).ConfigureAwait(false);

			using (var process = new FileUploadProgressProcess(sf.Id, fileData, new byte[10 * 1024], null))
			{
				// Called without await, only after the begin request above has completed, using
				// the connection's service client and session ID.
				process.Process(_connection.ServiceClient, _connection.SessionID);
			}

			return sf;
		}

        /// <summary>
        /// Joins the ids into one comma-separated string: [12, 345] gives "12,345," and Length--
        /// drops the trailing comma to leave "12,345". An empty list skips the trim and sends an
        /// empty string.
        /// </summary>
        public void ExecuteNotificationsForTimer(long timerID, System.Collections.Generic.List<long> notificationIDs)
        {            
            // The capacity is only a starting size of about six characters per id plus 10; longer
            // ids make the builder grow.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(notificationIDs.Count * 6 + 10);
            foreach (long id in notificationIDs)
                sb.Append(id.ToString() + ",");
            if (sb.Length > 0)
                sb.Length--;

            Request request = new Request();
            request.Name = @"WorkView\ExecuteNotificationsForTimer";
            request.AddParameter(@"TimerId", timerID);
            request.AddParameter(@"NotificationIDs", sb.ToString());
            this._serverMethods.ExecuteRequest(request);
        }
    }
}
