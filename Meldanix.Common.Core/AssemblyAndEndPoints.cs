namespace Meldanix.Common.Core
{
    /// <summary>
    /// A generated service proxy assembly together with the service's end points, keyed by end
    /// point name.
    /// </summary>
    public class AssemblyAndEndPoints
    {
        public AssemblyAndEndPoints()
        {
            EndPointMap = new System.Collections.Generic.Dictionary<string, System.ServiceModel.Description.ServiceEndpoint>();
        }
        public AssemblyAndEndPoints(System.Reflection.Assembly assembly, System.ServiceModel.Description.ServiceEndpointCollection endpoints)
            : this()
        {
            Assembly = assembly;
            if (endpoints != null)
            {
                foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in endpoints)
                {
                    EndPointMap[endpoint.Name] = endpoint;
                }
            }
        }

        /// <summary>The generated proxy assembly.</summary>
        public System.Reflection.Assembly Assembly { get; private set; }

        /// <summary>The service's end points by name.</summary>
        public System.Collections.Generic.Dictionary<string, System.ServiceModel.Description.ServiceEndpoint> EndPointMap { get; private set; }
    }
}
