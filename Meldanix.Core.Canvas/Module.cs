namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// Base class for modules or services implemented to help CanvasPM retrieve
    /// Documents or their properties that Canvas itself cannot retrieve, such as
    /// image dimensions.
    /// </summary>
    public abstract class Module
    {
        /// <summary>
        /// Fixed at construction, so each module instance stays bound to one session.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// The <see cref="Session"/> used to connect to Unity. This can be accessed via
        /// the SessionHelper class in 'Core'.
        /// </summary>
        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Sets the property equal to the given parameter.
        /// </summary>
        /// <param name="session">The Unity session used to retrieve information about documents.</param>
        public Module(Session session)
        {
            _session = session;
        }
    }
}
