namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Base class for Automation properties.
    /// </summary>
    public abstract class Base
    {
        #region Fields

        private bool _isAsync;
        private bool _tryToAutoLogin = true;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an error has occurred with the request. This event will only fire
        /// if <see cref="IsAsynchronous"/> is true.
        /// </summary>
        public event OnErrorEventHandler OnError;

        /// <summary>
        /// Occurs when the request has successfully completed. This event will only fire
        /// if <see cref="IsAsynchronous"/> is true.
        /// </summary>
        public event OnSuccessEventHandler OnSuccess;

        #endregion

        #region Constructor

        /// <summary>
        /// Instances are created only inside this library, so every request object starts with the
        /// defaults set here.
        /// </summary>
        internal Base()
        {
            // OpenInNewWindow has no setter, so every request asks the client for a new window.
            this.OpenInNewWindow = true;

            // Inside the client, requests are always asynchronous, because the setter below
            // ignores changes there.
            if (UnityClientAutomation.IsInsideUnityClient)
            {
                _isAsync = true;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the data that you might want to keep during the event callback.
        /// </summary>
        /// <value>An object that contains any data that you want to keep.</value>
        public object CallbackState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not requests
        /// are performed synchronously or asynchronously.
        /// </summary>
        /// <value>If true, request will be performed asynchronously</value>
        public bool IsAsynchronous
        {
            get { return _isAsync; }
            set
            {
                // Inside the client the value is fixed at true; assignments are silently dropped.
                if (!UnityClientAutomation.IsInsideUnityClient)
                {
                    _isAsync = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the client should
        /// attempt to automatically login if it's launched by the library.
        /// </summary>
        /// <value>True if automatically login; otherwise, false.</value>
        public bool TryToAutoLogin
        {
            get { return _tryToAutoLogin; }
            set
            {
                // Inside the client auto-login is never attempted, so assignments are dropped.
                if (!UnityClientAutomation.IsInsideUnityClient)
                {
                    _tryToAutoLogin = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if new windows should be opened.
        /// </summary>
        /// <value>True if a new window should be opened; otherwise false.</value>
        internal bool OpenInNewWindow { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Raised from ProcessResponse only for asynchronous requests; synchronous callers get an
        /// exception instead.
        /// </summary>
        internal void FireErrorEvent(Public.IServiceError error)
        {
            OnError?.Invoke(error, this.CallbackState);
        }

        internal void FireSuccessEvent()
        {
            OnSuccess?.Invoke(this.CallbackState);
        }

        #endregion
    }
}
