/*
 * Passes reader requests straight to whichever QueryEngineDataAccess the caller supplies. The
 * provider keeps no state, so one instance can serve any number of data access objects.
 */
using System.Data;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Interfaces;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsQueryEngineDataAccessProvider : ICoreAbsQueryEngineDataAccessProvider
	{
		/// <summary>
		/// Uses the overload that passes false for suppressParameterization.
		/// </summary>
		public IDataReader ExecuteReader(QueryEngineDataAccess queryEngineDataAccess, CompiledOperation compiledOperation, params object[] parameters)
		{
			// This call also sets SuppressParameterization to false on the caller's
			// CompiledOperation.
			return queryEngineDataAccess.ExecuteReader(compiledOperation, parameters);
		}
	}
}
