/*
 * Abstracts running a compiled operation, with positional parameters, against a
 * QueryEngineDataAccess and returns the results as a data reader.
 */
using System.Data;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Interfaces
{
    public interface ICoreAbsQueryEngineDataAccessProvider
    {
        IDataReader ExecuteReader(QueryEngineDataAccess queryEngineDataAccess, CompiledOperation compiledOperation, params object[] parameters);
    }
}
