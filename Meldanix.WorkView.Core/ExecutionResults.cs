/*
 * Holds one LOB run's outcome: the request parameters that were sent and the typed return value.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.WorkView;

namespace Meldanix.WorkView.Core
{
    // ReSharper disable once CheckNamespace - internal class
    internal class ExecutionResults
    {
        public IEnumerable<TypeInfoAndValue> ParameterInfo { get; set; }
        public TypeInfoAndValue MethodResults { get; set; }
    }
}
