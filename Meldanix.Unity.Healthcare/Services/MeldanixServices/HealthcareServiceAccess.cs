/*
 * Fetches chart data field metadata by ID from the UnityHealthcare service. It builds a request
 * that carries the ID, executes it through the shared service client, and deserializes the
 * returned ChartMetaData element into a ChartDataField.
 */
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Request = Meldanix.Types.Request;

namespace Meldanix.Unity.Healthcare.Services.MeldanixServices
{
    internal sealed class HealthcareServiceAccess : ServiceAccessBase, IHealthcareServiceAccess
    {
        public HealthcareServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        public ChartDataField GetChartDataFieldByID(long id)
        {
            Request request = this.ServiceClient.CreateRequest("UnityHealthcare", "ChartDataFieldService\\GetChartDataFieldByID");
            request.AddParameter("ID", id);

            Response response = this.ServiceClient.Execute(request);
            // A response without a ChartMetaData value yields null rather than an exception, and
            // Healthcare.GetChartDataFieldByID passes that null back to its caller.
            if (response.Parameters.Values.ContainsKey("ChartMetaData"))
            {
                Element chartMetaData = (Element)response.Parameters.AccessElement("ChartMetaData");
                ChartDataFieldDeserializer deserializer = new ChartDataFieldDeserializer(this.Application);
                return deserializer.Deserialize(chartMetaData);
            }

            return null;
        }
    }
}
