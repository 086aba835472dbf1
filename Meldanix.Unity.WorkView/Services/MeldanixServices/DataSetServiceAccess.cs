/*
 * Fetches the values of a data set by ID. One DataSet\GetDataSetValues request is sent through
 * ServiceClient, and DatasetValueDeserializer turns the DataSetValues list in the reply into a
 * DatasetValueList. Nothing is cached, so each call goes to the server.
 */
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    class DataSetServiceAccess : Meldanix.Unity.Services.MeldanixServices.ServiceAccessBase, IDataSetServiceAccess
    {
        public DataSetServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        DatasetValueList IDataSetServiceAccess.GetDataSetValues(long dataSetID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "DataSet\\GetDataSetValues");

            request.AddParameter("DataSetID", dataSetID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            // The as cast yields null when the parameter is not an ElementList, and that value is
            // handed straight to DeserializeList.
            Meldanix.Types.ElementList listOfWVDatasetValues = response.Parameters.AccessList("DataSetValues") as Meldanix.Types.ElementList;

            Deserializers.DatasetValueDeserializer deserializer = new Deserializers.DatasetValueDeserializer(Application);

            return deserializer.DeserializeList(listOfWVDatasetValues);
        }
    }
}
