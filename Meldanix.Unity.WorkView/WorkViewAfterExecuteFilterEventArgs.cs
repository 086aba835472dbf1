using Meldanix.Unity.Workflow;
using System;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the AfterExecuteFilter event.
    /// </summary>
    /// <preliminary/>
    public sealed class WorkViewAfterExecuteFilterEventArgs : EventArgs
    {
        /// <summary>
        /// This class derives straight from EventArgs rather than WorkViewEventArgs, so it repeats
        /// the application guard and has no ScriptResult.
        /// </summary>
        private readonly Application _application;

        /// <summary>
        /// The application that is creating the object.
        /// </summary>
        /// <exception cref="InvalidOperationException"> If the application was disabled.
        /// This can happen if the application is being accessed from a Unity Service or Unity Server when the application can only be accessed from a Unity client.</exception>
        public Application Application
        {
            get
            {
                // An ID of -1 marks an application context that cannot be used from here, so the
                // getter throws rather than return that application.
                if (_application.ID == -1)
                    throw new InvalidOperationException("The current WorkView context for accessing the runtime application is " +
                                                        "invalid. \n" +
                                                        " This may be due to the following reason: \n" +
                                                        "1. You are trying to access an application from a class which is " +
                                                        "shared across multiple applications. \n" +
                                                        "In order to get around this, please make use of the base Unity WorkView module to access " +
                                                        "the required WorkView application.\n " +
                                                        "Please contact Technical Support for more information.");
                else
                    return _application;
            }
        }

        /// <summary>
        /// Gets the query results of the filter.
        /// </summary>
        public ClientFilterQueryResultItemList QueryResults { get; }

        /// <summary>
        /// Gets the existing session property bag.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; }

        /// <summary>
        /// The arguments are stored as given and none is checked for null; a null application makes
        /// the Application getter fail with a NullReferenceException.
        /// </summary>
        internal WorkViewAfterExecuteFilterEventArgs(
            Application application,
            ClientFilterQueryResultItemList filterQueryResultItemList,
            PropertyBag sessionPropertyBag)
        {
            _application = application;
            // The result list is stored by reference, so a script that changes it changes the list
            // the caller holds.
            QueryResults = filterQueryResultItemList;
            SessionPropertyBag = sessionPropertyBag;
        }
    }
}
