using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// The print job data access layer.
	/// </summary>
	internal class PrintJobDataAccess : DataAccessBase, IPrintJobDataAccess
	{
		#region Fields

		private string _datasourceName = string.Empty;

		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PrintJobDataAccess class.
		/// </summary>
		internal PrintJobDataAccess(string datasourceName)
			: base(datasourceName)
		{
			_datasourceName = datasourceName;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a list of the print jobs in the system.
		/// </summary>
		/// <returns>The list of print jobs.</returns>
		public PrintJobList GetPrintJobs()
		{
			PrintJobList jobs = NewDataOperation().SelectList<PrintJobList>();
			// Request table data is filled into each job before it is returned.
			jobs = mergeRequestTable(jobs);
			
			return jobs;
		}

		/// <summary>
		/// Returns a list of the print jobs for the given print queue.
		/// </summary>
		/// <param name="queueID">The pqueuenum value for the print queue.</param>
		/// <returns>The list of print jobs.</returns>
		public PrintJobList GetPrintJobs(long queueID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(rrjob.Columns.JOBQUEUENUM, queueID);
			PrintJobList jobs = NewDataOperation().SelectList<PrintJobList>(
				whereClause);
			// The queue filter applies only to jobs; mergeRequestTable still loads every request
			// table row.
			jobs = mergeRequestTable(jobs);

			return jobs;
		}

		/// <summary>
		/// Loads all request table rows and matches them to jobs by job number, a nested scan of
		/// jobs times rows. Each matching row sets the job's request table and appends its first
		/// keycount key columns to DocumentIDs. If several rows share a job number, the last one
		/// wins for RequestTable, but the IDs from every row are kept. With keycount 3, keynum1 to
		/// keynum3 are added.
		/// </summary>
		private PrintJobList mergeRequestTable(PrintJobList pjList)
		{
			RequestTableList rtList = NewDataOperation().SelectList<RequestTableList>();

			foreach (PrintJob job in pjList)
			{
				foreach (RequestTable rt in rtList)
				{
					if (rt.JobNumber == job.ID)
					{
						requesttable rTable = rt.DataObject;
						job.RequestTable = rTable;

						for (int i = 0; i < rTable.keycount; i++)
						{
							// Column numbers start at 1, so loop index 0 reads keynum1.
							job.DocumentIDs.Add(getKeynumCol(rTable, i + 1));
						}
					}
				}
			}
			return pjList;
		}

		/// <summary>
		/// Generates and returns a key value for a new print job.
		/// </summary>
		/// <returns>The print job key value.</returns>
		public long GeneratePrintJobNumber()
		{
			// The key comes from the legacy key generator for the PrintJob key type on this data
			// source.
			return KeyGenerator.GenerateLegacyKey(this.DataSourceName, 
                LegacyKeys.PRINT_JOB_NUMBER);
		}

		/// <summary>
		/// Creates a new RenderJob entry in the database.
		/// </summary>
		/// <param name="dataObject">
		/// The job to insert.
		/// </param>
		/// <returns>Indicates a successful insert.</returns>
		public bool Insert(RenderJob dataObject)
		{
			return Insert<RenderJob>(dataObject);
		}

		/// <summary>
		/// Inserts the print job into the database.
		/// </summary>
		/// <param name="dataObject">The data object to insert.</param>
		/// <returns>Indicates a successful insert.</returns>
		public bool Insert(PrintJob dataObject)
		{
			return Insert<PrintJob>(dataObject);
		}

		/// <summary>
		/// Inserts the request table into the database.
		/// </summary>
		/// <param name="dataObject">The data object to insert.</param>
		/// <returns>Indicates a successful insert.</returns>
		public bool Insert(requesttable dataObject)
		{
			return Insert<requesttable>(dataObject);
		}

		/// <summary>
		/// Maps a column number from 1 to 30 onto keynum1 to keynum30. Any other number returns 0,
		/// so a keycount above 30 adds zeros.
		/// </summary>
		private long getKeynumCol(requesttable rt, long columnID)
		{
			long keynum = 0;

			switch (columnID)
			{
				case 1:
					keynum = rt.keynum1;
					break;
				case 2:
					keynum = rt.keynum2;
					break;
				case 3:
					keynum = rt.keynum3;
					break;
				case 4:
					keynum = rt.keynum4;
					break;
				case 5:
					keynum = rt.keynum5;
					break;
				case 6:
					keynum = rt.keynum6;
					break;
				case 7:
					keynum = rt.keynum7;
					break;
				case 8:
					keynum = rt.keynum8;
					break;
				case 9:
					keynum = rt.keynum9;
					break;
				case 10:
					keynum = rt.keynum10;
					break;
				case 11:
					keynum = rt.keynum11;
					break;
				case 12:
					keynum = rt.keynum12;
					break;
				case 13:
					keynum = rt.keynum13;
					break;
				case 14:
					keynum = rt.keynum14;
					break;
				case 15:
					keynum = rt.keynum15;
					break;
				case 16:
					keynum = rt.keynum16;
					break;
				case 17:
					keynum = rt.keynum17;
					break;
				case 18:
					keynum = rt.keynum18;
					break;
				case 19:
					keynum = rt.keynum19;
					break;
				case 20:
					keynum = rt.keynum20;
					break;
				case 21:
					keynum = rt.keynum21;
					break;
				case 22:
					keynum = rt.keynum22;
					break;
				case 23:
					keynum = rt.keynum23;
					break;
				case 24:
					keynum = rt.keynum24;
					break;
				case 25:
					keynum = rt.keynum25;
					break;
				case 26:
					keynum = rt.keynum26;
					break;
				case 27:
					keynum = rt.keynum27;
					break;
				case 28:
					keynum = rt.keynum28;
					break;
				case 29:
					keynum = rt.keynum29;
					break;
				case 30:
					keynum = rt.keynum30;
					break;
			}
			return keynum;
		}

		#endregion

		#region Data_Containers

		private class RequestTable : 
			DataObjectContainer<FenteLor.requesttable>
		{
			#region Constructors

			/// <summary>
			/// Marked obsolete as an error so that code calling the public constructor will not
			/// compile.
			/// </summary>
			[Obsolete("Do not use.", true)]
			public RequestTable()
			{
			}

			#endregion

			#region Properties

			public long JobNumber
			{
				get { return dataObject.jobnum; }
			}

			public requesttable DataObject
			{
				get { return dataObject; }
			}

			#endregion
		}

		private class RequestTableList : 
			DataObjectList<RequestTable>
		{
		}

		#endregion
	}
}
