using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>The input values given for one data provider.</summary>
    public class InputParameterCollection : List<IInputParameter> {
        public InputParameterCollection(long dataProviderID) {
            DataProviderID = dataProviderID;
        }

        public InputParameterCollection(long dataProviderID, IEnumerable<IInputParameter> parameters)
            : base(parameters ?? new IInputParameter[0]) {
            DataProviderID = dataProviderID;
        }

        /// <summary>The data provider the values are for; -1 for values shared by consolidating providers.</summary>
        public long DataProviderID { get; }
    }
}
