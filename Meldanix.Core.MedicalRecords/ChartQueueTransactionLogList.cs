using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// An <see cref="ChartQueueTransactionLog"/> list type
	/// </summary>
	public class ChartQueueTransactionLogList : DataObjectList<ChartQueueTransactionLog>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueTransactionLogList"/> class.
		/// </summary>
		public ChartQueueTransactionLogList()
		{
		}
	}
}
