using Meldanix.Unity.Workflow;
using System;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// The base event data for all WorkView Scripting event data.
    /// </summary>
    public abstract class WorkViewEventArgs : EventArgs
    {
        /// <summary>
        /// The application is checked when read, not when stored, so a -1 ID only fails once a
        /// handler touches Application.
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
                // An ID of -1 marks an application context that cannot be used from here, so every
                // derived event args object throws here on access.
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
        /// The results of executing an event script.
        /// </summary>
        public ScriptResult ScriptResult { get; }

        /// <summary>
        /// Gets the existing session property bag.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; }

        /// <summary>
        /// Instantiates a new instance of <see cref="WorkViewEventArgs"/>.
        /// </summary>
        /// <param name="application">The executing WorkView application.</param>
        /// <param name="sessionPropertyBag">The existing session property bag.</param>
        protected WorkViewEventArgs(Application application, PropertyBag sessionPropertyBag)
        {
            // The application is stored without a null check; a null value makes the Application
            // getter throw a NullReferenceException.
            _application = application;
            // Each event args object gets its own new ScriptResult, so results are never shared
            // between events.
            ScriptResult = new ScriptResult();
            // The session bag is passed in and shared, so changes to it outlive this event.
            SessionPropertyBag = sessionPropertyBag;
        }
    }
}
