using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Unity;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler;
using Meldanix.Unity.Scripts.Engine.Core;

namespace Meldanix.Core.Applications.Unity.Scheduler
{
    /// <summary>
    /// Facilitates communication with a workflow schedulable unity script.
    /// </summary>
    public class SchedulableScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Gets/Sets proxy object that has an operation to call cancel.
        /// </summary>
        /// <remarks>
        /// This needs to be on a different appDomain.
        /// The reason that this isn't trying to set the proxy property is because it requires
        /// that the value be derived from MarshalByRefObject to serialize across AppDomains
        /// and it is not necessary to expose the cancel method at all if the proper import is
        /// not included in the Unity script.
        /// </remarks>
        public object ProxyObject { get; set; }

        /// <summary>
        /// Gets a value that represents the <see cref="IEventExecutionUnit.EventExecutorName"/> that would run this type of script.
        /// </summary>
        public override string EventExecutorName
        {
            get
            {
                return EventExecutorNames.ISchedulableEventScript;
            }
        }

        /// <summary>
        /// Gets a value that indicates the number of items that were processed in the schedulable script.
        /// </summary>
        public long ItemsProcessed { get; private set; }

        /// <summary>
        /// Gets a value that would contain localized error information about any errors that occurred while executing the script.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets the status of the schedulable script when it has finished executing.
        /// </summary>
        public SchedulableStatus SchedulableStatus { get; private set; }

        /// <summary>
        /// Instantiates a new instance of <see cref="SchedulableScriptDescriptor"/>.
        /// </summary>
        /// <param name="session">The session to use when executing the Unity Script.</param>
        public SchedulableScriptDescriptor(Session session) : base(session)
        {
        }

        /// <summary>
        /// A schedulable script is given no object to act on, so it is named by its executor.
        /// </summary>
        public override string GetIdentityString()
        {
            return EventExecutorName;
        }

        /// <summary>
        /// Retrieves the Script Input Parameters for the script.
        /// </summary>
        /// <param name="parameters">The object used to add parameters to.</param>
        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            // The proxy is passed as an untyped object under this key. A script reads it only when
            // it imports the cancel support, and the value may be null.
            parameters.SetParameter<object>("WasCancelledProxyObject", ProxyObject);
        }

        /// <summary>
        /// Retrieves the Script Result data after the script has completed.
        /// </summary>
        /// <param name="results">The collection of results.</param>
        public override void SetResults(ISetResultsCollection results)
        {
            base.SetResults(results);

            // Retrieve ItemsProcessed from result.
            long itemsProcessed;
            // TryGetResult results are ignored, so a missing result leaves the default: 0 items, a
            // null message and status 0.
            results.TryGetResult<long>("ItemsProcessed", out itemsProcessed);
            ItemsProcessed = itemsProcessed;

            // Retrieve ErrorMessage from result.
            string errorMessage;
            results.TryGetResult<string>("Message", out errorMessage);
            ErrorMessage = errorMessage;

            // Retrieve SchedulableStatus from result.
            long schedulableStatus;
            results.TryGetResult<long>("Status", out schedulableStatus);
            // The raw long is cast to the enum with no range check, so a value outside the enum's
            // members is kept as is.
            SchedulableStatus = this.SchedulableStatus = (SchedulableStatus)schedulableStatus;
        }
    }
}
