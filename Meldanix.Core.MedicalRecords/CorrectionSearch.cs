/*
 * Passes the search fields to a corrections data access object made for each call and returns its
 * task list and match count. The serializer property gives callers the shared task serializer
 * without naming CorrectionSearchSerializer.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Types.Serialization;
using System.Collections.Generic;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Looks up correction request tasks for the administration screen.
	/// </summary>
	internal class CorrectionSearch
	{
		protected Session Session
		{
			get;
			private set;
		}

		/// <summary>
		/// Reads the static field in CorrectionSearchSerializer on every access, so all callers
		/// share one serializer.
		/// </summary>
		internal static ElementSerializer<CorrectionTask> CorrectionTaskSerializer => CorrectionSearchSerializer.Serializer;

		internal CorrectionSearch(Session session)
		{
			Session = session;
		}

		internal CorrectionTaskList GetCorrectionTasksAdministration(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			// The count comes from the data access layer as given. Nothing is filtered or capped
			// here.
			Data.CorrectionsSearchDataAccess correctionsSearchDataAccess = new Data.CorrectionsSearchDataAccess(Session);
			return correctionsSearchDataAccess.GetCorrectionTasksAdministration(fields, out actualResultsCount);
		}
	}
}
