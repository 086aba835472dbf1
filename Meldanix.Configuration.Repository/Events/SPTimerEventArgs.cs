/*
 * Event data pairing a status step with an SPTimer, both stored at construction and exposed
 * through read-only properties.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class SPTimerEventArgs : EventArgs
    {
        #region Instance Fields

        private StatusStep _statusStep;
        private SPTimer _spTimer;

        #endregion

        /// <summary>
        /// Arguments are kept as given, so either may reach handlers as null.
        /// </summary>
        public SPTimerEventArgs(StatusStep statusStep, SPTimer spTimer)
        {
            _statusStep = statusStep;
            _spTimer = spTimer;
        }

        public StatusStep StatusStep
        {
            get
            {
                return _statusStep;
            }
        }

        public SPTimer SPTimer
        {
            get
            {
                return _spTimer;
            }
        }
    }
}
