/*
 * Wraps a CompiledOperation for reporting code. SuppressParameterization reads and writes the
 * wrapped operation's setting, and ExecuteReader runs that same operation on the caller's
 * DataOperation, so a flag set beforehand applies to the run.
 */
using System.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Data
{
	public class CoreAbsCompiledOperation : ICoreAbsCompiledOperation
	{
		private readonly CompiledOperation _compiledOperation;

		public CoreAbsCompiledOperation(CompiledOperation co)
		{
			_compiledOperation = co;
		}

		public bool SuppressParameterization
		{
			get { return _compiledOperation.SuppressParameterization; }
			set { _compiledOperation.SuppressParameterization = value; }
		}

		public IDataReader ExecuteReader(DataOperation dop, params object[] parameters)
		{
			return dop.ExecuteReader(_compiledOperation, parameters);
		}
	}
}
