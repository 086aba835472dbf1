using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A type for System Tasks associated with chart queue types.
	/// </summary>
	public class ChartQueueTypeXSystemTask
		: CoreDataObjectContainerSessionBased<medqueuextask>, IDataState
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTypeXSystemTask"/> class.
		/// </summary>
		public ChartQueueTypeXSystemTask()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTypeXSystemTask"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public ChartQueueTypeXSystemTask(Session session)
			: this()
		{
			this.Session = session;
		}

		#endregion

		#region Properties



		/// <summary>
		/// Gets the enter task ID.
		/// </summary>
		/// <value>The enter task ID.</value>
		public long EnterSystemTaskID
		{
			get
			{
				return dataObject.entertasklistnum;
			}
		}



		/// <summary>
		/// Gets the exit task ID.
		/// </summary>
		/// <value>The exit task ID.</value>
		public long ExitSystemTaskID
		{
			get
			{
				return dataObject.exittasklistnum;
			}
		}



		/// <summary>
		/// Gets the chart queue type.
		/// </summary>
		/// <value>The chart queue type ID.</value>
		public ChartQueueType Type
		{
			get
			{
				// The stored queue number is read straight as a ChartQueueType, so the enum
				// numbering must match the values stored with these tasks.
				return (ChartQueueType)dataObject.queuenum;
			}
		}

				#endregion

		#region Methods

		/// <summary>
		/// Finds the system task for the chart queue type.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="type">The type.</param>
		public static ChartQueueTypeXSystemTask Find(Session session, ChartQueueType type)
		{
			ChartQueueTypeXSystemTaskDataAccess dataAccess = new ChartQueueTypeXSystemTaskDataAccess(session);
			// This object has no setters; rows come only from this lookup, one per queue type.
			return dataAccess.GetSystemTaskForChartQueueType(type);
		}

				#endregion
	}
}
