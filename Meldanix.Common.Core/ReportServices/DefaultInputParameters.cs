using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The default input parameters of a data provider, and whether any of them came from the
    /// user's saved values rather than from the provider's own defaults.
    /// </summary>
    public class DefaultInputParameters : List<IInputParameter> {
        public DefaultInputParameters(IEnumerable<IInputParameter> parameters, bool fromUserParameters)
            : base(parameters) {
            FromUserParameters = fromUserParameters;
        }

        public bool FromUserParameters { get; }
    }
}
