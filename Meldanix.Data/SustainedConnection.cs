/*
 * Keeps one database connection open on an AccessBase's database for the lifetime of a using
 * scope, so that calls made inside it can share that connection. The outer disposable passes its
 * work to a private handle. The handle's constructor opens a connection and stores it as the
 * database's sustained connection unless one is already sustained. Its Dispose closes and clears
 * that connection only if this handle opened it, so nested scopes leave the outermost scope's
 * connection in place.
 */
using System;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;

namespace Meldanix.Data
{
    internal sealed class SustainedConnection : IDisposable
    {
        private sealed class SustainedConnectionHandle : IDisposable
        {
            private AccessBase _da;
            /// <summary>
            /// True when a sustained connection already existed on entry; that connection belongs
            /// to an outer scope and is left open on dispose.
            /// </summary>
            private bool _previouslySustained;
            private bool _isDisposed;

            internal SustainedConnectionHandle(AccessBase dataAccess)
            {
                _da = dataAccess;

                if (_da.Database.IsSustainedConnection)
                {
                    _previouslySustained = true;
                }
                else
                {
                    if (_da.Database.IsSustainedConnection)
                    {
                        throw new InvalidOperationException("Connection already Sustained.");
                    }

                    if (!_da.Database.IsSustainedConnection)
                    {
                        _da.Database.SustainedConnection = _da.Database.OpenConnection();
                    }
                    else
                    {
                        _da.Database.SustainedConnection = _da.Database.SustainedConnection;
                    }
                }
            }

            /// <summary>
            /// Perform application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                if (!_isDisposed)
                {
                    // Closing and then nulling the reference returns the database to non-sustained
                    // mode. The disposed flag makes any later Dispose call do nothing.
                    if (!_previouslySustained && _da.Database.IsSustainedConnection)
                    {
                        _da.Database.SustainedConnection.Close();
                        _da.Database.SustainedConnection = null;
                    }
                    _da = null;
                    _isDisposed = true;
                }
            }
        }

        private SustainedConnectionHandle _handle;
        private bool _isDisposed;

        internal SustainedConnection(AccessBase dab)
        {
            _handle = new SustainedConnectionHandle(dab);
        }

        /// <summary>
        /// Perform application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _handle.Dispose();
                _isDisposed = true;
            }
        }
    }
}
