using Meldanix.Core.Batch;
using Meldanix.Services;

namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// ScanFormatService
    /// </summary>
    [ServiceClass(typeof(UnityProvider), "ScanFormat")]
    class ScanFormatService : ServiceClassBase
    {
        /// <summary>
        /// Gets scan formats allowed by user privileges
        /// </summary>
        /// 
        /// <ceremony>
        /// <response>
        /// <parameter name="list">A serialized <see cref="ScanFormatList"/>.</parameter>
        /// </response>
        /// </ceremony>
        [ServiceMethod("GetScanFormats")]
        [ServiceParameter("list", direction: ServiceParameterDirection.Response)]
        private void getScanFormats()
        {
            ServiceUtility.RequireSession(this.Session);

            ScanFormatList list = ScanFormat.GetBatchScanFormats(this.Session);

            this.SoaResponse.AddParameter("list", UnitySerializer.Serialize(list));
        }
    }
}
