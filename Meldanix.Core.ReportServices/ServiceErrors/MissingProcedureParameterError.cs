using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.ServiceErrors
{
    /// <summary>
    /// Error class for attempts to execute a procedure with a missing parameter.
    /// </summary>
    public class MissingProcedureParameterError : MeldanixException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parameter">@ parameter name.</param>
        public MissingProcedureParameterError(string parameter)
            : base(Strings.GetString("STR_RS_PROCEDURE_PARAMETER_MISSING", parameter), "MISSING_PROCEDURE_PARAMETER")
        {
        }
    }
}
