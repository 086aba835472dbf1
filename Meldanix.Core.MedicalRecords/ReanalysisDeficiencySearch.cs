/*
 * Passes reanalysis deficiency searches through to a new data access object for each call. The
 * session is fixed at construction, and result lists and counts come back unchanged from the data
 * access.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using System.Collections.Generic;
namespace Meldanix.Core.MedicalRecords
{
	internal class ReanalysisDeficiencySearch
	{
		protected Session Session
		{
			get;
			// The private setter means only the constructor assigns the session.
			private set;
		}

		internal ReanalysisDeficiencySearch(Session session)
		{
			Session = session;
		}

		internal List<IDeficiency> SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			ReanalysisDeficiencySearchDataAccess reanalysisDeficiencySearchDataAccess = new ReanalysisDeficiencySearchDataAccess(Session);
			List<IDeficiency> list = new List<IDeficiency>();
			// The count comes from the data access, and the results are copied into a new list.
			list.AddRange(reanalysisDeficiencySearchDataAccess.GetAssignedReanalysisDeficiencies(fields, out actualResultsCount));
			return list;
		}

		internal IList<IDeficiency> SearchUnassigned(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			ReanalysisDeficiencySearchDataAccess reanalysisDeficiencySearchDataAccess = new ReanalysisDeficiencySearchDataAccess(Session);
			// Returns the data access list as is, without copying it.
			return reanalysisDeficiencySearchDataAccess.GetUnAssignedReanalysisDeficiencies(fields, out actualResultsCount);
		}

		internal IDeficiency GetNextUnAssignedDeficiency()
		{
			ReanalysisDeficiencySearchDataAccess reanalysisDeficiencySearchDataAccess = new ReanalysisDeficiencySearchDataAccess(Session);
			// Takes no search fields, so selecting the next deficiency is left entirely to the
			// data access.
			return reanalysisDeficiencySearchDataAccess.GetNextUnassignedDeficiency();
		}
	}
}
