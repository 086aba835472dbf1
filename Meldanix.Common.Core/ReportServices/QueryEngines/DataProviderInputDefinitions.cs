using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.Common.Core.ReportServices.QueryEngines {
    /// <summary>
    /// The input definitions of one data provider, in display order, with the provider's ID and
    /// name, its help text and its default values.
    /// </summary>
    public class DataProviderInputDefinitions : List<InputDefinition> {
        public DataProviderInputDefinitions(long dataProviderID, string dataProviderName, IEnumerable<InputDefinition> inputDefinitions)
            : base(inputDefinitions) {
            DataProviderID = dataProviderID;
            DataProviderName = dataProviderName;
        }

        public long DataProviderID { get; }

        public string DataProviderName { get; }

        public IEnumerable<IInputParameter> Defaults { get; set; }

        /// <summary>
        /// True when a default value came from the user's saved parameters.
        /// </summary>
        public bool FromUserParameters { get; set; }

        public string HelpText { get; set; }
    }
}
