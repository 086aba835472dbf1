/*
 * Declares reading and writing of workflow log entries. The two reads take a data source name, the
 * work item and an ILogFilter, and return sequences: one of general log items and one of
 * transaction log items. The two writes go through an ISession instead of a data source name.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	public interface ILogDataAccess
	{
		IEnumerable<ILogItem> GetLogItems(string dataSourceName, IWorkItem content, ILogFilter filter);

		IEnumerable<ITransactionLogItem> GetTransactionLogItems(string dataSourceName, IWorkItem content, ILogFilter filter);

		/// <summary>
		/// Besides the entry itself, the update takes a destination queue ID and a
		/// removedFromStudio flag.
		/// </summary>
		void UpdateLogEntry(ILogItem logItem, ISession session, long destinationQueueID, bool removedFromStudio);

		void CreateLogEntry(ISession session, ILogItem logEntry);
	}
}
