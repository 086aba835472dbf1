using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Meldanix.Common;
using Meldanix.Common.DataCapture;
using Meldanix.Core.Data;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Services;

namespace Meldanix.Core.DataCapture
{
	/// <summary>
	/// The Vendor File Parse Manager manages opening a session to parse a vendor file and then
	/// subsequently processing that file.
	/// </summary>
	internal class VendorFileParseManager
	{
		/// <summary>
		/// Interval value handed to the shared timer; the expiry check uses TRANSFER_TIMEOUT, not
		/// this value.
		/// </summary>
		private const long CHECK_EXPIRED_TRANSFER_INTERVAL = 1;

		/// <summary>
		/// A transaction that has not been polled through IsCompleted for this long is removed by
		/// the timer.
		/// </summary>
		private static readonly TimeSpan TRANSFER_TIMEOUT = TimeSpan.FromMinutes(2);

		/// <summary>
		/// This dictionary is read by the timer callback and changed by the public methods under
		/// _syncRoot.
		/// </summary>
		private Dictionary<string, VendorFileParser> _vendorFileParserByTransactionID = new Dictionary<string, VendorFileParser>();

		private readonly object _syncRoot = new object();

		/// <summary>
		/// Constructor
		/// </summary>
		public VendorFileParseManager()
		{
			SharedTimer.RegisterTimerListener(Convert.ToUInt16(CHECK_EXPIRED_TRANSFER_INTERVAL), OnTimerElapsed);
		}

		/// <summary>
		/// Initializes a transaction for parsing vendor data.
		/// </summary>
		/// <param name="transactionID">An out string object to place the transaction ID into.</param>
		/// <returns>True if a transaction could be allocated. False otherwise.</returns>
		public bool TryInitializeTransaction(out string transactionID)
		{
			// Stays empty when false is returned.
			transactionID = string.Empty;
			VendorFileParser parser = new VendorFileParser();

			// New GUID keys make a collision unlikely, but if one happens the method returns false
			// instead of replacing the existing parser.
			lock (_syncRoot)
			if (!_vendorFileParserByTransactionID.ContainsKey(parser.TransactionID))
			{
				_vendorFileParserByTransactionID.Add(parser.TransactionID, parser);

				transactionID = parser.TransactionID;

				Logger.ILogger.LogTraceProfile(
					Microsoft.Extensions.Logging.LogLevel.Trace,
					string.Format("Transaction added to Vendor File Parse Manager: {0}", "{" + transactionID + "}"));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Cancels a parse transaction.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction ID to be cancelled.</param>
		public void CancelTransaction(string transactionID)
		{
			VendorFileParser parser;

			lock (_syncRoot)
			if (_vendorFileParserByTransactionID.TryGetValue(transactionID, out parser))
			{
				parser.Cancel();
			}

			// The transaction is removed even if it was not found; cancelling only signals the
			// token, so a save already running can keep going until it checks the token.
			RemoveTransaction(transactionID);
		}

		/// <summary>
		/// Adds an upload package to a current transaction.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction to add to.</param>
		/// <param name="uploadPackage">A <see cref="VendorFileUploadPackage"/> information that will direct how the vendor file will be processed.</param>
		public void AddUploadPackageToTransaction(string transactionID, VendorFileUploadPackage uploadPackage)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser != null)
			{
				parser.AddUploadPackage(uploadPackage);
			}
		}

