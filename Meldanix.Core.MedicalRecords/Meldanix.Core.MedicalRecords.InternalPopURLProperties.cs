using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Pop URL Properties for the Internal ChartPortal
    /// </summary>
    public class InternalPopURLProperties : PopURLProperties
    {
        /// <summary>
        /// Gets the target page.
        /// </summary>
        /// <value>
        /// The target page.
        /// </value>
        public override string TargetPage
        {
            get { return "/MainContainer.aspx"; }
        }
    }
}
