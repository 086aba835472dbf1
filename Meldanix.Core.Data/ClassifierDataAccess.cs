/*
 * Reads and writes classification systems, their document types, equations, tools, scan queue
 * links and feedback hints by running query fields such as _getSystems, each on a fresh data
 * operation from NewDataOperation. Most lookups by ID or name throw when nothing is found, while
 * GetDocType returns the raw query result and GetDocTypeGuidFromOnbaseID returns an empty string
 * instead. DeleteSystem removes the system's dependent rows first and its own row last, then
 * checks that exactly one system row went. Adding a document type first looks for a matching
 * existing row and returns that instead of inserting a second one.
 */
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Meldanix.Core.Data
{
	public partial class ClassifierDataAccess : DataAccessBase
	{
		/// <summary>
		/// Set only by the Session constructor and handed out by OnSessionAttach, so it stays null
		/// when the object is built from a datasource name alone.
		/// </summary>
		private Session _session;

		private LockableItem _crawlerLock;
		private DocumentTypeList _onBaseDocTypeList;
		/// <summary>
		/// Passed to each Batch.ScanQueue built in GetAvailableOnBaseScanQueues.
		/// </summary>
		private string _datasourceName = string.Empty;
		/// <summary>
		/// Count passed to GetVerificationReports when GetClassificationSystems works out
		/// HasTrainingError for each system.
		/// </summary>
		private const int _trainingVerificationReportCount = 7;

		public ClassifierDataAccess(string datasourceName) : base(datasourceName)
		{
			_datasourceName = datasourceName;
		}

		/// <summary>
		/// Reads session.DataSourceName before the body runs, so a null session fails before
		/// _session is assigned.
		/// </summary>
		public ClassifierDataAccess(Session session) : this(session.DataSourceName)
		{
			_session = session;
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		public ClassifySystem AddClassificationSystem(string name)
		{
			// Only the name is set here; the same object given to Insert is returned, and Insert's
			// boolean result is not checked.
			var system = new ClassifySystem { Name = name };
			var dataOp = NewDataOperation();
			dataOp.Insert<ClassifySystem>(system);
			return system;
		}

		public Dictionary<long, string> GetOnbaseDocTypeDictBySystemId(long systemID)
		{
			// Each row's key comes from GetOnbaseDocTypeId, one extra query per row, which throws
			// if the doc type row is gone; ToDictionary throws if two equations map to the same
			// OnBase doc type.
			var equations = _getEquationsBySystemIDJoinDocType.ExecuteList(NewDataOperation(), systemID);
			return equations.ToDictionary(dt => GetOnbaseDocTypeId(dt.GetDataObject<classifyequations>().clsdoctypenum), dt => dt.GetDataObject<classifydoctypes>().clsdoctypeguid);
		}

		public Dictionary<long, string> GetClassifyDocTypeDictBySystemId(long systemID)
		{
			var equations = _getEquationsBySystemIDJoinDocType.ExecuteList(NewDataOperation(), systemID);
			// Same join as above but keyed by the classification doc type number, so two equations
			// on one doc type make ToDictionary throw.
			return equations.ToDictionary(dt => dt.GetDataObject<classifyequations>().clsdoctypenum, dt => dt.GetDataObject<classifydoctypes>().clsdoctypeguid);
		}

		public ClassifyDocTypeList GetDoctypesFromClassificationSystem(long systemID)
		{
			var equations = _getEquationsBySystemIDJoinDocType.ExecuteList(NewDataOperation(), systemID);
			var docTypes = new ClassifyDocTypeList();
			foreach (var equation in equations)
			{
				// Every field comes from the joined classifydoctypes record, so if the join
				// returns a doc type on several rows, the list holds it several times.
				var docType = new ClassifyDocType
				{
					ID = equation.GetDataObject<classifydoctypes>().clsdoctypenum,
					Name = equation.GetDataObject<classifydoctypes>().clsdoctypename,
					GUID = equation.GetDataObject<classifydoctypes>().clsdoctypeguid,
					OnBaseDocTypeID = equation.GetDataObject<classifydoctypes>().itemtypenum
				};
				docTypes.Add(docType);
			}
			return docTypes;
		}

		public ClassifyEquationList GetEquationsFromClassificationSystem(long systemID)
		{
			return _getEquationsBySystemID.ExecuteListAs<ClassifyEquationList>(NewDataOperation(), systemID);
		}

		public void RemoveEquation(long equationId)
		{
            // Unlike DeleteEquation, the affected row count is ignored, so a missing ID passes
            // silently.
            _deleteEquationByID.Execute(NewDataOperation(), equationId);
		}

		public ClassifySystemList GetClassificationSystems()
		{
			var systems = _getSystems.ExecuteListAs<ClassifySystemList>(NewDataOperation());

			// This query returns a null if a system isn't found, so make it easier on everyone who calls this
			// by returning an empty list instead.
			if (systems == null)
			{
				systems = new ClassifySystemList();
			}
			else
			{
				// Sorting is skipped for the freshly created empty list.
				systems.SortByID();
			}

			foreach (ClassifySystem system in systems)
			{
				// Runs one report query per system; the flag is true when any returned report has
				// an error and is still unread.
				system.HasTrainingError = GetVerificationReports(system.ID, _trainingVerificationReportCount).Where(p => { return p.HasError && p.IsRead == false; }).Any();
			}

			return systems;
		}

		public void DeleteSystem(long systemId)
		{
			DCLoggingManager.Logger.Diagnostics("Classification: Deleting system id " + systemId.ToString(CultureInfo.InvariantCulture));

			// GetSystem(long) throws its own ArgumentOutOfRangeException for a missing ID, so that
			// is the exception callers see.
			if (GetSystem(systemId) == null)
			{
				throw new ArgumentOutOfRangeException("System ID" + systemId.ToString(CultureInfo.InvariantCulture) + " not found in classifysystems");
			}

			_deleteScanQueueBySystem.Execute(NewDataOperation(), systemId);

			// Tools returned by this join for the system with argument 1 are deleted completely
			// through DeleteTool; the next step then removes whatever system-tool links remain.
			IEnumerable<AggregateDataObject> systemTools = _getSystemToolsJoinToolsBySystemAndIsHinted.ExecuteList(NewDataOperation(), systemId, 1);
			systemTools.ToList().ForEach(t => DeleteTool(t.GetDataObject<classifytools>().cltoolnum));

			_deleteSystemToolBySystem.Execute(NewDataOperation(), systemId);

			ClassifyEquationList equations = _getEquationsBySystem.ExecuteListAs<ClassifyEquationList>(NewDataOperation(), systemId);
			// Goes through DeleteEquation, so an equation whose delete does not hit exactly one
			// row throws and stops the remaining deletions.
			foreach(var equation in equations)
			{
                DeleteEquation(equation.ID);
			}

			_deleteDocSubTypesBySystem.Execute(NewDataOperation(), systemId);
			_deleteDocTypeChangesBySystem.Execute(NewDataOperation(), systemId);
			_deleteCompResultsBySystem.Execute(NewDataOperation(), systemId);
			_deleteCrawlerBySystem.Execute(NewDataOperation(), systemId);
			_deleteLimitsBySystem.Execute(NewDataOperation(), systemId);
			_deleteTrainingDocsBySystem.Execute(NewDataOperation(), systemId);

			// The system row goes last, after every dependent delete above.
			var deleteCount = _deleteSystemByID.Execute(NewDataOperation(), systemId);
			if (deleteCount != 1)
			{
				throw new DataLayerException(string.Format("DeleteSystem: Attempted to delete system ID {0} but {1} system(s) were deleted",
					systemId.ToString(CultureInfo.InvariantCulture), deleteCount.ToString(CultureInfo.InvariantCulture)));
			}
		}

		public void DeleteFeedbackHintsBySystem(long SystemID)
		{
			DCLoggingManager.Logger.Diagnostics("Deleting Feedback Hints and related results by System ID " + SystemID.ToString(CultureInfo.InvariantCulture));

			foreach (ClassifyFeedbackHint hint in _getFeedbackHintsBySystem.ExecuteListAs<ClassifyFeedbackHintList>(NewDataOperation(), SystemID))
			{
				// Results for a hint are deleted before the hint row itself.
				_deleteFeedbackResultsByFeedbackHint.Execute(NewDataOperation(), hint.ID);
				_deleteFeedbackHintByID.Execute(NewDataOperation(), hint.ID);
			}
		}

		public void DeleteTool(long toolId)
		{
			// Link rows are removed first, then NB keyword doc types before their keywords, then
			// the tool row.
			_deleteSystemToolByTool.Execute(NewDataOperation(), toolId);
			_deleteFeedbackToolByTool.Execute(NewDataOperation(), toolId);

			ClassifyNBKeywordsList nbKeywords = _getNBKeywordsByTool.ExecuteListAs<ClassifyNBKeywordsList>(NewDataOperation(), toolId);

			foreach (ClassifyNBKeyword keyword in nbKeywords)
			{
				_deleteNBDocTypesByNBKeyword.Execute(NewDataOperation(), keyword.ID);
			}

			_deleteNBKeywordsByTool.Execute(NewDataOperation(), toolId);

			var deleteCount = _deleteToolByID.Execute(NewDataOperation(), toolId);
			// Training data is removed after the tool row and before the count check, so it is
			// gone even when that check throws.
			_deleteTrainingDataForTool.Execute(NewDataOperation(), toolId);

			if (deleteCount != 1)
			{
				throw new DataLayerException(string.Format("DeleteTool({0}) deleted {1} tool(s) instead of 1", toolId.ToString(CultureInfo.InvariantCulture), deleteCount.ToString(CultureInfo.InvariantCulture)));
			}
		}

		public void DeleteEquation(long id)
		{
			// Zero or several affected rows both throw.
			var deleteCount = _deleteEquationByID.Execute(NewDataOperation(), id);
			if (deleteCount != 1)
			{
				throw new ArgumentOutOfRangeException(string.Format("Attempted to delete Equation ID {0} but {1} equation(s) were deleted.",
					id.ToString(CultureInfo.InvariantCulture), deleteCount.ToString(CultureInfo.InvariantCulture)));
			}
		}

		public ClassifySystem GetSystem(string name)
		{
			var system = _getSystemByName.ExecuteAs<ClassifySystem>(NewDataOperation(), name);
			if (system == null)
			{
				// A missing name throws ArgumentException, while the ID overload below throws
				// ArgumentOutOfRangeException.
				throw new ArgumentException("GetSystem(" + name + ") not found.");
			}
			return system;
		}

		public ClassifySystem GetSystem(long id)
		{
			var system = _getSystemByID.ExecuteAs<ClassifySystem>(NewDataOperation(), id);
			if (system == null)
			{
				throw new ArgumentOutOfRangeException("GetSystem(" + id.ToString() + ") not found.");
			}
			return system;
		}

		private ClassifyScanQueue InnerAddScanQueue(long scanQueueID, long systemID)
		{
			ClassifyScanQueue scanQueue = new ClassifyScanQueue
			{
				ID = scanQueueID,
				SystemID = systemID
			};
			// The caller's scanQueueID is used as the row ID; a false Insert result becomes a
			// DataLayerException.
			bool success = NewDataOperation().Insert<ClassifyScanQueue>(scanQueue);
			if (!success)
			{
				throw new DataLayerException(string.Format("AddScanQueue with Scan Queue ID {0} and System ID {1} failed!", scanQueueID.ToString(), systemID.ToString()));
			}
			return scanQueue;
		}

		public long AddScanQueue(long scanQueueID, long systemID)
		{
			if (GetSystem(systemID) == null)
			{
				throw new ArgumentOutOfRangeException(string.Format("AddScanQueue: System ID {0} not found in classifysystems", systemID.ToString()));
			}
            
			// Returns the ID the caller passed in, because InnerAddScanQueue keeps it unchanged.
			return InnerAddScanQueue(scanQueueID, systemID).ID;
		}

		public void UpdateClassificationSystem(long id, string name)
		{
			var systemUpdated = _updateExistingSystem.Execute(NewDataOperation(), name, id);

			// Zero rows means the ID is unknown; more than one means several rows matched, and
			// each case throws its own exception type.
			if (systemUpdated == 0)
			{
				throw new ArgumentOutOfRangeException("System ID " + id.ToString(CultureInfo.InvariantCulture) + " is not in the classifysystems table");
			}
			else if (systemUpdated != 1)
			{
				throw new InvalidOperationException(string.Format("Expected to update 1 row but actually updated {0}", systemUpdated.ToString(CultureInfo.InvariantCulture)));
			}

			// Runs only after exactly one row was renamed.
			_clearToolsForSystem.Execute(NewDataOperation(), id);
		}

		public ClassifyScanQueue GetClassificationSystemForScanQueue(long scanQueueId)
		{
			var res = _getScanQueueByID.ExecuteAs<ClassifyScanQueue>(NewDataOperation(), scanQueueId);
			if (res == null)
			{
				// Building this message calls GetOnBaseScanQueue, which throws its own not-found
				// exception if the OnBase queue is missing as well.
				throw new ArgumentOutOfRangeException("No associated Classification Group for Scan Queue: " + GetOnBaseScanQueueName(scanQueueId));
			}
			return res;
		}

		public Batch.ScanQueue GetOnBaseScanQueue(long id)
		{
			var scanQueue = _getOnBaseScanQueueByID.ExecuteAs<Batch.ScanQueue>(NewDataOperation(), id);
			if (scanQueue == null)
			{
				throw new ArgumentOutOfRangeException("Scan Queue ID " + id.ToString() + " not found!");
			}
			return scanQueue;
		}

		public string GetOnBaseScanQueueName(long id)
		{
			return GetOnBaseScanQueue(id).Name;
		}

		public IEnumerable<Batch.ScanQueue> GetAvailableOnBaseScanQueues()
		{
			// First list: OnBase queues returned by the not-in-classify query. Second list: custom
			// classification queues, kept only when _getScanQueueByID finds no classify row for
			// them, one query per queue.
			var availableScanQueues = _getScanQueuesNotInClassifyQueuesQuery.ExecuteList(NewDataOperation()).Convert(ado => new Batch.ScanQueue(ado.GetDataObject<scanqueue>(), _datasourceName)).ToList();
			var classificationQueues = _getCustomScanQueuesForClassificationQuery.ExecuteList(NewDataOperation()).Convert(ado => new Batch.ScanQueue(ado.GetDataObject<scanqueue>(), _datasourceName)).Where(sq => _getScanQueueByID.ExecuteAs<ClassifyScanQueue>(NewDataOperation(),sq.ID) == null).ToList();
			// Adds flagged queues from the first list unless an entry with the same ID is already
			// present; a queue with ID 5 found by both queries is returned once.
			foreach (Batch.ScanQueue sq in availableScanQueues)
			{
				if (sq.DocumentClassificationQueue && !classificationQueues.Any(match => match.ID == sq.ID))
				{
					classificationQueues.Add(sq);
				}
			}
			return classificationQueues;
		}

		public long GetScanQueueSystem(long queueNum)
		{
			// GetClassificationSystemForScanQueue already throws on a missing row, so the SystemID
			// of a found row is returned.
			var queue = GetClassificationSystemForScanQueue(queueNum);
			if (queue == null)
			{
				throw new ArgumentOutOfRangeException(string.Format("Scan Queue ID {0} not found in classifyscanqueues", queueNum));
			}
			return queue.SystemID;
		}

		// Note that Scan Queue does not Cascade, every usage each is responsible for deleting
		public void DeleteScanQueue(long id)
		{
			var deleteCount = _deleteScanQueueByID.Execute(NewDataOperation(), id);
			if (deleteCount != 1)
			{
				throw new DataLayerException(string.Format("Attempted to delete Scan Queue ID {0} but {1} were deleted.", id.ToString(), deleteCount.ToString()));
			}
		}


		public void DeleteScanQueueBySystem(long systemId)
		{
			// Affected row count is not checked, so a system with no queues is fine.
			_deleteScanQueueBySystemID.Execute(NewDataOperation(), systemId);
		}
		
		public ClassifyScanQueuesList InnerGetScanQueuesForSystem(long systemID)
		{
			// Returns the query's list as is.
			return _getScanQueueForSystemByID.ExecuteListAs<ClassifyScanQueuesList>(NewDataOperation(), systemID);
		}

		private ClassifyDocType InnerAddDocType(ClassifyDocType docType)
		{
			ClassifyDocType existingDocType = null;
			// With a GUID the match needs both the OnBase doc type and the GUID; without one, the
			// OnBase doc type alone decides.
			if (docType.HasGuid)
			{
				existingDocType = _getDocTypeByOBDocTypeAndGuid.ExecuteAs<ClassifyDocType>(NewDataOperation(), docType.OnBaseDocTypeID, docType.GUID);
			}
			else
			{
				existingDocType = _getDocTypeByOBDocType.ExecuteAs<ClassifyDocType>(NewDataOperation(),docType.OnBaseDocTypeID);
			}
			if (existingDocType != null)
			{
				// An existing row is returned untouched, so the name in the new docType is not
				// applied to it.
				return existingDocType;
			}
			if (!docType.HasGuid)
			{
				// Format "D" gives 32 hex digits in five hyphen-separated groups, 36 characters,
				// which IsGuid accepts.
				docType.GUID = Guid.NewGuid().ToString("D");
			}
			if (!NewDataOperation().Insert<ClassifyDocType>(docType))
			{
				throw new DataLayerException("AddDocType(" + docType.Name + ") failed!");
			}
			return docType;
		}

		public ClassifyDocType AddDocType(string name, long itemTypeNum, string guid)
		{
			// Null, empty and whitespace-only names are rejected before any query runs.
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException("The document type name cannot be blank.");
			}
			var docType = new ClassifyDocType() { Name = name, OnBaseDocTypeID = itemTypeNum, GUID = guid };
			return InnerAddDocType(docType);
		}

		public void UpdateDocType(long id, string name, long itemTypeNum)
		{
			var docType = GetDocType(id);
			if (docType == null)
			{
				throw new DataLayerException("Classification Document Type ID " + id.ToString() + " does not exist");
			}
			//tailor the internal classification document type to the onbase type
			var guid = docType.GUID;
			// A stored GUID is kept; only a blank one is replaced, so an update also fills in a
			// missing GUID.
			if (string.IsNullOrWhiteSpace(guid))
			{
				guid = Guid.NewGuid().ToString("D");
			}

			var updateCount = _updateDocTypeByID.Execute(NewDataOperation(), name, itemTypeNum, guid, id);

			if (updateCount < 1)
			{
				throw new DataLayerException("Classification Document Type ID " + id.ToString() + " does not exist");
			}
		}

		public ClassifyDocType GetDocType(long id)
		{
			// Callers here treat a null result as not found.
			return _getDocTypeByID.ExecuteAs<ClassifyDocType>(NewDataOperation(), id);
		}

		public long GetOnbaseDocTypeId(long classifyDocTypeId)
		{
			var docType = GetDocType(classifyDocTypeId);
			if (docType == null)
			{
				throw new ArgumentOutOfRangeException("The document type id " + classifyDocTypeId.ToString() + " was not found.");
			}
			return docType.OnBaseDocTypeID;
		}

		public long GetOnbaseDocTypeId(string name)
		{
			var docType = _getDocTypeByName.ExecuteAs<ClassifyDocType>(NewDataOperation(), name);
			if (docType == null)
			{
				throw new ArgumentException("The document type id " + name + " was not found.");
			}
			return docType.OnBaseDocTypeID;
		}

		public long GetOnbaseDocTypeIdFromGuid(string guid)
		{
			// A value that fails IsGuid is looked up as a doc type name instead, e.g. "Invoice"
			// goes to GetOnbaseDocTypeId(string).
			if (!IsGuid(guid))
			{
				return GetOnbaseDocTypeId(guid);
			}

			var docType = _getDocTypeByGUID.ExecuteAs<ClassifyDocType>(NewDataOperation(), guid);
			if (docType == null)
			{
				throw new ArgumentException("The document type guid " + guid + " was not found.");
			}
			return docType.OnBaseDocTypeID;
		}

		public bool IsGuid(string guid)
		{
			// Checks shape only: 36 characters after trimming and exactly four hyphens, e.g.
			// "1234" gives false; characters are not checked as hex, and a null argument throws at
			// Trim.
			string guidToTest = guid.Trim();
			if (guidToTest.Length == 36)
			{
				if ((guidToTest.Split('-').Length - 1) == 4)
				{
					return true;
				}
			}
			return false;
		}

		public string GetInternalDocTypeName(long id)
		{
			var docType = GetDocType(id);
			if (docType == null)
			{
				throw new ArgumentOutOfRangeException("The document type id " + id.ToString() + " was not found.");
			}
			return docType.Name;
		}

		public string GetDocTypeGuidFromOnbaseID(long onbaseID)
		{
			var dt = _getDocTypeByOBDocType.ExecuteAs<ClassifyDocType>(NewDataOperation(), onbaseID);
			if (dt == null)
			{
				// Returns an empty string rather than throwing when no doc type is linked to that
				// OnBase ID.
				return string.Empty;
			}
			return dt.GUID;
		}

		public string GetDocTypeGuid(long id)
		{
			var docType = GetDocType(id);
			if (docType == null)
			{
				throw new ArgumentOutOfRangeException("The document type id " + id.ToString() + " was not found.");
			}
			return docType.GUID;
		}

		public long GetInternalDocTypeId(string name)
		{
			// Same name query as GetOnbaseDocTypeId(string), but returns the classification doc
			// type's own ID.
			var docType = _getDocTypeByName.ExecuteAs<ClassifyDocType>(NewDataOperation(), name);
			if (docType == null)
			{
				throw new ArgumentException("The document type id " + name + " was not found.");
			}
			return docType.ID;
		}
	}
}
