using System;
using Meldanix.Core;

namespace Meldanix.Workflow.Cca.Api
{
    /// <summary>Factory class that provides Workflow API instances.</summary>
    public static class ApiFactory
    {
        /// <summary>Create an API instance by type.</summary>
        /// <typeparam name="Tapi">Type of the API to create instance of.</typeparam>
        /// <param name="session">OnBase session to use with the instance.</param>
        public static Tapi CreateApi<Tapi>(Session session)
            where Tapi : class
        {
            // Only IWorkflowApi is supported; any other type argument throws, even an interface
            // that WorkflowApi itself implements.
            if (typeof(Tapi) == typeof(IWorkflowApi))
            {
                // The cast cannot yield null here, because WorkflowApi implements IWorkflowApi.
                return new WorkflowApi(session) as Tapi;
            }
            else
            {
                throw new Exception(string.Format("Unknown API {0}", typeof(Tapi)));
            }
        }

        /// <summary>Create an instance of the Worfklow API.</summary>
        public static IWorkflowApi CreateApi(Session session)
        {
            // Delegates to the generic overload so both entry points share one supported-type
            // check.
            return CreateApi<IWorkflowApi>(session);
        }
    }
}
