/*
 * Reads task list rows from a data source and returns the IDs of those flagged as system tasks.
 * The query narrows the rows in the database, and GetSystemTaskIDs then checks the flag bit on
 * each row.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

using static FenteLor.tasklist;

namespace Meldanix.WorkView.Core.DataAccess
{
	internal class WorkflowUtilityDataAccess : DataAccessBase<tasklist>, IWorkflowUtilityDataAccess
	{
		#region Queries
		private IQuery _getSystemTaskIDs = 
			Select.Columns(tasklist.Columns.TASKLISTNUM, tasklist.Columns.FLAGS).From<tasklist>()
				.Where.Column(tasklist.Columns.WFCONTENTTYPE).Equals.ConstantValue(3)
					.And.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(0)
					.And.Column(tasklist.Columns.FLAGS).GreaterThanEquals.ConstantValue(0x40) // TaskFlags.IsSystemTask
			.EndQuery;
		#endregion


		public WorkflowUtilityDataAccess(IDBCommandDataAccess dbCommandDataAccess)
			: base(dbCommandDataAccess)
		{
		}

		public List<long> GetSystemTaskIDs(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var databaseContext = GetNewDatabaseContext(dataSourceName);

			List<long> results = new List<long>();
			using (DataTable dataTable = databaseContext.ExecuteDataTable(_getSystemTaskIDs))
			{
				int rowCount = dataTable.Rows.Count;
				if (rowCount > 0)
				{
					var rows = dataTable.Select();
					for (int i = 0; i < rowCount; i++)
					{
						// Columns are read by position, matching the select order of TASKLISTNUM
						// then FLAGS.
						long tasklistnum = Convert.ToInt64(rows[i][0]);
						long flags = Convert.ToInt64(rows[i][1]);

						// The query's >= 0x40 filter also passes values without this bit, so this
						// test decides. 0x41 is kept, while 0x80 passes the query but 0x80 & 0x40
						// is 0, so it is dropped.
						if ((flags & 0x40) != 0)
							results.Add(tasklistnum); // TaskFlags.IsSystemTask
					}
				}
			}
			// An empty result set gives an empty list, never null.
			return results;
		}
	}
}
