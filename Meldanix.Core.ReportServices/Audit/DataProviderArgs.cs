using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Base class for data provider log message arguments.
    /// </summary>
    public abstract class DataProviderArgs
    {
        /// <summary>
        /// Gets the <see cref="Meldanix.Common.Core.ReportServices.Enumerations.Logging.DataProviderLogActions"/> of this action.
        /// </summary>
        public abstract DataProviderLogActions DataProviderLogAction { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProviderArgs"/> class.
        /// </summary>
        /// <param name="dataProviderID">The ID of the data provider.</param>
        public DataProviderArgs(long dataProviderID)
        {
            // Data provider arguments carry their own ID and do not come from the dashboard
            // argument base.
            this.DataProviderID = dataProviderID;
        }

        /// <summary>
        /// Gets the Data Provider ID.
        /// </summary>
        public long DataProviderID { get; set; }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public abstract string GetFormattedMessage(CultureInfo culture);
    }
}
