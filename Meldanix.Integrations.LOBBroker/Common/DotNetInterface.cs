namespace Meldanix.Integrations.LOBBroker.Common
{
    public class NullRequest { }

    /// <summary>
    /// Simple base class for accessing applications using the .NET interface.
    /// </summary>
    /// <typeparam name="TRequest">the object type expected by the target .NET Interface.</typeparam>
    /// <typeparam name="TResponse">the object type that is the response from the target .NET Interface.</typeparam>
    public abstract class DotNetInterface<TRequest, TResponse> : IdotNetInterface
    {
        public System.Type InputArgType => typeof(TRequest);

        public System.Type OutArgType => typeof(TResponse);

        /// <summary>
        /// The base implementation returns default(TResponse). Subclasses override this to call the
        /// target interface.
        /// </summary>
        protected virtual TResponse DoExecute(object request, ConfigSettings configSettings)
        {
            return default(TResponse);
        }

        /// <summary>
        /// Empty input is normalized before subclass logic runs, so DoExecute receives
        /// default(TRequest) instead of null or a whitespace-only string.
        /// </summary>
        public object Execute(object request, ConfigSettings configSettings)
        {
            // special cases need to handled here like sending a empty tag to Lawson or empty response back to to the IM connector
            request = handleSpecialCase(request);
            return DoExecute(request, configSettings);
        }

        private object handleSpecialCase(object request)
        {
            object spRequest = request;

            // An empty or missing request is replaced by the default value of TRequest.
            if (request == null || (request is string rStr && string.IsNullOrWhiteSpace(rStr)))
            {
                // For reference types, including string, this is null.
                spRequest = default(TRequest);
            }

            return spRequest;
        }
    }
}
