using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;
using Meldanix.Core.Batch.Routing.Strategies;
using Meldanix.Core.Data;
using Meldanix.Core.Routing.Processors;
using Meldanix.Core.Routing.Processors.ExportForBrainware;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Batch.Routing
{
	/// <summary>
	/// Custom batch routing status step object.
	/// </summary>
	public class BatchDocumentStep : CoreDataObjectContainerSessionBased<statusstep>, IProcessNode
	{
		/// <summary>
		/// Gets/Sets status step ID.
		/// </summary>
		public long ID
		{
			get { return this.dataObject.statusstepnum; }
			set { this.dataObject.statusstepnum = value; }
		}

		/// <summary>
		/// Gets a unique ID.
		/// </summary>
		public long NodeID
		{
			get { return ID; }
		}

		/// <summary>
		/// Gets/Sets status step status.
		/// </summary>
		public BatchStatus Status
		{
			get { return (BatchStatus)this.dataObject.statusnum; }
			set { this.dataObject.statusnum = Convert.ToInt64(value); }
		}

		/// <summary>
		/// Gets/Sets status step sub-state.
		/// </summary>
		public IBatchDocumentSubStep SubState
		{
			get { return this._subState; }
			set { this._subState = value; }
		}

		/// <summary>
		/// Gets/Sets sub-status step list.
		/// </summary>
		public List<BatchDocumentSubStep> SubStepList
		{
			get { return this._subStepList; }
			set { this._subStepList = value; }
		}

		/// <summary>
		/// Gets/Sets step name.
		/// </summary>
		public string Name
		{
			get { return this.dataObject.statusname; }
			set { this.dataObject.statusname = value; }
		}

		/// <summary>
		/// Gets/Sets step action.
		/// </summary>
		public BatchDocumentAction Action
		{
			get { return (BatchDocumentAction)this.dataObject.actionnum; }
			set { this.dataObject.actionnum = (long)value; }
		}

		/// <summary>
		/// Gets/Sets the blob ID.
		/// </summary>
		public long OBBlobID
		{
			get { return this.dataObject.obblobnum; }
			set { this.dataObject.obblobnum = value; }
		}

		/// <summary>
		/// Gets/Sets step settings.
		/// </summary>
		public BatchDocumentStepSettings Settings
		{
			get { return this._settings; }
			set { this._settings = value; }
		}

		/// <summary>
		/// Gets if this is a manual step.
		/// </summary>
		public bool IsManualStep
		{
			get
			{
				return (this.Action == BatchDocumentAction.ExceptionQueue
					|| this.Action == BatchDocumentAction.IndexKeying
					|| this.Action == BatchDocumentAction.DocumentKeying
					|| this.Action == BatchDocumentAction.Verification
					|| this.Action == BatchDocumentAction.QAReview);
			}
		}

		/// <summary>
		/// Gets ScanProcessXScanQueueID
		/// </summary>
		public long ScanProcessXScanQueueID
		{
			get
			{ 
				return this.dataObject.scanprocessxsqnum;
			}
			set
			{
				this.dataObject.scanprocessxsqnum = value;
			}
		}

		/// <summary>
		/// Gets/Sets the Batch Count.
		/// </summary>
		public long BatchCount
		{
			get { return this._batchCount; }
			set { this._batchCount = value; }
		}

		/// <summary>
		/// Gets/Sets the active flag.
		/// </summary>
		public bool ActiveStep
		{
			get { return this._activeStep; }
			set { this._activeStep = value; }
		}

		/// <summary>
		/// Gets/Sets the Scan Queue ID
		/// </summary>
		public long ScanQueueID { get; set; }

		#region private properties

		/// <summary>
		/// Processors for the current step.
		/// </summary>
		protected List<ScanProcessorBase> _processors = new List<ScanProcessorBase>();

		/// <summary>
		/// Sub-step
		/// </summary>
		private IBatchDocumentSubStep _subState =
			new BatchDocumentSubStep(BatchDocumentSubStatus.None);

		/// <summary>
		/// Sub-step list
		/// </summary>
		private List<BatchDocumentSubStep> _subStepList =
			new List<BatchDocumentSubStep>();

		/// <summary>
		/// Step settings
		/// </summary>
		private BatchDocumentStepSettings _settings =
			new BatchDocumentStepSettings();

		/// <summary>
		/// Batch count
		/// </summary>
		private long _batchCount = -1;

		/// <summary>
		/// Step is active
		/// </summary>
		private bool _activeStep = true;
		#endregion

		#region Con/Destructors

		/// <summary>
		/// Initializes this BatchDocumentStep object.
		/// </summary>
		/// <param name="action">BatchDocumentAction</param>
		/// <param name="status">BatchStatus</param>
		/// <param name="scanProcessXScanQueueID">Scan Process X Scan Queue ID</param>
		/// <param name="subState">BatchDocumentSubStep</param>
		/// <param name="name">Name</param>
		public BatchDocumentStep(BatchDocumentAction action, BatchStatus status, long scanProcessXScanQueueID, BatchDocumentSubStep subState, string name)
		{
			this.Action = action;
			this.Status = status;
			this.ScanProcessXScanQueueID = scanProcessXScanQueueID;
			this.SubState = subState;
			this.Name = name;
		}

		/// <summary>
		/// Constructor to initialize from a data object.
		/// </summary>
		/// <param name="dataObject"></param>
		public BatchDocumentStep(statusstep dataObject) 
			: base(dataObject)
		{}

		/// <summary>
		/// Constructor.
		/// </summary>
		public BatchDocumentStep()
		{}

		#endregion

		/// <summary>
		/// For debugging.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} at {1}", this.Action, this.Name);
		}


		/// <summary>
		/// Entry logic for document batch step.
		/// </summary>
		/// <param name="session">OnBase session.</param>
		/// <param name="documentSet">Document set container.</param>
		public void Entry(Session session, BatchDocumentSet documentSet)
		{
			try
			{
				// Processors are loaded fresh on every entry and kept in _processors, so Process
				// and Exit act only on the set loaded by the most recent Entry. A null result is
				// treated as an empty list, so the step still routes normally with no processors.
				List<ScanProcessorBase> processors = ScanProcessorFactory.LoadProcessorsInOrder(session, this)
					?? new List<ScanProcessorBase>();
				this._processors = processors;

				if (processors.Any())
				{
					foreach (ScanProcessorBase processor in processors)
					{
						processor.OnProcessStarted(session, documentSet);
					}

					// After a successful AWC step (Send to LT Recapture, etc), we want to 
					// set the status to processing, not keep it as AwaitingCommit
					// DC Processor is also expected to manipulate document Sub Status to 'Processing'
					// Export For Brainware processor is also expected to manipulate document Sub Status to 'Processing'

					if (!processors.OfType<AwaitingCommitProcessor>().Any() 
						&& !processors.OfType<DocumentClassificationProcessor>().Any()
						&& !processors.OfType<ExportForBrainwareProcessor>().Any()
					    )
					{
						foreach (BatchDocument doc in documentSet.GetDocuments(session))
						{
							doc.BatchDocSubStatus = BatchDocumentSubStatus.Processing;
							doc.Save(session);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A failure in any processor's start hook marks every document in the set as
				// UnknownError. Processing still continues to the action-specific reset below.
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
				foreach (BatchDocument doc in documentSet.GetDocuments(session))
				{
					doc.BatchDocSubStatus = BatchDocumentSubStatus.UnknownError;
					doc.Save(session);
				}
			}

			// This switch runs after the try block, so it executes even when processor startup
			// failed. An exception thrown here is not caught by this method.
			switch (this.Action)
			{
				case BatchDocumentAction.DocumentKeying:
					// Document statuses are reset to unchecked only when action setting 75 or 76
					// is present. The setting values are matched as long literals.
					if (this.Settings.ActionSettings.Contains(75L)
						|| this.Settings.ActionSettings.Contains(76L))
					{
						var batchDocDao = new BatchDocumentDataAccess(session);
						batchDocDao.UpdateDocumentStatusForDocumentSet(DocumentStatus.DocStatusUnchecked, documentSet.DocumentSetID);
					}
					break;

				case BatchDocumentAction.QAReview:
					var batchDocDataAccess = new BatchDocumentDataAccess(session);
					batchDocDataAccess.ResetQaReviewStatusForDocsInDocSet(documentSet.DocumentSetID);
					break;
				default:
					// No QAR, do nothing
					break;
			}
		}

		/// <summary>
		/// Handles routing specific to current Step.
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="documentSet">Document set container.</param>
		public void Process(Session session, BatchDocumentSet documentSet)
		{
			try
			{
				// _processors is empty until Entry has run, so calling Process first only performs
				// routing.
				if(this._processors.Any())
				{
					foreach (ScanProcessorBase processor in this._processors)
					{
						// Settings are validated immediately before each processor executes. A
						// validation failure skips the remaining processors and the routing call,
						// and every document is marked UnknownError.
						processor.ValidateCurrentSettings();

						processor.ExecuteProcess(session, documentSet);
					}
				}
				// The actions listed here do not route automatically after processing. For any
				// other action, the set is sent on by DocumentRouter once all processors have run.
				if (Action != BatchDocumentAction.AwaitingCommit
					&& Action != BatchDocumentAction.FileRoom
					&& Action != BatchDocumentAction.Rescan
					&& Action != BatchDocumentAction.Export
					&& Action != BatchDocumentAction.Recapture
					&& Action != BatchDocumentAction.Manual
					&& Action != BatchDocumentAction.Custom
					&& Action != BatchDocumentAction.Archive
					&& Action != BatchDocumentAction.DocImport
					&& Action != BatchDocumentAction.ExternalProcessing)
				{
					// Route Document Set
					DocumentRouter.RouteDocumentSet(
						session,
						documentSet,
						false,
						true);
				}

				
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
				foreach (BatchDocument doc in documentSet.GetDocuments(session))
				{
					doc.BatchDocSubStatus = BatchDocumentSubStatus.UnknownError;
					doc.Save(session);
				}
			}
		}

		/// <summary>
		/// Exit logic for document batch step.
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="documentSet">Document set container.</param>
		public void Exit(Session session, BatchDocumentSet documentSet)
		{
			try
			{
				// Each processor receives the completion callback in load order. If one callback
				// throws, the later processors never receive theirs.
				foreach (ScanProcessorBase processor in this._processors)
				{
					processor.OnProcessCompleted(session, documentSet);
				}

				
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
				foreach (BatchDocument doc in documentSet.GetDocuments(session))
				{
					doc.BatchDocSubStatus = BatchDocumentSubStatus.UnknownError;
					doc.Save(session);
				}
			}
		}

		/// <summary>
		/// Saves this BatchDocumentStep object.
		/// </summary>
		/// <param name="session">OnBase session.</param>
		public void Save(Session session)
		{
			IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			// The ID returned by the data access layer replaces the current one, so a new step
			// gains its ID only after it has been saved.
			ID = statusStepDao.SaveStatusQueue(this);
		}

		/// <summary>
		/// Sets security, if necessary, for the Status Queue/Scan Queue
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="sqID">Scan queue ID.</param>
		public void SetSecurityByScanQueue(Session session, long sqID)
		{
			// Security is written only when both IDs are positive, which means the step must
			// already have been saved. Otherwise nothing happens.
			if (sqID > 0 && this.ID > 0)
			{
				IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

				statusStepDao.SaveStatusQueueSecurityByScanQueue(sqID, this.ID, 1);
			}
		}

		/// <summary>
		/// Retrieves the evaluators for this step.
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		public IEnumerable<IEvaluator> GetEvaluatorsInOrder(Session session)
		{
			IStatusEvaluatorDataAccess statusEvalDao = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(session);

			EvaluatorList evaluators = statusEvalDao.GetEvaluatorsBySourceStepInOrder(this.ID);

			// Evaluators are grouped by ordinal position and the groups are yielded in ascending
			// order. Evaluators that share a position are wrapped together into a single compound
			// evaluator.
			var evalEnumerables = from evalg in evaluators.GroupBy(eval => eval.OrdinalPosition)
						orderby evalg.Key
						select evalg.Select( (eval) =>
							EvaluatorFactory.Create(eval)
						);

			// This is an iterator, so the data access and factory calls run only when the result
			// is enumerated, and they run again each time it is enumerated.
			foreach (var order in evalEnumerables)
			{
				var ele = order.ToList();
				if (ele.Count > 1)
					yield return new CompoundEvaluatorDecorator(ele);
				else 
					yield return ele.Single();
			}
		}
		/// <summary>
		/// Determines the routing strategy needed by this step.
		/// </summary>
		/// <param name="session"></param>
		internal IRoutingStrategy GetRoutingStrategy(Session session)
		{
			if (this.Action == BatchDocumentAction.WaitingQueue)
			{
				return new WaitingQueueRoutingStrategy(WaitingQueueSettings.FromStepSettings(this.Settings), null);
			}

			return new DefaultRoutingStrategy();
		}

		#region Builders

		/// <summary>
		/// Retrieves the step, given the ID, checking group associations.
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="statusStepID">Status step ID.</param>
		/// <param name="ignoreUserGroups">Whether to ignore user group check.</param>
		/// <returns></returns>
		public static BatchDocumentStep FromID(Session session, long statusStepID, bool ignoreUserGroups = false)
		{
			IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			// Without ignoreUserGroups, lookup goes through the current session user's group
			// associations, so a step the user cannot reach may come back from a different query
			// than it would otherwise.
			if (ignoreUserGroups)
			{
				return statusStepDao.GetBatchDocumentStep(statusStepID);
			}
			else
			{
				return statusStepDao.GetBatchDocumentStepByUser(statusStepID, session.User.ID);
			}
		}

		/// <summary>
		/// Retrieves a list of steps by scan process.
		/// </summary>
		/// <param name="session">Session object.</param>
		/// <param name="scanProcessID">Scan process ID.</param>
		/// <returns></returns>
		public static IEnumerable<BatchDocumentStep> GetStepsByScanProcessID(Session session, long scanProcessID)
		{
			IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			return statusStepDao.GetStepsByScanProcessID(scanProcessID);
		}

		/// <summary>
		/// Retrieves a list of steps by scan process.
		/// </summary>
		/// <param name="dataSourceName">DataSourceName data source name from the WPF Client.</param>
		/// <param name="scanProcessID">Scan process ID.</param>
		/// <returns></returns>
		public static IEnumerable<BatchDocumentStep> GetStepsByScanProcessID(string dataSourceName, long scanProcessID)
		{
			IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return statusStepDao.GetStepsByScanProcessID(scanProcessID);
		}

		/// <summary>
		/// Retrieves the step settings for the given BLOB ID.
		/// </summary>
		/// <param name="session">OnBase session.</param>
		/// <param name="blobID">BLOB ID.</param>
		/// <returns></returns>
		public static BatchDocumentStepSettings GetSettings(Session session, long blobID)
		{
			Guard.VerifyArgumentNotNull(session);
			// A blob ID of zero or below means there is no stored settings blob. Empty settings
			// are returned without any database access.
			if (blobID <= 0)
			{
				return new BatchDocumentStepSettings();
			}

			var statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			return statusStepDao.GetSettings(blobID);
		}

		/// <summary>
		/// Retrieves the step settings for the given BLOB ID.
		/// </summary>
		/// <param name="dataSourceName">OnBase data source name.</param>
		/// <param name="blobID">BLOB ID.</param>
		/// <returns></returns>
		public static BatchDocumentStepSettings GetSettings(string dataSourceName, long blobID)
		{
			Guard.VerifyArgumentNotNull(dataSourceName);
			if (blobID <= 0)
			{
				return new BatchDocumentStepSettings();
			}

			var statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return statusStepDao.GetSettings(blobID);
		}

	#endregion

		/// <summary>
		/// Individually sets the values of each type of settings in a Step's batchDocumentStepSettings object
		/// </summary>
		/// <param name="type">Type of Step Setting</param>
		/// <param name="settingValue">Setting value</param>
		public void SetSetting(BatchDocumentSettingType type, long settingValue)
		{
			// Setting types other than Step and Action are ignored silently. Duplicate values are
			// added again; the code does not check for them.
			switch (type)
			{
				case BatchDocumentSettingType.Step:
					this.Settings.StepSettings.Add(settingValue);
					break;
				case BatchDocumentSettingType.Action:
					this.Settings.ActionSettings.Add(settingValue);
					break;
			}
		}

		/// <summary>
		/// Queries a BatchDocumentStep's data access object,
		/// finding the Scan Queue that has the step's ID in the StatusQueueSecurity table
		/// </summary>
		/// <param name="session">Current session</param>
		/// <returns>Associated Scan Queue</returns>
		public ScanQueue GetScanQueue(Session session)
		{
			IStatusStepDataAccess statusStepDao = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			return statusStepDao.GetScanQueueByStatusStepID(this.ID);
		}

		/// <summary>
		/// Builds the bar code processor settings object off the current step settings
		/// </summary>
		/// <param name="session">Current session</param>
		/// <returns>IBarcodeProcessorSettings if current step supports bar coding, or 
		/// null otherwise</returns>
		public Common.Core.Scanning.IBarcodeProcessorSettings GetBarCodeSettingsIfApplicable(Session session)
		{
			object barCodeProcessID;
			ScanBarCodeProcess barCodeProcess = null;
			// The stored BarCodeProcessID can be of any type that Convert.ToInt64 accepts. When
			// the key is absent, barCodeProcess stays null and is passed on as null.
			if (this.Settings.MiscSettings.TryGetValue("BarCodeProcessID", out barCodeProcessID))
			{
				long barCodeProcessIDLong = Convert.ToInt64(barCodeProcessID);
				barCodeProcess = ScanBarCodeProcess.FromID(session, barCodeProcessIDLong);
			}

			// Only ImportProcessing and Manual steps produce barcode settings. Both of these
			// branches call GetScanQueue, so each one needs a scan queue linked to this step.
			if (this.Action == BatchDocumentAction.ImportProcessing)
			{
				return new ImportStepBarCodeSettings(
					this.Settings,
					barCodeProcess,
					this.GetScanQueue(session).ID);
			}
			else if (this.Action == BatchDocumentAction.Manual)
			{
				return new BarCodeStepSettings(
					this.Settings,
					barCodeProcess,
					this.GetScanQueue(session).ID);
			}
			return null;
		}

		/// <summary>
		/// This builds a change-detection value from the displayed step state, not an identity key.
		/// Each field is followed by "|" so that adjacent values cannot run together; for example,
		/// the pair "ab" and "c" yields "ab|c|", which differs from "a|bc|".
		/// </summary>
		public static long GetHashCode(BatchDocumentStep bs, string scanQueueName="")
		{
			StringBuilder sharedMenuKey = new StringBuilder();
			sharedMenuKey.Append(bs.Name + "|");
			sharedMenuKey.Append(bs.ID.ToString() + "|");
			sharedMenuKey.Append(bs.Status.ToString() + "|");
			sharedMenuKey.Append(bs.BatchCount.ToString() + "|");
			sharedMenuKey.Append(scanQueueName + "|");
			sharedMenuKey.Append(bs.ActiveStep.ToString() + "|");
			// A null SubStepList contributes no entries, and a null sub-step contributes 0. A
			// sub-step's stored HashCode is also 0 until its own GetHashCode has run.
			foreach (var hash in bs.SubStepList?.Select(bss => bss?.HashCode ?? 0L) ?? Enumerable.Empty<long>())
			{
				sharedMenuKey.Append(hash.ToString() + "|");
			}

			byte[] input = System.Text.Encoding.UTF8.GetBytes(sharedMenuKey.ToString());
			SHA256 sha256 = new SHA256Cng();

			// The 32-byte SHA-256 digest is cut into 8-byte pieces and the four resulting longs
			// are XORed together into one. As a result, identical input text always yields the
			// same value.
			return sha256.ComputeHash(input).Slice(8).Select(slice => BitConverter.ToInt64(slice.ToArray(), 0)).Aggregate((sum, index) => sum ^ index);
		}
	}
}
