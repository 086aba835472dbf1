using System;
using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Trace
{
    /// <summary>
    /// The central static area for configuring the default workflow trace instance
    /// and retrieving a workflow trace for a provided session object.
    /// </summary>
    public class WorkflowTrace
    {
        #region Constructors

        // Private ctor to prevent constructing this class (OT static class)
        private WorkflowTrace()
        {}

        #endregion


        #region Properties

        /// <summary>
        /// The delegate callback that should return the current Level value.
        /// </summary>
        private static GetTraceLevelDelegate _getTraceLevelDelegate;

        /// <summary>
        /// Holds no value until a caller sets it. Readers must allow for null.
        /// </summary>
        public static GetTraceLevelDelegate TraceLevelDelegate
        {
            get { return _getTraceLevelDelegate; }
            set { _getTraceLevelDelegate = value; }
        }

        
        /// <summary>
        /// The pipe delimited name of process(s) wishing to receive trace messages
        /// that are not targeting a specific <see cref="ISession"/>.
        /// </summary>
        private static string _defaultContext = String.Empty;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public static String DefaultContext
        {
            get { return _defaultContext; }
            set { _defaultContext = value; }
        }

        #endregion


        #region Delegate Declarations

        /// <summary>
        /// The signature for a callback delegate.
        /// </summary>
        /// <returns>current trace level value</returns>
        public delegate WorkflowTraceLevel GetTraceLevelDelegate();

        #endregion


        #region Static Methods

        /// <summary>
        /// Returns the <see cref="IWorkflowTrace"/> for the specified session.
        /// </summary>
        public static IWorkflowTrace GetWorkflowTrace(ISession session)
        {
            Guard.DoNotVerify (session);
            // A null session falls back to a new session-less trace on each call. Otherwise the
            // trace comes from the session cache.
            return session == null 
                ? GetWorkflowTrace() 
                : ServiceProvider.GetRequiredService<ISessionCache>().GetWorkflowTrace(session);
        }

        /// <summary>
        /// Returns the workflow trace.
        /// </summary>
        public static IWorkflowTrace GetWorkflowTrace()
        {
            return new WorkflowTraceNoSession();
        }
        #endregion
    }
}
