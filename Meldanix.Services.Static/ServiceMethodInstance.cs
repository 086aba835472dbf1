using System;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Services.Static
{
    internal sealed class ServiceMethodInstance
    {
        private readonly string _name;
        private readonly ServiceMethodDefinition _serviceMethodDefinition;

        internal ServiceMethodInstance(string name, ServiceMethodDefinition serviceMethodDefinition)
        {
            _name = name;
            _serviceMethodDefinition = serviceMethodDefinition;
        }

        internal string Name { get { return _name; } }
        internal ServiceMethodDefinition ServiceMethod { get { return _serviceMethodDefinition; } }

        /// <exception cref="ArgumentException">If the request doesn't have the required parameters as defined by ServiceMethod.</exception>
        /// <exception cref="ArgumentException">If the reponse doesn't have the required parameters as defined by ServiceMethod.</exception>
        internal Response Execute(Request request, AuthenticationContextBase authenticationContext, bool isLocal)
        {
            // Validation runs before any plug point, so an invalid request never reaches the begin
            // or end notifications.
            ServiceMethod.VerifyRequest(request);

            Response response = null;

            //This notifies other apps BEFORE the app sessions are created and method invokes for scoping & audit purposes

            object token = null;

            try
            {
                token = ServicesApplication.OnBeginSvcMethodInvoke(Name);// call plug point to register this incoming method invoke
                // response is always null at this point.
                ServicesApplication.OnPreRequestHandlerExecute(request, response, authenticationContext, this.ServiceMethod.IsTracked);

                ICoreContext coreContext = authenticationContext.CreateCoreContext();

                response = ServiceMethod.Execute(request, coreContext);

                ServicesApplication.OnPostRequestHandlerExecute(request, response, authenticationContext, this.ServiceMethod.IsTracked);
            }
            finally
            {
                // The guid is copied in finally, so the end plug point sees it even when
                // post-processing throws.
                if (response != null) { response.Guid = request.Guid; }

                //clean up the service context
                ServiceMethodContext.Destroy();

                // call plug point to notify subscribers that the method execution has finished
                ServicesApplication.OnEndSvcMethodInvoke(token, response);
            }

            // Only reached on success. A null response counts as having no parameters, so any
            // required output then throws.
            ServiceMethod.VerifyResponse(response);

            return response;
        }
    }
}
