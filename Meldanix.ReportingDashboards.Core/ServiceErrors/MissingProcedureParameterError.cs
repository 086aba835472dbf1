/*
 * Error for a procedure parameter that was not supplied, with the code
 * "MISSING_PROCEDURE_PARAMETER", whose localized message is formatted with the parameter's name.
 */
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Core.ServiceErrors
{
    public class MissingProcedureParameterError : MeldanixException
    {
        public MissingProcedureParameterError(ICoreAbsStrings coreAbsStrings, string parameter)
            : base(coreAbsStrings.GetString("STR_RS_PROCEDURE_PARAMETER_MISSING", parameter), "MISSING_PROCEDURE_PARAMETER")
        {
        }
    }
}
