using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is created.
    /// </summary>
    public class DataProviderCreatedArgs : DataProviderArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataProviderCreatedArgs"/> class.
        /// </summary>
        /// <param name="DataProviderID">The ID of the data provider.</param>
        /// <param name="dataProviderName">The name of the created data provider.</param>
        public DataProviderCreatedArgs(long DataProviderID,
            string dataProviderName)
            : base(DataProviderID)
        {
            this.DataProviderName = dataProviderName;
        }

        /// <summary>
        /// Gets the data provider name.
        /// </summary>
        public string DataProviderName { get; private set; }

        /// <summary>
        /// Gets the <see cref="DataProviderLogActions" /> of this action.
        /// </summary>
        public override DataProviderLogActions DataProviderLogAction
        {
            get { return DataProviderLogActions.DataProviderCreated; }
        }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_CREATED", culture, this.DataProviderName); // Data Provider {0} was created successfully.
        }
    }
}
