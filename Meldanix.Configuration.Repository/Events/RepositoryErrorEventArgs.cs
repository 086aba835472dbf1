/*
 * Event data reporting a repository error with an optional message and exception, plus a Handled
 * flag that handlers set to signal they dealt with it.
 */
using System;


namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryErrorEventArgs : EventArgs
    {
        #region Instance Variables

        private Repository _repository;
        private string _message;
        private Exception _exception;
        private bool _handled;
        #endregion

        #region Constructor

        /// <summary>
        /// Chains to the full constructor with a null message and a null exception, so handlers
        /// must expect both to be null.
        /// </summary>
        public RepositoryErrorEventArgs(Repository repository)
            : this(repository, null, null)
        {
        }
        public RepositoryErrorEventArgs(Repository repository, string message, Exception exception)
        {
            _repository = repository;
            _message = message;
            _exception = exception;
            // Every instance starts unhandled; only a handler writing Handled changes that.
            _handled = false;
        }

        #endregion

        #region Properties

        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public Exception Exception
        {
            get
            {
                return _exception;
            }
        }
        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
        #endregion
    }
}
