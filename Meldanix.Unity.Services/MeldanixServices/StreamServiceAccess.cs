using System;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class StreamServiceAccess : ServiceAccessBase, IStreamServiceAccess
    {
        public StreamServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IStreamServiceAccess Members

        /// <summary>
        /// Calls the "Meldanix\Stream" provider, not the default one. The GUID is sent in its
        /// default hyphenated string form.
        /// </summary>
        long IStreamServiceAccess.Length(Guid guid)
        {
            Types.Request request = this.ServiceClient.CreateRequest("Meldanix\\Stream", "Stream\\Length");
            request.AddParameter("guid", guid.ToString());

            Types.Response response = this.ServiceClient.Execute(request);
            return Convert.ToInt64(response.Parameters.Values["length"]);
        }

        #endregion
    }
}
