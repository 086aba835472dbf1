using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A logging context that allows queries to be logged by using statemetns. 
    /// </summary>
    internal sealed class LogContext : IDisposable
    {
        private QueryProfile _profile;
        private bool _isDisposed;

        /// <summary>
        /// Creates and begins a query profile
        /// </summary>
        internal LogContext(string logSql)
        {
            this._profile = new QueryProfile(logSql);
            this._profile.BeginQuery();
        }

        /// <summary>
        /// Ends the query profile and releases it.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                if (_profile != null)
                {
                    _profile.EndQuery();
                    _profile = null;
                }
                _isDisposed = true;
            }
        }
    }
}
