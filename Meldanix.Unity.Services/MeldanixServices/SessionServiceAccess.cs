/*
 * Sends the server's "Session\..." calls for the current connection. Each method executes one
 * request and reads a single value or element from the response, with no caching. Only Ping
 * handles an exception itself.
 */
using System;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class SessionServiceAccess : ServiceAccessBase, ISessionServiceAccess
    {
        public SessionServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region ISessionServiceAccess Members

        void ISessionServiceAccess.Disconnect()
        {
            // No parameters are sent; the server acts on the client's current session.
            Types.Request request = this.ServiceClient.CreateRequest("Session\\Disconnect");
            this.ServiceClient.Execute(request);
        }

        User ISessionServiceAccess.GetCurrentUser()
        {
            Types.Request request = this.ServiceClient.CreateRequest("Session\\GetCurrentUser");
            Types.Response response = this.ServiceClient.Execute(request);
            Types.Element currentUserElement = (Types.Element)response.Parameters.AccessElement("CurrentUser");
            // Builds the User from the "CurrentUser" element through the user deserializer.
            return new MeldanixServices.Formatters.Deserializers.UserDeserializer(this.Application).Deserialize(currentUserElement);
        }

        string ISessionServiceAccess.GetStaticCacheKey()
        {
            Types.Request request = this.ServiceClient.CreateRequest("Session\\GetStaticCacheKey");
            Types.Response response = this.ServiceClient.Execute(request);
            // Returns the key as reported by the server, converted with Convert.ToString.
            return Convert.ToString(response["CacheKey"]);
        }

        SystemProperties ISessionServiceAccess.GetSystemProperties()
        {
            Types.Request request = this.ServiceClient.CreateRequest("Session\\GetSystemProperties");
            Types.Response response = this.ServiceClient.Execute(request);
            return SystemProperties.Create((Types.Element)response.Parameters.AccessElement("SystemProperties"));
        }

        bool ISessionServiceAccess.HasPasswordExpired()
        {
            Types.Request request = this.ServiceClient.CreateRequest("Session\\HasPasswordExpired");
            Types.Response response = this.ServiceClient.Execute(request);
            // Convert.ToBoolean turns a missing value into false, so a missing flag reads as not
            // expired.
            return Convert.ToBoolean(response["PasswordExpired"]);
        }

        /// <summary>
        /// A missing session is turned into false instead of an exception. Any other exception from
        /// Execute still propagates. A missing "result" value also gives false.
        /// </summary>
        bool ISessionServiceAccess.Ping()
        {
            Types.Request request = this.ServiceClient.CreateRequest("Session\\Ping");
            try
            {
                Types.Response response = this.ServiceClient.Execute(request);
                return Convert.ToBoolean(response["result"]);
            }
            catch (SessionNotFoundException)
            {
                // Ping throws an error if the session does not exist. Return false to indicate
                // that the session is not valid.
                return false;
            }
        }

        #endregion
    }
}