		/// <summary>
		/// Parses the data within an open page.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction.</param>
		/// <param name="pageData">A <see cref="PageData"/> object that contains the data of the vendor file.</param>
		public void ParsePageData(string transactionID, PageData pageData)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser != null)
			{
				parser.ParsePageData(pageData);
			}
		}

		/// <summary>
		/// Parses the vendor table.
		/// </summary>
		/// <param name="transactionID">A string representing the transaction ID.</param>
		public void ParseVendorTable(string transactionID)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser != null)
			{
				parser.ParseVendorTable();
			}
		}

		/// <summary>
		/// Checks to see if the parse transaction is complete.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction ID.</param>
		/// <returns>True if the transaction is complete. False otherwise.</returns>
		public bool IsTransactionComplete(string transactionID)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser == null)
			{
				// An unknown ID never gets here, because GetParser throws for it instead of
				// returning null.
				return true;
			}

			return parser.IsCompleted();
		}

		/// <summary>
		/// Checks to see if the parse transaction is faulted.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction ID.</param>
		/// <param name="exception">A <see cref="Exception"/> object that will house any exceptions that have occurred.</param>
		/// <returns>True if the transaction is faulted. False otherwise.</returns>
		public bool IsTransactionFaulted(string transactionID, out Exception exception)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser == null)
			{
				exception = null;
				return true;
			}

			exception = parser.FaultException;
			return parser.IsFaulted;
		}

		/// <summary>
		/// Starts storing the vendors and identifiers.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction.</param>
		/// <param name="session">A <see cref="Session"/> object that provides the database connection to begin the method.</param>
		public void StartStoringVendorsAndIdentifiers(string transactionID, Session session)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser != null)
			{
				parser.StoreVendorsAndIdentifiers(session);
			}
		}

		/// <summary>
		/// Returns the complete vendor import statistics.
		/// </summary>
		/// <param name="transactionID">A string object representing the transaction.</param>
		/// <returns>A <see cref="VendorImportStatistics"/> object that houses the import data.</returns>
		public VendorImportStatistics GetImportStatistics(string transactionID)
		{
			VendorFileParser parser = GetParser(transactionID);

			if (parser == null)
			{
				return new VendorImportStatistics();
			}

			return parser.ImportStatistics;
		}

		/// <summary>
		/// Removes a transaction.
		/// </summary>
		/// <param name="transactionID">A string representing the transaction.</param>
		public void RemoveTransaction(string transactionID)
		{
			lock (_syncRoot)
			if (_vendorFileParserByTransactionID.ContainsKey(transactionID))
			{
				_vendorFileParserByTransactionID.Remove(transactionID);

				Logger.ILogger.LogTraceProfile(
					Microsoft.Extensions.Logging.LogLevel.Trace,
					string.Format("Transaction removed from Vendor File Parse Manager: {0}", "{" + transactionID + "}"));
			}
		}

		private void OnTimerElapsed(object sender, ElapsedEventArgs e)
		{
			List<VendorFileParser> transferParsersToExpire = new List<VendorFileParser>();

			// Expired parsers are collected first and removed in a second loop, because removing
			// entries while enumerating the dictionary would throw.
			lock (_syncRoot)
			foreach (KeyValuePair<string, VendorFileParser> kvp in _vendorFileParserByTransactionID)
			{
				if (kvp.Value.IsExpired(TRANSFER_TIMEOUT))
				{
					ErrorViewerWriter.WriteMessage("Vendor upload has timed out");

					Logger.ILogger.LogTraceProfile(
						Microsoft.Extensions.Logging.LogLevel.Trace,
						string.Format("Transaction has timed out: {0}. LAST Read Time {1}. Now {2}", "{" + kvp.Key + "}", kvp.Value.LastReadTime, DateTime.Now));

					transferParsersToExpire.Add(kvp.Value);
				}
			}

			foreach (VendorFileParser vendorParserToExpire in transferParsersToExpire)
			{
				RemoveTransaction(vendorParserToExpire.TransactionID);
			}
		}

		private VendorFileParser GetParser(string transactionID)
		{
			VendorFileParser ourParser = null;
			// Every public method that uses GetParser throws for an unknown or expired transaction
			// ID.
			lock (_syncRoot)
			if (!_vendorFileParserByTransactionID.TryGetValue(transactionID, out ourParser))
			{
				throw new ApplicationException("Invalid Transaction ID");
			}

			return ourParser;
		}

		/// <summary>
		/// Manages the actual file parsing and storage.
		/// </summary>
		private class VendorFileParser
		{
			private bool _isCompleted = false;
			private CancellationTokenSource _cancelSource = new CancellationTokenSource();
			private Stack<KeyValuePair<ICAPVendor, IList<ICAPVendorIdentifier>>> _vendorsAndIdentifiers = new Stack<KeyValuePair<ICAPVendor, IList<ICAPVendorIdentifier>>>();

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="vendorDataTable">A <see cref="DataTable"/> object that will be populated with vendor information data.</param>
			/// <param name="vendorUploadPackage">A <see cref="VendorFileUploadPackage"/> object that provides direction during the saving of the data.</param>
			public VendorFileParser(DataTable vendorDataTable, VendorFileUploadPackage vendorUploadPackage)
			{
				VendorDataTable = vendorDataTable;
				UploadPackage = vendorUploadPackage;

				TransactionID = Guid.NewGuid().ToString("B");
				IsStarted = false;
				IsFaulted = false;
				LastReadTime = DateTime.Now;
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public VendorFileParser()
			{
				TransactionID = Guid.NewGuid().ToString("B");
				LastReadTime = DateTime.Now;
			}

			/// <summary>
			/// Gets the transaction ID.
			/// </summary>
			public string TransactionID { get; private set; }

			/// <summary>
			/// Gets if the parser object is started or not.
			/// </summary>
			public bool IsStarted { get; private set; }

			/// <summary>
			/// Gets if the parser object has faulted.
			/// </summary>
			public bool IsFaulted { get; private set; }

			/// <summary>
			/// Gets the <see cref="Exception"/> object that contains any exception information that has happened.
			/// </summary>
			public Exception FaultException { get; private set; }

			/// <summary>
			/// Gets the <see cref="VendorFileUploadPackage"/> that directs how the vendor file should be imported.
			/// </summary>
			public VendorFileUploadPackage UploadPackage { get; private set; }

			/// <summary>
			/// Gets the import statistics object that houses the import results.
			/// </summary>
			public VendorImportStatistics ImportStatistics { get; private set; }

			/// <summary>
			/// Gets the last time this object was read.
			/// </summary>
			public DateTime LastReadTime { get; private set; }

			/// <summary>
			/// Gets the <see cref="DataTable"/> object that contains the vendor information.
			/// </summary>
			public DataTable VendorDataTable { get; private set; }

			/// <summary>
			/// Cancels the parsing.
			/// </summary>
			public void Cancel()
			{
				_cancelSource.Cancel();
			}

			/// <summary>
			/// Adds a package to the parser.
			/// </summary>
			/// <param name="uploadPackage">A <see cref="VendorFileUploadPackage"/> object that will be used to direct the parsing of the vendor file.</param>
			public void AddUploadPackage(VendorFileUploadPackage uploadPackage)
			{
				UploadPackage = uploadPackage;
			}

			/// <summary>
			/// Parses the data within a page.
			/// </summary>
			/// <param name="pageData">A <see cref="PageData"/> object that contains the data of the vendor file.</param>
			public void ParsePageData(PageData pageData)
			{
				// The file type is picked only from the page's extension, compared without regard
				// to case; only CSV and XLSX are accepted.
				string fileExtention = pageData.GeneralProperties.Extension;

				switch (fileExtention.ToUpperInvariant())
				{
					case "CSV":

						CSVStreamParser csvParser = new CSVStreamParser(UploadPackage.ContainsHeaderInformation,
																		UploadPackage.UseAnsiEncoding,
																		pageData.Stream);
						VendorDataTable = csvParser.Parse();
						break;
					case "XLSX":

						OpenXMLExcelParser excelParser = new OpenXMLExcelParser();
						VendorDataTable = excelParser.Parse(pageData.Stream, UploadPackage.ContainsHeaderInformation);

						break;
					default:
						throw new NotSupportedException(string.Format("File type is not supported: {0}", fileExtention));
				}
			}

			/// <summary>
			/// Parses the vendor table information and prepares for the object for import processing.
			/// </summary>
			public void ParseVendorTable()
			{
				VendorParser parser = new VendorParser(this.VendorDataTable);
				_vendorsAndIdentifiers = parser.Parse(this.UploadPackage);
			}

			/// <summary>
			/// Checks to see if the parser has completed.
			/// </summary>
			/// <returns>True if the parsing has completed. False otherwise.</returns>
			public bool IsCompleted()
			{
				// Polling this method refreshes LastReadTime, which keeps the transaction from
				// expiring while a client keeps polling.
				LastReadTime = DateTime.Now;

				// A faulted transaction also counts as completed, so a poller stops waiting either
				// way.
				if (_isCompleted || IsFaulted)
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Starts storing the vendors and identifiers.
			/// </summary>
			/// <param name="session">A <see cref="Session"/> object that provides the database connection to begin the method.</param>
			public void StoreVendorsAndIdentifiers(Session session)
			{
				IsStarted = true;
				// The save runs in the background and returns at once; the continuation sets the
				// fault state before _isCompleted, so a finished task already shows whether it
				// faulted.
				Task.Run(() => SaveData(session, _cancelSource.Token)).ContinueWith((Task completeTask) =>
				{
					if (completeTask.IsFaulted)
					{
						IsFaulted = true;
						FaultException = completeTask.Exception;
					}

					_isCompleted = true;
				});
			}

			/// <summary>
			/// Checks to see if this parsing instance is expired.
			/// </summary>
			/// <param name="timeout">A <see cref="TimeSpan"/> object that determines how long this parse transaction has timed out from the last time it was read.</param>
			/// <returns>True if its expired. False otherwise.</returns>
			public bool IsExpired(TimeSpan timeout)
			{
				// Example: a last read at 10:00 with a 2-minute timeout counts as expired once the
				// time is after 10:02.
				if (LastReadTime.Add(timeout) < DateTime.Now)
				{
					return true;
				}

				return false;
			}

			private void SaveData(Session session, CancellationToken ct)
			{
				try
				{
					DataCaptureDataAccess dataCaptureDataAccess = new DataCaptureDataAccess(session);

					switch (UploadPackage.ImportAction)
					{
						case ICAPVendorImportActions.Sync:

							ImportStatistics = dataCaptureDataAccess.SyncVendors(UploadPackage.ErpID, _vendorsAndIdentifiers, ct);

							break;
						case ICAPVendorImportActions.Update:

							ImportStatistics = dataCaptureDataAccess.UpdateVendors(_vendorsAndIdentifiers, ct);

							break;
						default:
							throw new NotSupportedException(string.Format("Import Action is not supported: {0}", UploadPackage.ImportAction.ToString()));
					}
				}
				catch (OperationCanceledException ex)
				{
					ErrorViewerWriter.Write(ex);
				}
			}
		}
	}
}
