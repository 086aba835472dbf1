using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// <see cref="EventArgs"/> derived class that contains the state of the process.
    /// </summary>
    public class ConnectProcessStateChangedEventArgs : EventArgs
    {
        private ConnectProcess.ProcessState _state;

        /// <summary>
        /// Initializes a new instance of the &lt;see cref="ConnectProcessStateChangedEventArgs"/&gt; class.
        /// </summary>
        /// <param name="state">The <see cref="ConnectProcess.ProcessState"/> of the running process.</param>
        internal ConnectProcessStateChangedEventArgs(ConnectProcess.ProcessState state)
        {
            // Set once when the event args are created; the private setter keeps handlers from
            // changing the state.
            State = state;
        }

        /// <summary>
        /// The <see cref="ConnectProcess.ProcessState"/>.
        /// </summary>
        public ConnectProcess.ProcessState State
        {
            get { return _state; }
            private set { _state = value; }
        }
    }
}
