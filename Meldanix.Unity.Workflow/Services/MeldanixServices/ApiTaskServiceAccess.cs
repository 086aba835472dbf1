using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
    /// <summary>
    /// This is a thin wrapper that turns an API task call into one request to the application
    /// server.
    /// </summary>
    internal class ApiTaskServiceAccess : ServiceAccessBase, IApiTaskServiceAccess
    {
        internal ApiTaskServiceAccess(Application Application, UnityServiceClient serviceClient)
            : base(Application, serviceClient)
        {
        }

        /// <exception cref="T:Meldanix.Unity.UnityException">
        /// There was an error executing the API task.
        /// </exception>
        /// <exception cref="T:System.Net.WebException"> Unable to connect to the Unity Server.
        /// -or-
        /// There was an error communicating with the Unity Server.</exception>
        /// <exception cref="T:System.Data.SqlClient.SqlException">
        /// There was an error executing the database command.
        /// -or-
        /// Failed to connect to the database server.</exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// Access to database or Unity Server denied.
        /// </exception>
        public void Execute(long apiTaskID, string json)
        {
            // IDs must be at least 1, so a zero or negative ID fails here before any request is
            // sent.
            if (apiTaskID <= 0L)
                throw ArgumentExceptions.BelowMinimumRange(nameof(apiTaskID), apiTaskID, 0L);
            // The JSON is only checked for being empty; it is not parsed on the client.
            if (string.IsNullOrEmpty(json))
                throw ArgumentExceptions.StringNullOrEmpty(nameof(json), json);
            // The request path names the server operation, and the parameter names used below must
            // match what the server expects.
            Request request = ServiceClient.CreateRequest("Workflow\\ApiTask\\Execute");
            request.AddParameter("apiTaskID", apiTaskID);
            request.AddParameter("json", json);
            // The response is discarded; failures only reach the caller as exceptions from
            // Execute.
            ServiceClient.Execute(request);
        }
    }
}
