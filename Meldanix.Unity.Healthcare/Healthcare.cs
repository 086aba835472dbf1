using Meldanix.Unity.Healthcare.Services;

namespace Meldanix.Unity.Healthcare
{
    /// <summary>
    /// Class that provides access to functionalities provided by Unity Healthcare product.
    /// </summary>
    public sealed class Healthcare : UnityObject
    {
        internal Healthcare(Application application) : base(application)
        {
        }

        /// <summary>
        /// Gets metadata for chart data field with specified ID.
        /// </summary>
        public ChartDataField GetChartDataFieldByID(long id)
        {
            // Zero and negative IDs never reach the service and yield null.
            if (id <= 0)
            {
                return null;
            }

            // Null is also returned when the service response has no metadata.
            return this.Application.CoreContext.HealthcareServiceAccess.GetChartDataFieldByID(id);
        }
    }
}
