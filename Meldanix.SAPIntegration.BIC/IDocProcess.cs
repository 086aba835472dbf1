/*
 * Runs the IDoc indexing pipeline. Enqueue parses incoming IDoc bytes, applies the configured
 * filters and stores accepted IDocs as a file plus a queue row; Run takes a process lock, sends
 * each queued item through ProcessItem and then mails failures; RunFilters re-checks queued items
 * and deletes those that no longer pass. Each item is copied to a processed queue and path before
 * indexing, and only a Complete result removes it from the queue. A failure for one SAP object ID
 * makes later items with that ID skip the rest of the pass. A static session pool is built by the
 * first credentialed constructor and shared, while each instance holds one acquired session until
 * disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Configuration;
using System.Text;
using System.Net.Mail;
using System.Xml;
using System.Xml.XPath;

using Meldanix.Core;
using Meldanix.Core.Distribution;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Services;
using Meldanix.Types;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;


namespace Meldanix.SAPIntegration.BIC
{
	public class IDocProcess : IDisposable
	{
		/// <summary>
		/// Shared between ProcessItem and HandleError, so an error logged without an indexer log
		/// item carries the transaction id last generated.
		/// </summary>
		private long currentTransactionId = 0;
		const string _baseSubject = "The Business Indexing Connector has encountered errors updating indexes for IDocs with the following SAP Object IDs: \n\n";
		const string _allErrorsSubect = "The Business Indexing Connector has encountered errors updating indexes. All Index updates have failed during this pass, indicating a possible resource issue. IDocs  with the following IDs have failed: \n\n";
		private Session _session;
		private static Pool<Session> _pool;
		#region Construction & Destruction

		public IDocProcess()
		{
		}

		public IDocProcess(NameValueCollection sessionCredentials)
		{
			// Only the first credentialed instance builds the pool; credentials passed to later
			// instances are not used for it.
			if (_pool == null)
			{
				// This is required so that we can impersonate a user via the CreateSession method.
				string signedProperty = SignedPropertyUtility.CreateSignedProperty(
					"serviceLogin:true", sessionCredentials["DATASOURCE"]);
				Dictionary<string, string> deligateCredentials = new Dictionary<string, string>(
					StringComparer.InvariantCultureIgnoreCase) { { "trustedAPI", signedProperty } };

				_pool = AppServices.GetPool(
					sessionCredentials["DATASOURCE"],
					sessionCredentials["USERNAME"],
					sessionCredentials["PASSWORD"], deligateCredentials);
			}
			// Released back to the pool in Dispose.
			_session = _pool.Acquire();
		}

		#endregion

		#region Public API

		/// <summary>
		/// Returns at once if the lock is not obtained. The finally releases the lock and sends
		/// notifications even when processing throws midway, provided the item list was loaded.
		/// </summary>
		public void Run()
		{
			DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

			if(!da.LockBicProcess())
				return;

			BicItemInfoList list = null;
			ArrayList Errors = new ArrayList();
			try
			{
				list = new BicItemInfoList(da.GetBicItems().GetBicItemInfoList());
				Hashtable ErrorItems = new Hashtable();
				// ProcessItem catches per-item exceptions, so one failing item does not stop the
				// loop.
				for (int i = 0; i < list.Count; i++)
					ProcessItem(list, ref Errors, ref ErrorItems, i, da);
			}
			finally
			{
				da.UnlockBicProcess();
				if (list != null)
					AttemptNotify(Errors, list, da);
			}
		}

		/// <summary>
		/// Unlike Run this takes no lock and parses every file as XML; items that no longer pass
		/// the filters are deleted with their files.
		/// </summary>
		public void RunFilters()
		{
			DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
			BicItemInfoList list = da.GetBicItems();
			for (int i = 0; i < list.Count; i++)
			{
				BicItemInfo info = list.GetBicItemInfoList()[i];
				IDoc doc = IDocIndexer.ParseIDoc(LoadIDoc(info), BicItemInfo.IDocType.XML);

				if(!ApplyFilterToIDoc(info, doc))
					TransitionItem(info, da);
			}
		}
		
		private static byte[] LoadIDoc(BicItemInfo item)
		{
			byte[] data;
			// FileShare.None makes the open fail while another handle has the file open.
			using (FileStream stream = new FileStream(item.Path, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				data = new BinaryReader(stream).ReadBytes((int)stream.Length);
				stream.Close();
			}
			return data;
		}
	
		public void LogMessage(BicLogInfo info, string message, DataAccess da)
		{	
			info.Message = message;
			da.BicLogMessage(info);
		}
	
		/// <summary>
		/// Sends mail only when IndexProcessServerNotifier converts to true and
		/// NotificationRecipients is set. Errors holds only items not yet notified, so the
		/// all-failed text is chosen when that count equals the list size, e.g. 5 of 5, never for
		/// an empty list. Items are marked only after the mail is queued.
		/// </summary>
		private void AttemptNotify(ArrayList Errors, BicItemInfoList list, DataAccess da) 
		{
			bool IndexServerNotifer = false;
			if (ConfigurationManager.AppSettings["IndexProcessServerNotifier"] != null)
				IndexServerNotifer = Convert.ToBoolean(ConfigurationManager.AppSettings["IndexProcessServerNotifier"]);

			if (IndexServerNotifer && ConfigurationManager.AppSettings["NotificationRecipients"] != null)
			{
				string Message = _baseSubject;
				bool AllFailed = list.Count > 0 && Errors.Count == list.Count;
				if (AllFailed)
					Message = _allErrorsSubect;
				
				if (Errors.Count > 0 && GenerateEmail(Errors, Message))
					MarkUpdates(Errors, AllFailed, da);
			}
		}

		/// <summary>
		/// In the all-failed case the ID range runs from the first to the last error in list order;
		/// otherwise each item is marked notified and saved. Exceptions are swallowed, so marking
		/// never breaks the run.
		/// </summary>
		private void MarkUpdates(ArrayList ErrorList, bool AllFailed, DataAccess da)
		{
			try
			{
				if (AllFailed)
				{
					string beginId = ((BicItemInfo)ErrorList[0]).ID.ToString();
					string endId = ((BicItemInfo)ErrorList[ErrorList.Count - 1]).ID.ToString();
					da.UpdateBicItemByRange(beginId, endId);
				}
				else
				{
					foreach (BicItemInfo info in ErrorList)
					{
						info.NotifiedStatus = BicItemInfo.Notified.Yes;
						da.UpdateBicItem(info);
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// The body is the header text followed by one SAP object ID per line; recipients are split
		/// on ';' into at most 100 entries, and a built-in sender is used when EmailSender is
		/// unset. Any exception returns false, so MarkUpdates is skipped and the items stay
		/// eligible for the next notice.
		/// </summary>
		private bool GenerateEmail(ArrayList ErrorList, string initialMessage)
		{
			bool rVal = true;
			try
			{
				StringBuilder sb = new StringBuilder(initialMessage);
				foreach (BicItemInfo info in ErrorList)
				{
					sb.Append(info.SAPObjectID + "\n");
				}
				StringCollection recipients = new StringCollection();
				string[] recipientsArray = ConfigurationManager.AppSettings["NotificationRecipients"].Split(";".ToCharArray(), 100);
				foreach(string recipient in recipientsArray)
				{
					recipients.Add(recipient);
				}
				string emailSender = "BICProcessingServer@anycompany.com";
				if(ConfigurationManager.AppSettings["EmailSender"] != null)
				{
					emailSender = ConfigurationManager.AppSettings["EmailSender"];
				}
				EmailRequest request = new EmailRequest(emailSender, recipients, "Business Indexing Connector", sb.ToString(), new ArrayList(), MailPriority.Normal);
				EmailRequest.Enqueue(_session, request);
			}
			catch
			{
				rVal = false;
			}
			return rVal;
		}
		
		/// <summary>
		/// Always returns a Response: status starts at 200 and becomes 500 with errorMessage on any
		/// exception. A filtered-out IDoc still returns 200 but is neither written to disk nor
		/// recorded.
		/// </summary>
		public Response Enqueue(byte[] data, BicItemInfo.IDocType dataFormat)
		{
			Response rVal = new Response(Guid.NewGuid());
			DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);

			BicItemInfo info = new BicItemInfo();
			info.DataFormat = dataFormat;

			MemoryStream memStream = null;
			rVal.Parameters.Values["status"] = (int)System.Net.HttpStatusCode.OK;
			try
			{
				DateTime start = DateTime.Now;
				memStream = new MemoryStream(data);
				// A null XmlResolver stops the reader from fetching external resources the
				// document refers to.
				IDoc doc = new IDoc(new XPathDocument(System.Xml.XmlReader.Create(memStream, new XmlReaderSettings { XmlResolver = null } )));
				
				if(doc.DocNum.Count < 1)
				{
					Exception ex = new Exception("Failed to acquire a unique business object handle from IDOC. Either the IDOC contained invalid data or the type has been improperly configured");
					Logger.ILogger.LogTraceProfile(LogLevel.Error, ex.Message);
					throw ex;
				}

				// The first DocNum becomes the object ID and prefixes the file name, so an ID
				// "123" and a name "a.xml" give "123-a.xml".
				info.SAPObjectID = (string)doc.DocNum[0];
				TimeSpan sp = DateTime.Now - start;
				Logger.ILogger.LogTraceProfile(LogLevel.Trace, string.Format("Filed copied: {0} ms", sp.TotalMilliseconds));
				info.FileName = info.SAPObjectID + "-" + info.FileName;

				if(ApplyFilterToIDoc(info, doc))
				{
					// The file is written before the queue row, so a row is not stored when
					// writing the file throws.
					StoreIDocToDisk(data, info);
					da.StoreBicItemInfo(info);
				}
			}
			catch(Exception e)
			{
				rVal.Parameters.Values["status"] = (int)System.Net.HttpStatusCode.InternalServerError;
				rVal.Parameters.Values["errorMessage"] = e.Message;

				ErrorViewerWriter.Write(e, true, null, LogLevel.Error);

				if (e.InnerException != null)
				{
					Logger.ILogger.LogTraceProfile(LogLevel.Error, "Inner stack trace: " + e.InnerException.StackTrace);
				}
			}
			finally
			{
				if (memStream != null)
				{
					memStream.Close();
				}
			}
			return rVal;
		}

		private static void StoreIDocToDisk(byte[] data, BicItemInfo info)
		{
			FileStream stream = null;
			BinaryReader reader = null;
			BinaryWriter writer = null;
			MemoryStream memStream = null;
			try
			{
				memStream = new MemoryStream(data);
				// FileMode.Create overwrites any existing file at the item path.
				stream = new FileStream(info.Path, FileMode.Create, FileAccess.Write, FileShare.None);
				reader = new BinaryReader(memStream);
				writer = new BinaryWriter(stream);
			
				writer.Write(reader.ReadBytes((int)memStream.Length));
			}
			finally
			{
				if(writer != null)
					writer.Close();
				if(reader != null)
					reader.Close();
				if (stream != null)
					stream.Close();
				if (memStream != null)
					memStream.Dispose();
			}
			
		}

		#endregion

		#region IDisposable Members

		private bool _disposed = false;
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns the session to the shared pool at most once; later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing && _pool != null)
				{
					_pool.Release(_session);
				}
				_disposed = true;
			}
		}

		#endregion

		#region Private API

		/// <summary>
		/// Finds the config by IdString, preferring one whose MessageType also matches. With no
		/// filters the IDoc passes; otherwise it passes as soon as any filter's XPath (its
		/// ToString) selects a node of the update packet, so filters are combined with OR.
		/// </summary>
		private static bool ApplyFilterToIDoc(BicItemInfo item, IDoc doc)
		{
			Hashtable filters = Config.GetIDocInformation().FindWithMessageType(doc.IdString, doc.MessageType).Filters;

			//if there aren't any filters, return true
			if(filters.Count == 0)
			{
				return true;
			}
			//otherwise filter
			else
			{
				//create an xpath navigator to the doc
				XPathNavigator nav = doc.UpdatePacket.CreateNavigator();
					
				//iterate through our queries to see if we can match up any of the nodes in the IDoc
				bool foundNodes = false;
				foreach( string fName in filters.Keys)
				{
					IDocFilter filter = (IDocFilter)filters[fName];
					//this indicates at least one of the query returns 1 or more nodes
					if(nav.Select(filter.ToString()).Count > 0)
					{
						foundNodes = true;
						break;
					}
				}
				return foundNodes;
			}
		}

		/// <summary>
		/// Copies the queue row and the file into the processed area before indexing, overwriting
		/// an earlier processed copy, so a record exists even if indexing then fails.
		/// </summary>
		private void BeginTransaction(long transactionId, BicItemInfo item, DataAccess da)
		{
			da.CopyBicToProcessedQueue(transactionId, item);
			File.Copy(item.Path, item.ProcessedPath, true);
		}

		/// <summary>
		/// Only a Complete result removes the item and logs success; any other status leaves it
		/// queued for a later run with nothing logged.
		/// </summary>
		private void EndTransaction(BicItemInfo item, IDocResult Result, DataAccess da)
		{
			if(Result.Status == IDocResultStatus.Complete)
			{
				TransitionItem(item, da);
				BicLogInfo log = IDocIndexer.GetCurrentLogItem();
				log.Type = BicLogInfo.ActionType.None;
				LogMessage(log, "Keywords Successfully transferred", da);
			}			
		}

		/// <summary>
		/// Removes the queue row before the file.
		/// </summary>
		private static void TransitionItem(BicItemInfo item, DataAccess da)
		{
				da.DeleteBicItem(item);
				File.Delete(item.Path);
		}

		public void ProcessItem( BicItemInfoList list, ref ArrayList Errors, ref Hashtable ErrorItems, int i
			, DataAccess da)
		{
			BicItemInfo item = new BicItemInfo(list.GetBicItemInfoList()[i].DataObject);
			try
			{
				// A failure already recorded for this SAP object ID in this pass skips the item,
				// keeping later IDocs for the same object from being applied out of order.
				if (ErrorItems.Contains(item.SAPObjectID))	//Don't run transaction if there are errors with same SAP Object
					return;
				
				currentTransactionId = da.GenerateKey("bictransactionid");
				byte[] data = LoadIDoc(item);
				BeginTransaction(currentTransactionId, item, da);
				IDocResult Result = IDocIndexer.ProcessData(_session, data, item.DataFormat, currentTransactionId, item.ID);
				EndTransaction(item, Result, da);
			}
			catch(Exception e)
			{
				HandleError(ref Errors, ref ErrorItems, item, e, da);
			}
			finally
			{
				// Runs after HandleError, so the error handler can still read this item's log
				// entry, and the next item starts without it.
				IDocIndexer.ClearCurrentLogItem();
			}
		}

		/// <summary>
		/// Records the object ID so later items with it are skipped, queues the item for
		/// notification only if not yet notified, and logs through the indexer's log item or, when
		/// none exists, a new Unknown entry for the current transaction.
		/// </summary>
		private void HandleError(ref ArrayList Errors, ref Hashtable ErrorItems, BicItemInfo item, Exception exception, DataAccess da)
		{
			BicLogInfo logInfo = IDocIndexer.GetCurrentLogItem();
			if(logInfo == null)
			{
				logInfo = new BicLogInfo(currentTransactionId, BicLogInfo.ActionType.Unknown, item.ID);
			}
			ErrorItems.Add(item.SAPObjectID, item.ID);
			if(item.NotifiedStatus == BicItemInfo.Notified.No)
				Errors.Add(item);
			LogMessage(logInfo, exception.Message, da);
			ErrorViewerWriter.Write(exception, true, null, LogLevel.Error);
		}

		#endregion
	}

	/// <summary>
	/// Carries the status returned by indexing; EndTransaction acts only on Complete.
	/// </summary>
	public class IDocResult
	{
		IDocResultStatus status;
		
		public IDocResult(IDocResultStatus status)
		{
			this.status = status;
		}

		public IDocResultStatus Status
		{
			get{ return this.status;}
			set{ this.status = value;}
		}
	}
}
