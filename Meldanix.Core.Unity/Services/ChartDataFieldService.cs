/*
 * Answers the GetChartDataFieldByID service call: the numeric ID is cast to a ChartMetaDataType,
 * the metadata for that type is looked up in the session's data source, and its keyword settings
 * go back as one ChartMetaData element.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Healthcare;
using Meldanix.Core.Unity.ServiceModelLayer;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityHealthcare), "ChartDataFieldService")]
    class ChartDataFieldService :ServiceClassBase
    {
        private UnityServiceModel getServiceModelInstance()
        {
            return new UnityServiceModel(this, this.SoaRequest, this.SoaResponse);
        }   

        [ServiceMethod("GetChartDataFieldByID")]
        [ServiceParameter("ID", true)]
        [ServiceParameter("ChartMetaData", false, ServiceParameterDirection.Output)]
        private void getDataFieldByID()
        {
            ServiceUtility.RequireSession(Session);
            
            //Get Input
            ChartMetaDataType chartMetaDataType = (ChartMetaDataType) base.GetRequestProperty("ID", 0L);
            // When no metadata exists for the type, the ChartMetaData parameter is left out of the
            // response entirely rather than sent empty.
            ChartMetaData chartMetaData = ChartMetaData.GetChartMetaData(Session.DataSourceName, chartMetaDataType);

            //Create Output
            Element chartMetaDataElement = new Element("ChartMetaData");

            //Load Output
            if (chartMetaData != null)
            {
                // The assigning-authority flag comes from a separate static check on the data
                // source and type, not from the fetched metadata object.
                chartMetaDataElement["RequiresAssigningAuthority"] = ChartMetaData.IsAssigningAuthorityEnabled(Session.DataSourceName, chartMetaDataType);
                chartMetaDataElement["KeywordTypeID"] = chartMetaData.KeywordTypeID;
                chartMetaDataElement["AssigningAuthorityKeywordTypeID"] = chartMetaData.AssigningAuthorityKeywordTypeID;
                // The output ID is the field number, not the ID that was requested.
                chartMetaDataElement["ID"] = chartMetaData.FieldNum;

                SoaResponse.AddParameter("ChartMetaData", chartMetaDataElement);
            }
        }

    }
}
