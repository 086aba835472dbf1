/*
 * Wraps one application pool, known only by name. Every property looks the late-bound pool up by
 * _name on each call and every setter commits at once, so the name is the only cached state.
 * Dispose releases the two DirectoryEntry fields if they are set.
 */
using System;
using System.DirectoryServices;

namespace Meldanix.Web.ManagementConsole
{
    public sealed class ApplicationPool : IDisposable
    {
        private string _name;
        private ServerManager _serverManager;
        private LateBinding.ServerManager _microsoftServerManager;
        private DirectoryEntry _directoryEntry;
        private DirectoryEntry _directoryEntryParent;

        internal ApplicationPool(ServerManager serverManager, string name)
        {
            _name = name;
            _serverManager = serverManager;
            _microsoftServerManager = _serverManager.MicrosoftServerManager;
        }

        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                return _directoryEntry;
            }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// In a 32-bit process the getter always returns false and the setter neither writes nor
        /// commits.
        /// </summary>
        public bool Enable32BitAppOnWin64
        {
            get
            {
                bool return32BitApps = false;

                //32-bit process will always return 4; 64-bit will always be 8
                if (IntPtr.Size != 4)
                {
                    return32BitApps = _microsoftServerManager.ApplicationPools[_name].Enable32BitAppOnWin64;
                }

                return return32BitApps;
            }

            set
            {
                //32-bit process will always return 4; 64-bit will always be 8
                if (IntPtr.Size != 4)
                {
                    _microsoftServerManager.ApplicationPools[_name].Enable32BitAppOnWin64 = value;
                    _microsoftServerManager.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Passed straight through to the pool; no range check is made here.
        /// </summary>
        public long QueueLength
        {
            get { return _microsoftServerManager.ApplicationPools[_name].QueueLength; }

            set
            {
                _microsoftServerManager.ApplicationPools[_name].QueueLength = value;
                _microsoftServerManager.CommitChanges();
            }
        }
        /// <summary>
        /// Expressed in whole minutes. The getter truncates, so 20.5 minutes reads as 20; the
        /// setter builds a TimeSpan, so 90 becomes 1 hour 30 minutes.
        /// </summary>
        public int IdleTimeOut
        {
            get { return (int) (_microsoftServerManager.ApplicationPools[_name].ProcessModel.IdleTimeout.TotalMinutes); }

            set
            {
                _microsoftServerManager.ApplicationPools[_name].ProcessModel.IdleTimeout = new TimeSpan(0, value, 0);
                _microsoftServerManager.CommitChanges();
            }
        }

        /// <summary>
        /// Uses the same minute conversion as IdleTimeOut, applied to the recycling periodic
        /// restart time.
        /// </summary>
        public int PeriodicRestartTime
        {
            get { return (int)(_microsoftServerManager.ApplicationPools[_name].Recycling.PeriodicRestart.Time.TotalMinutes); }

            set
            {
                _microsoftServerManager.ApplicationPools[_name].Recycling.PeriodicRestart.Time = new TimeSpan(0, value, 0);
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool PingingEnabled
        {
            get { return _microsoftServerManager.ApplicationPools[_name].ProcessModel.PingingEnabled; }

            set
            {
                _microsoftServerManager.ApplicationPools[_name].ProcessModel.PingingEnabled = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool RapidFailProtection
        {
            get { return _microsoftServerManager.ApplicationPools[_name].Failure.RapidFailProtection; }

            set
            {
                _microsoftServerManager.ApplicationPools[_name].Failure.RapidFailProtection = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        /// <summary>
        /// Each entry is disposed only when not null and then cleared, so repeated calls do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_directoryEntry != null)
            {
                _directoryEntry.Dispose();
                _directoryEntry = null;
            }
            if (_directoryEntryParent != null)
            {
                _directoryEntryParent.Dispose();
                _directoryEntryParent = null;
            }
        }

        public override string ToString()
        {
            return string.Format("Name = {0}", _name);
        }
    }
}
