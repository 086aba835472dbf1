using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;

using Meldanix.Core.MedicalRecords.Data;

using Meldanix.Data;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A type for MRM Chart Queue Tx objects.
	/// </summary>
	public class ChartQueueTransactionLog
		: CoreDataObjectContainerSessionBased<chartqueuetxlog>,
		Meldanix.Data.Legacy.IDataIndexed,
		Meldanix.Data.Legacy.IDataIndexedById,
		ICoreObjectIndexedById,
		Meldanix.Data.Legacy.IDataIndexedByName,
		ICoreObjectIndexedByName,
		ICoreObjectIndexed
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTransactionLog"/> class.
		/// </summary>
		public ChartQueueTransactionLog()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTransactionLog"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public ChartQueueTransactionLog(Session session)
			: this()
		{
			this.Session = session;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the chart ID.
		/// </summary>
		/// <value>The chart ID.</value>
		public long ChartID
		{
			get 
			{
				return dataObject.chtnum;
			}
			set
			{
				dataObject.chtnum = value;
			}
		}


		/// <summary>
		/// Gets or sets the available time.
		/// </summary>
		/// <value>The available time.</value>
		public DateTime AvailableTime
		{
			get
			{
				return dataObject.availabletime;
			}
			set
			{
				dataObject.availabletime = value;
			}
		}


		/// <summary>
		/// Gets or sets the entry time.
		/// </summary>
		/// <value>The entry time.</value>
		public DateTime EntryTime
		{
			get
			{
				return dataObject.entrytime;
			}
			set
			{
				dataObject.entrytime = value;
			}
		}


		/// <summary>
		/// Gets or sets the exit time.
		/// </summary>
		/// <value>The exit time.</value>
		public DateTime ExitTime
		{
			get
			{
				return dataObject.exittime;
			}
			set
			{
				dataObject.exittime = value;
			}
		}


		/// <summary>
		/// Gets or sets the flags.
		/// </summary>
		/// <value>The flags.</value>
		public long Flags
		{
			get
			{
				return dataObject.flags;
			}
			set
			{
				dataObject.flags = value;
			}
		}


		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public long ID
		{
			get
			{
				return dataObject.chtqueuetxnum;
			}
			set
			{
				dataObject.chtqueuetxnum = value;
			}
		}


		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				// Always empty so the name-indexed interfaces are satisfied without a stored name.
				return ""; //Chart Queue Tx are not named.
			}
		}


		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public ChartQueueType Type
		{
			get
			{
				// The stored number is cast without range checking, so unknown values yield an
				// undefined enum rather than an error.
				return (ChartQueueType)dataObject.chtqueuetype;
			}
			set
			{
				// Stored as the enum's underlying number; renumbering ChartQueueType would change
				// the meaning of existing rows.
				dataObject.chtqueuetype = Convert.ToInt64(value);
			}
		}


		/// <summary>
		/// Gets or sets the user ID.
		/// </summary>
		/// <value>The user ID.</value>
		public long UserID
		{
			get
			{
				return dataObject.usernum;
			}
			set
			{
				dataObject.usernum = value;
			}
		}

				#endregion

		#region Methods

		/// <summary>
		/// Inserts this instance.
		/// </summary>
		public void Insert()
		{
			ChartQueueTransactionLogDataAccess dataAccess = new ChartQueueTransactionLogDataAccess(this.Session);
			dataAccess.Insert(this);
		}



		/// <summary>
		/// Logs the enter completion.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="chartID">The chart ID.</param>
		public static ChartQueueTransactionLog LogEnterCompletion(Session session, long chartID)
		{
			// Completion entries always start with the empty exit time, so they report Active in
			// the history until an exit time is written.
			ChartQueueTransactionLog log = new ChartQueueTransactionLog()
			{
				SessionObject = session,
				ChartID = chartID,
				Type = ChartQueueType.Completion,
				AvailableTime = DateTime.Now,
				EntryTime = DateTime.Now,
				ExitTime = BelviZaEmptyTime.Value,
				UserID = session.User.ID,
				Flags = 0,
			};

			// The row is written immediately; the returned object is the inserted record, not a
			// draft.
			log.Insert();

			return log;
		}


		/// <summary>
		/// Gets the list of chart queue tx for chart.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="chartID">The chart ID.</param>
		public static ChartQueueTransactionLogList GetList(Session session, long chartID)
		{
			ChartQueueTransactionLogDataAccess dataAccess = new ChartQueueTransactionLogDataAccess(session);
			return dataAccess.SelectList(chartID);
		}


		#endregion
	}
}
