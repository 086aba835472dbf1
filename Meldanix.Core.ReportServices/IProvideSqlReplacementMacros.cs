/*
 * Lets an internal component supply the SQL replacement macros it defines.
 */
using System.Collections.Generic;
using Meldanix.Core.ReportServices.QueryEngines;

namespace Meldanix.Core.ReportServices
{
    internal interface IProvideSqlReplacementMacros
    {
        IEnumerable<SqlReplacementMacro> GetMacros();
    }
}
