/*
 * Event data pairing an SPTimer with a timer action, both fixed at construction.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class TimerActionEventArgs : EventArgs
    {
        #region Instance Fields

        private SPTimer _spTimer;
        private TimerAction _timerAction;

        #endregion

        /// <summary>
        /// Values are stored as given, so handlers get null back if the raiser passed null.
        /// </summary>
        public TimerActionEventArgs(SPTimer spTimer, TimerAction timerAction)
        {
            _spTimer = spTimer;
            _timerAction = timerAction;
        }

        public SPTimer SPTimer
        {
            get
            {
                return _spTimer;
            }
        }

        public TimerAction TimerAction
        {
            get
            {
                return _timerAction;
            }
        }
    }
}
